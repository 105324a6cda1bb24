/*
 * Loads a companion assembly from a manifest resource of this assembly and hooks the app domain's
 * assembly and resource resolve events to serve it. The static constructor attaches both handlers
 * before calling Assembly.Load, so the load request for the derived name is answered by
 * OnAssemblyResolve, and the result is kept for resource lookups.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class EmbeddedAssemblyLoader
    {
        private static readonly Assembly loadedAssembly;

        static EmbeddedAssemblyLoader()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            String resourceName = GetResourceName(currentAssembly);
            loadedAssembly = Assembly.Load(resourceName);
        }

        /// <summary>
        /// Empty body; calling it only forces the static constructor to run once.
        /// </summary>
        internal static void Initialize()
        {
        }

        private static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            String resourceName = GetResourceName(currentAssembly);

            // Any requested name beginning with the derived one matches; other requests get null
            // so other resolvers can answer.
            if (args.Name.StartsWith(resourceName))
            {
                var resourceStream = currentAssembly.GetManifestResourceStream(resourceName);
                var assemblyData = DialogDesigner.SplitAspect(97, resourceStream);
                return Assembly.Load(assemblyData);
            }

            return null;
        }

        /// <summary>
        /// Keeps the simple name before the first comma and appends an ampersand, so "Foo.Bar,
        /// Version=..." becomes "Foo.Bar&amp;".
        /// </summary>
        private static String GetResourceName(Assembly assembly)
        {
            String name = assembly.FullName;
            int commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }

            return name + '&';
        }

        private static Assembly OnResourceResolve(Object sender, ResolveEventArgs args)
        {
            // Returns the loaded assembly only when it holds a resource of exactly the requested
            // name; while the field is still unassigned, null is returned.
            if (EmbeddedAssemblyLoader.loadedAssembly != null)
            {
                foreach (var resource in EmbeddedAssemblyLoader.loadedAssembly.GetManifestResourceNames())
                {
                    if (resource == args.Name)
                    {
                        return EmbeddedAssemblyLoader.loadedAssembly;
                    }
                }

                return null;
            }

            return EmbeddedAssemblyLoader.loadedAssembly;
        }
    }
}
