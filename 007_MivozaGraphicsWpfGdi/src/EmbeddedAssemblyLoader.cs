/*
 * Loads an assembly carried as a manifest resource of the executing assembly, then serves resource
 * lookups from it. The static constructor hooks both resolve events before calling Assembly.Load,
 * so that load falls through to OnAssemblyResolve, which reads and transforms the embedded bytes.
 * OnResourceResolve then points matching resource requests at the loaded assembly.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi;

internal class EmbeddedAssemblyLoader
{
  private static readonly Assembly resourceAssembly;

  static EmbeddedAssemblyLoader()
  {
    AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
    AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
    Assembly executingAssembly = Assembly.GetExecutingAssembly();
    string assemblyName = GetEmbeddedAssemblyName(executingAssembly);
    EmbeddedAssemblyLoader.resourceAssembly = Assembly.Load(assemblyName);
  }

  /// <summary>
  /// Calling it runs the static constructor first, which installs the handlers and loads the
  /// assembly.
  /// </summary>
  internal static void Initialize() { }

  private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
  {
    Assembly executingAssembly = Assembly.GetExecutingAssembly();
    string assemblyName = GetEmbeddedAssemblyName(executingAssembly);
    // Other requests get null so normal resolution continues.
    if (!args.Name.StartsWith(assemblyName))
      return (Assembly) null;
    Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(assemblyName);
    byte[] data = LineSerializer.FormatResource(97L, manifestResourceStream);
    return Assembly.Load(data);
  }

  private static string GetEmbeddedAssemblyName(Assembly assembly)
  {
    string fullName = assembly.FullName;
    int num = fullName.IndexOf(',');
    if (num >= 0)
      fullName = fullName.Substring(0, num);
    // Example: a full name "Abc, Culture=neutral" gives "Abc&".
    return fullName + "&";
  }

  private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
  {
    // Returns null when nothing was loaded.
    if (EmbeddedAssemblyLoader.resourceAssembly == (Assembly) null)
      return EmbeddedAssemblyLoader.resourceAssembly;
    foreach (string manifestResourceName in EmbeddedAssemblyLoader.resourceAssembly.GetManifestResourceNames())
    {
      if (manifestResourceName == args.Name)
        return EmbeddedAssemblyLoader.resourceAssembly;
    }
    return (Assembly) null;
  }
}
