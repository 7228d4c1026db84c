/*
 * Implements the migrations operations over a first-version compare-interface link. Each call
 * first turns the folder location's XML back into the link's own location object and then calls
 * the link. The caller's status and authentication callbacks are wrapped in fresh adapters from
 * the injected factories. The link and both factories are set once in the constructor and never
 * change.
 */
using System;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.Adapters;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.MigrationsV1
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class MigrationsV1Client : IMigrationsV1Client
    {
        private readonly ISOCCompareLink _socCompareLink;
        private readonly IAuthenticationAdapterFactory _authenticationAdapterFactory;
        private readonly IStatusAdapterFactory _statusAdapterFactory;

        /// <summary>
        /// All three dependencies are required, so a null fails here rather than later inside a
        /// call.
        /// </summary>
        public MigrationsV1Client(ISOCCompareLink socCompareLink, IAuthenticationAdapterFactory authenticationAdapterFactory, IStatusAdapterFactory statusAdapterFactory)
        {
            if (socCompareLink == null) { throw new ArgumentNullException("socCompareLink"); }
            if (authenticationAdapterFactory == null) { throw new ArgumentNullException("authenticationAdapterFactory"); }
            if (statusAdapterFactory == null) { throw new ArgumentNullException("statusAdapterFactory"); }

            _socCompareLink = socCompareLink;
            _authenticationAdapterFactory = authenticationAdapterFactory;
            _statusAdapterFactory = statusAdapterFactory;
        }

        public Revision GetHeadRevision(MigrationsV1FolderLocation migrationsV1FolderLocation, IAuthenticationCallbacks authenticationCallbacks)
        {
            if (migrationsV1FolderLocation == null) { throw new ArgumentNullException("migrationsV1FolderLocation"); }
            if (authenticationCallbacks == null) { throw new ArgumentNullException("authenticationCallbacks"); }
            // The link's location is rebuilt from the stored XML on every call; nothing is cached
            // between calls.
            var socCompareLocation = _socCompareLink.GetScriptFolderLocation(migrationsV1FolderLocation.Xml);
            // The link's raw head revision is wrapped in the client's Revision type, and a fresh
            // authentication adapter is made for this one call.
            return new Revision(_socCompareLink.GetHeadRevision(socCompareLocation, _authenticationAdapterFactory.Create(authenticationCallbacks)));
        }

        public bool IsMigrationsSupported(MigrationsV1FolderLocation migrationsV1FolderLocation)
        {
            if (migrationsV1FolderLocation == null) { throw new ArgumentNullException("migrationsV1FolderLocation"); }
            var socCompareLocation = _socCompareLink.GetScriptFolderLocation(migrationsV1FolderLocation.Xml);
            return _socCompareLink.IsMigrationsSupported(socCompareLocation);
        }

        public void Export(MigrationsV1FolderLocation migrationsV1FolderLocation, string exportFolder, Revision revision, IStatusCallbacks statusCallbacks, IAuthenticationCallbacks authenticationCallbacks)
        {
            if (migrationsV1FolderLocation == null) { throw new ArgumentNullException("migrationsV1FolderLocation"); }
            if (exportFolder == null) { throw new ArgumentNullException("exportFolder"); }
            if (revision == null) { throw new ArgumentNullException("revision"); }
            if (statusCallbacks == null) { throw new ArgumentNullException("statusCallbacks"); }
            if (authenticationCallbacks == null) { throw new ArgumentNullException("authenticationCallbacks"); }

            var socCompareLocation = _socCompareLink.GetScriptFolderLocation(migrationsV1FolderLocation.Xml);
            // The Revision is converted to a nullable long before being passed on, and both
            // callback objects are wrapped in new adapters for this call only.
            _socCompareLink.ExportMigrationsFolder(socCompareLocation, exportFolder, revision.ToNullableLong(), _statusAdapterFactory.Create(statusCallbacks), _authenticationAdapterFactory.Create(authenticationCallbacks));
        }

        public MigrationsV1FolderLocation GetMigrationsV1FolderLocation(string xml)
        {
            var socCompareLocation = _socCompareLink.GetScriptFolderLocation(xml);
            // When the link yields no location for the given XML, null is returned instead of an
            // exception being thrown.
            if (socCompareLocation != null)
            {
                // The result is built from the link's own serialised XML and description, so Xml
                // holds the link's serialised form rather than the input string.
                return new MigrationsV1FolderLocation(socCompareLocation.ToXml(), socCompareLocation.GetDescription());
            }

            return null;
        }
    }
}
