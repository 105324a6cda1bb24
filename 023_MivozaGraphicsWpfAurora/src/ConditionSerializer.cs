using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ConditionSerializer
    {
        private static readonly Assembly logPosition;

        /// <summary>
        /// Both resolve handlers are registered before Assembly.Load, so a request raised during
        /// that load can already be answered.
        /// </summary>
        static ConditionSerializer()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ProcessSelection);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(SortAddin);

            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = CopyAddin(assembly);

            // The name passed here is the executing assembly's simple name plus '&', which
            // SortAddin recognises.
            logPosition = Assembly.Load(resourceName);
        }

        internal static void SearchEditor()
        {
        }

        /// <summary>
        /// Answers only requests whose name starts with the derived resource name; returning null
        /// lets the runtime continue its normal search for every other name.
        /// </summary>
        private static Assembly SortAddin(object sender, ResolveEventArgs args)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = CopyAddin(assembly);

            if (args.Name.StartsWith(resourceName))
            {
                var stream = assembly.GetManifestResourceStream(resourceName);
                // The resource stream is passed through XmlFileToken.SelectControl before being
                // loaded as assembly bytes.
                var data = XmlFileToken.SelectControl(97, stream);
                return Assembly.Load(data);
            }

            return null;
        }

        private static string CopyAddin(Assembly assembly)
        {
            var name = assembly.FullName;
            var commaIndex = name.IndexOf(',');

            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }

            return name + '&';
        }

        /// <summary>
        /// Answers resource requests by returning the loaded assembly when it carries a manifest
        /// resource with exactly the requested name.
        /// </summary>
        private static Assembly ProcessSelection(object sender, ResolveEventArgs args)
        {
            if (ConditionSerializer.logPosition == null)
            {
                return ConditionSerializer.logPosition;
            }

            foreach (var resourceName in ConditionSerializer.logPosition.GetManifestResourceNames())
            {
                if (resourceName == args.Name)
                {
                    return ConditionSerializer.logPosition;
                }
            }

            return null;
        }
    }
}
