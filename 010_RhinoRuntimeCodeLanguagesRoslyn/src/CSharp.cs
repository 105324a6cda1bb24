/*
 * Base for C# script languages: it fixes the parse version at C# 9, supplies the C# file filters
 * for storage, and builds libraries and a language server for the code type it is given.
 */
namespace Rhino.Runtime.Code.Languages.Roslyn
{
  using Microsoft.CodeAnalysis.CSharp;

  public abstract class CSharp<TCode> : Core.RoslynLanguage<TCode, LanguageVersion> where TCode : CSharpCode
  {
    public LanguageVersion CSharpVersion { get; } = LanguageVersion.CSharp9;

    protected ISupport s_roslynCSServer;

    public sealed override System.Collections.Generic.IEnumerable<Storage.IStorageFilter> StorageFilters { get; } = Storage.StorageExtensionFilter.CSharpFileFilters;

    public CSharp(string name, string taxonomy) : base(name, taxonomy, new System.Version(9, 0), "CS")
    {
    }

    /// <summary>
    /// Both CreateLibrary overloads pass CSharpVersion, so changing that property changes how
    /// libraries parse their code.
    /// </summary>
    public override LanguageLibrary CreateLibrary(System.Uri uri)
      => new CSharpLibrary(LanguageSpec.CSharp, uri, CSharpVersion);

    public override LanguageSourceLibrary CreateLibrary(string name)
      => new CSharpSourceLibrary(LanguageSpec.CSharp, name, CSharpVersion);

    protected override Core.RoslynLanguageServer<TCode, LanguageVersion> CreateLanguageServer()
       => new CSharpLanguageServer<TCode>();
  }
}
