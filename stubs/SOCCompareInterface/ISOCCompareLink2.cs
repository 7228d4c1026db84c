// Stand-in for SQL Source Control's compare interface (ZalriLio.SOCCompareInterface), which the product ships:
// only the members that ZalriLio.SqlSourceControl.Client calls, in the forms it calls them.
using System.Collections.Generic;

namespace ZalriLio.SOCCompareInterface
{
    public interface ISOCCompareLink2
    {
        ISOCCompareLocation GetScriptFolderLocation(string xml);
        IEnumerable<ISOCCompareLinkedDatabase> GetLinkedDatabases();
        void Export(ISOCCompareLocation location, string exportPath, string revision, ISOCCompareStatus status, ISOCCompareCallBacks callBacks);
        bool ShowHistory(ISOCCompareLocation location, string title, string initialRevision, ISOCCompareCallBacks callBacks, out string revision);
        bool TryGetCustomDatabaseLink(ISOCCompareCallBacks callBacks, out ISOCCompareLocation scriptsLocation, out ISOCCompareLocation migrationsLocation);
    }
}
