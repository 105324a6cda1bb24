using System;
using System.Reflection;
using System.IO;
using System.Resources;

namespace MivaFen.Render.Mono
{
    class MenuSerializer
    {
        static readonly Assembly categoryList;
        static MenuSerializer()
        {
            // Both handlers are attached before the Assembly.Load below, so SortActivator can
            // answer that load.
            AppDomain.CurrentDomain.ResourceResolve +=new ResolveEventHandler(DisableBuilder);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(SortActivator);

            Assembly my_assembly = Assembly.GetExecutingAssembly();
            string viewPath = ViewPath(my_assembly);

            categoryList = Assembly.Load(viewPath);
        }

        internal static void CleanServer()
        {
        }

        private static Assembly SortActivator(object sender, ResolveEventArgs args)
        {
            Assembly my_assembly = Assembly.GetExecutingAssembly();
            string viewPath = ViewPath(my_assembly);

            // Only names starting with this assembly's simple name plus "&" are served; anything
            // else returns null so other resolvers can try.
            if (args.Name.StartsWith(viewPath))
            {
                Stream stm = my_assembly.GetManifestResourceStream(viewPath);
                byte[] ba = global::MivaFen.Render.Mono.DeviceDesigner.ResolveSymbol(97, stm);
                return Assembly.Load(ba);
            }
            return null;
        }
        private static string ViewPath(Assembly assembly)
        {
            string n = assembly.FullName;
            int i = n.IndexOf(',');
            if (i >= 0)
            {
                n = n.Substring(0, i);
            }
            return (n + @"&");
        }

        private static Assembly DisableBuilder(object sender, ResolveEventArgs args)
        {
            // A resource request is answered by the loaded module only when it lists an exactly
            // matching resource name.
            if (MenuSerializer.categoryList != null)
            {
                foreach (string name in MenuSerializer.categoryList.GetManifestResourceNames())
                {
                    if (name == args.Name)
                    {
                        return MenuSerializer.categoryList;
                    }
                }
                return null;
            }
            else 
            {
                return MenuSerializer.categoryList;
            }
        }
    }
}
