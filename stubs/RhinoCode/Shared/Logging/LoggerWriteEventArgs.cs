// Stand-in for the host's script runtime (Rhino.Runtime.Code): what a logger raises for each message written.
using System;

namespace Rhino.Runtime.Code.Logging
{
  public partial class LoggerWriteEventArgs : EventArgs
  {
    public DateTime Time { get; }
    public LogLevel Level { get; }
    public string Message { get; }
    public string Text { get; }

    public LoggerWriteEventArgs(DateTime time, LogLevel level, string message, string text)
    {
      Time = time;
      Level = level;
      Message = message;
      Text = text;
    }
  }
}
