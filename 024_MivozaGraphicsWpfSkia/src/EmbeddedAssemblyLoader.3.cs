/*
 * Loads an assembly stored as a manifest resource of the executing assembly, and lets the runtime
 * find that assembly and its resources. The static constructor attaches both AppDomain resolve
 * handlers and then calls Assembly.Load with the derived resource name. A load the runtime cannot
 * satisfy by itself reaches OnAssemblyResolve, which passes the resource stream through
 * DockingPaneFactory.AddPackage and loads the returned bytes. OnResourceResolve then answers
 * resource lookups that name one of the loaded assembly's manifest resources. Callers run all of
 * this once by calling EnsureInitialized.
 */
using System;
using System.IO;
using System.Reflection;


namespace Mivoza.Graphics.Wpf.Skia
{
    internal class EmbeddedAssemblyLoader
    {
        private static readonly Assembly embeddedAssembly;


        static EmbeddedAssemblyLoader()
        {
            // The handlers must be attached before the Load below, or the resolve request raised
            // by that Load would find no handler.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;


            Assembly CurrentAssembly = Assembly.GetExecutingAssembly();

            string assemblyResourceName = GetResourceName(CurrentAssembly);

            embeddedAssembly = Assembly.Load(assemblyResourceName);
        }


        internal static void EnsureInitialized()
        {
            // this method does nothing!!! just needed to ensure class static constructor is called!!!
        }


        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly CurrentAssembly = Assembly.GetExecutingAssembly();

            string assemblyResourceName = GetResourceName(CurrentAssembly);

            // Matches by prefix because args.Name is a full display name that carries version and
            // culture after the simple name.
            if (args.Name.StartsWith(assemblyResourceName))
            {
                Stream AssemblyStream = CurrentAssembly.GetManifestResourceStream(assemblyResourceName);

                byte[] AssemblyData = DockingPaneFactory.AddPackage(0x61, AssemblyStream);
                return Assembly.Load(AssemblyData);
            }

            // Returning null lets other handlers, or the normal load failure, deal with unrelated
            // names.
            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string name = assembly.FullName;
            int i = name.IndexOf(',');
            if (i >= 0)
            {
                name = name.Substring(0, i);
            }
            return name + '&';
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // The field is still null while the static constructor's Load is running, so lookups
            // raised then get null.
            if (EmbeddedAssemblyLoader.embeddedAssembly == null)
                return EmbeddedAssemblyLoader.embeddedAssembly;

            string[] resourceNames = EmbeddedAssemblyLoader.embeddedAssembly.GetManifestResourceNames();
            foreach (string resourceName in resourceNames)
            {
                if (resourceName == args.Name)
                {
                    return EmbeddedAssemblyLoader.embeddedAssembly;
                }
            }

            return null;
        }
    }
}
