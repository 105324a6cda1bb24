/*
 * Produces the debug build's source: the text is parsed with the given language version and the
 * compile guards as preprocessor symbols, then passed through CSharpSyntaxTraceSprinkler.Sprinkle.
 * Unlike the script transformer, this code does not rewrite `#r`/`#load` lines. An instance keeps
 * only the code's Id and language version, copied at construction, so a later change to the code's
 * version is not seen. PositionConverter is replaced on every Transform.
 */
namespace Rhino.Runtime.Code.Languages.Roslyn
{
  using Microsoft.CodeAnalysis;
  using Microsoft.CodeAnalysis.CSharp;
  using Rhino.Runtime.Code.Execution;
  using Rhino.Runtime.Code.Text;
  using System;
  using System.Linq;
  using System.Text;

  public class CSharpCodeTracerTransformer : CodeSourceTransformer
  {
    public static SyntaxTree Transform(BuildOptions options, ICode code, LanguageVersion langVersion, string text)
    {
      var parseOptions = CSharpParseOptions.Default
        .WithLanguageVersion(langVersion)
        .WithPreprocessorSymbols(options.CompileGuards.Select(c => c.Identifier));

      var tree = CSharpSyntaxTree.ParseText(text, parseOptions, "", Encoding.UTF8);

      var xformedTree = CSharpSyntaxTraceSprinkler.Sprinkle(tree, code);

      return xformedTree;
    }

    public Guid Id { get; }

    public LanguageVersion LanguageVersion { get; }

    public CSharpCodeTracerTransformer(CSharpCode code)
    {
      this.Id = code.Id;
      this.LanguageVersion = code.LanguageVersion;
    }

    public override bool Transform(BuildContext context, ICode code, string text, out string xformedText,
      CodeTransformOptions options)
    {
      var tree = CSharpCodeTracerTransformer.Transform(context, code, this.LanguageVersion, text);

      this.PositionConverter = new CSharpSyntaxLineConverter(tree);

      xformedText = tree.ToString();

      return true;
    }
  }
}
