/*
 * Runs the client library end to end against the version 4 and 5 builds of SQL Source Control
 * under stubs: each test installs one with Install, seeds repositories with Repository and checks
 * what the client reports. Those builds read plain folders: a location's path holds one numbered
 * folder per revision, LinkedDatabases.xml beside the DLL lists the linked databases and the
 * custom repository, and their history dialogs pick the highest revision. Caller records progress
 * messages and authentication prompts so the tests can assert on them. Version 4 has numeric
 * revisions and migrations, version 5 has text revisions and no migrations, and several tests
 * compare the two.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;

namespace ZalriLio.SqlSourceControl.Client.Tests
{
    public class ClientJobsTests : StandInTests
    {
        [Fact]
        public void J2_ListsLinkedDatabasesWithMigrationsLocationOnlyWhenEnabledAndSupported()
        {
            var scripts = Repository("scripts", 1);
            var migrations = Repository("migrations", 1);
            var client = Client(Install(4,
                $"<LinkedDatabase server=\"(local)\" database=\"Shop\" migrationsEnabled=\"true\" migrationsSupported=\"true\"><Scripts>{scripts}</Scripts><Migrations>{migrations}</Migrations></LinkedDatabase>" +
                $"<LinkedDatabase server=\"db2\" database=\"Stock\" migrationsEnabled=\"true\"><Scripts>{scripts}</Scripts><Migrations>{migrations}</Migrations></LinkedDatabase>"));

            var databases = client.GetLinkedDatabases().ToList();

            Assert.Equal(new[] { "(local) Shop", "db2 Stock" }, databases.Select(x => x.ServerAndInstanceName + " " + x.DatabaseName));
            Assert.Equal(scripts, databases[0].ScriptsLocation.Xml);
            // Description comes from the location's path attribute, which Repository sets to the
            // absolute path of the folder it created under Folder.
            Assert.Equal(Path.Combine(Folder, "scripts"), databases[0].ScriptsLocation.Description);
            Assert.True(databases[0].MigrationsV1Enabled && databases[0].MigrationsV1Supported);
            Assert.Equal(migrations, databases[0].MigrationsV1Location.Xml);
            Assert.False(databases[1].MigrationsV1Supported);
            Assert.Null(databases[1].MigrationsV1Location);
        }

        [Fact]
        public void J3_ReadsScriptsFolderLocationFromXml()
        {
            var xml = Repository("scripts", 1);

            // The stub only reads the path attribute from the XML and hands the XML back
            // unchanged, so Xml should round-trip exactly.
            var location = Client(Install(5)).GetScriptsFolderLocation(xml);

            Assert.Equal(xml, location.Xml);
            Assert.Equal(Path.Combine(Folder, "scripts"), location.Description);
        }

        [Fact]
        public void J4_SupportsHistoryExceptForLocationsWithoutIt()
        {
            var version4 = Client(Install(4));
            var version5 = Client(Install(5));

            foreach (var client in new[] { version4, version5 })
            {
                Assert.True(client.SupportsHistory(Location("SvnLocation", "repo")));
                Assert.False(client.SupportsHistory(Location("GenericLocation", "repo")));
                Assert.False(client.SupportsHistory(Location("WorkingFolderGenericLocation", "repo")));
                Assert.False(client.SupportsHistory(Location("GitGenericLocation", "repo")));
                Assert.False(client.SupportsHistory("<ISOCCompareLocation path=\"repo\" />"));
            }
            Assert.False(version4.SupportsHistory(Location("GitLocalLocation", "repo")));
            Assert.True(version5.SupportsHistory(Location("GitLocalLocation", "repo")));
        }

        [Theory]
        [InlineData(4)]
        [InlineData(5)]
        public void J5_ExportsScriptsFolderAtRevisionOrHead(int version)
        {
            var client = Client(Install(version));
            var location = client.GetScriptsFolderLocation(Repository("scripts", 1, 2, 3));

            // Revision.Head is expected to export the highest numbered folder, 3, while new
            // Revision("2") names folder 2 directly.
            client.Export(location, Path.Combine(Folder, "head"), Revision.Head, Caller, Caller);
            client.Export(location, Path.Combine(Folder, "two"), new Revision("2"), Caller, Caller);

            Assert.Equal("revision 3", File.ReadAllText(Path.Combine(Folder, "head", "Tables", "T.sql")));
            Assert.Equal("revision 2", File.ReadAllText(Path.Combine(Folder, "two", "Tables", "T.sql")));
            // Each revision holds one file, so in the stub's ExportRevision the single update is
            // (0 + 1) * 100 / 1 = 100 percent, with the path taken relative to the revision
            // folder.
            Assert.Equal("100% " + Path.Combine("Tables", "T.sql"), Caller.Updates.Last());
            // The stub authenticates against the location's path and offers the current user name
            // as the initial name, which Caller records as "path as user".
            Assert.Equal(Path.Combine(Folder, "scripts") + " as " + Environment.UserName, Caller.Servers.Last());
        }

        [Theory]
        [InlineData(4)]
        [InlineData(5)]
        public void J6_VersionHistoryDialogPicksRevision(int version)
        {
            var client = Client(Install(version));
            var ui = client.GetUserInterfaceClient();

            // Revisions 2 and 10 check numeric ordering: as text "2" sorts after "10", but the
            // stub's Newest orders by long.Parse and returns 10.
            var picked = ui.ShowVersionHistoryDialog(client.GetScriptsFolderLocation(Repository("scripts", 2, 10)), Caller);
            // The empty repository has no revision folders, so the stub's ShowHistory returns
            // false, and the result is expected to have no value and a null Value.
            var none = ui.ShowVersionHistoryDialog(client.GetScriptsFolderLocation(Repository("empty")), Caller);

            Assert.True(picked.HasValue);
            Assert.Equal(new Revision("10"), picked.Value);
            Assert.False(none.HasValue);
            Assert.Null(none.Value);
        }

        [Fact]
        public void J7_CustomRepositoryDialogGivesScriptsAndMigrationsLocations()
        {
            var scripts = Repository("scripts", 1);
            var migrations = Repository("migrations", 1);
            // Version 4 is used because Version5GivesNoMigrations expects version 5 to drop the
            // migrations location of the same dialog.
            var client = Client(Install(4, $"<CustomRepository><Scripts>{scripts}</Scripts><Migrations>{migrations}</Migrations></CustomRepository>"));

            var result = client.GetUserInterfaceClient().ShowCustomRepositoryDialog(Caller);

            Assert.True(result.HasValue);
            Assert.Equal(scripts, result.ScriptsFolderLocation.Xml);
            Assert.Equal(Path.Combine(Folder, "migrations"), result.MigrationsV1FolderLocation.Description);
        }

        [Fact]
        public void J8_MigrationsLocationSupportAndHeadRevision()
        {
            var migrations = Client(Install(4)).GetMigrationsV1Client();

            var location = migrations.GetMigrationsV1FolderLocation(Repository("migrations", 1, 2, 3));
            // The missing folder is never created, and the stub's IsMigrationsSupported only
            // checks that the path is an existing directory, so it gives false here and true for
            // the seeded repository.
            var missing = migrations.GetMigrationsV1FolderLocation(Location("SvnLocation", Path.Combine(Folder, "missing")));

            Assert.Equal(Path.Combine(Folder, "migrations"), location.Description);
            Assert.True(migrations.IsMigrationsSupported(location));
            Assert.False(migrations.IsMigrationsSupported(missing));
            // The stub's GetHeadRevision parses the highest numeric folder name, 3, as a long.
            Assert.Equal(new Revision("3"), migrations.GetHeadRevision(location, Caller));
        }

        [Fact]
        public void J9_ExportsMigrationsFolderAtRevision()
        {
            var migrations = Client(Install(4)).GetMigrationsV1Client();
            var location = migrations.GetMigrationsV1FolderLocation(Repository("migrations", 1, 2));

            // With folders 1 and 2, the head would give revision 2, so reading revision 1 shows
            // that the requested revision reached the export.
            migrations.Export(location, Path.Combine(Folder, "export"), new Revision("1"), Caller, Caller);

            Assert.Equal("revision 1", File.ReadAllText(Path.Combine(Folder, "export", "Tables", "T.sql")));
        }

        [Fact]
        public void Version5GivesNoMigrations()
        {
            var migrations = Repository("migrations", 1);
            var client = Client(Install(5, $"<CustomRepository><Scripts>{Repository("scripts", 1)}</Scripts><Migrations>{migrations}</Migrations></CustomRepository>"));
            // The location is built with its constructor rather than through the client, since
            // version 5 is not expected to hand one out.
            var location = new MigrationsV1FolderLocation(migrations, "migrations");

            // Version 5's link type has no migrations members, so the test expects no migrations
            // location from the dialog, no support, and NotSupportedException for the head
            // revision.
            Assert.Null(client.GetUserInterfaceClient().ShowCustomRepositoryDialog(Caller).MigrationsV1FolderLocation);
            Assert.False(client.GetMigrationsV1Client().IsMigrationsSupported(location));
            Assert.Throws<NotSupportedException>(() => client.GetMigrationsV1Client().GetHeadRevision(location, Caller));
        }

        [Fact]
        public void ExportEndsWhenAuthenticationIsRefusedOrTheCallerCancels()
        {
            var client = Client(Install(5));
            var location = client.GetScriptsFolderLocation(Repository("scripts", 1));

            // With Refuse set, the stub's Authenticate throws before any file is copied. Refuse is
            // cleared before Cancel is set so that the second export gets past authentication and
            // throws at the first CheckForCancel, which comes before the first Update, so Updates
            // stays empty.
            Caller.Refuse = true;
            Assert.Throws<OperationCanceledException>(() => client.Export(location, Path.Combine(Folder, "refused"), Revision.Head, Caller, Caller));
            Caller.Refuse = false;
            Caller.Cancel = true;
            Assert.Throws<OperationCanceledException>(() => client.Export(location, Path.Combine(Folder, "cancelled"), Revision.Head, Caller, Caller));
            Assert.Empty(Caller.Updates);
        }

        [Fact]
        public void Version4RefusesNonNumericRevision()
        {
            var client = Client(Install(4));
            var location = client.GetScriptsFolderLocation(Repository("scripts", 1));

            // "abc" cannot become the long that version 4's Export takes, so the client is
            // expected to reject it with ArgumentException.
            Assert.Throws<ArgumentException>(() => client.Export(location, Path.Combine(Folder, "export"), new Revision("abc"), Caller, Caller));
        }
    }
}
