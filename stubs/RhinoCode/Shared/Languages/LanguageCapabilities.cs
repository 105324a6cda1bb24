// Stand-in for the host's script runtime (Rhino.Runtime.Code): what a language can do with its scripts.
using System;

namespace Rhino.Runtime.Code.Languages
{
  [Flags]
  public enum LanguageCapabilities
  {
    None = 0,
    ExecutableText = 1,
  }
}
