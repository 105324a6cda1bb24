/*
 * Loads a companion assembly whose bytes are kept as an embedded resource, and answers resource
 * lookups from it. The static constructor registers both resolve handlers and then loads the
 * companion by name, so OnAssemblyResolve can supply it from the resource. SearchPackage exists so
 * that callers can force this static setup to run.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Defines MivaFen.Render resource manager.
    /// </summary>
    internal class TemplateStream
    {
        #region Private Static Fields

        private static readonly Assembly resourceAssembly;

        #endregion

        #region Static Constructors

        static TemplateStream()
        {
            // The handlers must be registered before the Assembly.Load call below; otherwise that
            // load could not reach OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(assembly);

            resourceAssembly = Assembly.Load(resourceName);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Makes sure resource manager is initialized.
        /// </summary>
        internal static void SearchPackage()
        {
        }

        #endregion

        #region Private Methods

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(currentAssembly);

            // A request whose name begins with the companion's name is served from the resource of
            // that exact name, after ServerDesigner.DisableDevice produces the data to load. Any
            // other request gets null, so normal resolution continues.
            if (args.Name.StartsWith(resourceName))
            {
                var resourceStream = currentAssembly.GetManifestResourceStream(resourceName);
                var assemblyData = ServerDesigner.DisableDevice(97L, resourceStream);
                return Assembly.Load(assemblyData);
            }

            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string resourceName = assembly.FullName;
            int commaIndex = resourceName.IndexOf(',');
            if (commaIndex >= 0) resourceName = resourceName.Substring(0, commaIndex);

            return string.Concat(resourceName, '&');
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // Returns the companion only when it contains a resource named exactly args.Name.
            // While the companion is still null, for example during the static constructor, null
            // is returned.
            if (TemplateStream.resourceAssembly != null)
            {
                var resources = TemplateStream.resourceAssembly.GetManifestResourceNames();
                foreach (var resource in resources)
                {
                    if (resource == args.Name) return TemplateStream.resourceAssembly;
                }

                return null;
            }

            return TemplateStream.resourceAssembly;
        }

        #endregion
    }
}
