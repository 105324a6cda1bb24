namespace Rhino.Runtime.Code.Languages.Roslyn
{
  using System.Linq;
  using Microsoft.CodeAnalysis.CSharp;

  /// <summary>
  /// Editor support of C# scripts: the Roslyn language server, with the C# keywords as its syntax (the
  /// completion provider offers them).
  /// </summary>
  public class CSharpLanguageServer<TCode> : Core.RoslynLanguageServer<TCode, LanguageVersion> where TCode : CSharpCode
  {
    public override LanguageSyntax Syntax { get; } =
      new LanguageSyntax(SyntaxFacts.GetKeywordKinds().Select(SyntaxFacts.GetText).Distinct().ToArray());
  }
}
