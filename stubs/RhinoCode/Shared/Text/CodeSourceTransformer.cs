// Stand-in for the host's script runtime (Rhino.Runtime.Code): base of the languages' source transformers.
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Text
{
  public abstract partial class CodeSourceTransformer : ICodeSourceTransformer
  {
    public SourceGroup Group { get; }

    /// <summary>Set by Transform; null when positions are kept as they are.</summary>
    public TextPositionConverter PositionConverter { get; protected set; }

    protected CodeSourceTransformer() : this(SourceGroup.Default) { }

    protected CodeSourceTransformer(SourceGroup group) => Group = group;

    public virtual bool Transform(BuildContext context, ICode code, string text, out string transformedText, CodeTransformOptions options)
    {
      transformedText = text;
      return false;
    }
  }
}
