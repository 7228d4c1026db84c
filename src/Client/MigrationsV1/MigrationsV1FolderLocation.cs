/*
 * Immutable identity of a migrations folder, holding its XML and a display description, both
 * required. Equality and hashing use only the XML. Two locations with the same XML but different
 * descriptions therefore count as equal. The object overload of Equals also requires identical
 * runtime types.
 */
using System;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.MigrationsV1
{
    [DoNotCapture, DoNotCaptureVariables]
    public class MigrationsV1FolderLocation : IEquatable<MigrationsV1FolderLocation>
    {
        public MigrationsV1FolderLocation(string xml, string description)
        {
            if (xml == null) {throw new ArgumentNullException("xml");}
            if (description == null) { throw new ArgumentNullException("description"); }

            Xml = xml;
            Description = description;
        }

        public string Xml { get; private set; }
        public string Description { get; private set; }
        
        public bool Equals(MigrationsV1FolderLocation other)
        {
            return string.Equals(Xml, other?.Xml, StringComparison.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((MigrationsV1FolderLocation)obj);
        }

        public override int GetHashCode()
        {
            return Xml.GetHashCode();
        }        
    }
}
