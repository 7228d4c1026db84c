/*
 * Shows the link's history and custom repository dialogs and turns what they return into this
 * library's result types. Each call first wraps the caller's authentication callbacks in a new
 * adapter. History revisions come back as a long and are wrapped in Revision, so they print as
 * decimal numbers. The custom repository dialog can return both a scripts location and a
 * migrations location.
 */
using System;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;
using ZalriLio.SqlSourceControl.Client.UI;

namespace ZalriLio.SqlSourceControl.Client.Version1
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    internal class UserInterfaceClientVersion1 : IUserInterfaceClient
    {
        private readonly ISOCCompareLink _socCompareLink;
        private readonly IAuthenticationAdapterFactory _authenticationAdapterFactory;

        internal UserInterfaceClientVersion1(ISOCCompareLink socCompareLink, IAuthenticationAdapterFactory authenticationAdapterFactory)
        {
            _socCompareLink = socCompareLink ?? throw new ArgumentNullException(nameof(socCompareLink));
            _authenticationAdapterFactory = authenticationAdapterFactory ?? throw new ArgumentNullException(nameof(authenticationAdapterFactory));
        }

        public VersionHistoryDialogResult ShowVersionHistoryDialog(ScriptsFolderLocation location, IAuthenticationCallbacks authenticationCallbacks)
        {
            if (location == null) throw new ArgumentNullException(nameof(location));
            if (authenticationCallbacks == null) throw new ArgumentNullException(nameof(authenticationCallbacks));

            var authentication = _authenticationAdapterFactory.Create(authenticationCallbacks);

            var scriptsLocation = _socCompareLink.GetScriptFolderLocation(location.Xml);
            // The empty string and the null long are passed to the link as they are; the revision
            // it returns is read only when the call returns true.
            var hasValue = _socCompareLink.ShowHistory(scriptsLocation, "", default(long?), authentication, out long revision);

            // When the call returns false, the returned revision is ignored and Value is null, so
            // callers must check HasValue.
            var value = hasValue ? new Revision(revision) : null;
            return new VersionHistoryDialogResult(hasValue, value);
        }

        public CustomRepositoryDialogResult ShowCustomRepositoryDialog(IAuthenticationCallbacks authenticationCallbacks)
        {
            if (authenticationCallbacks == null) throw new ArgumentNullException(nameof(authenticationCallbacks));

            var authentication = _authenticationAdapterFactory.Create(authenticationCallbacks);
            // hasValue is stored as reported. Each location is converted on its own and becomes
            // null when the link gave none, so a true result can still carry null locations.
            var hasValue = _socCompareLink.TryGetCustomDatabaseLink(authentication, out var isocLocation, out var migrationsLocation);

            var scriptsLocation = isocLocation == null
                ? null : new ScriptsFolderLocation(isocLocation.ToXml(), isocLocation.GetDescription());
            var migrationsV1Location = migrationsLocation == null
                ? null : new MigrationsV1FolderLocation(migrationsLocation.ToXml(), migrationsLocation.GetDescription());

            return new CustomRepositoryDialogResult(hasValue, scriptsLocation, migrationsV1Location);
        }
    }
}
