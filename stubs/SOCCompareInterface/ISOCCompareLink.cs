// Stand-in for SQL Source Control's compare interface (ZalriLio.SOCCompareInterface), which the product ships:
// only the members that ZalriLio.SqlSourceControl.Client calls, in the forms it calls them.
using System.Collections.Generic;

namespace ZalriLio.SOCCompareInterface
{
    public interface ISOCCompareLink
    {
        ISOCCompareLocation GetScriptFolderLocation(string xml);
        IEnumerable<ISOCCompareLinkedDatabase> GetLinkedDatabases();
        void Export(ISOCCompareLocation location, string exportPath, long? revision, ISOCCompareStatus status, ISOCCompareCallBacks callBacks);
        void ExportMigrationsFolder(ISOCCompareLocation location, string exportPath, long? revision, ISOCCompareStatus status, ISOCCompareCallBacks callBacks);
        long GetHeadRevision(ISOCCompareLocation location, ISOCCompareCallBacks callBacks);
        bool IsMigrationsSupported(ISOCCompareLocation location);
        bool ShowHistory(ISOCCompareLocation location, string title, long? initialRevision, ISOCCompareCallBacks callBacks, out long revision);
        bool TryGetCustomDatabaseLink(ISOCCompareCallBacks callBacks, out ISOCCompareLocation scriptsLocation, out ISOCCompareLocation migrationsLocation);
    }
}
