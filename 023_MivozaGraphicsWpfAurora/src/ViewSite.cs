/*
 * Loads an assembly embedded in this one and answers runtime resource lookups from it. The static
 * constructor hooks ResourceResolve and AssemblyResolve before calling Assembly.Load, so that load
 * itself goes through ResolveAssembly. ResolveAssembly reads the manifest resource named after
 * this assembly plus '&' and turns it into bytes with MenuSettings.Build. ViewDomain is empty;
 * calling it only makes sure the static constructor has run, which happens once.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora {
    internal class ViewSite {
        private static readonly Assembly resourceAssembly;

        static ViewSite() {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);
            // Succeeds only because the AssemblyResolve handler registered above supplies the
            // embedded bytes for this name.
            resourceAssembly = Assembly.Load(name);
        }

        internal static void ViewDomain() {
        }

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args) {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);
            // A prefix test, so any requested full name that begins with the resource name
            // matches, whatever version or culture follows.
            if (args.Name.StartsWith(name)) {
                Stream stream = assembly.GetManifestResourceStream(name);
                byte[] data = MenuSettings.Build(97, stream);
                return Assembly.Load(data);
            }
            return null;
        }

        private static string GetResourceName(Assembly assembly) {
            string name = assembly.FullName;
            int index = name.IndexOf(',');
            if (index >= 0) {
                name = name.Substring(0, index);
            }
            return name + '&';
        }

        private static Assembly ResolveResource(object sender, ResolveEventArgs args) {
            // Only names listed in the embedded assembly are claimed. If that assembly never
            // loaded, the method returns null.
            if (resourceAssembly != null) {
                foreach (string name in resourceAssembly.GetManifestResourceNames()) {
                    if (name == args.Name) {
                        return resourceAssembly;
                    }
                }
                return null;
            }
            return resourceAssembly;
        }
    }
}
