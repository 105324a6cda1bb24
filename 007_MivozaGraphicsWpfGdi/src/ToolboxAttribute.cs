/*
 * Registers AppDomain resolve handlers so that an assembly stored as a manifest resource of this
 * assembly is loaded on demand and then serves resource lookups. The static constructor adds both
 * handlers before Assembly.Load on the derived name, so OnAssemblyResolve can satisfy that load.
 * The result is kept in resourceAssembly for OnResourceResolve. SearchEditor has an empty body, so
 * calling it only forces the static constructor to run.
 */
using System.Reflection;
using System;
using System.IO;

namespace Mivoza.Graphics.Wpf.Gdi
{
    class ToolboxAttribute
    {
        static readonly Assembly resourceAssembly;
        static ToolboxAttribute()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly asm = Assembly.GetExecutingAssembly();
            string name = GetResourceName(asm);
            resourceAssembly = Assembly.Load(name);
        }

        internal static void SearchEditor()
        {
        }

        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string name = GetResourceName(asm);
            if (args.Name.StartsWith(name))
            {
                Stream s = asm.GetManifestResourceStream(name);
                byte[] data = DeploymentStream.SelectControl(97L, s);
                return Assembly.Load(data);
            }

            return null;
        }

        /// <summary>
        /// Keeps the simple name before the first comma of the full name and appends '&amp;'; a
        /// full name "Lib, Culture=neutral" yields "Lib&amp;".
        /// </summary>
        static string GetResourceName(Assembly assembly)
        {
            string str = assembly.FullName;

            int i = str.IndexOf(',');

            if (i >= 0)
                str = str.Substring(0, i);

            return str + '&';
        }

        static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // Answers only for resource names that the loaded assembly actually contains; every
            // other request gets null.
            if (resourceAssembly != null)
            {
                foreach (string s in resourceAssembly.GetManifestResourceNames())
                {
                    if (s == args.Name)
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
