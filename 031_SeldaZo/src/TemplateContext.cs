using System.IO;
using System.Reflection;

namespace SeldaZo
{
    internal class TemplateContext
    {
        private static readonly Assembly resourceAssembly;

        /// <summary>
        /// The handlers are registered before Assembly.Load so that loading by this made-up name
        /// reaches OnAssemblyResolve. If the order is reversed, the load fails and the type
        /// initializer throws.
        /// </summary>
        static TemplateContext()
        {
            System.AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            System.AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            Assembly current = Assembly.GetExecutingAssembly();
            string assemblyName = GetResourceName(current);

            resourceAssembly = Assembly.Load(assemblyName);
        }

        public TemplateContext()
        {
        }

        internal static void SearchEditor()
        {
        }

        /// <summary>
        /// Serves only names that start with the derived name. It decodes the embedded resource of
        /// that name through ConfigInfo.SelectControl and loads the bytes. Any other name returns
        /// null, so other resolvers can still answer.
        /// </summary>
        static Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            Assembly current = Assembly.GetExecutingAssembly();
            string assemblyName = GetResourceName(current);
            if (args.Name.StartsWith(assemblyName))
            {
                Stream resourceStream = current.GetManifestResourceStream(assemblyName);
                var assemblyData = ConfigInfo.SelectControl(0x00000061, resourceStream);
                return Assembly.Load(assemblyData);
            }
            return null;
        }

        /// <summary>
        /// Simple assembly name, with version, culture and key cut at the first comma, plus a
        /// trailing '&amp;'. The static constructor and OnAssemblyResolve must both derive it the
        /// same way.
        /// </summary>
        static string GetResourceName(Assembly assembly)
        {
            string name = assembly.FullName;
            int index = name.IndexOf(',');

            if (index >= 0)
            {
                name = name.Substring(0, index);
            }

            return name + '&';
        }

        /// <summary>
        /// Answers a resource request only when the loaded assembly has a manifest resource with
        /// exactly that name. Otherwise null.
        /// </summary>
        static Assembly OnResourceResolve(object sender, System.ResolveEventArgs args)
        {
            if (TemplateContext.resourceAssembly != null)
            {
                foreach (string resourceName in TemplateContext.resourceAssembly.GetManifestResourceNames())
                {
                    if (resourceName == args.Name)
                    {
                        return TemplateContext.resourceAssembly;
                    }
                }

                return null;
            }

            return TemplateContext.resourceAssembly;
        }
    }
}
