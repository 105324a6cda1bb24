// Stand-in for the host's script runtime (Rhino.Runtime.Code): how far a language got in starting. The
// stand-in host has no user to ask: it answers a yes/no question with yes at once.
using System;

namespace Rhino.Runtime.Code.Languages
{
  public partial class LanguageStatus
  {
    public bool IsReady { get; private set; }
    public string Message { get; private set; } = string.Empty;
    public float Progress { get; private set; }
    public Exception Error { get; private set; }

    public void BeginWait<T>(Wait<T> wait)
    {
      Message = wait.Message;
      Progress = wait.Progress;
      RhinoCode.Logger.Info(wait.Message);
      if (wait is WaitYesNo yesNo)
        yesNo.Answer(true);
    }

    public void BeginStep(string message, float progress)
    {
      Message = message;
      Progress = progress;
      RhinoCode.Logger.Info(message);
    }

    public void EndInit()
    {
      IsReady = true;
      Progress = 1f;
    }

    public void EndInit(string message, Exception error)
    {
      Message = message;
      Error = error;
      RhinoCode.Logger.Error(message + " | " + error?.Message);
    }
  }
}
