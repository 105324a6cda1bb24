// Stand-in for the host's script runtime (Rhino.Runtime.Code): maps positions in a transformed text back to
// the text before the transform.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Text
{
  public abstract partial class TextPositionConverter
  {
    public abstract IDictionary<TextPosition, TextPosition> Convert(IEnumerable<TextPosition> positions);

    public abstract TextPosition Convert(TextPosition position);
  }
}
