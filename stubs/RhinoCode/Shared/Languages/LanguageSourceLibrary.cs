// Stand-in for the host's script runtime (Rhino.Runtime.Code): a library of scripts kept by name (not stored),
// written in one language.
namespace Rhino.Runtime.Code.Languages
{
  public abstract partial class LanguageSourceLibrary
  {
    public LanguageSpec LanguageSpec { get; }
    public string Name { get; }

    protected LanguageSourceLibrary(LanguageSpec languageSpec, string name)
    {
      LanguageSpec = languageSpec;
      Name = name;
    }
  }
}
