namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security;
    using System.Security.Permissions;
    using System.Linq;

    /// <summary>
    /// transparent assembly loader.
    /// </summary>
    internal class ResourceResolver
    {
        /// <summary>
        /// embedded assembly instance.
        /// </summary>
        private static readonly Assembly embeddedAssembly;

        /// <summary>
        /// Represents assembly loader that loads an assembly from internal resource.
        /// </summary>
        static ResourceResolver()
        {
            // Both handlers must be attached before the Assembly.Load below, because that load is
            // resolved through ResolveAssembly.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
            Assembly exAssm = Assembly.GetExecutingAssembly();
            string resLicAssmName = GetResourceName(exAssm);
            // The static constructor ends here, so every later access to this class finds the
            // embedded assembly already loaded.
            embeddedAssembly = Assembly.Load(resLicAssmName);
        }

        /// <summary>
        /// this method is used to force the class loader to load the assembly from internal resource.
        /// </summary>
        internal static void RegisterTemplate()
        {
        }

        /// <summary>
        /// Resolve assembly from embedded resource.
        /// </summary>
        /// <param name="sender">handler sender.</param>
        /// <param name="args">event arguments.</param>
        /// <returns>assembly loaded from embedded resource.</returns>
        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly exAssm = Assembly.GetExecutingAssembly();
            string resAssmName = GetResourceName(exAssm);

            // Prefix match, so a request for the full display name of the embedded assembly, with
            // version and culture after the simple name, also matches.
            if (args.Name.StartsWith(resAssmName))
            {
                Stream resStream = exAssm.GetManifestResourceStream(resAssmName);
                // ConnectionLayout.AddPackage turns the resource stream into the raw bytes that
                // Assembly.Load takes.
                byte[] buffer = ConnectionLayout.AddPackage(97, resStream);
                return Assembly.Load(buffer);
            }

            // Null lets the runtime try other handlers or fail the load as usual.
            return null;
        }

        /// <summary>
        /// Gets the embedded resource name of the assembly.
        /// </summary>
        /// <param name="assembly">executing assembly.</param>
        /// <returns>embedded resource name of the assembly.</returns>
        private static string GetResourceName(Assembly assembly)
        {
            string resName = assembly.FullName;
            int index = resName.IndexOf(',');
            if (index >= 0)
            {
                resName = resName.Substring(0, index);
            }

            return resName + '&';
        }

        /// <summary>
        /// returns embedded assembly instance.
        /// </summary>
        /// <param name="sender">handler sender.</param>
        /// <param name="args">event arguments.</param>
        /// <returns>embedded assembly instance.</returns>
        private static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            // Only a resource name that exactly matches one in the embedded assembly's manifest is
            // answered. Otherwise, and while the assembly is not yet loaded, null is returned.
            if (embeddedAssembly != null)
            {
                foreach (string resName in embeddedAssembly.GetManifestResourceNames())
                {
                    if (resName == args.Name)
                    {
                        return embeddedAssembly;
                    }
                }
                return null;
            }

            return embeddedAssembly;
        }
    }
}
