/*
 * Supplies a user name and password when a server needs credentials.
 */
namespace ZalriLio.SqlSourceControl.Client
{
    public interface IAuthenticationCallbacks
    {
        bool TryGetAuthentication(string serverDescription, string initialUsername, out string username, out string password);
    }
}
