// Stand-in for SQL Source Control 5's link (ISOCCompareLink2: text revisions, no migrations); see CompareLinkBase.cs.
using ZalriLio.SOCCompareInterface;

namespace ZalriLio.SQLSourceControl.CommonUI
{
    public sealed class CompareLink2 : CompareLinkBase, ISOCCompareLink2
    {
        public void Export(ISOCCompareLocation location, string exportPath, string revision, ISOCCompareStatus status, ISOCCompareCallBacks callBacks)
        {
            ExportRevision(location, exportPath, revision, status, callBacks);
        }

        // The version history dialog, answered as if the user had accepted the newest revision.
        public bool ShowHistory(ISOCCompareLocation location, string title, string initialRevision, ISOCCompareCallBacks callBacks, out string revision)
        {
            revision = Head(location, callBacks);
            return revision != null;
        }
    }
}
