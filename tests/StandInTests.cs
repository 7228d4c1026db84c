/*
 * Gives each test its own temporary folder and the installations, repositories and wired client it
 * needs. Install copies the version 4 or 5 DLL from the folder named by the StandInInstallations
 * assembly metadata. Repository seeds numbered revision folders and returns their location XML,
 * and Get points the factory at an installation through the override variable. xUnit creates a new
 * instance for each test, so Dispose removes that test's folder. Callbacks serves as both status
 * and authentication callbacks and records what the client passes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ZalriLio.SqlSourceControl.Client.Adapters;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.Reflection;

namespace ZalriLio.SqlSourceControl.Client.Tests
{
    // Tests against the stand-in SQL Source Control 4 and 5 that the build makes in stubs/SqlSourceControl/bin/,
    // each on installation folders and repositories of its own in a temporary folder.
    public abstract class StandInTests : IDisposable
    {
        protected const string Dll = "ZalriLio.SQLSourceControl.CommonUI.dll";
        private const string Override = "SOC_INSTALLATION_LOCATION_OVERRIDE";
        /// <summary>
        /// Single throws unless the test assembly carries exactly one StandInInstallations metadata
        /// attribute, so without it every test fails at type initialization.
        /// </summary>
        private static readonly string Installations = typeof(StandInTests).Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>().Single(x => x.Key == "StandInInstallations").Value;

        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        protected readonly Callbacks Caller = new Callbacks();

        public void Dispose()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        }

        // An installation folder of the stand-in SQL Source Control 4 or 5, with LinkedDatabases.xml where given.
        protected string Install(int version, string linkedDatabases = null)
        {
            var installation = Path.Combine(Folder, "SQL Source Control " + version);
            Directory.CreateDirectory(installation);
            // File.Copy does not overwrite here, so calling Install twice for the same version in
            // one test throws, as both calls use the same folder name.
            File.Copy(Path.Combine(Installations, "SqlSourceControl" + version, Dll), Path.Combine(installation, Dll));
            if (linkedDatabases != null)
            {
                // The fragments are wrapped in the root element whose children the stub reads.
                // With no fragments no file is written, and the stub then falls back to an empty
                // element.
                File.WriteAllText(Path.Combine(installation, "LinkedDatabases.xml"), "<LinkedDatabases>" + linkedDatabases + "</LinkedDatabases>");
            }
            return installation;
        }

        // The location XML of a new repository whose revisions each hold Tables/T.sql, saying which revision it is.
        protected string Repository(string name, params int[] revisions)
        {
            // FullName is absolute, so descriptions read back from the XML compare equal to
            // Path.Combine(Folder, name).
            var path = Directory.CreateDirectory(Path.Combine(Folder, name)).FullName;
            foreach (var revision in revisions)
            {
                Directory.CreateDirectory(Path.Combine(path, revision.ToString(), "Tables"));
                File.WriteAllText(Path.Combine(path, revision.ToString(), "Tables", "T.sql"), "revision " + revision);
            }
            // Every seeded repository is an SvnLocation, a type J4 expects to support history.
            return Location("SvnLocation", path);
        }

        protected static string Location(string type, string path)
        {
            return $"<ISOCCompareLocation type=\"{type}\" path=\"{path}\" />";
        }

        protected static ISqlSourceControlClient Client(string installation)
        {
            return Get(installation).Client;
        }

        // SqlSourceControlClientFactory.Get(), wired as its public constructor does, on a discoverer of the test's own.
        private protected static GetClientResult Get(string installation, SqlSourceControlDiscoverer discoverer = null)
        {
            // The override is set only for the duration of Get and is cleared in finally, so it
            // cannot leak into the registry test, which needs it unset.
            Environment.SetEnvironmentVariable(Override, installation);
            try
            {
                var statusAdapterFactory = new StatusAdapterFactory();
                var authenticationAdapterFactory = new AuthenticationAdapterFactory();
                var migrationsClientFactory = new MigrationsV1ClientFactory(authenticationAdapterFactory, statusAdapterFactory);
                var versionedClientFactory = new VersionedSqlSourceControlClientFactory(statusAdapterFactory, authenticationAdapterFactory, migrationsClientFactory);
                return new SqlSourceControlClientFactory(discoverer ?? new SqlSourceControlDiscoverer(), new ClientResultHandler(versionedClientFactory)).Get();
            }
            finally
            {
                Environment.SetEnvironmentVariable(Override, null);
            }
        }

        protected sealed class Callbacks : IStatusCallbacks, IAuthenticationCallbacks
        {
            public readonly List<string> Updates = new List<string>();
            public readonly List<string> Servers = new List<string>();
            public bool Cancel;
            public bool Refuse;

            /// <summary>
            /// Entries read "percent% message", the form the export tests assert on.
            /// </summary>
            public void Update(string message, int percentComplete) => Updates.Add(percentComplete + "% " + message);
            public bool CheckForCancel() => Cancel;
            public void CancelOperation() => Cancel = true;
            /// <summary>
            /// Subscriptions are discarded, so Cancelled never fires and cancellation reaches the
            /// code only through CheckForCancel.
            /// </summary>
            public event EventHandler Cancelled { add { } remove { } }

            /// <summary>
            /// Records the server and initial user name as one string, returns the initial name
            /// unchanged, and returns false while Refuse is set, which the stub's Authenticate
            /// turns into OperationCanceledException.
            /// </summary>
            public bool TryGetAuthentication(string serverDescription, string initialUsername, out string username, out string password)
            {
                Servers.Add(serverDescription + " as " + initialUsername);
                username = initialUsername;
                password = "secret";
                return !Refuse;
            }
        }
    }
}
