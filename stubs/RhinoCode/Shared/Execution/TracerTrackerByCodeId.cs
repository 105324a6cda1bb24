// Stand-in for the host's script runtime (Rhino.Runtime.Code): the tracers of the codes being traced, by code
// id. Each traced step also becomes the code's current debug frame.
using System;
using System.Collections.Concurrent;
using Rhino.Runtime.Code.Execution.Debugging;

namespace Rhino.Runtime.Code.Execution
{
  public partial class TracerTrackerByCodeId
  {
    readonly ConcurrentDictionary<Guid, (Code Code, IExecTracer Tracer)> m_tracked = new ConcurrentDictionary<Guid, (Code, IExecTracer)>();

    public void BeginTrack(Code code, IExecTracer tracer) => m_tracked[code.Id] = (code, new RecordingTracer(code.DebugControls, tracer));

    public void EndTrack(Code code) => m_tracked.TryRemove(code.Id, out _);

    public bool TryGetTracer(Guid id, out IExecTracer tracer)
    {
      tracer = m_tracked.TryGetValue(id, out var t) ? t.Tracer : null;
      return tracer is object;
    }

    public bool TryGetCode(Guid id, out Code code)
    {
      code = m_tracked.TryGetValue(id, out var t) ? t.Code : null;
      return code is object;
    }

    sealed class RecordingTracer : IExecTracer
    {
      readonly DebugControls m_controls;
      readonly IExecTracer m_tracer;

      public RecordingTracer(DebugControls controls, IExecTracer tracer)
      {
        m_controls = controls;
        m_tracer = tracer;
      }

      public bool CanTrace => m_tracer.CanTrace;

      public void Trace(ExecFrame frame)
      {
        m_controls.Results.CurrentThread.CurrentFrame = frame;
        m_tracer.Trace(frame);
      }
    }
  }
}
