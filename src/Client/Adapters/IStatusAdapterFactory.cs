/*
 * Contract for wrapping client status callbacks as a compare-interface status object.
 */
using ZalriLio.SOCCompareInterface;

namespace ZalriLio.SqlSourceControl.Client.Adapters
{
    internal interface IStatusAdapterFactory
    {
        ISOCCompareStatus Create(IStatusCallbacks statusCallbacks);
    }
}
