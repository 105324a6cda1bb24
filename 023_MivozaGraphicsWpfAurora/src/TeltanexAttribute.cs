/*
 * Loads a companion assembly embedded as a manifest resource and answers resource lookups from it.
 * The static constructor attaches both resolve handlers before it calls Assembly.Load with a name
 * built by SortImage. If the runtime cannot find that name, AssemblyResolve calls ConnectPath,
 * which reads the manifest resource of that name, passes the stream and 97 to
 * DomainService.HideCommand, and loads the returned bytes.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class TeltanexAttribute
    {
        private static readonly Assembly resourceAssembly;

        static TeltanexAttribute()
        {
            AppDomain.CurrentDomain.ResourceResolve += FindVector;
            AppDomain.CurrentDomain.AssemblyResolve += ConnectPath;
            var thisAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = SortImage(thisAssembly);
            resourceAssembly = Assembly.Load(assemblyName);
        }

        public TeltanexAttribute()
        {

        }

        /// <summary>
        /// Does nothing itself; calling it ensures that the static constructor has run, as any
        /// access to a static member does.
        /// </summary>
        internal static void ShowStub()
        {

        }

        private static Assembly ConnectPath(object sender, ResolveEventArgs args)
        {
            var thisAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = SortImage(thisAssembly);
            if (args.Name.StartsWith(assemblyName))
            {
                var resStream = thisAssembly.GetManifestResourceStream(assemblyName);
                byte[] assemblyData = DomainService.HideCommand(97, resStream);
                return Assembly.Load(assemblyData);
            }
            return null;
        }

        private static string SortImage(Assembly assembly)
        {
            string assemblyName = assembly.FullName;
            // Keeps the simple name before the first comma and appends '&', so a FullName of "A,
            // Culture=neutral" becomes "A&".
            int index = assemblyName.IndexOf(',');
            if (index >= 0)
            {
                assemblyName = assemblyName.Substring(0, index);
            }
            return assemblyName + '&';
        }

        private static Assembly FindVector(object sender, ResolveEventArgs args)
        {
            if (TeltanexAttribute.resourceAssembly != null)
            {
                var resources = TeltanexAttribute.resourceAssembly.GetManifestResourceNames();
                foreach (var res in resources)
                {
                    // Returns the loaded assembly only when one of its manifest resource names
                    // matches the requested name exactly; otherwise the handler returns null.
                    if (res == args.Name)
                        return TeltanexAttribute.resourceAssembly;
                }
                return null;
            }
            return TeltanexAttribute.resourceAssembly;
        }
    }
}
