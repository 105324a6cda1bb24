// Stand-in for the host's script runtime (Rhino.Runtime.Code): passes the diagnostics at or above the
// severity an editor asks for.
using Rhino.Runtime.Code.Languages;

namespace Rhino.Runtime.Code.Diagnostics
{
  public partial class DiagnosticSeverityFilter
  {
    readonly DiagnosticSeverity m_minimum;

    public DiagnosticSeverityFilter(DiagnoseOptions options) => m_minimum = options?.MinimumSeverity ?? DiagnosticSeverity.Hidden;

    public bool Matches(Diagnostic diagnostic) => diagnostic.Severity >= m_minimum;
  }
}
