/*
 * Builds a migrations client bound to one compare-interface link object.
 */
using ZalriLio.SOCCompareInterface;

namespace ZalriLio.SqlSourceControl.Client.MigrationsV1
{
    internal interface IMigrationsV1ClientFactory
    {
        MigrationsV1Client Create(ISOCCompareLink compareLink);
    }
}
