// Stand-in for the host's script runtime (Rhino.Runtime.Code): one compiler or runtime message about a script.
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Diagnostics
{
  public partial class Diagnostic
  {
    public string Id { get; }
    public DiagnosticSeverity Severity { get; }
    public string Message { get; }
    public CodeReference Reference { get; }
    public bool HasReference => Reference is object;

    public Diagnostic(string id, DiagnosticSeverity severity, string message, CodeReference reference = null)
    {
      Id = id;
      Severity = severity;
      Message = message;
      Reference = reference;
    }

    public override string ToString() => HasReference ? $"{Severity} {Id}: {Message} ({Reference})" : $"{Severity} {Id}: {Message}";
  }
}
