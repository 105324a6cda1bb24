// Stand-in for the host's script runtime (Rhino.Runtime.Code): names a script language (e.g. to query the
// scripts of a language in a storage site); equal by id.
using System;

namespace Rhino.Runtime.Code.Languages
{
  public partial class LanguageSpec : IEquatable<LanguageSpec>
  {
    public static LanguageSpec CSharp { get; } = new LanguageSpec("csharp");
    public static LanguageSpec VisualBasic { get; } = new LanguageSpec("vb");

    public string Id { get; }

    public LanguageSpec(string id) => Id = id;

    public bool Equals(LanguageSpec other) => other is object && string.Equals(Id, other.Id, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => Equals(obj as LanguageSpec);
    public override int GetHashCode() => Id?.ToLowerInvariant().GetHashCode() ?? 0;
    public override string ToString() => Id;
  }
}
