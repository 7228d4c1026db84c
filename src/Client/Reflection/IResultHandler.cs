/*
 * Callback set a discoverer uses to report each outcome of locating the installed assembly, from
 * not installed through unsupported or failed to found with a loader.
 */
using System;

namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    /// <summary>
    /// Returns a GetClientResult
    /// </summary>
    internal interface IResultHandler
    {
        GetClientResult NotInstalled();
        GetClientResult Unsupported(Version version, string assemblyPath);
        GetClientResult Unsupported(string assemblyPath);
        GetClientResult Error(string message);
        GetClientResult Error(Exception exception);
        GetClientResult AssemblyFound(ITypeLoader loader, string assemblyPath);
    }
}
