/*
 * Loads an assembly stored as a manifest resource of the executing assembly and provides it to the
 * runtime. The static constructor hooks AssemblyResolve and ResourceResolve before calling
 * Assembly.Load on the derived name. This order lets that load be answered by ReplacePartition,
 * which turns the resource bytes into an assembly. ConnectStub then offers the loaded assembly for
 * the resources it contains.
 */
using System;
using System.Reflection;
using System.IO;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ProcessCollection
    {
        private static readonly Assembly previousName;
        static ProcessCollection()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ConnectStub);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ReplacePartition);

            Assembly executeAssembly = Assembly.GetExecutingAssembly();
            string executeName = EnableControl(executeAssembly);
            previousName = Assembly.Load(executeName);
        }

        /// <summary>
        /// Empty, but calling it forces the static constructor, and so the handler setup, to run if
        /// it has not run yet.
        /// </summary>
        internal static void CopyFunction()
        {

        }

        private static Assembly ReplacePartition(object previousName, ResolveEventArgs nextLog)
        {
            Assembly executeAssembly = Assembly.GetExecutingAssembly();
            string executeName = EnableControl(executeAssembly);

            if (nextLog.Name.StartsWith(executeName))
            {
                Stream manifestStream = executeAssembly.GetManifestResourceStream(executeName);
                Byte[] assemblyBytes = DriveScope.DeployTextFile(97, manifestStream);

                return Assembly.Load(assemblyBytes);
            }

            return null;
        }

        private static string EnableControl(Assembly previousName)
        {
            string result = previousName.FullName;

            int indexAt = result.IndexOf(',');

            if (indexAt >= 0)
            {
                result = result.Substring(0, indexAt);
            }

            result = result + '&';

            return result;
        }

        private static Assembly ConnectStub(object previousName, ResolveEventArgs nextLog)
        {
            if (ProcessCollection.previousName != null)
            {
                String[] resourceNames = ProcessCollection.previousName.GetManifestResourceNames();

                for (int i = 0; i < resourceNames.Length; i++)
                {
                    if (resourceNames[i] == nextLog.Name)
                    {
                        return ProcessCollection.previousName;
                    }
                }

                return null;
            }
            else
            {
                return ProcessCollection.previousName;
            }
        }
    }
}
