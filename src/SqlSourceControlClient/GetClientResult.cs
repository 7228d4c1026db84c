/*
 * Carries the outcome of looking for SQL Source Control: one of four load result kinds, plus a
 * client for Installed, a message for the other kinds, and the assembly path. The constructor is
 * private, so instances come only from the static factory methods, and each factory decides which
 * fields are filled.
 */
using System;
using ZalriLio.SqlSourceControl.Client.Reflection;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client
{
    [DoNotCapture]
    [DoNotCaptureVariables]
    public class GetClientResult
    {
        private GetClientResult(SqlSourceControlLoadResultType result, ISqlSourceControlClient client, string message, string assemblyPath)
        {
            Result = result;
            Client = client;
            Message = message;
            // A null path is stored as an empty string, so AssemblyPath is never null; Error
            // passes null and ends up with an empty path.
            AssemblyPath = assemblyPath ?? "";
        }

        public static GetClientResult NotInstalled()
        {
            return new GetClientResult(SqlSourceControlLoadResultType.NotInstalled, null, "SQL Source Control not installed", "");
        }

        public static GetClientResult Installed(ISqlSourceControlClient client, string assemblyPath = null)
        {
            // A null client is rejected, so an Installed result always has a Client; its Message
            // stays null.
            return new GetClientResult(SqlSourceControlLoadResultType.Installed, client ?? throw new ArgumentNullException(nameof(client)), null, assemblyPath);
        }

        public static GetClientResult UnsupportedVersion(string message, string assemblyPath = "")
        {
            return new GetClientResult(SqlSourceControlLoadResultType.UnsupportedVersion, null, message ?? throw new ArgumentNullException(nameof(message)), assemblyPath);
        }

        public static GetClientResult Error(string message)
        {
            return new GetClientResult(SqlSourceControlLoadResultType.ErrorLoading, null, message ?? throw new ArgumentNullException(nameof(message)), null);
        }

        public SqlSourceControlLoadResultType Result { get; }
        public string Message { get; }
        public ISqlSourceControlClient Client { get;  }
        public string AssemblyPath { get; }
    }
}
