/*
 * Creates a new status adapter around the supplied callbacks on every call, holding no state and
 * passing null through unchecked.
 */
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.Adapters
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class StatusAdapterFactory : IStatusAdapterFactory
    {
        public ISOCCompareStatus Create(IStatusCallbacks statusCallbacks)
        {
            return new AdaptedStatusCallbacks(statusCallbacks);
        }
    }
}
