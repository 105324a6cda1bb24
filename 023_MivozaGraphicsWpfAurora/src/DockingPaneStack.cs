using System;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Hooks assembly and resource resolution so that a companion assembly packed inside this one
    /// can be loaded.
    /// </summary>
    internal class DockingPaneStack
    {
        static readonly Assembly resourceAssembly;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2207:InitializeValueTypeStaticFieldsInline")]
        static DockingPaneStack()
        {
            // Both handlers are registered before Assembly.Load below, so that load can be
            // satisfied by SaveStub.
            AppDomain.CurrentDomain.ResourceResolve += JoinMemory;

            AppDomain.CurrentDomain.AssemblyResolve += SaveStub;


            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            string manifestResourceName = CloseIcon(executingAssembly);

            // Loads by the computed name ending in '&'. Only SaveStub can supply an assembly for
            // it.
            resourceAssembly = System.Reflection.Assembly.Load(manifestResourceName);
        }

        /// <summary>
        /// Empty on purpose: calling it forces the static constructor to run.
        /// </summary>
        internal static void OrderProcess()
        {
        }

        static System.Reflection.Assembly SaveStub(object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            String manifestResourceName = CloseIcon(executingAssembly);

            // Unrelated names return null so that other handlers and normal probing can still
            // resolve them.
            if (args.Name.StartsWith(manifestResourceName))
            {
                Stream stream = executingAssembly.GetManifestResourceStream(manifestResourceName);

                // The resource stream goes through XmlFileSet.InsertXmlFile, and the resulting
                // bytes are loaded from memory.
                byte[] rawAssembly = XmlFileSet.InsertXmlFile(97, stream);

                return System.Reflection.Assembly.Load(rawAssembly);
            }

            return null;
        }

        static String CloseIcon(System.Reflection.Assembly assembly)
        {
            String fullName = assembly.FullName;

            int index = fullName.IndexOf(','); if (index >= 0) fullName = fullName.Substring(0, index); return (fullName + '&');
        }

        /// <summary>
        /// Answers a resource request with the companion assembly only when it holds a resource
        /// with exactly that name.
        /// </summary>
        static Assembly JoinMemory(object sender, ResolveEventArgs args)
        {
            // Null while the static constructor is still loading the assembly, and then null is
            // returned.
            if (resourceAssembly != null)
            {
                foreach (String resourceName in resourceAssembly.GetManifestResourceNames())
                {
                    if (resourceName == args.Name)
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
