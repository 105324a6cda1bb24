using System;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class ToolbarInfo
    {
        private static readonly Assembly resourceAssembly;

        /// <summary>
        /// Both handlers are hooked before Assembly.Load, so loading the packed library by name is
        /// served by ResolveAssembly.
        /// </summary>
        static ToolbarInfo()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(executingAssembly);
            resourceAssembly = Assembly.Load(name);
        }

        internal static void CopyFunction() { }

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = GetResourceName(executingAssembly);
            // StartsWith lets a full display name with version and culture still match.
            if (args.Name.StartsWith(text))
            {
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
                byte[] array = MenuItemSettings.DeployTextFile(97L, manifestResourceStream);
                return Assembly.Load(array);
            }
            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string text = assembly.FullName;
            int commaIndex = text.IndexOf(',');
            if (commaIndex >= 0)
            {
                text = text.Substring(0, commaIndex);
            }
            return text + '&';
        }

        /// <summary>
        /// Serves a resource request from the packed library only if it holds a resource of exactly
        /// that name.
        /// </summary>
        private static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            if (resourceAssembly != null)
            {
                string[] assemblyResourceNames = resourceAssembly.GetManifestResourceNames();
                for (int i = 0; i < assemblyResourceNames.Length; i++)
                {
                    if (assemblyResourceNames[i] == args.Name)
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
