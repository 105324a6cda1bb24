/*
 * Lets a companion assembly be loaded from a manifest resource embedded in this assembly. The
 * static constructor hooks the AppDomain's ResourceResolve and AssemblyResolve events before
 * calling Assembly.Load. That load is served by OnAssemblyResolve, which reads the embedded
 * stream, passes it through BookmarkScope.AllocateProject and loads the resulting bytes.
 * Afterwards, OnResourceResolve answers resource lookups from the loaded assembly.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.Mono {
    internal class ServerSerializer {
        private static readonly Assembly resourceAssembly;
        static ServerSerializer() {
            // The handlers must be attached before the Load below, or that load could not be
            // satisfied.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(executingAssembly);
            resourceAssembly = Assembly.Load(resourceName);
        }
        /// <summary>
        /// Calling this empty method forces the static constructor to run.
        /// </summary>
        internal static void FindBuilder() { }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(executingAssembly);
            // Only names starting with the derived resource name are handled; every other request
            // gets null, so other handlers can resolve it.
            if (args.Name.StartsWith(resourceName)) {
                Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
                byte[] rawAssembly = BookmarkScope.AllocateProject(97L, resourceStream);
                return Assembly.Load(rawAssembly);
            }
            return null;
        }
        /// <summary>
        /// Example: "Name, Version=..., Culture=..." is cut at the first comma and becomes
        /// "Name&amp;".
        /// </summary>
        private static String GetResourceName(Assembly assembly) {
            String fullName = assembly.FullName;
            Int32 commaIndex = fullName.IndexOf(',');
            if (commaIndex >= 0) {
                fullName = fullName.Substring(0, commaIndex);
            }
            return fullName + '&';
        }
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args) {
            // A request is answered only if the loaded assembly contains a resource with exactly
            // that name; when no assembly was loaded, the null field itself is returned.
            if (ServerSerializer.resourceAssembly != null) {
                foreach (String name in ServerSerializer.resourceAssembly.GetManifestResourceNames()) {
                    if (name == args.Name) {
                        return ServerSerializer.resourceAssembly;
                    }
                }
                return null;
            }
            return ServerSerializer.resourceAssembly;
        }
    }
}
