/*
 * On first use, registers AssemblyResolve and ResourceResolve handlers on the current AppDomain,
 * then loads an assembly named after the executing assembly's simple name plus '&'. The
 * AssemblyResolve handler answers that request by reading the manifest resource with the same
 * name, passing its bytes through RegistryList.ClearLine and loading the result. The loaded
 * assembly is kept in a static field. ResourceResolve then returns that assembly for any resource
 * name it contains. RemoveMethod is empty; calling it only forces the static constructor to run.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System;
  using System.Reflection;
  using System.IO;

  internal class TeltanexDesigner
  {
    
    /// <summary>
    /// The resolve handlers must be hooked before Assembly.Load below. That load asks for a name
    /// ending in '&amp;', which only QuoteTeltanex can satisfy; without the handler it fails.
    /// </summary>
    static TeltanexDesigner()
    {
      AppDomain.CurrentDomain.ResourceResolve += LoadDisk;
      AppDomain.CurrentDomain.AssemblyResolve += QuoteTeltanex;

      Assembly asm = Assembly.GetExecutingAssembly();
      string resourcePrefix = FreeBuilder(asm);

      activeColor = Assembly.Load(resourcePrefix);
    }

    internal static void RemoveMethod()
    {
    }

    /// <summary>
    /// Recomputes the prefix on each call. Names that do not start with it get null, which leaves
    /// resolution to other handlers or lets it fail.
    /// </summary>
    private static Assembly QuoteTeltanex(object activeColor, ResolveEventArgs firstCancel)
    {
      Assembly asm = Assembly.GetExecutingAssembly();

      string resourcePrefix = FreeBuilder(asm);
      
      if (firstCancel.Name.StartsWith(resourcePrefix))
      {
        // The resource name equals the prefix, so the embedded resource must carry exactly that
        // name.
        Stream resourceStream = asm.GetManifestResourceStream(resourcePrefix);
        byte[] assemblyBytes = RegistryList.ClearLine(97, resourceStream);
        return Assembly.Load(assemblyBytes);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Keeps the text before the first comma of FullName and appends '&amp;'. For example, "Foo,
    /// Version=…" becomes "Foo&amp;", and a name with no comma is kept whole.
    /// </summary>
    private static string FreeBuilder(Assembly activeColor)
    {
      string firstCancel = activeColor.FullName;
      int logLength = firstCancel.IndexOf(',');
      if (logLength >= 0)
      {
        firstCancel = firstCancel.Substring(0, logLength);
      }
      return firstCancel + '&';
    }

    /// <summary>
    /// Matches the requested resource name exactly and case-sensitively against the loaded
    /// assembly's resource list, and returns null when there is no match.
    /// </summary>
    private static Assembly LoadDisk(object activeColor, ResolveEventArgs firstCancel)
    {
      Assembly assembly;
      if (TeltanexDesigner.activeColor != null)
      {
        string[] firstCaption = TeltanexDesigner.activeColor.GetManifestResourceNames();
        bool rootFont = false;
        foreach (string logLength in firstCaption)
        {
          if (logLength == firstCancel.Name)
          {
            rootFont = true;
            break;
          }
        }
        if (!rootFont)
        {
          return null;
        }
        assembly = TeltanexDesigner.activeColor;
      }
      else
      {
        // Reached only while the field is still null, for example during the static constructor,
        // so this returns null.
        assembly = TeltanexDesigner.activeColor;
      }
      return assembly;
    }
  
    /// <summary>
    /// Set once by the static constructor; LoadDisk reads it.
    /// </summary>
    private static readonly Assembly activeColor;
  }
}
