// Stand-in for the host's script runtime (Rhino.Runtime.Code): the debugger state of a code: the frame the
// last traced step was in.
namespace Rhino.Runtime.Code.Execution.Debugging
{
  public partial class DebugControls
  {
    public DebugResults Results { get; } = new DebugResults();
  }

  public partial class DebugResults
  {
    public DebugThread CurrentThread { get; } = new DebugThread();
  }

  public partial class DebugThread
  {
    public ExecFrame CurrentFrame { get; set; }
  }
}
