// Stand-in for the host's script runtime (Rhino.Runtime.Code): what the IronPython part (009) asks of a language:
// its package environments, its scripts (the host's concrete language creates them) and equality by identity.
using System;
using Rhino.Runtime.Code.Environments;

namespace Rhino.Runtime.Code.Languages
{
  public partial interface ILanguage
  {
    Code CreateCode();
    Code CreateCode(string text);
  }

  public abstract partial class Language<TCode>
  {
    public virtual IEnvirons Environs => null;

    public Code CreateCode() => CreateCode(string.Empty);

    /// <summary>A new script of the language; the host program's concrete language makes them.</summary>
    public virtual Code CreateCode(string text) => throw new NotSupportedException($"{Id?.Name} creates no scripts");

    public bool Equals(ILanguage other) => ReferenceEquals(this, other) || other is object && other.Id?.ToString() == Id?.ToString();
  }
}
