// Stand-in for the host's script runtime (Rhino.Runtime.Code): one traced step of a running script.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Runtime.Code.Execution
{
  public partial class ExecFrame
  {
    readonly Func<IEnumerable<ExecVariable>> m_variables;

    public ExecEvent Event { get; }
    public ContextIdentity Context { get; }
    public int ThreadId { get; }
    public ExecFrameId FrameId { get; }
    public CodeReference Reference { get; }
    public ExecuteException Exception { get; }

    /// <summary>The variables in scope, read when asked for.</summary>
    public IEnumerable<ExecVariable> Variables => m_variables?.Invoke() ?? Enumerable.Empty<ExecVariable>();

    ExecFrame(ExecEvent e, ContextIdentity context, int threadId, ExecFrameId frameId, CodeReference reference,
              Func<IEnumerable<ExecVariable>> variables, ExecuteException exception = null)
    {
      Event = e;
      Context = context;
      ThreadId = threadId;
      FrameId = frameId;
      Reference = reference;
      m_variables = variables;
      Exception = exception;
    }

    public static ExecFrame OnCall(ContextIdentity context, int threadId, ExecFrameId frameId, CodeReference reference, Func<IEnumerable<ExecVariable>> variables)
      => new ExecFrame(ExecEvent.Call, context, threadId, frameId, reference, variables);

    public static ExecFrame OnLine(ContextIdentity context, int threadId, ExecFrameId frameId, CodeReference reference, Func<IEnumerable<ExecVariable>> variables)
      => new ExecFrame(ExecEvent.Line, context, threadId, frameId, reference, variables);

    public static ExecFrame OnReturn(ContextIdentity context, int threadId, ExecFrameId frameId, CodeReference reference, Func<IEnumerable<ExecVariable>> variables)
      => new ExecFrame(ExecEvent.Return, context, threadId, frameId, reference, variables);

    public static ExecFrame OnException(ContextIdentity context, int threadId, ExecFrameId frameId, CodeReference reference, ExecuteException exception)
      => new ExecFrame(ExecEvent.Exception, context, threadId, frameId, reference, null, exception);

    public override string ToString() => $"{Event} {Reference}";
  }
}
