// Stand-in for the host's script runtime (Rhino.Runtime.Code): a build that failed, with its diagnostics.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Runtime.Code.Diagnostics;

namespace Rhino.Runtime.Code.Execution
{
  public partial class CompileException : Exception
  {
    public Diagnosis Diagnosis { get; }

    public CompileException(IEnumerable<Diagnostic> diagnostics)
      : this(new Diagnosis(diagnostics ?? Enumerable.Empty<Diagnostic>())) { }

    public CompileException(Diagnosis diagnosis)
      : base("Error compiling script" + string.Concat(diagnosis.Select(d => Environment.NewLine + d)))
      => Diagnosis = diagnosis;
  }
}
