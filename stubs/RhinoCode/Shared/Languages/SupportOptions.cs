// Stand-in for the host's script runtime (Rhino.Runtime.Code): options of the editor support requests.
using Rhino.Runtime.Code.Diagnostics;

namespace Rhino.Runtime.Code.Languages
{
  public partial class SupportOptions
  {
  }

  public partial class CompleteOptions : SupportOptions
  {
    /// <summary>Whether snippets are offered; null for the language's default.</summary>
    public bool? Snippets { get; set; }
  }

  public partial class CompleteSignatureOptions : SupportOptions
  {
  }

  public partial class HoverOptions : SupportOptions
  {
  }

  public partial class DiagnoseOptions : SupportOptions
  {
    public DiagnosticSeverity MinimumSeverity { get; set; } = DiagnosticSeverity.Hidden;
  }
}
