// Stand-in for the host's script runtime (Rhino.Runtime.Code): its logger interface.
namespace Rhino.Runtime.Code.Logging
{
  public partial interface ILogger
  {
    event LoggerEventHandler<LoggerWriteEventArgs> MessageLogged;

    LogLevel Level { get; set; }
    string Text { get; }

    void Critical(string message);
    void Error(string message);
    void Warn(string message);
    void Info(string message);
    void Debug(string message);
    void Trace(string message);
    void Write(LogLevel level, string message);
    void Clear();
  }
}
