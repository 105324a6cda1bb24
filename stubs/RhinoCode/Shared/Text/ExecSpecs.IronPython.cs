// Stand-in for the host's script runtime (Rhino.Runtime.Code): the IronPython part (009) keeps a script's run
// specs as an ExecSpecifierResult.
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Text
{
  public partial class ExecSpecs : ExecSpecifierResult
  {
  }
}
