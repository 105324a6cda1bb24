// Stand-in for the host's script runtime (Rhino.Runtime.Code): the host program's own output streams (here
// the process's standard output and error).
using System;
using System.IO;

namespace Rhino.Runtime.Code.Execution
{
  public static partial class PlatformStream
  {
    public static Stream CreateOutput() => Console.OpenStandardOutput();
    public static Stream CreateError() => Console.OpenStandardError();
  }
}
