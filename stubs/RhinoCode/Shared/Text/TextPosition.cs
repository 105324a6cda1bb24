// Stand-in for the host's script runtime (Rhino.Runtime.Code): a one-based line and column in a script text.
using System;

namespace Rhino.Runtime.Code.Text
{
  public readonly partial struct TextPosition : IEquatable<TextPosition>
  {
    public static TextPosition None { get; } = new TextPosition(0, 0);
    public static TextPosition Start { get; } = new TextPosition(1, 1);

    public int LineNumber { get; }
    public int ColumnNumber { get; }

    public TextPosition(int lineNumber) : this(lineNumber, 1) { }

    public TextPosition(int lineNumber, int columnNumber)
    {
      LineNumber = lineNumber;
      ColumnNumber = columnNumber;
    }

    public TextPosition(TextPosition position) : this(position.LineNumber, position.ColumnNumber) { }

    public bool Equals(TextPosition other) => LineNumber == other.LineNumber && ColumnNumber == other.ColumnNumber;
    public override bool Equals(object obj) => obj is TextPosition p && Equals(p);
    public override int GetHashCode() => HashCode.Combine(LineNumber, ColumnNumber);
    public static bool operator ==(TextPosition a, TextPosition b) => a.Equals(b);
    public static bool operator !=(TextPosition a, TextPosition b) => !a.Equals(b);
    public override string ToString() => $"{LineNumber}:{ColumnNumber}";
  }
}
