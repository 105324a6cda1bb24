// Stand-in for the host's script runtime (Rhino.Runtime.Code): how bad a diagnostic is.
namespace Rhino.Runtime.Code.Diagnostics
{
  public enum DiagnosticSeverity
  {
    Hidden = 0,
    Info = 1,
    Warning = 2,
    Error = 3,
  }
}
