/*
 * Result of the version history dialog; the UI clients set Value only when HasValue is true and
 * leave it null otherwise.
 */
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.UI
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    public class VersionHistoryDialogResult
    {
        public VersionHistoryDialogResult(bool hasValue, Revision value)
        {
            HasValue = hasValue;
            Value = value;
        }

        public bool HasValue { get; }
        public Revision Value { get; }
    }
}
