/*
 * Attaches handlers to the application domain's ResourceResolve and AssemblyResolve events in the
 * static constructor. It then loads an assembly named after this assembly's simple name followed
 * by '&'. OnAssemblyResolve serves that load: it reads the manifest resource of the same name,
 * passes the stream with 97L to ImageTable.UpdateCondition and loads the returned bytes. Resource
 * lookups that fail elsewhere are then answered from that loaded assembly. ResolveFile is empty,
 * so calling it only forces the static constructor to run.
 */
using System;
using System.Reflection;
using System.IO;
namespace Mivoza.Graphics.Wpf.Aurora
{
    class BookmarkInfo
    {
        private static readonly Assembly embeddedAssembly;
        static BookmarkInfo()
        {
            AppDomain.CurrentDomain.ResourceResolve+=new ResolveEventHandler(OnResourceResolve);
            // Both handlers are attached before the Assembly.Load call below, which depends on
            // OnAssemblyResolve to supply the bytes.
            AppDomain.CurrentDomain.AssemblyResolve+=new ResolveEventHandler(OnAssemblyResolve);
            Assembly assembly=Assembly.GetExecutingAssembly();
            String assemblyName=GetEmbeddedName(assembly);
            embeddedAssembly=Assembly.Load(assemblyName);
        }
        internal static void ResolveFile()
        {
        }
        private static Assembly OnAssemblyResolve(Object sender,ResolveEventArgs args)
        {
            Assembly assembly=Assembly.GetExecutingAssembly();
            String assemblyName=GetEmbeddedName(assembly);
            // The prefix match also accepts the full display name that carries version and
            // culture. Any other name returns null, which leaves the request to other handlers or
            // to default probing.
            if(args.Name.StartsWith(assemblyName)) {
                Stream manifestResourceStream=assembly.GetManifestResourceStream(assemblyName);
                Byte[] assemblyData=ImageTable.UpdateCondition(97L,manifestResourceStream);
                return Assembly.Load(assemblyData);
            }
            return null;
        }
        private static String GetEmbeddedName(Assembly assembly)
        {
            String value=assembly.FullName;
            Int32 index=value.IndexOf(',');
            if(index>=0) {
                value=value.Substring(0,index);
            }
            return value+'&';
        }
        private static Assembly OnResourceResolve(Object sender,ResolveEventArgs args)
        {
            if(embeddedAssembly!=null) {
                String[] manifestResourceNames=embeddedAssembly.GetManifestResourceNames();
                foreach(String item in manifestResourceNames) {
                    // The comparison is exact and case-sensitive. When embeddedAssembly is null,
                    // the handler returns null without searching.
                    if(item==args.Name) {
                        return embeddedAssembly;
                    }
                }
            }
            return null;
        }
    }
}
