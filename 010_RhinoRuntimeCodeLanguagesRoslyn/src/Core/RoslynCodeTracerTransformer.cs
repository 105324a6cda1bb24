/*
 * Trace-group transformer that records the code's id and language version. Its static Transform
 * parses the text with that language version and the trace build's preprocessor symbols. It then
 * passes the tree to CSharpSyntaxTraceSprinkler along with the full name of the RoslynTracer type.
 */
#region Usings

using System;
using System.Text;
using Microsoft.CodeAnalysis.CSharp;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Execution.Roslyn;
using Rhino.Runtime.Code.Text;

#endregion

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  internal class RoslynCodeTracerTransformer<TLangVersion> : CodeSourceTransformer
  {
    #region Static

    public static Microsoft.CodeAnalysis.SyntaxTree Transform(ICode code, LanguageVersion langVersion, string text,
                                                              bool library = false)
    {
      // The library flag is passed to GetDefines, so library and script builds may get different
      // defines.
      var options = CSharpParseOptions.Default.WithLanguageVersion(langVersion)
                                      .WithPreprocessorSymbols(CSharpCompileRequest.GetDefines(BuildKind.Trace,
                                         library));
      // The defines decide which #if branches are active code before any tracing is added.
      var tree = CSharpSyntaxTree.ParseText(text, options, "", Encoding.UTF8);
      return CSharpSyntaxTraceSprinkler.Sprinkle(
        tree,
        code,
        "Rhino.Runtime.Code.Languages.Roslyn.Core.RoslynTracer");
    }

    #endregion

    #region Instance

    public Guid Id { get; }
    public TLangVersion LanguageVersion { get; }

    public RoslynCodeTracerTransformer(RoslynCode<TLangVersion> code) : base(SourceGroup.Trace)
    {
      Id = code.Id;
      LanguageVersion = code.LanguageVersion;
    }

    #endregion
  }
}
