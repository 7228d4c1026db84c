// Stand-in for SQL Source Control 4's link (ISOCCompareLink: numeric revisions, migrations); see CompareLinkBase.cs.
using System;
using System.IO;
using ZalriLio.SOCCompareInterface;

namespace ZalriLio.SQLSourceControl.CommonUI
{
    public sealed class CompareLink : CompareLinkBase, ISOCCompareLink
    {
        public void Export(ISOCCompareLocation location, string exportPath, long? revision, ISOCCompareStatus status, ISOCCompareCallBacks callBacks)
        {
            ExportRevision(location, exportPath, revision?.ToString(), status, callBacks);
        }

        public void ExportMigrationsFolder(ISOCCompareLocation location, string exportPath, long? revision, ISOCCompareStatus status, ISOCCompareCallBacks callBacks)
        {
            ExportRevision(location, exportPath, revision?.ToString(), status, callBacks);
        }

        public long GetHeadRevision(ISOCCompareLocation location, ISOCCompareCallBacks callBacks)
        {
            return long.Parse(Head(location, callBacks) ?? throw new InvalidOperationException("The repository has no revision."));
        }

        public bool IsMigrationsSupported(ISOCCompareLocation location)
        {
            return Directory.Exists(location.GetDescription());
        }

        // The version history dialog, answered as if the user had accepted the newest revision.
        public bool ShowHistory(ISOCCompareLocation location, string title, long? initialRevision, ISOCCompareCallBacks callBacks, out long revision)
        {
            var head = Head(location, callBacks);
            revision = head == null ? 0 : long.Parse(head);
            return head != null;
        }
    }
}
