/*
 * Migrations operations on a folder identified by its XML: reading the head revision, checking
 * support, exporting a revision, and turning XML into a folder location.
 */
namespace ZalriLio.SqlSourceControl.Client.MigrationsV1
{
    public interface IMigrationsV1Client
    {
        Revision GetHeadRevision(MigrationsV1FolderLocation migrationsV1FolderLocation, IAuthenticationCallbacks authenticationCallbacks);
        bool IsMigrationsSupported(MigrationsV1FolderLocation migrationsV1FolderLocation);
        void Export(MigrationsV1FolderLocation migrationsV1FolderLocation, string exportFolder, Revision revision, IStatusCallbacks statusCallbacks, IAuthenticationCallbacks authenticationCallbacks);
        MigrationsV1FolderLocation GetMigrationsV1FolderLocation(string xml);
    }
}
