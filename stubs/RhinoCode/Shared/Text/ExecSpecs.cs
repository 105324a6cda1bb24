// Stand-in for the host's script runtime (Rhino.Runtime.Code): the run specs a script's header lines give.
// The stand-in reads none: every script gets the defaults.
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Text
{
  public partial class ExecSpecs
  {
    readonly string m_text;

    public ExecSpecs(string text) => m_text = text;

    public bool TryGetContextOptions(out ContextOptions options)
    {
      options = null;
      return false;
    }

    /// <summary>Scripts may await unless their specs say otherwise.</summary>
    public bool GetAsyncOrDefault(bool defaultValue = true) => defaultValue;
  }
}
