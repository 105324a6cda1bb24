// Stand-in for the host's script runtime (Rhino.Runtime.Code): the signature of the call at the caret.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Languages
{
  public partial class SignatureInfo
  {
    public string Description { get; }
    public string Documentation { get; }
    public IEnumerable<SignatureParamInfo> Parameters { get; }
    public int ActiveParameter { get; }

    public SignatureInfo(string description, string documentation, IEnumerable<SignatureParamInfo> parameters, int activeParameter)
    {
      Description = description;
      Documentation = documentation;
      Parameters = parameters;
      ActiveParameter = activeParameter;
    }
  }

  public partial class SignatureParamInfo
  {
    public string Description { get; }
    public string Documentation { get; }

    public SignatureParamInfo(string description, string documentation)
    {
      Description = description;
      Documentation = documentation;
    }
  }
}
