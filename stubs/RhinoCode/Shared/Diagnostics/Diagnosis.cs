// Stand-in for the host's script runtime (Rhino.Runtime.Code): the diagnostics of one build.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Runtime.Code.Diagnostics
{
  public partial class Diagnosis : IEnumerable<Diagnostic>
  {
    readonly Diagnostic[] m_diagnostics;

    public static Diagnosis Empty { get; } = new Diagnosis(Enumerable.Empty<Diagnostic>());

    public Diagnosis(IEnumerable<Diagnostic> diagnostics) => m_diagnostics = diagnostics.ToArray();

    public IEnumerator<Diagnostic> GetEnumerator() => ((IEnumerable<Diagnostic>)m_diagnostics).GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
