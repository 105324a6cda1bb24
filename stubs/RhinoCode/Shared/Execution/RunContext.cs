// Stand-in for the host's script runtime (Rhino.Runtime.Code): the context a script runs in.
namespace Rhino.Runtime.Code.Execution
{
  public partial class RunContext
  {
    public RunContext() { }
  }
}
