// Stand-in for the host's script runtime (Rhino.Runtime.Code): the logger's event handler.
namespace Rhino.Runtime.Code.Logging
{
  public delegate void LoggerEventHandler<T>(object sender, T args);
}
