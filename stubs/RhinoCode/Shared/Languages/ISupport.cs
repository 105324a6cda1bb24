// Stand-in for the host's script runtime (Rhino.Runtime.Code): a language's editor support.
namespace Rhino.Runtime.Code.Languages
{
  public partial interface ISupport
  {
    SupportCapabilities Capabilities { get; }

    LanguageSyntax Syntax { get; }
  }
}
