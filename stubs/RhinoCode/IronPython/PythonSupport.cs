// Stand-in for the host's script runtime (Rhino.Runtime.Code): the editor support shared by Python languages
// (diagnostics, completion of members, call signatures), as the IronPython part (009) derives it. The
// language evaluates the expression before the caret; this base finds that expression in the text.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Editing;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages
{
  public partial class PythonLanguageSupportConfigs
  {
  }

  public partial class PythonLanguageConfigs
  {
    public PythonLanguageSupportConfigs Server { get; } = new PythonLanguageSupportConfigs();
  }

  public abstract partial class PythonLangugeSupport<TCode> : LanguageSupport<TCode> where TCode : Code
  {
    protected PythonLangugeSupport(PythonLanguageSupportConfigs configs) { }

    public abstract EditorLibrary GetLibrary();
    public abstract EditorLibrary GetLibrary(string libraryName);

    protected abstract bool TryEvaluate<T>(SupportRequest request, TCode code, string text, string token, out T value);

    public override void BeginSupport(TCode code) { }
    public override void EndSupport(TCode code) { }

    public override IEnumerable<HoverInfo> Hover(SupportRequest request, TCode code, int position, HoverOptions options) =>
      Enumerable.Empty<HoverInfo>();

    /// <summary>
    /// The members of the object the dotted expression before position names, e.g. "math." gives the
    /// members of module math.
    /// </summary>
    public override IEnumerable<CompletionInfo> Complete(SupportRequest request, TCode code, int position, CompleteOptions options)
    {
      string text = code.Text;
      if (position > 0 && position <= text.Length && text[position - 1] == '.'
          && TryCreateEvaluateSource(text, position - 1, out var token, out var source)
          && TryEvaluate<object>(request, code, source, token, out object obj) && obj is object)
        return CompleteMembers(request, obj);

      return Enumerable.Empty<CompletionInfo>();
    }

    protected virtual IEnumerable<CompletionInfo> CompleteMembers(SupportRequest request, object obj) =>
      Enumerable.Empty<CompletionInfo>();

    /// <summary>
    /// Finds the call whose argument list holds position: argIndex is the index of the last character
    /// before its "(", paramIndex the number of commas between the "(" and position.
    /// </summary>
    protected static bool TryGetFunctionArgument(string text, int position, out int argIndex, out int paramIndex)
    {
      argIndex = -1;
      paramIndex = 0;
      int depth = 0;
      for (int i = Math.Min(position, text.Length) - 1; i >= 0 && text[i] != '\n'; i--)
      {
        var c = text[i];
        if (c == ')') depth++;
        else if (c == '(' && depth-- == 0)
        {
          argIndex = i - 1;
          return argIndex >= 0;
        }
        else if (c == ',' && depth == 0) paramIndex++;
      }

      return false;
    }

    /// <summary>
    /// Splits text at position into the dotted expression that ends there (token) and the lines before the
    /// line it is on (source), which the language runs first so the names of the expression exist.
    /// </summary>
    protected static bool TryCreateEvaluateSource(string text, int position, out string token, out string source)
    {
      int start = position;
      while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_' || text[start - 1] == '.'))
        start--;

      token = text.Substring(start, position - start).Trim('.');
      int lineStart = text.LastIndexOf('\n', Math.Max(start - 1, 0));
      source = lineStart < 0 ? string.Empty : text.Substring(0, lineStart);
      return token.Length > 0;
    }

    /// <summary>Runs code in the given context; false when it fails to build or run.</summary>
    protected static bool TryEvaluteInContext(SupportRequest request, Code code, RunContext context) => code.TryRun(context);
  }
}
