// Stand-in for the host's script runtime (Rhino.Runtime.Code): what the IronPython part (009) asks of a script:
// where it is stored, a run that reports failure instead of throwing, and the run-group and storage hooks.
using System;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code
{
  public abstract partial class Code
  {
    /// <summary>True between BeginRunGroup and EndRunGroup.</summary>
    protected bool m_inRunGroup;

    /// <summary>The script's uri, and whether it is a stored file (else an in-memory uri).</summary>
    public (Uri uri, bool isStored) GetStoredPath() => (Uri, Uri.IsFile);

    /// <summary>Runs the script; a failure is logged and gives false.</summary>
    public bool TryRun(RunContext context)
    {
      try
      {
        Run(context);
        return true;
      }
      catch (Exception e)
      {
        RhinoCode.Logger.Error($"Error running {Title ?? Uri.ToString()} | {e.Message}");
        return false;
      }
    }

    protected virtual void BeginRunGroup(RunGroup runGroup) => m_inRunGroup = true;
    protected virtual void EndRunGroup(RunGroup runGroup) => m_inRunGroup = false;

    protected virtual void OnStorageSet(CodeStorageSetEventArgs args) { }
  }
}
