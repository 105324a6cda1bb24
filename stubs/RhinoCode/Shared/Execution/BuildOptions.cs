// Stand-in for the host's script runtime (Rhino.Runtime.Code): what a build is for, its options and the
// preprocessor symbols (compile guards) it defines.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Execution
{
  public partial class BuildOptions
  {
    public BuildKind BuildKind { get; }

    public ContextOptions Options { get; } = new ContextOptions();

    public CachePolicy CachePolicy { get; set; }

    /// <summary>Debug and trace builds define DEBUG.</summary>
    public IEnumerable<CompileGuard> CompileGuards =>
      BuildKind == BuildKind.Debug || BuildKind == BuildKind.Trace ? new[] { new CompileGuard("DEBUG") } : new CompileGuard[0];

    public BuildOptions(BuildKind kind) => BuildKind = kind;
  }

  public partial class CompileGuard
  {
    public string Identifier { get; }

    public CompileGuard(string identifier) => Identifier = identifier;
  }
}
