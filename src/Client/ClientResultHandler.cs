/*
 * Turns each discovery outcome into a GetClientResult. When an assembly is found, it asks the
 * loader for a link object and hands that object to the versioned client factory to build the
 * installed client.
 */
using System;
using System.IO;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.Adapters;
using ZalriLio.SqlSourceControl.Client.MigrationsV1;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;
using ZalriLio.SqlSourceControl.Client.Version1;
using ZalriLio.SqlSourceControl.Client.Version2;

namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class ClientResultHandler : IResultHandler
    {
        private readonly IVersionedSqlSourceControlClientFactory _factory;

        public ClientResultHandler(IVersionedSqlSourceControlClientFactory factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            _factory = factory;
        }

        public GetClientResult NotInstalled()
        {
            return GetClientResult.NotInstalled();
        }

        public GetClientResult Unsupported(Version version, string assemblyPath)
        {
            if (version == null) { throw new ArgumentNullException("version"); }
            if (assemblyPath == null) { throw new ArgumentNullException("assemblyPath"); }
            return GetClientResult.UnsupportedVersion(
                string.Format("SQL Source Control {0} is not supported, please upgrade to version 4 or later to use this functionality.",
                    version.Major), assemblyPath);
        }

        /// <summary>
        /// Used when the expected assembly file is absent; the path fills both the message and the
        /// result.
        /// </summary>
        public GetClientResult Unsupported(string assemblyPath)
        {
            return GetClientResult.UnsupportedVersion(
                string.Format("Unable to find DLL for SQL Source Control link '{0}'", assemblyPath), assemblyPath);
        }

        public GetClientResult Error(string message)
        {
            return GetClientResult.Error(message);
        }

        /// <summary>
        /// Only the exception's message is kept; its type and stack trace are dropped.
        /// </summary>
        public GetClientResult Error(Exception exception)
        {
            if (exception == null) { throw new ArgumentNullException("exception"); }
            return GetClientResult.Error(exception.Message);
        }

        public GetClientResult AssemblyFound(ITypeLoader loader, string assemblyPath)
        {
            if (loader == null) { throw new ArgumentNullException("loader"); }
            // The second link interface is tried first, so an assembly that implements both
            // interfaces yields the second-version client.
            var linkV2 = loader.GetInstance<ISOCCompareLink2>();
            if (linkV2 != null)
            {
                return GetClientResult.Installed(_factory.Create(linkV2), assemblyPath);
            }

            // Reached only when the loader returns null for the second interface; falls back to
            // the first one.
            var linkV1 = loader.GetInstance<ISOCCompareLink>();
            if (linkV1 != null)
            {
                return GetClientResult.Installed(_factory.Create(linkV1), assemblyPath);
            }

            // Neither link interface has an implementation, so the assembly loaded but offers
            // nothing usable.
            return GetClientResult.UnsupportedVersion("This version of SqlSourceControl is unsupported.", assemblyPath);
        }
    }
}
