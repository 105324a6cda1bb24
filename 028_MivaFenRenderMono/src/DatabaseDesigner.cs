/*
 * Loads a companion assembly from the executing assembly's manifest resources and answers the
 * runtime's assembly and resource lookups with it. The static constructor registers both resolve
 * handlers, builds the companion's name from this assembly's simple name, and loads it by that
 * name. ResolveAssembly answers that load by turning the same-named embedded resource into bytes.
 * ResolveResource later points resource requests at the loaded companion.
 */
using System;
using System.Reflection;

namespace MivaFen.Render.Mono
{
    internal class DatabaseDesigner
    {
        static readonly Assembly resourceAssembly;
        static DatabaseDesigner()
        {
            // The handlers must be installed before Assembly.Load below, because that load is
            // satisfied by ResolveAssembly when normal probing fails.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(thisAssembly);

            resourceAssembly = Assembly.Load(resourceName);
        }

        /// <summary>
        /// The body is empty; a call still forces the static constructor to run once, which
        /// installs the handlers and loads the companion assembly.
        /// </summary>
        static internal void DeleteDomain()
        {

        }

        static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(thisAssembly);

            // Matching is by prefix on the requested display name, for example "Foo&, Version=..."
            // starts with "Foo&".
            if (args.Name.StartsWith(resourceName))
            {
                System.IO.Stream resourceStream = thisAssembly.GetManifestResourceStream(resourceName);
                // Directory.NavigateDrive turns the raw resource stream into the bytes given to
                // Assembly.Load.
                byte[] assemblyData = Directory.NavigateDrive(97L, resourceStream);
                return Assembly.Load(assemblyData);
            }

            return null;
        }

        static string GetResourceName(Assembly assembly)
        {
            string resourceName = assembly.FullName;
            int commaIndex = resourceName.IndexOf(',');

            if (commaIndex >= 0)
            {
                resourceName = resourceName.Substring(0, commaIndex);
            }

            return resourceName + '&';
        }

        static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            // resourceAssembly is still null while the static constructor is running, so requests
            // that arrive then get null.
            if (DatabaseDesigner.resourceAssembly != null)
            {
                foreach (string resourceInAssembly in DatabaseDesigner.resourceAssembly.GetManifestResourceNames())
                {
                    // Exact, case-sensitive match against the names of the companion's embedded
                    // resources.
                    if (resourceInAssembly == args.Name)
                    {
                        return DatabaseDesigner.resourceAssembly;
                    }
                }

                return null;
            }

            return DatabaseDesigner.resourceAssembly;
        }
    }
}
