/*
 * Holds the two callback-adapter factories and builds a migrations client for each link handed in.
 * Every client it creates shares those same factory instances. The factories are stored without
 * checks, so a null only fails when the created client's constructor rejects it.
 */
using System;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.Adapters;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.MigrationsV1
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class MigrationsV1ClientFactory : IMigrationsV1ClientFactory
    {
        private readonly IAuthenticationAdapterFactory _authenticationAdapterFactory;
        private readonly IStatusAdapterFactory _statusAdapterFactory;

        public MigrationsV1ClientFactory(IAuthenticationAdapterFactory authenticationAdapterFactory, IStatusAdapterFactory statusAdapterFactory)
        {
            _authenticationAdapterFactory = authenticationAdapterFactory;
            _statusAdapterFactory = statusAdapterFactory;
        }

        public MigrationsV1Client Create(ISOCCompareLink compareLink)
        {
            if (compareLink == null) { throw new ArgumentNullException("compareLink"); }
            return new MigrationsV1Client(compareLink, _authenticationAdapterFactory, _statusAdapterFactory);
        }
    }
}
