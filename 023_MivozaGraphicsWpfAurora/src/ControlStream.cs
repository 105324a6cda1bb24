/*
 * At type initialization, resolve handlers are registered for an assembly named after this one
 * with "&" appended. That assembly is loaded from the manifest resource of the same name, after
 * its stream passes through SolutionSerializer.ExtractControl. Resource lookups are then answered
 * from the loaded assembly. Calling the empty EnableVector forces the static constructor to run,
 * so the handlers are in place before anything needs them.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ControlStream
    {
        private static readonly Assembly resourceAssembly;

        static ControlStream()
        {
            // Both handlers are attached before the Assembly.Load below, so that load can be
            // served by OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            Assembly assembly = Assembly.GetExecutingAssembly();
            string manifestResourceName = GetResourceName(assembly);
            resourceAssembly = Assembly.Load(manifestResourceName);
        }

        internal static void EnableVector()
        { }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string manifestResourceName = GetResourceName(assembly);

            // The match is by prefix, so a request for a full display name that starts with the
            // resource name is also served from the embedded resource.
            if (args.Name.StartsWith(manifestResourceName))
            {
                Stream stream = assembly.GetManifestResourceStream(manifestResourceName);
                byte[] data = SolutionSerializer.ExtractControl(97L, stream);
                return Assembly.Load(data);
            }
            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string text = assembly.FullName;
            int num = text.IndexOf(',');
            if (num >= 0)
            {
                text = text.Substring(0, num);
            }
            return text + "&";
        }

        /// <summary>
        /// Returns the loaded assembly only if it has a manifest resource with exactly the
        /// requested name. Otherwise it returns null, including when resourceAssembly is null.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (resourceAssembly != null)
            {
                foreach (string text in resourceAssembly.GetManifestResourceNames())
                {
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
