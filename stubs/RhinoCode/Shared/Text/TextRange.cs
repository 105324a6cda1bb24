// Stand-in for the host's script runtime (Rhino.Runtime.Code): a one-based range of a text, from a line and
// column to a line and column.
namespace Rhino.Runtime.Code.Text
{
  public partial class TextRange
  {
    public TextPosition Start { get; }
    public TextPosition End { get; }

    public TextRange(int startLine, int startColumn, int endLine, int endColumn)
    {
      Start = new TextPosition(startLine, startColumn);
      End = new TextPosition(endLine, endColumn);
    }
  }
}
