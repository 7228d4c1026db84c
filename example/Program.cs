/*
 * Console entry point that asks a factory for a client, prints the factory's result, message and
 * assembly path, and then runs the job named by the first argument against that client. Each job
 * uses one ConsoleCallbacks object, which stands in for both the status and the authentication
 * callbacks. Exit codes: 0 after a job finishes, 1 when no client came back or a job threw, and 2
 * when the arguments match no job.
 */
using System;
using System.Linq;

namespace ZalriLio.SqlSourceControl.Client.Example
{
    // What a calling tool does: get a client for the installed SQL Source Control, then run one of its jobs.
    internal static class Program
    {
        private const string Usage = "usage: databases | supports-history XML | export XML FOLDER [REVISION] | history XML | custom | migrations XML | export-migrations XML FOLDER [REVISION]";

        private static int Main(string[] args)
        {
            var result = new SqlSourceControlClientFactory().Get();
            Console.WriteLine("Result: {0}", result.Result);
            Console.WriteLine("Message: {0}", result.Message);
            Console.WriteLine("AssemblyPath: {0}", result.AssemblyPath);
            // The factory's details are printed first, so a missing client still shows why before
            // the run ends with code 1.
            if (result.Client == null) return 1;

            var client = result.Client;
            var callbacks = new ConsoleCallbacks();
            // Only export and export-migrations use this. For example, "export a.xml out 42" has
            // four arguments and yields Revision "42", while "export a.xml out" falls back to
            // Revision.Head.
            var revision = args.Length > 3 ? new Revision(args[3]) : Revision.Head;
            try
            {
                // With no arguments, FirstOrDefault gives null, which matches no case. A known job
                // with the wrong argument count fails its when guard, so "history" alone also
                // reaches the usage text.
                switch (args.FirstOrDefault())
                {
                    case "databases":
                        foreach (var database in client.GetLinkedDatabases())
                        {
                            Console.WriteLine("{0} {1}: scripts {2} {3}; migrations enabled {4}, supported {5}, location {6}",
                                database.ServerAndInstanceName, database.DatabaseName, database.ScriptsLocation.Description, database.ScriptsLocation.Xml,
                                database.MigrationsV1Enabled, database.MigrationsV1Supported, database.MigrationsV1Location?.Xml);
                        }
                        return 0;
                    case "supports-history" when args.Length == 2:
                        Console.WriteLine("SupportsHistory: {0}", client.SupportsHistory(args[1]));
                        return 0;
                    case "export" when args.Length >= 3:
                        client.Export(client.GetScriptsFolderLocation(args[1]), args[2], revision, callbacks, callbacks);
                        return 0;
                    case "history" when args.Length == 2:
                        // The version history dialog works on the scripts folder built from the
                        // XML argument, and HasValue is printed next to Value so the result shows
                        // whether a revision came back.
                        var history = client.GetUserInterfaceClient().ShowVersionHistoryDialog(client.GetScriptsFolderLocation(args[1]), callbacks);
                        Console.WriteLine("HasValue: {0}, Revision: {1}", history.HasValue, history.Value);
                        return 0;
                    case "custom":
                        var custom = client.GetUserInterfaceClient().ShowCustomRepositoryDialog(callbacks);
                        Console.WriteLine("HasValue: {0}\nScripts: {1}\nMigrations: {2}", custom.HasValue, custom.ScriptsFolderLocation?.Xml, custom.MigrationsV1FolderLocation?.Xml);
                        return 0;
                    case "migrations" when args.Length == 2:
                        var migrations = client.GetMigrationsV1Client();
                        var location = migrations.GetMigrationsV1FolderLocation(args[1]);
                        var supported = migrations.IsMigrationsSupported(location);
                        Console.WriteLine("Location: {0}\nSupported: {1}", location.Description, supported);
                        // The head revision is requested only when the location reports migrations
                        // support.
                        if (supported) Console.WriteLine("Head: {0}", migrations.GetHeadRevision(location, callbacks));
                        return 0;
                    case "export-migrations" when args.Length >= 3:
                        var migrationsClient = client.GetMigrationsV1Client();
                        migrationsClient.Export(migrationsClient.GetMigrationsV1FolderLocation(args[1]), args[2], revision, callbacks, callbacks);
                        return 0;
                    default:
                        Console.WriteLine(Usage);
                        return 2;
                }
            }
            catch (Exception exception)
            {
                // Any exception thrown by a job lands here and exits with code 1, the same code as
                // a missing client. Only the message is printed, not the stack.
                Console.WriteLine(exception.Message);
                return 1;
            }
        }

        /// <summary>
        /// Progress is written as a percentage and message. CheckForCancel always answers false,
        /// and the Cancelled event's add and remove do nothing, so no handler is kept and a job can
        /// never be cancelled from here.
        /// </summary>
        private sealed class ConsoleCallbacks : IStatusCallbacks, IAuthenticationCallbacks
        {
            public void Update(string message, int percentComplete) => Console.WriteLine("{0}% {1}", percentComplete, message);
            public bool CheckForCancel() => false;
            public void CancelOperation() { }
            public event EventHandler Cancelled { add { } remove { } }

            // The password is a line of standard input; where there is none, the caller refuses.
            public bool TryGetAuthentication(string serverDescription, string initialUsername, out string username, out string password)
            {
                Console.WriteLine("{0} asks for the password of {1}", serverDescription, initialUsername);
                // The username is handed back unchanged; only the password is read from input.
                username = initialUsername;
                password = Console.ReadLine();
                return password != null;
            }
        }
    }
}
