/*
 * Hooks the app domain's resource and assembly resolution so that a companion assembly is supplied
 * from an embedded resource. The static constructor registers both handlers before loading that
 * assembly, so if normal probing fails, OnAssemblyResolve decodes the same-named embedded stream
 * with FormEditor.UncheckPlugin and loads the bytes. OnResourceResolve hands back that assembly
 * when its manifest lists the requested resource. TestPartition is empty, and calling it forces
 * the static constructor to run.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
  internal class OptionsProvider
  {
    private static readonly Assembly resourceAssembly;

    static OptionsProvider()
    {
      System.AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler (OnResourceResolve);
      System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler (OnAssemblyResolve);

      var localAssembly = Assembly.GetExecutingAssembly ();

      var sourceResourceKey = GetResourceAssemblyName (localAssembly);

      resourceAssembly = Assembly.Load (sourceResourceKey);
    }

    internal static void TestPartition ()
    {
    }

    private static Assembly OnAssemblyResolve (object sender, ResolveEventArgs args)
    {
      var localAssembly = Assembly.GetExecutingAssembly ();
      string resourceName = GetResourceAssemblyName (localAssembly);

      if (args.Name.StartsWith (resourceName))
      {
        var resourceStream = localAssembly.GetManifestResourceStream (resourceName);
        var rawData = FormEditor.UncheckPlugin (97L, resourceStream);

        return Assembly.Load (rawData);
      }

      return null;
    }

    private static string GetResourceAssemblyName (Assembly assembly)
    {
      var text = assembly.FullName;

      var pos = text.IndexOf (',');

      if (pos >= 0)
      {
        text = text.Substring (0, pos);
      }

      // Keeps only the simple name and appends '&', so "Foo, Version=…" becomes "Foo&".
      return text + '&';
    }

    private static Assembly OnResourceResolve (object sender, ResolveEventArgs args)
    {
      if (OptionsProvider.resourceAssembly != null)
      {
        string[] pathList = OptionsProvider.resourceAssembly.GetManifestResourceNames ();

        foreach (var path in pathList)
        {
          if (path == args.Name)
          {
            return OptionsProvider.resourceAssembly;
          }
        }

        return null;
      }

      return OptionsProvider.resourceAssembly;
    }
  }
}
