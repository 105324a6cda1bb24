// Stand-in for the host's script runtime (Rhino.Runtime.Code): why a language could not start, with its code.
using System;

namespace Rhino.Runtime.Code.Languages
{
  public partial class RuntimeInitError : Exception
  {
    public string Code { get; }
    public LanguageIdentity Language { get; }

    public RuntimeInitError(string code, LanguageIdentity language, Exception inner = null)
      : base($"{code}: {language?.Name} runtime failed to start" + (inner is null ? string.Empty : " | " + inner.Message), inner)
    {
      Code = code;
      Language = language;
    }
  }

  public partial class RuntimeInitCancelledError : RuntimeInitError
  {
    public RuntimeInitCancelledError(string code, LanguageIdentity language) : base(code, language) { }
  }
}
