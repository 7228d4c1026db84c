/*
 * Possible outcomes of trying to load the installed source-control client.
 */
namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    public enum SqlSourceControlLoadResultType
    {
        NotInstalled,
        Installed,
        UnsupportedVersion,
        ErrorLoading
    }
}
