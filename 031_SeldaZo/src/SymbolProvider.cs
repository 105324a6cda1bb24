/*
 * Loads a companion assembly embedded as a manifest resource and answers resource lookups from it.
 * The static constructor must register both AppDomain handlers before Assembly.Load, because that
 * load succeeds only through ResolveAssembly. ResolveAssembly reads the resource named after this
 * assembly and loads the bytes that StreamDesigner.UncheckPlugin returns.
 */
using System;
using System.IO;
using System.Reflection;

namespace SeldaZo
{
  internal class SymbolProvider
  {
    private static readonly Assembly resourceAssembly;

    static SymbolProvider()
    {
      AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(SymbolProvider.ResolveResource);
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(SymbolProvider.ResolveAssembly);
      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      string resourceName = SymbolProvider.GetResourceName(executingAssembly);
      SymbolProvider.resourceAssembly = Assembly.Load(resourceName);
    }

    /// <summary>
    /// Empty; calling it ensures the static constructor has run.
    /// </summary>
    internal static void TestPartition()
    {
    }

    private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
    {
      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      string resourceName = SymbolProvider.GetResourceName(executingAssembly);
      // Returns null for any other name, so other resolvers can handle it.
      if (!args.Name.StartsWith(resourceName))
        return null;
      Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
      byte[] numArray = StreamDesigner.UncheckPlugin(97L, resourceStream);
      return Assembly.Load(numArray);
    }

    /// <summary>
    /// Simple name plus '&amp;': a full name such as Sample, Version=..., Culture=... gives
    /// Sample&amp;.
    /// </summary>
    private static string GetResourceName(Assembly assembly)
    {
      string str = assembly.FullName;
      int commaIndex = str.IndexOf(',');
      if (commaIndex >= 0)
        str = str.Substring(0, commaIndex);
      return str + '&';
    }

    /// <summary>
    /// Returns the loaded assembly only if it lists a manifest resource with exactly the requested
    /// name; otherwise returns null.
    /// </summary>
    private static Assembly ResolveResource(object sender, ResolveEventArgs args)
    {
      if (SymbolProvider.resourceAssembly != null)
      {
        foreach (string manifestResourceName in SymbolProvider.resourceAssembly.GetManifestResourceNames())
        {
          if (manifestResourceName == args.Name)
            return SymbolProvider.resourceAssembly;
        }
        return null;
      }
      else
        return SymbolProvider.resourceAssembly;
    }
  }
}
