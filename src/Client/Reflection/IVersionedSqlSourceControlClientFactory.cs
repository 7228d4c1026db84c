/*
 * Builds a client for either link version, chosen by the overload's argument type.
 */
using ZalriLio.SOCCompareInterface;

namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    internal interface IVersionedSqlSourceControlClientFactory
    {
        ISqlSourceControlClient Create(ISOCCompareLink link);
        ISqlSourceControlClient Create(ISOCCompareLink2 link);
    }
}
