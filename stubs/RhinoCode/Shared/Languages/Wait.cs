// Stand-in for the host's script runtime (Rhino.Runtime.Code): a question a language asks the user while it
// starts, answered through the callback.
using System;

namespace Rhino.Runtime.Code.Languages
{
  public abstract partial class Wait<T>
  {
    readonly Action<T> m_answered;

    public string Message { get; }
    public float Progress { get; }

    protected Wait(string message, Action<T> answered, float progress)
    {
      Message = message;
      m_answered = answered;
      Progress = progress;
    }

    public void Answer(T answer) => m_answered?.Invoke(answer);
  }

  public partial class WaitYesNo : Wait<bool>
  {
    public WaitYesNo(string message, Action<bool> answered, float progress) : base(message, answered, progress) { }
  }
}
