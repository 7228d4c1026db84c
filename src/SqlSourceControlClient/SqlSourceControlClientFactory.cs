/*
 * Public entry point for getting a SQL Source Control client. The default constructor builds the
 * adapter factories and the versioned client factory, puts them in a result handler, and uses one
 * static caching discoverer. Every factory made this way therefore shares one discovery result.
 * Get passes the handler to the discoverer and turns any exception into an Error result, so the
 * exception does not reach the caller.
 */
using System;
using ZalriLio.SqlSourceControl.Client.Adapters;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.Reflection;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    public class SqlSourceControlClientFactory
    {
        /// <summary>
        /// Static, so its cache is shared by every instance made with the default constructor.
        /// </summary>
        private static readonly ISqlSourceControlDiscoverer
            DefaultDiscoverer = new CachingSqlSourceControlDiscoverer(new SqlSourceControlDiscoverer());
        private readonly ISqlSourceControlDiscoverer _sqlSourceControlDiscoverer;
        private readonly IResultHandler _clientResultHandler;

        public SqlSourceControlClientFactory()
        {
            var statusAdapterFactory = new StatusAdapterFactory();
            var authenticationAdapterFactory = new AuthenticationAdapterFactory();
            // The same status and authentication adapter factory instances go into both the
            // migrations factory and the versioned client factory.
            var migrationsClientFactory = new MigrationsV1ClientFactory(authenticationAdapterFactory, statusAdapterFactory);
            var versionedClientFactory = new VersionedSqlSourceControlClientFactory(statusAdapterFactory, authenticationAdapterFactory, migrationsClientFactory);
            _sqlSourceControlDiscoverer = DefaultDiscoverer;
            _clientResultHandler = new ClientResultHandler(versionedClientFactory);
        }

        internal SqlSourceControlClientFactory(ISqlSourceControlDiscoverer discoverer, IResultHandler clientResultHandler)
        {
            _sqlSourceControlDiscoverer = discoverer;
            _clientResultHandler = clientResultHandler;
        }

        public GetClientResult Get()
        {
            try
            {
                return _sqlSourceControlDiscoverer.Discover(_clientResultHandler);
            }
            catch (Exception ex)
            {
                // Only the exception message is kept in the result.
                return GetClientResult.Error(ex.Message);
            }
        }
    }
}
