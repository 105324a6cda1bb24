using System;
using System.IO;
using System.Reflection;


namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class EmbeddedAssemblyLoader
    {
        private static readonly Assembly resourceAssembly;

        /// <summary>
        /// The resolve handlers are hooked before Assembly.Load so that the load below can be
        /// served by OnAssemblyResolve.
        /// </summary>
        static EmbeddedAssemblyLoader()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            var executingAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(executingAssembly);

			EmbeddedAssemblyLoader.resourceAssembly = Assembly.Load(resourceName);
		}

		/// <summary>
		/// The empty body is intended: calling it forces the static constructor to run exactly
		/// once.
		/// </summary>
		internal static void Initialize()
		{
		}

        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(executingAssembly);
            // StartsWith is needed because args.Name is a full display name that includes version,
            // culture and key.
            if (args.Name.StartsWith(resourceName))
            {
                Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
                byte[] assemblyData = QueueHelper.HideResource(97L, resourceStream);
                return Assembly.Load(assemblyData);
            }

            return null;
        }

        static string GetResourceName(Assembly assembly)
        {
            string name = assembly.FullName;
            int commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }

            return name + '&';
        }

        static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // While the static constructor is still loading, the field is null and null is
            // returned below.
            if (EmbeddedAssemblyLoader.resourceAssembly != null)
            {
                string[] resourceNames = EmbeddedAssemblyLoader.resourceAssembly.GetManifestResourceNames();
                foreach (string resourceName in resourceNames)
                {
                    if (resourceName == args.Name)
                    {
                        return EmbeddedAssemblyLoader.resourceAssembly;
                    }
                }

                return null;
            }

            return EmbeddedAssemblyLoader.resourceAssembly;
        }
    }
}
