/*
 * Loads an assembly embedded as a manifest resource of the executing assembly and makes it
 * resolvable: AssemblyResolve turns a request whose name starts with the computed prefix into
 * bytes from that resource, and ResourceResolve hands back the loaded assembly for any resource
 * name it contains. The static constructor wires both handlers before loading, and calling the
 * empty RebuildConfig is enough to run that constructor.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class VectorDesigner
    {
        private static readonly Assembly activeCancel;

        static VectorDesigner()
        {
            // Attached before the Assembly.Load below, so that a resolve request raised by that
            // load can already be served.
            AppDomain.CurrentDomain.ResourceResolve += DeleteConnection;
            AppDomain.CurrentDomain.AssemblyResolve += DeployPartition;

            Assembly mivozaPlatformAssembly = Assembly.GetExecutingAssembly();
            string embeddedAssemblyNameStart = DeleteBookmark(mivozaPlatformAssembly);

            activeCancel = Assembly.Load(embeddedAssemblyNameStart);
        }

        /// <summary>
        /// Calling any static member runs the static constructor first, so this call installs the
        /// handlers and loads the assembly.
        /// </summary>
        internal static void RebuildConfig()
        {
        }

        private static Assembly DeployPartition(object activeCancel, ResolveEventArgs optionsHandle)
        {
            Assembly mivozaPlatformAssembly = Assembly.GetExecutingAssembly();
            string embeddedAssemblyNameStart = DeleteBookmark(mivozaPlatformAssembly);

            // Names without the prefix return null, leaving the request to other handlers or to
            // normal failure.
            if (optionsHandle.Name.StartsWith(embeddedAssemblyNameStart))
            {
                System.IO.Stream resourceStream = mivozaPlatformAssembly.GetManifestResourceStream(embeddedAssemblyNameStart);
                byte[] loadedAssemblyData = WindowManager.FormatResource(97L, resourceStream);
                return Assembly.Load(loadedAssemblyData);
            }

            return null;
        }

        /// <summary>
        /// Example: "MivaFen, Version=..., Culture=neutral" gives "MivaFen&amp;". A name
        /// without a comma is used whole.
        /// </summary>
        private static string DeleteBookmark(Assembly activeCancel)
        {
            string executingAssemblyName = activeCancel.FullName;
            int commaPos = executingAssemblyName.IndexOf(',');
            if (commaPos >= 0)
            {
                executingAssemblyName = executingAssemblyName.Substring(0, commaPos);
            }

            return executingAssemblyName + '&';
        }

        private static Assembly DeleteConnection(object activeCancel, ResolveEventArgs optionsHandle)
        {
            // Until the static constructor has assigned the field, this handler returns null for
            // every resource.
            if (VectorDesigner.activeCancel != null)
            {
                foreach (string loadedResourceName in VectorDesigner.activeCancel.GetManifestResourceNames())
                {
                    if (loadedResourceName == optionsHandle.Name)
                    {
                        return VectorDesigner.activeCancel;
                    }
                }
            }

            return null;
        }
    }
}
