using System;
using Xunit;
using ZalriLio.SqlSourceControl.Client.Reflection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalriLio.SqlSourceControl.Client.Tests
{
    public class SqlSourceControlClientFactoryTests
    {
        [Fact]
        public void J1_NotInstalledWithoutOverrideOrUninstallEntry()
        {
            Environment.SetEnvironmentVariable("SOC_INSTALLATION_LOCATION_OVERRIDE", null);

            var result = new SqlSourceControlClientFactory().Get();

            Assert.Equal(SqlSourceControlLoadResultType.NotInstalled, result.Result);
            Assert.Equal("SQL Source Control not installed", result.Message);
        }
    }
}
