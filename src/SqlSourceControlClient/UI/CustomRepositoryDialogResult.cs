/*
 * Result of the custom repository dialog: whether it produced a value, plus the scripts and
 * migrations locations chosen. Nothing is validated, so either location may be null, and the
 * version 2 UI client always passes null for migrations.
 */
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.UI
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    public class CustomRepositoryDialogResult
    {
        public CustomRepositoryDialogResult(bool hasValue, ScriptsFolderLocation scriptsFolderLocation,
            MigrationsV1FolderLocation migrationsV1FolderLocation)
        {
            HasValue = hasValue;
            ScriptsFolderLocation = scriptsFolderLocation;
            MigrationsV1FolderLocation = migrationsV1FolderLocation;
        }

        public bool HasValue { get; }
        public ScriptsFolderLocation ScriptsFolderLocation { get; }
        public MigrationsV1FolderLocation MigrationsV1FolderLocation { get; }
    }
}
