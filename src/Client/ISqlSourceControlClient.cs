/*
 * Public surface of a connected client. It reads scripts-folder locations from XML, lists linked
 * databases and exports a revision with progress and credential callbacks. It also hands out the
 * migrations and dialog sub-clients.
 */
using System.Collections.Generic;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.UI;

namespace ZalriLio.SqlSourceControl.Client
{
    public interface ISqlSourceControlClient
    {
        ScriptsFolderLocation GetScriptsFolderLocation(string xml);
        IEnumerable<SqlSourceControlLinkedDatabase> GetLinkedDatabases();
        void Export(ScriptsFolderLocation scriptsFolderLocation, string exportPath, Revision revision, IStatusCallbacks statusCallbacks, IAuthenticationCallbacks authenticationCallbacks);
        IMigrationsV1Client GetMigrationsV1Client();
        IUserInterfaceClient GetUserInterfaceClient();
        bool SupportsHistory(string xml);
    }
}
