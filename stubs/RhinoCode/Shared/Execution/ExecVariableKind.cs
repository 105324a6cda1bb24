// Stand-in for the host's script runtime (Rhino.Runtime.Code): where a traced variable lives.
namespace Rhino.Runtime.Code.Execution
{
  public enum ExecVariableKind
  {
    Local = 0,
    Global,
    // The IronPython part (009) names the scopes by entry: a global or local name, or a member of a value.
    LocalEntry = Local,
    GlobalEntry = Global,
    MemberEntry,
  }
}
