using System;
using System.Reflection;
using System.IO;
namespace SeldaZo
{
 /// <summary>
 /// Loads an assembly embedded as a manifest resource and answers resource lookups from it.
 /// </summary>
 internal class BuilderSerializer
 {
 private static readonly Assembly resourceAssembly;
 /// <summary>
 /// Handlers are attached before Assembly.Load so the load below can be satisfied by
 /// OnAssemblyResolve.
 /// </summary>
 static BuilderSerializer()
 {
 AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
 AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
 Assembly executingAssembly = Assembly.GetExecutingAssembly();
 string resourceName = GetResourceName(executingAssembly);
 resourceAssembly = Assembly.Load(resourceName);
 }
 /// <summary>
 /// Empty on purpose: calling it forces the static constructor to run.
 /// </summary>
 internal static void ViewDomain()
 {
 }
 private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
 {
 Assembly executingAssembly = Assembly.GetExecutingAssembly();
 string resourceName = GetResourceName(executingAssembly);
 // Prefix match, because the requested name carries version and culture parts after the simple
 // name.
 if (args.Name.StartsWith(resourceName))
 {
 Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
 byte[] assemblyBytes = DatabaseEventArgs.Build(97L, resourceStream);
 return Assembly.Load(assemblyBytes);
 }
 return null;
 }
 private static string GetResourceName(Assembly assembly)
 {
 string name = assembly.FullName;
 int commaIndex = name.IndexOf(',');
 if (commaIndex >= 0)
 {
 name = name.Substring(0, commaIndex);
 }
 // Resource name is the simple assembly name with '&' appended.
 return name + '&';
 }
 private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
 {
 // Returns the loaded assembly only if it actually contains the requested resource.
 if (resourceAssembly != null)
 {
 foreach (string resourceName in resourceAssembly.GetManifestResourceNames())
 {
 if (resourceName == args.Name)
 {
 return resourceAssembly;
 }
 }
 return null;
 }
 return resourceAssembly;
 }
 }
}
