/*
 * Builds a fresh authentication adapter around the given callbacks on each call; the factory keeps
 * no state and does no null check itself.
 */
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.Adapters
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class AuthenticationAdapterFactory : IAuthenticationAdapterFactory
    {
        public ISOCCompareCallBacks Create(IAuthenticationCallbacks authenticationCallbacks)
        {
            return new AdaptedSocCompareCallbacks(authenticationCallbacks);
        }
    }
}
