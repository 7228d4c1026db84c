/*
 * Checks how SqlSourceControlClientFactory finds an installation and what it reports when it
 * cannot use one. It finds the installation through the SOC_INSTALLATION_LOCATION_OVERRIDE
 * environment variable, which Get in StandInTests sets, or through an uninstall entry in the local
 * machine registry, which one test writes and then removes. The Discoverer subclass replaces the
 * version read and the assembly load, each only where a test sets it, to reach results the built
 * DLLs would not give. The assembly attribute turns off parallel runs, because these tests share
 * that process-wide variable and the registry.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.Reflection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalriLio.SqlSourceControl.Client.Tests
{
    public class SqlSourceControlClientFactoryTests : StandInTests
    {
        [Fact]
        public void J1_NotInstalledWithoutOverrideOrUninstallEntry()
        {
            // Clearing the variable leaves only the registry to search, so this passes only on a
            // machine with no uninstall entry for the product.
            Environment.SetEnvironmentVariable("SOC_INSTALLATION_LOCATION_OVERRIDE", null);

            var result = new SqlSourceControlClientFactory().Get();

            Assert.Equal(SqlSourceControlLoadResultType.NotInstalled, result.Result);
            Assert.Equal("SQL Source Control not installed", result.Message);
        }

        [Fact]
        public void FindsInstallationThroughUninstallEntry()
        {
            var installation = Install(4);
            // Writing under HKEY_LOCAL_MACHINE needs administrative rights. The finally block
            // deletes the entry even when an assertion fails, so later runs start from the same
            // registry.
            const string entry = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\SqlSourceControlTests";
            using (var key = Registry.LocalMachine.CreateSubKey(entry))
            {
                key.SetValue("DisplayName", "SQL Source Control 4");
                key.SetValue("InstallLocation", installation);
            }
            try
            {
                // Get(null) clears the override, so the factory can find the folder only through
                // the entry's InstallLocation.
                var result = Get(null);

                Assert.Equal(SqlSourceControlLoadResultType.Installed, result.Result);
                Assert.Equal(Path.Combine(installation, Dll), result.AssemblyPath);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(entry);
            }
        }

        [Fact]
        public void UnsupportedOrErrorWhereTheInstallationCannotBeDriven()
        {
            var installation = Install(4);

            // This test never creates Folder/empty, so no DLL is there, yet the result still names
            // the path it checked.
            var noDll = Get(Path.Combine(Folder, "empty"));
            // Version 3.9 is below 4, and the message names only its major version, 3.
            var belowVersion4 = Get(installation, new Discoverer { Version = new Version(3, 9) });
            // The interfaces' own assembly defines no class that implements them, so there is no
            // link class to drive.
            var noLinkClass = Get(installation, new Discoverer { Load = path => typeof(ISOCCompareLink).Assembly });
            var loadThrows = Get(installation, new Discoverer { Load = path => throw new BadImageFormatException("Not an assembly") });

            Assert.Equal(SqlSourceControlLoadResultType.UnsupportedVersion, noDll.Result);
            Assert.Equal(Path.Combine(Folder, "empty", Dll), noDll.AssemblyPath);
            Assert.Equal(SqlSourceControlLoadResultType.UnsupportedVersion, belowVersion4.Result);
            Assert.StartsWith("SQL Source Control 3 is not supported", belowVersion4.Message);
            Assert.Equal(SqlSourceControlLoadResultType.UnsupportedVersion, noLinkClass.Result);
            Assert.Equal("This version of SqlSourceControl is unsupported.", noLinkClass.Message);
            Assert.Equal(SqlSourceControlLoadResultType.ErrorLoading, loadThrows.Result);
            Assert.Equal("Not an assembly", loadThrows.Message);
        }

        private sealed class Discoverer : SqlSourceControlDiscoverer
        {
            public Version Version;
            public Func<string, Assembly> Load;

            /// <summary>
            /// Each override falls back to the base discoverer while its field is null, so a test
            /// replaces only the step it needs.
            /// </summary>
            protected override Version GetAssemblyVersion(string assemblyPath) => Version ?? base.GetAssemblyVersion(assemblyPath);
            protected override Assembly LoadSocAssembly(string assemblyPath) => Load?.Invoke(assemblyPath) ?? base.LoadSocAssembly(assemblyPath);
        }
    }
}
