/*
 * Pairs the XML form of a scripts folder location with a readable description, and both are
 * required. Equality and hashing use only the XML, so two locations with the same XML but
 * different descriptions are equal.
 */
using System;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    public class ScriptsFolderLocation : IEquatable<ScriptsFolderLocation>
    {
        public ScriptsFolderLocation(string xml, string description)
        {
            Xml = xml ?? throw new ArgumentNullException(nameof(xml));
            Description = description ?? throw new ArgumentNullException(nameof(description));
        }

        public string Xml { get; }
        public string Description { get; }

        public bool Equals(ScriptsFolderLocation other)
        {
            // A null argument compares the non-null Xml with null, which gives false.
            return string.Equals(Xml, other?.Xml, StringComparison.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ScriptsFolderLocation) obj);
        }

        public override int GetHashCode()
        {
            // Xml cannot be null after construction, so this never throws.
            return Xml.GetHashCode();
        }
    }
}
