// Stand-in for the host's script runtime (Rhino.Runtime.Code): one step that turns a script text into the
// text that is built, and maps positions back.
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Text
{
  public partial interface ICodeSourceTransformer
  {
    SourceGroup Group { get; }

    TextPositionConverter PositionConverter { get; }

    bool Transform(BuildContext context, ICode code, string text, out string transformedText, CodeTransformOptions options);
  }
}
