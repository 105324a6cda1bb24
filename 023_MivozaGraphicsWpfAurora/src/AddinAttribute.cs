namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.IO;
    using System.Reflection;
    
    internal class AddinAttribute
    {
        private static readonly Assembly resourceAssembly;
        
        /// <summary>
        /// The handlers are registered before Assembly.Load, so that load can be satisfied by
        /// OnAssemblyResolve from the embedded resource.
        /// </summary>
        static AddinAttribute()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly assembly = Assembly.GetExecutingAssembly();
            String resourceName = GetResourceName(assembly);
            AddinAttribute.resourceAssembly = Assembly.Load(resourceName);
        }
        
        internal static void JoinBuilder()
        {
            // Do nothing, required to trigger static constructor.
        }
        
        private static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            String resourceName = GetResourceName(assembly);

            // Only names starting with this assembly's simple name plus '&' are served. Others get
            // null so other resolvers can try.
            if (args.Name.StartsWith(resourceName))
            {
                Stream stream = assembly.GetManifestResourceStream(resourceName);
                Byte[] data = XmlFileLayout.ChangeWindow(97L, stream);
                return Assembly.Load(data);
            }

            return null;
        }
        
        /// <summary>
        /// For "A.B, Version=..." this gives "A.B&amp;". A name without a comma gets the suffix on
        /// the whole name.
        /// </summary>
        private static String GetResourceName(Assembly assembly)
        {
            String name = assembly.FullName;
            Int32 comma = name.IndexOf(',');

            if (comma >= 0)
            {
                name = name.Substring(0, comma);
            }

            return name + '&';
        }
        
        private static Assembly OnResourceResolve(Object sender, ResolveEventArgs args)
        {
            if (AddinAttribute.resourceAssembly != null)
            {
                foreach (String name in AddinAttribute.resourceAssembly.GetManifestResourceNames())
                {
                    if (name == args.Name)
                    {
                        return AddinAttribute.resourceAssembly;
                    }
                }

                return null;
            }

            // Reached only while the resource assembly is not loaded, so this returns null.
            return AddinAttribute.resourceAssembly;
        }
    }
}
