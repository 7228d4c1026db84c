/*
 * Builds the public client for whichever link interface was discovered, pairing each link with the
 * matching UI client. The status and authentication adapter factories are shared by every client
 * it builds. Only the first-version client also receives the migrations client factory.
 */
using System;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.Adapters;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;
using ZalriLio.SqlSourceControl.Client.Version1;
using ZalriLio.SqlSourceControl.Client.Version2;

namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class VersionedSqlSourceControlClientFactory : IVersionedSqlSourceControlClientFactory
    {
        private readonly IStatusAdapterFactory _statusAdapterFactory;
        private readonly IAuthenticationAdapterFactory _authenticationAdapterFactory;
        private readonly IMigrationsV1ClientFactory _migrationsV1ClientFactory;

        /// <summary>
        /// All three factories are required up front, so missing wiring fails at construction.
        /// </summary>
        public VersionedSqlSourceControlClientFactory(IStatusAdapterFactory statusAdapterFactory, IAuthenticationAdapterFactory authenticationAdapterFactory, IMigrationsV1ClientFactory migrationsV1ClientFactory)
        {
            if (statusAdapterFactory == null) { throw new ArgumentNullException("statusAdapterFactory"); }
            if (authenticationAdapterFactory == null) { throw new ArgumentNullException("authenticationAdapterFactory"); }
            if (migrationsV1ClientFactory == null) { throw new ArgumentNullException("migrationsV1ClientFactory"); }

            _statusAdapterFactory = statusAdapterFactory;
            _authenticationAdapterFactory = authenticationAdapterFactory;
            _migrationsV1ClientFactory = migrationsV1ClientFactory;
        }

        public ISqlSourceControlClient Create(ISOCCompareLink link)
        {
            if (link == null) {throw new ArgumentNullException("link");}
            // The UI client gets the same link and authentication factory as the main client, so
            // both talk to one link object.
            var userInterfaceClient = new UserInterfaceClientVersion1(link, _authenticationAdapterFactory);
            
            return new SqlSourceControlClientVersion1(link, _statusAdapterFactory, _authenticationAdapterFactory, _migrationsV1ClientFactory, userInterfaceClient);
        }

        public ISqlSourceControlClient Create(ISOCCompareLink2 link)
        {
            if (link == null) { throw new ArgumentNullException("link"); }
            // This follows the same pairing as the first version, but no migrations factory is
            // passed, so this client gets no migrations client from this factory.
            var userInterfaceClient = new UserInterfaceClientVersion2(link, _authenticationAdapterFactory);

            return new SqlSourceControlClientVersion2(link, _statusAdapterFactory, _authenticationAdapterFactory, userInterfaceClient);
        }
    }
}
