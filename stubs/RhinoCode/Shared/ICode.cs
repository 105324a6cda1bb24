// Stand-in for the host's script runtime (Rhino.Runtime.Code): a script as the languages read it.
using System;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Languages;
using Rhino.Runtime.Code.Text;

namespace Rhino.Runtime.Code
{
  public partial interface ICode
  {
    Guid Id { get; }
    Uri Uri { get; }
    TextContainer Text { get; }
    CodeParams Inputs { get; }
    CodeParams Outputs { get; }
    LanguageSpec LanguageSpec { get; }
    IEnviron Environ { get; }
  }
}
