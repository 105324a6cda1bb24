// Stand-in for the host's script runtime (Rhino.Runtime.Code): receives the traced steps of a run (the
// host's debugger).
namespace Rhino.Runtime.Code.Execution
{
  public partial interface IExecTracer
  {
    bool CanTrace { get; }

    void Trace(ExecFrame frame);
  }
}
