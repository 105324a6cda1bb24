/*
 * Supplies an assembly and its resources from data embedded in this assembly. The static
 * constructor hooks the AppDomain's assembly and resource resolve events, then loads an assembly
 * under a name derived from this one. The assembly handler builds that assembly from a manifest
 * resource passed through AddinDesigner.AddPackage. The resource handler answers lookups for any
 * resource the loaded assembly holds.
 */
using System;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class ActionToken
    {
        static private readonly Assembly resourceAssembly;

        /// <summary>
        /// Both handlers are registered before Assembly.Load, so that if the loader cannot find the
        /// derived name elsewhere, OnAssemblyResolve can supply it.
        /// </summary>
        static ActionToken()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            string targetAssemblyName = GetResourceAssemblyName(executingAssembly);

            resourceAssembly = Assembly.Load(targetAssemblyName);
        }

        /// <summary>
        /// Touching this static member runs the static constructor first, so calling it is enough
        /// to install the handlers.
        /// </summary>
        static internal void RegisterTemplate()
        {
        }

        static private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            string targetAssemblyName = GetResourceAssemblyName(executingAssembly);

            // StartsWith also matches a requested full name that carries version or culture parts
            // after the simple "Name&" form.
            if (args.Name.StartsWith(targetAssemblyName))
            {
                Stream resourceStream = executingAssembly
                   
.GetManifestResourceStream(targetAssemblyName);

                byte[] resource = AddinDesigner.AddPackage(97L, resourceStream);

                return Assembly.Load(resource);
            }
            return null;
        }

        static private string GetResourceAssemblyName(Assembly assembly)
        {
            string asmname = assembly.FullName;

            int asmnameIndex = asmname.IndexOf(',');

            if (asmnameIndex >= 0)
            {
                asmname = asmname.Substring(0, asmnameIndex);
            }

            return asmname + '&';
        }

        static private Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // While the static constructor is still loading, the field is null and the handler
            // returns null; after that, only an exact resource-name match returns the assembly.
            if (ActionToken.resourceAssembly != null)
            {
                foreach (String resourceName in ActionToken.resourceAssembly.GetManifestResourceNames())
                {
                    if (resourceName == args.Name)
                    {
                        return ActionToken.resourceAssembly;
                    }
                }
                return null;
            }
            return ActionToken.resourceAssembly;
        }
    }
}
