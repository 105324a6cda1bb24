using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Resolves the assembly and the resources embedded in this assembly.
    /// </summary>
    internal class OutlineConverter
    {
        /// <summary>
        /// The assembly loaded from the embedded resource.
        /// </summary>
        private static readonly Assembly resourceAssembly;

        /// <summary>
        /// Initializes static members for the OutlineConverter class.
        /// </summary>
        static OutlineConverter()
        {
            // The handlers are attached before the Assembly.Load below, because that load of the
            // '&'-suffixed name can only succeed through OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string b = GetResourceName(executingAssembly);
            // This is stored so OnResourceResolve can answer resource lookups that the loaded
            // assembly holds.
            resourceAssembly = Assembly.Load(b);
        }

        /// <summary>
        /// Ensures that the static initialization has run.
        /// </summary>
        internal static void EnableVector()
        { }

        /// <summary>
        /// Handles the AssemblyResolve event of the CurrentDomain object.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The event data.</param>
        /// <returns>The assembly loaded from the embedded resource, or null.</returns>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly queryAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(queryAssembly);

            // The match is on the prefix because args.Name is a full display name, with version
            // and culture after the simple name.
            if (args.Name.StartsWith(resourceName))
            {
                Stream resourceStream = queryAssembly.GetManifestResourceStream(resourceName);
                // The resource bytes pass through BuilderHelper.ExtractControl before they are
                // loaded, so the stream is read to its end here.
                byte[] a = BuilderHelper.ExtractControl(97L, resourceStream);
                return Assembly.Load(a);
            }

            // Returning null leaves other names to other handlers or to the default probing.
            return null;
        }

        /// <summary>
        /// Builds the name of the embedded resource from the simple name of the assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>The simple name of the assembly followed by '&amp;'.</returns>
        private static string GetResourceName(Assembly assembly)
        {
            string name = assembly.FullName;
            int j = name.IndexOf(',');

            if (j >= 0)
            {
                name = name.Substring(0, j);
            }

            return name + '&';
        }

        /// <summary>
        /// Handles the CurrentDomain's ResourceResolve event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">Provides the name of the resource.</param>
        /// <returns>The assembly that holds the resource, or null.</returns>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // When the load produced no assembly, null is returned and no lookup is made.
            if (OutlineConverter.resourceAssembly == null)
            {
                return OutlineConverter.resourceAssembly;
            }

            foreach (string name in OutlineConverter.resourceAssembly.GetManifestResourceNames())
            {
                // The match is exact and case-sensitive against the manifest resource names.
                if (name == args.Name)
                {
                    return OutlineConverter.resourceAssembly;
                }
            }
            
            return null;
        }
    }
}
