/*
 * Represents a source-control revision as text, with a shared Head instance whose stored value is
 * null. Equality and hashing look only at the stored string, so two instances built from the same
 * text are equal, and only the private constructor produces the null value that Head uses.
 */
using System;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    public class Revision : IEquatable<Revision>
    {
        public static readonly Revision Head = new Revision();
        private readonly string _revision;

        private Revision()
        {}

        internal Revision(long revision)
        {
            // Numeric revisions are stored as their text form, so new Revision(42) equals new
            // Revision("42").
            _revision = revision.ToString();
        }

        public Revision(string revision)
        {
            _revision = revision ?? throw new ArgumentNullException("revision cannot be null.");
        }

        /// <summary>
        /// Converts for callers that need a number: Head gives null, a numeric string such as "42"
        /// gives 42, and any other text, such as a hash, throws ArgumentException.
        /// </summary>
        internal long? ToNullableLong()
        {
            if (_revision == null) return null;
            if (long.TryParse(_revision, out var result)) return result;
            throw new ArgumentException($"Failed to parse revision \"{_revision}\" to type long.");
        }

        public override string ToString()
        {
            // Head prints as "Head" but still holds null, so new Revision("Head") is not equal to
            // Head.
            return _revision ?? "Head";
        }

        public bool Equals(Revision other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(_revision, other._revision);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Revision) obj);
        }

        public override int GetHashCode()
        {
            return _revision?.GetHashCode() ?? 0;
        }

        public static bool operator ==(Revision left, Revision right)
        {
            // The static object.Equals returns true when both sides are null, false when only one
            // is, and otherwise calls the override below.
            return Equals(left, right);
        }

        public static bool operator !=(Revision left, Revision right)
        {
            return !Equals(left, right);
        }
    }
}
