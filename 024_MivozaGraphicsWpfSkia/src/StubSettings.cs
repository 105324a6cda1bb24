using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Reflection;
using System.Resources;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class StubSettings
    {
        private const string ProductVersion = "14.0.4";

        internal const string AssemblyVersion = "14.0.4.0";
        internal const string FileVersion = "14.0.4";
    }

    /// <summary>
    /// Serves names missing from this assembly out of a companion assembly that is embedded in it
    /// as a manifest resource.
    /// </summary>
    internal class NodeHelper
    {
        private static readonly Assembly ResourceAssembly;

        static NodeHelper()
        {
            // Both handlers are registered before the load on the line below, because that load
            // goes through OnAssemblyResolve to get the embedded bytes.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly value = Assembly.GetExecutingAssembly();

            string assembly = GetResourceName(value);

            ResourceAssembly = Assembly.Load(assembly);

        }

        /// <summary>
        /// Calling it runs the static constructor once, which registers the handlers.
        /// </summary>
        internal static void Initialize()
        {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs e)
        {
            Assembly value = Assembly.GetExecutingAssembly();

            string assembly = GetResourceName(value);

            // StartsWith accepts any full name (with version, culture or token) that begins with
            // the resource name.
            if (e.Name.StartsWith(assembly))
            {
                System.IO.Stream stream = value.GetManifestResourceStream(assembly);

                byte[] data = QueueHelper.ExtractResource(97L, stream);

                return Assembly.Load(data);
            }

            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string assemblyName = assembly.FullName;

            int comma = assemblyName.IndexOf(',');

            if (comma >= 0)
            {
                assemblyName = assemblyName.Substring(0, comma);
            }

            return assemblyName + '&';
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs e)
        {
            if (ResourceAssembly != null)
            {
                string[] manifestResourceNames = ResourceAssembly.GetManifestResourceNames();

                foreach (string resourceName in manifestResourceNames)
                {
                    if (resourceName == e.Name)
                    {
                        return ResourceAssembly;
                    }
                }

                // Null lets other handlers or the runtime handle names the companion does not
                // hold.
                return null;
            }

            return ResourceAssembly;
        }
    }
}
