/*
 * Supplies an assembly stored as a manifest resource of this assembly. The static constructor
 * registers both resolve handlers and then loads the derived resource name. OnAssemblyResolve
 * answers that load: it passes the resource stream through ActionTree.UncheckPlugin and loads the
 * returned bytes. OnResourceResolve then serves resource lookups from the loaded assembly.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    using System;
    using System.IO;
    using System.Reflection;


    internal class IconResolver {
        private static readonly Assembly resourceAssembly;

        
        
        static IconResolver() {        
            AppDomain.CurrentDomain.ResourceResolve += IconResolver.OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += IconResolver.OnAssemblyResolve;
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            string resourceName = IconResolver.GetResourceName(thisAssembly);
            resourceAssembly = Assembly.Load(resourceName);
        }

        public IconResolver() {
        }
        
        
        /// <summary>
        /// Calling this empty method makes the runtime run the static constructor first, which
        /// installs the handlers.
        /// </summary>
        internal static void TestPartition() {
        }
        
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            string resourceName = IconResolver.GetResourceName(thisAssembly);
            // A prefix match lets a request name that carries version or culture details still
            // match the bare resource name.
            if (args.Name.StartsWith(resourceName)) {
                Stream stream = thisAssembly.GetManifestResourceStream(resourceName);
                byte[] bytes = ActionTree.UncheckPlugin(97L, stream);
                return Assembly.Load(bytes);
            }
            return null;
        }
        
        
        /// <summary>
        /// Keeps only the simple name and appends '&amp;', so "Sample, Culture=neutral" becomes
        /// "Sample&amp;".
        /// </summary>
        private static string GetResourceName(Assembly assembly) {
            string text1 = assembly.FullName;
            int num1 = text1.IndexOf(',');
            if (num1 >= 0) {
                text1 = text1.Substring(0, num1);
            }
            return text1 + '&';
        }
        
        
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args) {
            // Returns the loaded assembly only if it lists the requested resource; otherwise
            // returns null.
            if (IconResolver.resourceAssembly != null) {
                foreach (string name in IconResolver.resourceAssembly.GetManifestResourceNames()) {
                    if (name == args.Name) {
                        return IconResolver.resourceAssembly;
                    }
                }
                return null;
            }

            return IconResolver.resourceAssembly;
        }
    }
}
