// Stand-in for the host's script runtime (Rhino.Runtime.Code): execution types only the IronPython part (009)
// uses: traced variable attributes, the run-specs of a script text, and run groups (several runs of one code
// sharing one context).
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Runtime.Code.Execution
{
  [System.Flags]
  public enum ExecVariableAttribute
  {
    None = 0,
    /// <summary>A name the debugger shows dimmed (private by convention).</summary>
    IsObfuscated = 1,
  }

  /// <summary>What the header lines of a script specify for its run; the stand-in reads no search paths.</summary>
  public partial class ExecSpecifierResult
  {
    public static ExecSpecifierResult NotSpecified { get; } = new ExecSpecifierResult();

    public bool TryGetSearchPaths(out IEnumerable<string> searchPaths)
    {
      searchPaths = Enumerable.Empty<string>();
      return false;
    }
  }

  /// <summary>Several runs of one code in one context (e.g. a component solving many times).</summary>
  public partial class RunGroup
  {
    public RunContext Context { get; }
    public bool HasContext => Context is object;
    public bool IsTracing { get; }

    public RunGroup(RunContext context = null, bool isTracing = false)
    {
      Context = context;
      IsTracing = isTracing;
    }
  }
}
