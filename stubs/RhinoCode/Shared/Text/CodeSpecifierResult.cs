// Stand-in for the host's script runtime (Rhino.Runtime.Code): what a specifier found in a script's text.
namespace Rhino.Runtime.Code.Text
{
  public partial class CodeSpecifierResult
  {
    protected readonly bool m_specified;

    public ICode Code { get; }

    protected CodeSpecifierResult(bool specified) => m_specified = specified;

    protected CodeSpecifierResult(bool specified, ICode code) : this(specified) => Code = code;
  }
}
