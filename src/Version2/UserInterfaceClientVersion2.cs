/*
 * Shows the ISOCCompareLink2 history and custom repository dialogs and turns their output into
 * this library's result types. Each call first wraps the caller's authentication callbacks in a
 * new adapter. Revisions come back as strings and are wrapped unchanged in Revision. The
 * migrations output of the custom repository dialog is discarded, so these results never carry a
 * migrations location.
 */
using System;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;
using ZalriLio.SqlSourceControl.Client.UI;

namespace ZalriLio.SqlSourceControl.Client.Version2
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    internal class UserInterfaceClientVersion2 : IUserInterfaceClient
    {
        private readonly ISOCCompareLink2 _socCompareLink;
        private readonly IAuthenticationAdapterFactory _authenticationAdapterFactory;

        internal UserInterfaceClientVersion2(ISOCCompareLink2 socCompareLink, IAuthenticationAdapterFactory authenticationAdapterFactory)
        {
            _socCompareLink = socCompareLink ?? throw new ArgumentNullException(nameof(socCompareLink));
            _authenticationAdapterFactory = authenticationAdapterFactory ?? throw new ArgumentNullException(nameof(authenticationAdapterFactory));
        }

        public VersionHistoryDialogResult ShowVersionHistoryDialog(ScriptsFolderLocation location, IAuthenticationCallbacks authenticationCallbacks)
        {
            if (location == null) throw new ArgumentNullException(nameof(location));
            if (authenticationCallbacks == null) throw new ArgumentNullException(nameof(authenticationCallbacks));

            var authentication = _authenticationAdapterFactory.Create(authenticationCallbacks);

            // The location is rebuilt from its XML because the link works with its own location
            // objects.
            var scriptsLocation = _socCompareLink.GetScriptFolderLocation(location.Xml);
            string revision;
            // The empty string and a null string are passed to the link as they are; the revision
            // it returns is used only when the call returns true.
            var hasValue = _socCompareLink.ShowHistory(scriptsLocation, "", default(string), authentication, out revision);
            // new Revision throws on null, so a true result with a null revision string ends in
            // ArgumentNullException here instead of a result.
            var value = hasValue ? new Revision(revision) : null;
            return new VersionHistoryDialogResult(hasValue, value);
        }

        public CustomRepositoryDialogResult ShowCustomRepositoryDialog(IAuthenticationCallbacks authenticationCallbacks)
        {
            if (authenticationCallbacks == null) throw new ArgumentNullException(nameof(authenticationCallbacks));

            var authentication = _authenticationAdapterFactory.Create(authenticationCallbacks);
            // The second out value, the migrations location, is discarded with _, which is why
            // null is passed for migrations below.
            var hasValue = _socCompareLink.TryGetCustomDatabaseLink(authentication, out var isocLocation, out _);

            // The scripts location becomes null when the link gives none, even if hasValue is
            // true.
            var scriptsLocation = isocLocation == null
                ? null : new ScriptsFolderLocation(isocLocation.ToXml(), isocLocation.GetDescription());

            return new CustomRepositoryDialogResult(hasValue, scriptsLocation, null);
        }
    }
}
