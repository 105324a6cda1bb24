// Stand-in for the host's script runtime (Rhino.Runtime.Code): the host's own logger (RhinoCode.Logger),
// printing each message at or above Level to the console.
using System;

namespace Rhino.Runtime.Code.Logging
{
  public partial class HostLogger : ILogger
  {
    public event LoggerEventHandler<LoggerWriteEventArgs> MessageLogged;

    public LogLevel Level { get; set; } = LogLevel.Info;
    public string Text { get; } = string.Empty;

    public void Critical(string message) => Write(LogLevel.Critical, message);
    public void Error(string message) => Write(LogLevel.Error, message);
    public void Warn(string message) => Write(LogLevel.Warn, message);
    public void Info(string message) => Write(LogLevel.Info, message);
    public void Debug(string message) => Write(LogLevel.Debug, message);
    public void Trace(string message) => Write(LogLevel.Trace, message);

    public void Write(LogLevel level, string message)
    {
      if (level < Level) return;
      var date = DateTime.UtcNow;
      var text = $"{level} {date} [host] {message}";
      Console.WriteLine(text);
      MessageLogged?.Invoke(this, new LoggerWriteEventArgs(date, level, message, text));
    }

    public void Clear() { }
  }
}
