// Stand-in for the host's script runtime (Rhino.Runtime.Code): a language's name, taxonomy and version.
using System;

namespace Rhino.Runtime.Code.Languages
{
  public partial class LanguageIdentity
  {
    public string Name { get; }
    public string Taxonomy { get; }
    public Version Version { get; }

    public LanguageIdentity(string name, string taxonomy, Version version)
    {
      Name = name;
      Taxonomy = taxonomy;
      Version = version;
    }

    public override string ToString() => $"{Taxonomy} {Name} {Version}";
  }
}
