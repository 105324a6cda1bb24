// Stand-in for the host's script runtime (Rhino.Runtime.Code): turns a script text and a caret position into
// the text and position the editor support (completion, hover, signatures) works on.
namespace Rhino.Runtime.Code.Text
{
  public partial interface ISupportCompleteTransformer
  {
    bool Transform(string text, int position, out string transformedText, out int transformedPosition);
  }
}
