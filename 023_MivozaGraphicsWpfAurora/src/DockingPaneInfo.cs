/*
 * When the type is first used, registers AppDomain resolve handlers and then loads an assembly
 * whose name is this assembly's simple name followed by '&'. That load triggers OnAssemblyResolve,
 * which reads the manifest resource of the same name, passes the stream through
 * OutlineInvoker.ProcessBuilder and loads the returned bytes. OnResourceResolve then sends
 * resource lookups to the loaded assembly when it lists the requested name. CloneMenu is empty, so
 * calling it only forces the static constructor to run.
 */
using System.IO;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class DockingPaneInfo
    {
        private static readonly System.Reflection.Assembly embeddedAssembly;
        
        static DockingPaneInfo()
        {
            // The handlers are attached before Assembly.Load because that load can only succeed
            // through OnAssemblyResolve.
            System.AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            System.AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);
            embeddedAssembly = System.Reflection.Assembly.Load(name);
        }

        internal static void CloneMenu()
        {
            
        }
        
        private static System.Reflection.Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);
        
            // The match is by prefix, so any requested name beginning with the '&' name is served
            // from the same resource.
            if (args.Name.StartsWith(name))
            {
                Stream stream = assembly.GetManifestResourceStream(name);
                byte[] buffer = Mivoza.Graphics.Wpf.Aurora.OutlineInvoker.ProcessBuilder(97, stream);
                return System.Reflection.Assembly.Load(buffer);
            }
            
            return null;
        }
        
        /// <summary>
        /// Cuts the full name at its first comma and appends '&amp;'. For example, "Lib, Version=…"
        /// becomes "Lib&amp;", and a name with no comma gets '&amp;' appended whole.
        /// </summary>
        private static string GetResourceName(System.Reflection.Assembly assembly)
        {
            string assemblyName = assembly.FullName;
            int index = assemblyName.IndexOf(',');
            
            if (index >= 0)
            {
                assemblyName = assemblyName.Substring(0, index);
            }
            
            return assemblyName + '&';
        }
        
        private static System.Reflection.Assembly OnResourceResolve(object sender, System.ResolveEventArgs args)
        {
            // While the static constructor is still loading, embeddedAssembly is null and the
            // handler returns null. Afterwards it returns the assembly only on an exact
            // resource-name match.
            if (embeddedAssembly != null)
            {
                foreach (string manifestResourceName in embeddedAssembly.GetManifestResourceNames())
                {
                    if (manifestResourceName == args.Name)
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
