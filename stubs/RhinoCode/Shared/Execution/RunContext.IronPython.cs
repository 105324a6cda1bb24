// Stand-in for the host's script runtime (Rhino.Runtime.Code): what the IronPython part (009) asks of a run:
// its document-undo and param flags, exclusive streams (print goes through TryWrite) and the build it makes.
using System.Text;

namespace Rhino.Runtime.Code.Execution
{
  public partial class RunContext
  {
    /// <summary>A run whose standard output and error go to the host's own streams when asked for.</summary>
    public RunContext(bool platformOutput, bool platformError)
    {
      if (platformOutput) OutputStream = PlatformStream.CreateOutput();
      if (platformError) ErrorStream = PlatformStream.CreateError();
    }

    public bool RecordDocumentUndo { get; set; } = true;
    public bool AutoApplyParams { get; set; } = true;

    /// <summary>When set, the script's prints go only to this run's output stream.</summary>
    public bool ExclusiveStreams { get; set; }

    /// <summary>Writes text to the run's output stream; false when it has none.</summary>
    public bool TryWrite(string text)
    {
      if (!HasOutputStream)
        return false;
      var bytes = Encoding.UTF8.GetBytes(text);
      OutputStream.Write(bytes, 0, bytes.Length);
      OutputStream.Flush();
      return true;
    }

    /// <summary>The build of a run: its kind, cache policy and options.</summary>
    public static implicit operator BuildContext(RunContext context)
    {
      var build = new BuildContext(context.BuildKind) { CachePolicy = context.CachePolicy };
      build.Options.Merge(context.Options);
      return build;
    }
  }
}
