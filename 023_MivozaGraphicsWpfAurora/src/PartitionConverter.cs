/*
 * Loads an assembly embedded as a manifest resource of the executing assembly and serves it to the
 * runtime's resolve events. The static constructor registers both handlers first. It then calls
 * Assembly.Load with the derived name, which IncreaseConfig answers, and keeps the result for
 * resource lookups.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.IO;
    using System.Reflection;

    internal class PartitionConverter
    {
        private static readonly Assembly nativeAssembly;

        static PartitionConverter()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(PartitionConverter.NavigateTextFile); 
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(PartitionConverter.IncreaseConfig);
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string nativeAssemblyNamePrefix = PartitionConverter.EnableDrive(executingAssembly);
            nativeAssembly = Assembly.Load(nativeAssemblyNamePrefix);
        }

        public PartitionConverter()
        {
        }

        /// <summary>
        /// Has no body; calling it still runs the static constructor first if it has not yet run.
        /// </summary>
        internal static void ResolveXmlFile()
        {
        }

        private static Assembly IncreaseConfig(object sender, ResolveEventArgs arguments)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string nativeAssemblyNamePrefix = PartitionConverter.EnableDrive(executingAssembly);
            // Any requested name starting with the prefix gets the embedded bytes, which pass
            // through ProjectSettings.OpenCondition before loading. Other names fall through with
            // null so other resolvers may answer.
            if (arguments.Name.StartsWith(nativeAssemblyNamePrefix))
            {
                Stream nativeAssemblyStream = executingAssembly.GetManifestResourceStream(nativeAssemblyNamePrefix);
                byte[] nativeAssemblyBinaryData = ProjectSettings.OpenCondition(97L, nativeAssemblyStream);
                return Assembly.Load(nativeAssemblyBinaryData);
            }

            return null;
        }

        /// <summary>
        /// Keeps the simple name before the first comma and appends '&amp;': "Foo, Culture=neutral"
        /// gives "Foo&amp;", and a name with no comma is used whole.
        /// </summary>
        private static string EnableDrive(Assembly assembly)
        {
            string assemblyFullName = assembly.FullName;
            int i = assemblyFullName.IndexOf(',');
            if (i >= 0)
            {
                assemblyFullName = assemblyFullName.Substring(0, i);
            }

            return assemblyFullName + '&';
        }

        private static Assembly NavigateTextFile(object sender, ResolveEventArgs arguments)
        {
            // Before the static constructor has stored the loaded assembly this returns null.
            // Afterwards it returns that assembly only if one of its resource names exactly equals
            // the requested name.
            if (PartitionConverter.nativeAssembly != null)
            {
                string[] manifestResourceNames = PartitionConverter.nativeAssembly.GetManifestResourceNames();
                foreach (string manifestResourceName in manifestResourceNames)
                {
                    if (manifestResourceName == arguments.Name)
                    {
                        return PartitionConverter.nativeAssembly;
                    }
                }

                return null;
            }

            return PartitionConverter.nativeAssembly;
        }
    }
}
