// Stand-in for the host's script runtime (Rhino.Runtime.Code): thrown into a script when the debugger stops it.
using System;

namespace Rhino.Runtime.Code.Execution.Debugging
{
  public partial class DebugStopException : Exception
  {
    public DebugStopException() : base("Script stopped by the debugger") { }
  }
}
