// Stand-in for the host's script runtime (Rhino.Runtime.Code): log levels, a higher value is more severe.
namespace Rhino.Runtime.Code.Logging
{
  public enum LogLevel
  {
    Trace,
    Debug,
    Info,
    Warn,
    Error,
    Critical,
  }
}
