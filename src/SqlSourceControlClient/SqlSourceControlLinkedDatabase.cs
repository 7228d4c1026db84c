/*
 * Immutable description of a database linked to source control, with its server and instance,
 * database name, scripts location and migrations settings. The name fields and the scripts
 * location throw on null. The migrations flags are stored as given, and the migrations location
 * may be null; the version clients pass null for it whenever migrations are not both enabled and
 * supported.
 */
using System;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    public class SqlSourceControlLinkedDatabase
    {
        public SqlSourceControlLinkedDatabase(string serverAndInstanceName, string databaseName, ScriptsFolderLocation scriptsLocation, bool migrationsV1Enabled, bool migrationsV1Supported, MigrationsV1FolderLocation migrationsV1Location)
        {
            ServerAndInstanceName = serverAndInstanceName ?? throw new ArgumentNullException(nameof(serverAndInstanceName));
            DatabaseName = databaseName ?? throw new ArgumentNullException(nameof(databaseName));
            MigrationsV1Enabled = migrationsV1Enabled;
            MigrationsV1Supported = migrationsV1Supported;
            MigrationsV1Location = migrationsV1Location;
            ScriptsLocation = scriptsLocation ?? throw new ArgumentNullException(nameof(scriptsLocation));
        }

        public string ServerAndInstanceName { get; }
        public string DatabaseName { get; }
        public bool MigrationsV1Enabled { get;  }
        public bool MigrationsV1Supported { get;  }
        public ScriptsFolderLocation ScriptsLocation { get; }
        public MigrationsV1FolderLocation MigrationsV1Location { get; }
    }
}
