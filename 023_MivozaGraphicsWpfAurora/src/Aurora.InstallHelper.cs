/*
 * Makes an embedded dependency assembly loadable. The static constructor first subscribes two
 * AppDomain resolve handlers. It then loads an assembly named after this assembly's simple name
 * plus '&'. When normal probing fails, AppendAssembly serves that name by reading the same-named
 * manifest resource, passing its stream through ClientService.UncheckDeployment, and loading the
 * returned bytes. CheckTeltanex answers resource lookups from the loaded dependency. Calling the
 * empty ListVector is enough to run the static constructor.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class StoreOptions
    {
        private static readonly Assembly _dependencyAssemblyCache;


        static StoreOptions()
        {
            // The handlers must be subscribed before the Assembly.Load below, because that load
            // relies on AppendAssembly to supply the assembly.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(CheckTeltanex);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AppendAssembly);

            Assembly aqlAssembly = Assembly.GetExecutingAssembly();
            string embeddedDependencyName = GetAssemblyName(aqlAssembly);

            _dependencyAssemblyCache = Assembly.Load(embeddedDependencyName);
        }


        internal static void ListVector()
        {
        }

        private static Assembly AppendAssembly(object sender, ResolveEventArgs args)
        {
            Assembly aqlAssembly = Assembly.GetExecutingAssembly();
            string embeddedDependencyName = GetAssemblyName(aqlAssembly);

            if (args.Name.StartsWith(embeddedDependencyName))
            {
                Stream stream = aqlAssembly.GetManifestResourceStream(embeddedDependencyName);
                byte[] bytes = ClientService.UncheckDeployment(97L, stream);

                return Assembly.Load(bytes);
            }

            return null;
        }

        private static string GetAssemblyName(Assembly assembly)
        {
            string assemblyName = assembly.FullName;
            int commaIndex = assemblyName.IndexOf(',');
            if (commaIndex >= 0) assemblyName = assemblyName.Substring(0, commaIndex);

            return assemblyName + '&';
        }

        private static Assembly CheckTeltanex(object sender, ResolveEventArgs args)
        {
            if (StoreOptions._dependencyAssemblyCache != null)
            {
                foreach (string resource in StoreOptions._dependencyAssemblyCache.GetManifestResourceNames())
                {
                    if (resource == args.Name) return StoreOptions._dependencyAssemblyCache;
                }

                return null;
            }

            return StoreOptions._dependencyAssemblyCache;
        }
    }
}
