/*
 * Adapts the ISOCCompareLink interface to ISqlSourceControlClient. Linked databases and locations
 * from the link become this library's immutable types. Locations travel as XML and are turned back
 * into link locations with GetScriptFolderLocation whenever an operation needs one. Export wraps
 * the caller's callbacks in status and authentication adapters before calling the link, and it
 * passes the revision as a nullable long, so only Head or numeric revisions can be exported. The
 * UI client is supplied from outside and returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.Adapters;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;
using ZalriLio.SqlSourceControl.Client.UI;

namespace ZalriLio.SqlSourceControl.Client.Version1
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    internal class SqlSourceControlClientVersion1 : ISqlSourceControlClient
    {
        private readonly ISOCCompareLink _compareLink;
        private readonly IStatusAdapterFactory _statusAdapterFactory;
        private readonly IAuthenticationAdapterFactory _authenticationAdapterFactory;
        private readonly IMigrationsV1ClientFactory _migrationsV1ClientFactory;
        private readonly UserInterfaceClientVersion1 _userInterfaceClient;

        public SqlSourceControlClientVersion1(ISOCCompareLink compareLink, IStatusAdapterFactory statusAdapterFactory, IAuthenticationAdapterFactory authenticationAdapterFactory, IMigrationsV1ClientFactory migrationsV1ClientFactory, UserInterfaceClientVersion1 userInterfaceClient)
        {
            _compareLink = compareLink ?? throw new ArgumentNullException(nameof(compareLink));
            _statusAdapterFactory = statusAdapterFactory ?? throw new ArgumentNullException(nameof(statusAdapterFactory));
            _authenticationAdapterFactory = authenticationAdapterFactory ?? throw new ArgumentNullException(nameof(authenticationAdapterFactory));
            _migrationsV1ClientFactory = migrationsV1ClientFactory;
            _userInterfaceClient = userInterfaceClient ?? throw new ArgumentNullException(nameof(userInterfaceClient));
        }

        public IEnumerable<SqlSourceControlLinkedDatabase> GetLinkedDatabases()
        {
            // Select is lazy: each linked database is converted only when the sequence is
            // enumerated, and a null entry throws at that point rather than here.
            return _compareLink.GetLinkedDatabases().Select(ConvertToSqlSourceControlLinkedDatabase);
        }

        public ScriptsFolderLocation GetScriptsFolderLocation(string xml)
        {
            return ConvertToScriptsLocation(_compareLink.GetScriptFolderLocation(xml));
        }

        public IMigrationsV1Client GetMigrationsV1Client()
        {
            // Builds a new migrations client over the same link on every call.
            return _migrationsV1ClientFactory.Create(_compareLink);
        }

        public IUserInterfaceClient GetUserInterfaceClient()
        {
            return _userInterfaceClient;
        }

        public bool SupportsHistory(string xml)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            // SelectSingleNode from the document matches only a root element named
            // ISOCCompareLocation. Malformed XML makes LoadXml throw, while a missing element or
            // type attribute gives false.
            var xmlAttribute = xmlDocument.SelectSingleNode("ISOCCompareLocation")?.Attributes?["type"];
            if (xmlAttribute == null) return false; // Don't even know what this is

            var type = xmlAttribute.Value.ToLowerInvariant();
            // The type is lower-cased, so the check ignores case. The four listed types report no
            // history, and any other type, even one not recognised here, reports history. For
            // example, type="GitLocalLocation" becomes gitlocallocation and returns false.
            return (type != "workingfoldergenericlocation" && type != "genericlocation" && type != "gitlocallocation" && type != "gitgenericlocation");
        }
        
        private SqlSourceControlLinkedDatabase ConvertToSqlSourceControlLinkedDatabase(ISOCCompareLinkedDatabase compareLinkedDatabase)
        {
            if (compareLinkedDatabase == null) throw new ArgumentNullException(nameof(compareLinkedDatabase));

            var migrationsV1FolderLocation = GetMigrationsV1FolderLocation(compareLinkedDatabase);
            // The migration flags are copied exactly as the link reports them, even when the
            // migrations location below is null.
            return new SqlSourceControlLinkedDatabase(compareLinkedDatabase.ServerAndInstanceName, compareLinkedDatabase.DatabaseName, ConvertToScriptsLocation(compareLinkedDatabase.ScriptsLocation), compareLinkedDatabase.MigrationsEnabled, compareLinkedDatabase.MigrationsSupported, migrationsV1FolderLocation
                );
        }

        /// <summary>
        /// Gives a migrations location only when the link reports migrations both enabled and
        /// supported and it actually has a location; otherwise it gives null.
        /// </summary>
        private static MigrationsV1FolderLocation GetMigrationsV1FolderLocation(ISOCCompareLinkedDatabase compareLinkedDatabase)
        {
            if (!compareLinkedDatabase.MigrationsEnabled || !compareLinkedDatabase.MigrationsSupported)
                return null;

            var migrationsLocation = compareLinkedDatabase.MigrationsLocation;
            return migrationsLocation == null ? null : new MigrationsV1FolderLocation(migrationsLocation.ToXml(), migrationsLocation.GetDescription());
        }

        /// <summary>
        /// Keeps the XML, which can be turned back into a link location, and the description, for
        /// display.
        /// </summary>
        private static ScriptsFolderLocation ConvertToScriptsLocation(ISOCCompareLocation scriptsLocation)
        {
            return new ScriptsFolderLocation(scriptsLocation.ToXml(), scriptsLocation.GetDescription());
        }

        public void Export(ScriptsFolderLocation scriptsFolderLocation, string exportPath, Revision revision, IStatusCallbacks statusCallbacks, IAuthenticationCallbacks authenticationCallbacks)
        {
            // Every argument is checked before any adapter is built or the link is used.
            if (scriptsFolderLocation == null) throw new ArgumentNullException(nameof(scriptsFolderLocation));
            if (exportPath == null) throw new ArgumentNullException(nameof(exportPath));
            if (revision == null) throw new ArgumentNullException(nameof(revision));
            if (statusCallbacks == null) throw new ArgumentNullException(nameof(statusCallbacks));
            if (authenticationCallbacks == null) throw new ArgumentNullException(nameof(authenticationCallbacks));

            var status = _statusAdapterFactory.Create(statusCallbacks);
            var authentication = _authenticationAdapterFactory.Create(authenticationCallbacks);

            // The link works with its own location objects, so the location is rebuilt from the
            // stored XML.
            var scriptsLocation = _compareLink.GetScriptFolderLocation(scriptsFolderLocation.Xml);
            // Head becomes null and a numeric revision becomes its value; a non-numeric revision
            // such as a hash throws ArgumentException here, before the link's Export runs.
            _compareLink.Export(scriptsLocation, exportPath, revision.ToNullableLong(), status, authentication);
        }
    }
}
