namespace Rhino.Runtime.Code.Languages.Roslyn
{
  using System;
  using Microsoft.CodeAnalysis.CSharp;

  /// <summary>
  /// A library of C# scripts stored at a uri, in the C# version of the language that made it.
  /// </summary>
  public class CSharpLibrary : LanguageLibrary
  {
    public LanguageVersion LanguageVersion { get; }

    public CSharpLibrary(LanguageSpec languageSpec, Uri uri, LanguageVersion languageVersion)
      : base(languageSpec, uri)
    {
      this.LanguageVersion = languageVersion;
    }
  }

  /// <summary>
  /// A library of C# scripts kept by name, in the C# version of the language that made it.
  /// </summary>
  public class CSharpSourceLibrary : LanguageSourceLibrary
  {
    public LanguageVersion LanguageVersion { get; }

    public CSharpSourceLibrary(LanguageSpec languageSpec, string name, LanguageVersion languageVersion)
      : base(languageSpec, name)
    {
      this.LanguageVersion = languageVersion;
    }
  }
}
