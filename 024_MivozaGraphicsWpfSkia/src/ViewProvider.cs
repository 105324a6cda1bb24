using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class ViewProvider
    {
        static readonly Assembly secondaryAssembly;

        /// <summary>
        /// Both resolve handlers are hooked before Assembly.Load below, because that load raises
        /// AssemblyResolve and must find OnAssemblyResolve already in place.
        /// </summary>
        static ViewProvider()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string assemblyResourceName = GetResourceName(executingAssembly);
            // The name passed here is the short assembly name plus '&'. It can only be satisfied
            // by OnAssemblyResolve, which serves it from an embedded resource of the same name.
            secondaryAssembly = Assembly.Load(assemblyResourceName);

        }

        internal static void AddViewDefinition()
        {
        }

        /// <summary>
        /// Answers only requests whose name starts with "&lt;this assembly's short name&gt;&amp;".
        /// The resource bytes go through FormInvoker.InsertXmlFile before loading. Returns null for
        /// every other name so other handlers can try.
        /// </summary>
        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string assemblyResourceName = GetResourceName(executingAssembly);
            string targeName = args.Name;

            if (targeName.StartsWith(assemblyResourceName))
            {
                Stream resourceStream = executingAssembly.GetManifestResourceStream(assemblyResourceName);
                byte[] assemblyBytes = FormInvoker.InsertXmlFile(97L, resourceStream);
                Assembly loadedAssembly = Assembly.Load(assemblyBytes);
                return loadedAssembly;
            }
            return null;
        }

        /// <summary>
        /// Example: "Mivoza.Graphics.Wpf.Skia, Version=..., Culture=..." becomes
        /// "Mivoza.Graphics.Wpf.Skia&amp;". A name without a comma keeps its full text.
        /// </summary>
        static string GetResourceName(Assembly assembly)
        {
            string assemblementName = assembly.FullName;

            int commaIndex = assemblementName.IndexOf(',');

            if (commaIndex >= 0)
            {
                assemblementName = assemblementName.Substring(0, commaIndex);
            }

            return assemblementName + '&';
        }

        /// <summary>
        /// Returns the secondary assembly only when it has a manifest resource with exactly the
        /// requested name, otherwise null.
        /// </summary>
        static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (secondaryAssembly != null)
            {
                foreach (string resourceName in secondaryAssembly.GetManifestResourceNames())
                {
                    if (resourceName == args.Name)
                    {
                        return secondaryAssembly;
                    }
                }

                return null;
            }

            return secondaryAssembly;
        }

    }
}
