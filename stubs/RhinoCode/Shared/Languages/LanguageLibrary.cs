// Stand-in for the host's script runtime (Rhino.Runtime.Code): a library of scripts stored at a uri, written
// in one language, that scripts of the language can use.
using System;

namespace Rhino.Runtime.Code.Languages
{
  public abstract partial class LanguageLibrary
  {
    public LanguageSpec LanguageSpec { get; }
    public Uri Uri { get; }

    protected LanguageLibrary(LanguageSpec languageSpec, Uri uri)
    {
      LanguageSpec = languageSpec;
      Uri = uri;
    }
  }
}
