/*
 * Loads a second assembly stored as a manifest resource of this one, and answers resource lookups
 * from it. The static constructor hooks the domain's resolve events first, then loads the assembly
 * named by GetResourceName. OnAssemblyResolve answers that load from the resource stream. Calling
 * EnsureInitialized runs the constructor.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class EmbeddedAssemblyLoader
    {
        private static readonly Assembly resourceAssembly;

        static EmbeddedAssemblyLoader()
        {
            // Both handlers must be attached before the Assembly.Load below, which relies on
            // OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly currentAssembly = Assembly.GetExecutingAssembly();

            String resourceName = GetResourceName(currentAssembly);
            resourceAssembly = Assembly.Load(resourceName);
        }

        /// <summary>
        /// Has no body; its first call runs the static constructor.
        /// </summary>
        internal static void EnsureInitialized() { }

        private static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            String resourceName = GetResourceName(assembly);

            // Matched by prefix, so a full name with version or culture parts still matches;
            // anything else returns null for other handlers.
            if (args.Name.StartsWith(resourceName))
            {
                Stream stream = assembly.GetManifestResourceStream(resourceName);
                Byte[] data = StreamLayout.NavigateSelection(97L, stream);

                return Assembly.Load(data);
            }

            return null;
        }

        /// <summary>
        /// Keeps the simple name before the first comma and appends '&amp;', e.g. "Foo,
        /// Culture=neutral, ..." gives "Foo&amp;".
        /// </summary>
        private static String GetResourceName(Assembly assembly)
        {
            String name = assembly.FullName;
            Int32 commaIndex = name.IndexOf(',');

            if (commaIndex >= 0)
                name = name.Substring(0, commaIndex);

            return name + '&';
        }

        private static Assembly OnResourceResolve(Object sender, ResolveEventArgs args)
        {
            // Answers only for a resource name listed exactly in the embedded assembly.
            if (EmbeddedAssemblyLoader.resourceAssembly != null)
            {
                foreach (String resourceName in EmbeddedAssemblyLoader.resourceAssembly.GetManifestResourceNames())
                {
                    if (resourceName == args.Name)
                        return EmbeddedAssemblyLoader.resourceAssembly;
                }

                return null;
            }

            return EmbeddedAssemblyLoader.resourceAssembly;
        }
    }
}
