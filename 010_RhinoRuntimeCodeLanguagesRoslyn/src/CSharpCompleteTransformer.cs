namespace Rhino.Runtime.Code.Languages.Roslyn
{
  using Microsoft.CodeAnalysis.CSharp;
  using Rhino.Runtime.Code.Text;

  /// <summary>
  /// Prepares a C# script for the editor support: the "#r" and "#load" directives become comments, as in
  /// the build, and the caret position moves with the text before it.
  /// </summary>
  public class CSharpCompleteTransformer : ISupportCompleteTransformer
  {
    public static string TransformCompilerDirectives(string text, int position, out int xformedPosition)
    {
      var before = CSharpCodeScriptTransformer.TransformCompilerDirectives(text.Substring(0, position));
      var after = CSharpCodeScriptTransformer.TransformCompilerDirectives(text.Substring(position));

      xformedPosition = before.Length;
      return before + after;
    }

    public LanguageVersion LanguageVersion { get; }

    public CSharpCompleteTransformer(LanguageVersion languageVersion)
    {
      this.LanguageVersion = languageVersion;
    }

    public bool Transform(string text, int position, out string transformedText, out int transformedPosition)
    {
      transformedText = TransformCompilerDirectives(text, position, out transformedPosition);
      return transformedText != text;
    }
  }
}
