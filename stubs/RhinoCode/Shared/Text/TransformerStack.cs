// Stand-in for the host's script runtime (Rhino.Runtime.Code): the source transformers of a script, applied
// (last pushed first) to the script text before a build, and used backwards to map positions in the built
// text (compiler diagnostics, stack traces) to the script text.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Text
{
  public partial class TransformerStack
  {
    readonly List<(SourceGroup Group, ICodeSourceTransformer Transformer)> m_stack = new List<(SourceGroup, ICodeSourceTransformer)>();
    Uri m_lastUri;

    /// <summary>The transformers of the editor support (completion, hover, signatures).</summary>
    public Stack<ISupportCompleteTransformer> Support { get; } = new Stack<ISupportCompleteTransformer>();

    public void Push(SourceGroup group, ICodeSourceTransformer transformer) => m_stack.Insert(0, (group, transformer));

    /// <summary>The transformers a build of the given kind applies, in the order they apply (last pushed first).</summary>
    public IEnumerable<ICodeSourceTransformer> OfSource(BuildKind kind)
      => m_stack.Where(e => Applies(e.Group, kind)).Select(e => e.Transformer);

    static bool Applies(SourceGroup group, BuildKind kind)
    {
      switch (group)
      {
        case SourceGroup.Default:
        case SourceGroup.Before: return kind != BuildKind.Source;
        case SourceGroup.Debug: return kind == BuildKind.Debug || kind == BuildKind.Trace;
        case SourceGroup.Trace: return kind == BuildKind.Trace;
        default: return false;
      }
    }

    public bool Transform(BuildContext context, ICode code, string text, out string transformedText, CodeTransformOptions options)
    {
      m_lastUri = code.Uri;
      bool any = false;
      foreach (var transformer in OfSource(context.BuildKind))
      {
        if (transformer.Transform(context, code, text, out var xtext, options))
        {
          text = xtext;
          any = true;
        }
      }

      transformedText = text;
      return any;
    }

    public TextPosition ConvertPosition(BuildKind kind, TextPosition position)
    {
      foreach (var transformer in OfSource(kind).Reverse())
      {
        if (transformer.PositionConverter is TextPositionConverter converter)
          position = converter.Convert(position);
      }

      return position;
    }

    /// <summary>Maps the positions of the diagnostics that point into the transformed script itself.</summary>
    public IEnumerable<Diagnostic> ConvertPositions(BuildKind kind, IEnumerable<Diagnostic> diagnostics)
    {
      if (diagnostics is null)
        yield break;

      foreach (var d in diagnostics)
      {
        if (d.HasReference && d.Reference.Position != TextPosition.None
            && (m_lastUri is null || d.Reference.Uri is null || d.Reference.Uri == m_lastUri))
        {
          var position = ConvertPosition(kind, d.Reference.Position);
          yield return new Diagnostic(d.Id, d.Severity, d.Message, new CodeReference(d.Reference.Uri, new TextPosition(position.LineNumber, d.Reference.Position.ColumnNumber)));
        }
        else
          yield return d;
      }
    }
  }
}
