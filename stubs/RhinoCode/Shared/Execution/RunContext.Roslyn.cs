// Stand-in for the host's script runtime (Rhino.Runtime.Code): what a run of a script gets: input values,
// output values, options, the build kind, streams and (for a traced run) the debugger's tracer.
using System.IO;

namespace Rhino.Runtime.Code.Execution
{
  public partial class RunContext
  {
    public ContextParams Inputs { get; } = new ContextParams();
    public ContextParams Outputs { get; } = new ContextParams();
    public ContextOptions Options { get; } = new ContextOptions();

    public BuildKind BuildKind { get; set; } = BuildKind.Default;
    public CachePolicy CachePolicy { get; set; } = CachePolicy.Default;
    public ResetStreamPolicy ResetStreamPolicy { get; set; } = ResetStreamPolicy.Default;

    /// <summary>When set, the script's standard output goes here.</summary>
    public Stream OutputStream { get; set; }
    public bool HasOutputStream => OutputStream is object;

    public Stream ErrorStream { get; set; }
    public bool HasErrorStream => ErrorStream is object;

    /// <summary>When set, the run is traced (built as BuildKind.Debug) and each step goes to this tracer.</summary>
    public IExecTracer Tracer { get; set; }
  }
}
