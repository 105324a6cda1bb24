// Stand-in for the host's script runtime (Rhino.Runtime.Code): a failed build with one diagnostic and the
// exception behind it, as the IronPython part (009) reports it.
using System;
using Rhino.Runtime.Code.Diagnostics;

namespace Rhino.Runtime.Code.Execution
{
  public partial class CompileException
  {
    public CompileException(Diagnostic diagnostic, Exception inner)
      : base("Error compiling script" + Environment.NewLine + diagnostic, inner)
      => Diagnosis = new Diagnosis(new[] { diagnostic });
  }
}
