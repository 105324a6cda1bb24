// Stand-in for the host's script runtime (Rhino.Runtime.Code): what the IronPython part (009) asks of a
// reference: whether it is an assembly (else a source folder or module added to the import paths) and the
// assembly itself.
using System;
using System.Reflection;

namespace Rhino.Runtime.Code.Execution
{
  public partial class CompileReference
  {
    public bool IsAssembly =>
      Path.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || Path.EndsWith(".exe", StringComparison.OrdinalIgnoreCase);

    public bool TryLoad(out Assembly assembly)
    {
      assembly = null;
      if (!IsAssembly || !TryLoad())
        return false;
      try
      {
        assembly = Assembly.LoadFrom(Path);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
  }
}
