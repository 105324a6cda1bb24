/*
 * Transformer in the Before source group that records the code's id and language version, plus a
 * helper that turns #r and #load directives into line comments so the text parses as plain C#.
 */
#region Usings

using System;
using System.Text.RegularExpressions;
using Rhino.Runtime.Code.Text;

#endregion

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  internal sealed class RoslynCodeScriptTransformer<TLangVersion> : CodeSourceTransformer
  {
    #region Static

    private static readonly Regex s_directiveFinder = new(@"#\s*(r|load)\s");

    public static string TransformCompilerDirectives(string text)
    {
      // "#load "a.cs"" becomes "// load "a.cs"", which RoslynLoadSpecifier's pattern still
      // matches.
      return s_directiveFinder.Replace(text, @"// $1 ");
    }

    #endregion

    #region Instance

    public Guid Id { get; }
    public TLangVersion LanguageVersion { get; }

    public RoslynCodeScriptTransformer(RoslynCode<TLangVersion> code) : base(SourceGroup.Before)
    {
      Id = code.Id;
      LanguageVersion = code.LanguageVersion;
    }

    #endregion
  }
}
