/*
 * Loads a companion assembly from a resource embedded in this assembly and answers later resource
 * lookups from it. The static constructor hooks both resolve events before loading, so its own
 * load request can be met by ResolveAssembly. That handler turns the embedded resource into bytes
 * through OptionsSite.DisableToolbox. ResolveResource then points matching resource lookups at the
 * loaded assembly.
 */
using System;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class SelectionSettings
    {
        private static readonly Assembly resourceAssembly;

        static SelectionSettings()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(executingAssembly);
            resourceAssembly = Assembly.Load(name);
        }

        /// <summary>
        /// Has no body, but calling it runs the static constructor if that has not run yet.
        /// </summary>
        internal static void DisposePane()
        {
        }

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = GetResourceName(executingAssembly);
            if (args.Name.StartsWith(text))
            {
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
                byte[] array = OptionsSite.DisableToolbox(97L, manifestResourceStream);
                return Assembly.Load(array);
            }
            return null;
        }

        /// <summary>
        /// Keeps the simple name before the first comma and appends '&amp;'; a full name starting
        /// "Foo, Version=" gives "Foo&amp;".
        /// </summary>
        private static string GetResourceName(Assembly assembly)
        {
            string text = assembly.FullName;
            int num = text.IndexOf(',');
            if (num >= 0)
            {
                text = text.Substring(0, num);
            }
            return text + '&';
        }

		private static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            if (resourceAssembly != null)
            {
                string[] manifestResourceNames = resourceAssembly.GetManifestResourceNames();
                string[] array = manifestResourceNames;
                foreach (string text in array)
                {
                    // The match is exact and case-sensitive; a name the loaded assembly lacks
                    // gives null, leaving the lookup unresolved by this handler.
                    if (text == args.Name)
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
