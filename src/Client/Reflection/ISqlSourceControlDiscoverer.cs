/*
 * Locates the installation and reports the outcome through the supplied handler.
 */
namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    internal interface ISqlSourceControlDiscoverer
    {
        GetClientResult Discover(IResultHandler handler);
    }
}
