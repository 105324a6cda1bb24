// Stand-in for the host's script runtime (Rhino.Runtime.Code): a traced exception as the IronPython part (009)
// reports it, by exception type name, message and formatted traceback.
namespace Rhino.Runtime.Code.Execution
{
  public partial class ExecFrame
  {
    public static ExecFrame OnException(ContextIdentity context, int threadId, ExecFrameId frameId, CodeReference reference,
                                        string exceptionId, string exceptionMessage, string exceptionTrace)
      => new ExecFrame(ExecEvent.Exception, context, threadId, frameId, reference, null,
                       new ExecuteException($"{exceptionId}: {exceptionMessage}", exceptionTrace, reference.Position));
  }
}
