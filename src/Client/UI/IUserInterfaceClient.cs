/*
 * Opens the version-history and custom-repository dialogs, passing credential callbacks in case
 * the repository needs them.
 */
namespace ZalriLio.SqlSourceControl.Client.UI
{
    public interface IUserInterfaceClient
    {
        VersionHistoryDialogResult ShowVersionHistoryDialog(ScriptsFolderLocation location, IAuthenticationCallbacks authenticationCallbacks);
        CustomRepositoryDialogResult ShowCustomRepositoryDialog(IAuthenticationCallbacks authenticationCallbacks);
    }
}
