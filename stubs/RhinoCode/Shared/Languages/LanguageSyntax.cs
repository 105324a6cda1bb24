// Stand-in for the host's script runtime (Rhino.Runtime.Code): the words an editor highlights for a language.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Languages
{
  public partial class LanguageSyntax
  {
    public IEnumerable<string> Keywords { get; }

    public LanguageSyntax(IEnumerable<string> keywords) => Keywords = keywords;
  }
}
