// Stand-in for the host's script runtime (Rhino.Runtime.Code): a signature parameter by its text alone, as the
// IronPython part (009) makes them.
namespace Rhino.Runtime.Code.Languages
{
  public partial class SignatureParamInfo
  {
    public SignatureParamInfo(string description) : this(description, null) { }
  }
}
