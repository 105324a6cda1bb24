// Stand-in for the host's script runtime (Rhino.Runtime.Code): what a traced step of a script is. The
// languages name the same events by where they are raised: entering a frame (Call), a step inside it (Line)
// and leaving it (Return).
namespace Rhino.Runtime.Code.Execution
{
  public enum ExecEvent
  {
    Call = 0,
    Line = 1,
    Return = 2,
    Exception = 3,
    Enter = Call,
    InnerStep = Line,
    Exit = Return,
  }
}
