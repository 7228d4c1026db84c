/*
 * Finds the installation folder and loads its UI assembly, reporting each outcome through a result
 * handler. Candidate folders come first from an environment-variable override, then from the
 * native and Wow6432Node Windows uninstall registry keys. The first non-empty candidate wins. The
 * assembly must exist and have major version 4 or above before it is loaded. An assembly-resolve
 * handler is then hooked so that its dependencies can be found in the install folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;
using System.Linq;

namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class SqlSourceControlDiscoverer : ISqlSourceControlDiscoverer
    {
        public GetClientResult Discover(IResultHandler handler)
        {
            if (handler == null) { throw new ArgumentNullException("handler"); }

            // The override is listed first, so a set environment variable beats any registry
            // entry. Null or empty entries, such as an unset variable or a missing
            // InstallLocation, are skipped.
            var socLocation = ListOfInstallations().FirstOrDefault(x => !string.IsNullOrEmpty(x));

            if (string.IsNullOrEmpty(socLocation))
            {
                return handler.NotInstalled();
            }

            var socUIAssemblyFilePath = Path.Combine(socLocation, "ZalriLio.SQLSourceControl.CommonUI.dll");

            // A missing file is reported as unsupported rather than not installed, because an
            // install folder was found.
            if (!FileExists(socUIAssemblyFilePath))
            {
                return handler.Unsupported(socUIAssemblyFilePath);
            }

            var assemblyVersion = GetAssemblyVersion(socUIAssemblyFilePath);
            if (assemblyVersion.Major < 4)
            {
                return handler.Unsupported(assemblyVersion, socUIAssemblyFilePath);
            }

            GetClientResult result;
            // Loading, resolver setup and the handler's own work share one try, so any exception
            // from them becomes an error result instead of escaping.
            try
            {
                var socInterfaceAssembly = LoadSocAssembly(socUIAssemblyFilePath);
                SetUpAssemblyResolver(socLocation);
                
                var loader = new TypeLoader(socInterfaceAssembly);
                result = handler.AssemblyFound(loader, socUIAssemblyFilePath);
            }
            catch (Exception exception)
            {
                result = handler.Error(exception);
            }
            return result;
        }

        protected virtual Version GetAssemblyVersion(string assemblyPath)
        {
            return AssemblyName.GetAssemblyName(assemblyPath).Version;
        }

        protected virtual bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        protected virtual IEnumerable<string> ListOfInstallations()
        {
            var result = new List<string>();
            var localMachine = Registry.LocalMachine;
            var subKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            var subKeyForWow6432 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            
            result.Add(Environment.GetEnvironmentVariable("SOC_INSTALLATION_LOCATION_OVERRIDE"));
            result.AddRange(AddProgramsFromSubKey(localMachine, subKey));
            result.AddRange(AddProgramsFromSubKey(localMachine, subKeyForWow6432));

            return result;
        }

        private IEnumerable<string> AddProgramsFromSubKey(RegistryKey localMachine, string subKey)
        {
            var result = new List<string>();
            // OpenSubKey returns null when the key is absent, for example Wow6432Node on a 32-bit
            // system, so that case yields nothing.
            using (var registryKey = localMachine.OpenSubKey(subKey))
            {
                if (registryKey == null)
                {
                    return Enumerable.Empty<string>();
                }

                foreach (var programName in registryKey.GetSubKeyNames())
                {
                    // A SecurityException from one unreadable program key is swallowed so the scan
                    // continues with the rest.
                    try
                    {
                        using (var subKeyProgram = localMachine.OpenSubKey(subKey + @"\" + programName))
                        {
                            var displayName = subKeyProgram.GetValue("DisplayName") as string;
                            // A case-insensitive prefix test on the display name decides which
                            // entries count.
                            if (displayName != null && displayName.StartsWith("SQL Source Control", StringComparison.OrdinalIgnoreCase))
                            {
                                // InstallLocation may be missing or not a string, which adds null;
                                // the caller skips it.
                                result.Add(subKeyProgram.GetValue("InstallLocation") as string);
                            }
                        }
                    }
                    catch (System.Security.SecurityException)
                    {
                    }
                }
            }
            return result;
        }

        protected virtual Assembly LoadSocAssembly(string assemblyPath)
        {
            return Assembly.LoadFile(assemblyPath);
        }

        private void SetUpAssemblyResolver(string socInstallPath)
        {
            // The handler runs when the runtime cannot resolve an assembly by itself, and it first
            // checks the assemblies already loaded in the domain.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var requestedAssemblyName = new AssemblyName(args.Name);

                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Any already loaded copy of the compare interface library satisfies a request for it,
                    // whatever version was asked for.
                    if (IsSocCompareInterface(args.Name) && IsSocCompareInterface(assembly.FullName))
                    {
                        return assembly;
                    }

                    // Otherwise, only an exact full-name match, including the version, is reused.
                    if (assembly.FullName == args.Name)
                    {
                        return assembly;
                    }
                }

                Assembly loadedAssembly;
                // As a last resort, the file named after the simple assembly name is loaded from
                // the install folder. Returning null lets resolution fail normally.
                if (TryLoadFromIfExists(socInstallPath, requestedAssemblyName, out loadedAssembly))
                {
                    return loadedAssembly;
                }

                return null;
            };
        }

        private static bool IsSocCompareInterface(string name)
        {
            return name.StartsWith("ZalriLio.SOCCompareInterface");
        }

        private static bool TryLoadFromIfExists(string dir, AssemblyName requestedAssemblyName, out Assembly assembly)
        {
            var pathToAssembly = Path.Combine(dir, requestedAssemblyName.Name + ".dll");

            if (File.Exists(pathToAssembly))
            {
                var temp = Assembly.LoadFrom(pathToAssembly);

                // The file is loaded before its name is checked; on a full-name mismatch it stays
                // loaded but is not returned.
                if (temp.GetName().FullName == requestedAssemblyName.FullName)
                {
                    assembly = temp;
                    return true;
                }
            }

            assembly = null;
            return false;
        }
    }
}
