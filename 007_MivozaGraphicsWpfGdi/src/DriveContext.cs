using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
    class DriveContext
    {
        #region Fields
        private static readonly Assembly resourceAssembly;
        #endregion

        #region Construct/Destruct
        /// <summary>
        /// The handlers are attached before Assembly.Load so that loading the embedded library
        /// below can be served by ResolveAssembly.
        /// </summary>
        static DriveContext()
        {
            AppDomain.CurrentDomain.ResourceResolve += ResolveResource;
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            String resourceName = GetResourceName(executingAssembly);
            resourceAssembly = Assembly.Load( resourceName );
        }
        #endregion

        #region Methods
        internal static void DisposePane()
        {
        }
        private static Assembly ResolveAssembly(Object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            String resourceName = GetResourceName(executingAssembly);

            // Only requests whose name starts with this assembly's short name plus '&' are served
            // from the embedded resource; others return null so other resolvers can try.
            if (args.Name.StartsWith(resourceName))
            {
                Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
                Byte[] assemblyData = ToolboxStack.DisableToolbox(97L, resourceStream);
                return Assembly.Load(assemblyData);
            }
            return null;
        }
        private static String GetResourceName(Assembly assembly)
        {
            String name = assembly.FullName;
            Int32 commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }
            return name + '&';
        }
        private static Assembly ResolveResource(Object sender, ResolveEventArgs args)
        {
            // The field stays null until the static constructor has finished loading, so earlier
            // requests get null.
            if (resourceAssembly != null)
            {
                String[] allNames = resourceAssembly.GetManifestResourceNames();

                foreach (String manifestResourceName in allNames)
                {
                    if (manifestResourceName == args.Name)
                    {
                        return resourceAssembly;
                    }
                }
                return null;
            }
            return resourceAssembly;
        }
        #endregion
    }
}
