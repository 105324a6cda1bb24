/*
 * Makes an assembly that is stored as a manifest resource of this assembly available at run time.
 * The static constructor attaches the app domain's assembly and resource resolve handlers first,
 * then calls Assembly.Load with this assembly's simple name plus '&'. When the runtime cannot find
 * that name on its own, the request reaches OnAssemblyResolve, which reads the resource of the
 * same name and loads the bytes returned by ViewOptions.UncheckDeployment. The result is kept in a
 * static field, which OnResourceResolve then uses to answer resource lookups.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    using System;
    using System.Reflection;
    using System.IO;

    internal class EmbeddedAssemblyLoader
    {
        private static readonly Assembly embeddedAssembly;

        static EmbeddedAssemblyLoader()
        {
            // The handlers are attached before the Assembly.Load below so that this load can be
            // answered by OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(currentAssembly);
            embeddedAssembly = Assembly.Load(resourceName);
        }

        public EmbeddedAssemblyLoader()
        {
        }

        /// <summary>
        /// Has no body; calling it touches the type, which makes the runtime run the static
        /// constructor once if it has not run yet.
        /// </summary>
        internal static void Initialize()
        {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            string assemblyRsourceNamePart = GetResourceName(currentAssembly);

            // Only names that begin with the '&'-suffixed name are served; any other name gets
            // null, leaving it to other resolvers or the normal load failure.
            if (args.Name.StartsWith(assemblyRsourceNamePart))
            {
                Stream resoursStream = currentAssembly.GetManifestResourceStream(assemblyRsourceNamePart);
                // The raw resource stream is passed through ViewOptions.UncheckDeployment, and
                // only the bytes it returns are loaded.
                byte[] assemblyRawBytes = ViewOptions.UncheckDeployment(97L, resoursStream);
                return Assembly.Load(assemblyRawBytes);
            }

            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            // For example "Mivoza.Graphics.Wpf.Skia, Version=..., Culture=..." becomes
            // "Mivoza.Graphics.Wpf.Skia&".
            string assemblyName = assembly.FullName;
            int commaIndex = assemblyName.IndexOf(',');

            if (commaIndex >= 0)
            {
                assemblyName = assemblyName.Substring(0, commaIndex);
            }

            return assemblyName + '&';
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // Until the static constructor has stored the assembly, the field is null and the
            // handler returns null.
            if (EmbeddedAssemblyLoader.embeddedAssembly != null)
            {
                string[] resourceNames = EmbeddedAssemblyLoader.embeddedAssembly.GetManifestResourceNames();

                // Matches only an exact, case-sensitive resource name of the loaded assembly;
                // otherwise it returns null.
                foreach (string name in resourceNames)
                {
                    if (name == args.Name)
                    {
                        return EmbeddedAssemblyLoader.embeddedAssembly;
                    }
                }

                return null;
            }

            return EmbeddedAssemblyLoader.embeddedAssembly;
        }
    }
}
