// Stand-in for the host's script runtime (Rhino.Runtime.Code): maps a position back through the transformers of
// a source group (All: every transformer), as the IronPython part (009) maps traced lines.
using System.Linq;

namespace Rhino.Runtime.Code.Text
{
  public partial class TransformerStack
  {
    public TextPosition ConvertPosition(SourceGroup group, TextPosition position)
    {
      foreach (var (g, transformer) in m_stack.AsEnumerable().Reverse())
      {
        if ((group == SourceGroup.All || g == group) && transformer.PositionConverter is TextPositionConverter converter)
          position = converter.Convert(position);
      }

      return position;
    }
  }
}
