// Stand-in for the host's script runtime (Rhino.Runtime.Code): the identity of one run, giving the ids of its
// threads and frames.
using System;
using System.Diagnostics;
using System.Threading;

namespace Rhino.Runtime.Code.Execution
{
  public partial class ContextIdentity
  {
    public static ContextIdentity Unknown { get; } = new ContextIdentity(Guid.Empty);

    public Guid Id { get; }

    public ContextIdentity(Guid id) => Id = id;

    public int GetThreadId(Thread thread) => thread.ManagedThreadId;

    public ExecFrameId GetFrameId(StackFrame frame)
    {
      var method = frame.GetMethod();
      return method is null ? ExecFrameId.Empty : new ExecFrameId(method.DeclaringType?.FullName + "." + method.Name);
    }
  }

  /// <summary>The run a code is in.</summary>
  public partial class ContextTracker
  {
    public ContextIdentity CurrentContext { get; set; } = ContextIdentity.Unknown;
  }
}
