// Stand-in for the host's script runtime (Rhino.Runtime.Code): a failed run, with the script position it
// failed at.
using System;
using Rhino.Runtime.Code.Text;

namespace Rhino.Runtime.Code.Execution
{
  public partial class ExecuteException : Exception
  {
    public string ScriptStackTrace { get; }
    public TextPosition Position { get; }

    public ExecuteException(string message, string stackTrace, TextPosition position, Exception inner = null)
      : base(message, inner)
    {
      ScriptStackTrace = stackTrace;
      Position = position;
    }
  }
}
