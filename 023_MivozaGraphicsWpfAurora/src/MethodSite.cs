/*
 * Loads an assembly stored as a manifest resource of the executing assembly and answers later
 * resource lookups from it. The static constructor first hooks AssemblyResolve and
 * ResourceResolve, then loads an assembly by a derived name. When normal binding fails for that
 * name, the AssemblyResolve handler reads the matching resource, passes it through
 * PathResolver.UncheckPlugin and loads the resulting bytes.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.IO;
    using System.Reflection;

    internal class MethodSite
    {
        private static readonly Assembly embeddedAssembly;

        /// <summary>
        /// The handlers must be registered before Assembly.Load; otherwise nothing would resolve
        /// the load by resource name.
        /// </summary>
        static MethodSite()
        {
            AppDomain.CurrentDomain.ResourceResolve += ((object sender, ResolveEventArgs args) => OnResourceResolve(sender, args));
            AppDomain.CurrentDomain.AssemblyResolve += ((object sender, ResolveEventArgs args) => OnAssemblyResolve(sender, args));
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(executingAssembly);
            embeddedAssembly = Assembly.Load(name);
        }

        /// <summary>
        /// Empty; calling it runs the static constructor first if it has not run yet.
        /// </summary>
        internal static void TestPartition()
        {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = GetResourceName(executingAssembly);
            // Only names that begin with the resource name are handled; any other name returns
            // null.
            if (args.Name.StartsWith(text))
            {
                Stream resourceStream = executingAssembly.GetManifestResourceStream(text);
                byte[] rawAssembly = PathResolver.UncheckPlugin(97L, resourceStream);
                return Assembly.Load(rawAssembly);
            }
            return null;
        }

        /// <summary>
        /// Takes the simple name before the first comma and appends '&amp;', so "Foo,
        /// Culture=neutral" gives "Foo&amp;".
        /// </summary>
        private static string GetResourceName(Assembly assembly)
        {
            string fullName = assembly.FullName;
            int num = fullName.IndexOf(',');
            if (num >= 0)
            {
                fullName = fullName.Substring(0, num);
            }
            return fullName + '&';
        }

        /// <summary>
        /// Returns the loaded assembly only when one of its resource names equals the requested
        /// name exactly. Otherwise it returns null, including while embeddedAssembly is still null
        /// during the static constructor.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (embeddedAssembly != null)
            {
                string[] manifestResourceNames = embeddedAssembly.GetManifestResourceNames();
                foreach (string text in manifestResourceNames)
                {
                    if (text == args.Name)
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
