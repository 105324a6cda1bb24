/*
 * Rewrites a C# script into compilable form. The `#r` and `#load` directives become line comments,
 * the text is parsed with the code's language version and the build's compile guards as
 * preprocessor symbols, and the tree is wrapped into a script class. The PositionConverter it
 * stores maps positions between the output and the input.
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
  using System.Text.RegularExpressions;

  public class CSharpCodeScriptTransformer : CodeSourceTransformer
  {
    /// <summary>
    /// The pattern is unanchored and matches anywhere, so `#r "a.dll"` becomes `// r "a.dll"` and
    /// `#load "b.cs"` becomes `// load "b.cs"`.
    /// </summary>
    private static readonly Regex s_directiveFinder = new Regex(@"#\s*(r|load)\s");

    public static string TransformCompilerDirectives(string text)
    {
      return s_directiveFinder.Replace(text, "// $1 ");
    }

    public CSharpCode Code { get; }

    public CSharpCodeScriptTransformer(CSharpCode code)
    {
      this.Code = code;
    }

    public override bool Transform(BuildContext context, ICode code, string text, out string transformedText,
      CodeTransformOptions options)
    {
      var parseOptions = CSharpParseOptions.Default
        .WithLanguageVersion(this.Code.LanguageVersion)
        .WithPreprocessorSymbols(context.CompileGuards.Select(c => c.Identifier));

      var tree = CSharpSyntaxTree.ParseText(s_directiveFinder.Replace(text, "// $1 "), parseOptions, "", Encoding.UTF8);

      tree = CSharpSyntaxScriptClassMaker.Convert(tree, code, this.Code.Text.GetExecSpecs().GetAsyncOrDefault());

      this.PositionConverter = new CSharpSyntaxLineConverter(tree);

      transformedText = tree.ToString();

      return true;
    }
  }
}
