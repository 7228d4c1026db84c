/*
 * Migrations client that reports no support and holds no state. The support check returns false
 * for any location, including null, while every other operation throws NotSupportedException.
 * Callers should therefore check support before using it.
 */
using System;

namespace ZalriLio.SqlSourceControl.Client.MigrationsV1
{
    internal class NotSupportedMigrationsV1Client : IMigrationsV1Client
    {
        public Revision GetHeadRevision(MigrationsV1FolderLocation migrationsV1FolderLocation, IAuthenticationCallbacks authenticationCallbacks)
        {
            throw new NotSupportedException();
        }

        public bool IsMigrationsSupported(MigrationsV1FolderLocation migrationsV1FolderLocation)
        {
            return false;
        }

        public void Export(MigrationsV1FolderLocation migrationsV1FolderLocation, string exportFolder, Revision revision, IStatusCallbacks statusCallbacks, IAuthenticationCallbacks authenticationCallbacks)
        {
            throw new NotSupportedException();
        }

        public MigrationsV1FolderLocation GetMigrationsV1FolderLocation(string xml)
        {
            throw new NotSupportedException();
        }
    }
}
