// Stand-in for SQL Source Control, the host program that ships ZalriLio.SQLSourceControl.CommonUI.dll: what its
// link classes share, with no window, on plain folders. A location is <ISOCCompareLocation type="…" path="…" />; its
// repository is the folder at path, holding one folder a revision, named 1, 2, 3…, Head the highest. The linked
// databases and the custom repository come from LinkedDatabases.xml beside this DLL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZalriLio.SOCCompareInterface;

namespace ZalriLio.SQLSourceControl.CommonUI
{
    public abstract class CompareLinkBase
    {
        public ISOCCompareLocation GetScriptFolderLocation(string xml)
        {
            return new Location(xml);
        }

        public IEnumerable<ISOCCompareLinkedDatabase> GetLinkedDatabases()
        {
            return LinkedDatabases().Elements("LinkedDatabase").Select(x => new LinkedDatabase(x)).ToList();
        }

        // The custom repository dialog, answered as if the user had entered <CustomRepository> of LinkedDatabases.xml.
        public bool TryGetCustomDatabaseLink(ISOCCompareCallBacks callBacks, out ISOCCompareLocation scriptsLocation, out ISOCCompareLocation migrationsLocation)
        {
            var custom = LinkedDatabases().Element("CustomRepository");
            scriptsLocation = Location.In(custom, "Scripts");
            migrationsLocation = Location.In(custom, "Migrations");
            return scriptsLocation != null;
        }

        protected static void ExportRevision(ISOCCompareLocation location, string exportPath, string revision, ISOCCompareStatus status, ISOCCompareCallBacks callBacks)
        {
            Authenticate(location, callBacks);
            var folder = Path.Combine(location.GetDescription(), revision ?? Newest(location) ?? throw new InvalidOperationException("The repository has no revision."));
            var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            for (var i = 0; i < files.Length; i++)
            {
                if (status.CheckForCancel()) throw new OperationCanceledException();
                var name = files[i].Substring(folder.Length + 1);
                var target = Path.Combine(exportPath, name);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(files[i], target, true);
                status.Update(name, (i + 1) * 100 / files.Length);
            }
        }

        // Head's name, or null where the repository has no revision.
        protected static string Head(ISOCCompareLocation location, ISOCCompareCallBacks callBacks)
        {
            Authenticate(location, callBacks);
            return Newest(location);
        }

        private static string Newest(ISOCCompareLocation location)
        {
            return Directory.GetDirectories(location.GetDescription()).Select(Path.GetFileName)
                .Where(x => long.TryParse(x, out _)).OrderBy(long.Parse).LastOrDefault();
        }

        private static void Authenticate(ISOCCompareLocation location, ISOCCompareCallBacks callBacks)
        {
            if (!callBacks.TryGetAuthentication(location.GetDescription(), Environment.UserName, out _, out _))
            {
                throw new OperationCanceledException("Authentication was cancelled.");
            }
        }

        private static XElement LinkedDatabases()
        {
            var file = Path.Combine(Path.GetDirectoryName(typeof(CompareLinkBase).Assembly.Location), "LinkedDatabases.xml");
            return File.Exists(file) ? XElement.Load(file) : new XElement("LinkedDatabases");
        }

        private sealed class Location : ISOCCompareLocation
        {
            private readonly string _xml;
            private readonly string _path;

            public Location(string xml)
            {
                _xml = xml;
                _path = (string)XElement.Parse(xml).Attribute("path");
            }

            public static Location In(XElement parent, string name)
            {
                var location = parent?.Element(name)?.Element("ISOCCompareLocation");
                return location == null ? null : new Location(location.ToString());
            }

            public string ToXml() => _xml;
            public string GetDescription() => _path;
        }

        private sealed class LinkedDatabase : ISOCCompareLinkedDatabase
        {
            public LinkedDatabase(XElement database)
            {
                ServerAndInstanceName = (string)database.Attribute("server");
                DatabaseName = (string)database.Attribute("database");
                MigrationsEnabled = (bool?)database.Attribute("migrationsEnabled") ?? false;
                MigrationsSupported = (bool?)database.Attribute("migrationsSupported") ?? false;
                ScriptsLocation = Location.In(database, "Scripts");
                MigrationsLocation = Location.In(database, "Migrations");
            }

            public string ServerAndInstanceName { get; }
            public string DatabaseName { get; }
            public ISOCCompareLocation ScriptsLocation { get; }
            public bool MigrationsEnabled { get; }
            public bool MigrationsSupported { get; }
            public ISOCCompareLocation MigrationsLocation { get; }
        }
    }
}
