/*
 * On first use, the static constructor hooks AppDomain resource and assembly resolution, then
 * loads an assembly whose name is this assembly's simple name plus '&'. That load goes through
 * OnAssemblyResolve, which reads the manifest resource of the same name from this assembly, passes
 * it through MenuInvoker.ProcessBuilder and loads the resulting bytes. OnResourceResolve then
 * answers resource lookups with the loaded assembly when it lists the requested name. Calling the
 * empty CloneMenu is a way to make the static constructor run.
 */
using System;
using System.IO;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class TemplateCollection
    {
        private static readonly System.Reflection.Assembly resourceAssembly;

        static TemplateCollection()
        {
            // The handlers must be registered before Assembly.Load below, because that load is
            // satisfied only through OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            System.Reflection.Assembly templateAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(templateAssembly);

            resourceAssembly = System.Reflection.Assembly.Load(resourceName);
        }

        /// <summary>
        /// Forces the static initialisation to run.
        /// </summary>
        internal static void CloneMenu()
        {
        }

        /// <summary>
        /// Loads the embedded assembly when it is requested.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly licensingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(licensingAssembly);

            // A prefix match accepts the requested name whether or not it carries version or
            // culture parts.
            if (args.Name.StartsWith(resourceName))
            {
                Stream textReader = licensingAssembly.GetManifestResourceStream(resourceName);
                Byte[] processedTemplate = MenuInvoker.ProcessBuilder(97L, textReader);
                return System.Reflection.Assembly.Load(processedTemplate);
            }

            return null;
        }

        /// <summary>
        /// Creates the name for the assembly to look for
        /// </summary>
        /// <param name="assm"></param>
        /// <returns></returns>
        private static string GetResourceName(System.Reflection.Assembly assm)
        {
            string assemblyName = assm.FullName;
            // Keeps only the simple name from the full display name. For example,
            // "Mivoza.Graphics.Wpf.Gdi, Version=…" becomes "Mivoza.Graphics.Wpf.Gdi&".
            int assemblyNameIndex = assemblyName.IndexOf(',');
            if (assemblyNameIndex >= 0)
            {
                assemblyName = assemblyName.Substring(0, assemblyNameIndex);
            }

            return assemblyName + '&';
        }

        /// <summary>
        /// Returns the loaded embedded assembly when it holds the requested resource.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static System.Reflection.Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // Until the static constructor has finished its load, resourceAssembly is null and no
            // resource is resolved. After that, only an exact name match returns it.
            if (resourceAssembly != null)
            {
                foreach (string str in resourceAssembly.GetManifestResourceNames())
                {
                    if (str == args.Name)
                    {
                        return resourceAssembly;
                    }
                }

                return null;
            }

            return resourceAssembly;
        }
    }
}
