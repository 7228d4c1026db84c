/*
 * Wraps the client's own authentication callbacks so they can be handed to the compare-interface
 * library as its callback type. Each credential request passes straight through, so the wrapped
 * object alone decides the returned user name and password.
 */
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.Adapters
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class AdaptedSocCompareCallbacks : ISOCCompareCallBacks
    {
        private readonly IAuthenticationCallbacks _authenticationCallbacks;

        public AdaptedSocCompareCallbacks(IAuthenticationCallbacks authenticationCallbacks)
        {
            _authenticationCallbacks = authenticationCallbacks;
        }

        public bool TryGetAuthentication(string serverDescription, string initialUserName, out string userName, out string password)
        {
            return _authenticationCallbacks.TryGetAuthentication(serverDescription, initialUserName, out userName, out password);
        }
    }
}
