/*
 * Contract for turning client authentication callbacks into the compare-interface callback type.
 */
using ZalriLio.SOCCompareInterface;

namespace ZalriLio.SqlSourceControl.Client
{
    internal interface IAuthenticationAdapterFactory
    {
        ISOCCompareCallBacks Create(IAuthenticationCallbacks authenticationCallbacks);
    }
}
