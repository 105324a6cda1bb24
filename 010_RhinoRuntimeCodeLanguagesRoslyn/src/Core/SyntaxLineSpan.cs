#region Usings

using System.Linq;
using Microsoft.CodeAnalysis;

#endregion

namespace Rhino.Runtime.Code.Languages.Roslyn
{
  /// <summary>
  /// Line range of a syntax node, widened by the line breaks in its leading trivia and those inside
  /// its trailing trivia. All values are one-based line numbers.
  /// </summary>
  internal readonly struct SyntaxLineSpan
  {
    #region Static

    private const char LINEFEED = '\n';

    /// <summary>
    ///   Returns the start line number of the <see cref="SyntaxNode" /> from <see cref="SyntaxNode.GetLocation" />
    /// </summary>
    /// <param name="node">The node</param>
    /// <returns>The one-based start line number of the node.</returns>
    public static int GetStartLineNumber(SyntaxNode node)
    {
      // Roslyn line positions are zero-based, so one is added to give a one-based number.
      return node.GetLocation().GetLineSpan().StartLinePosition.Line + 1;
    }

    #endregion

    #region Instance

    public int LeadingTriviaStart { get; }
    public int StartLineNumber { get; }
    public int EndLineNumber { get; }
    public int TrailingTriviaEnd { get; }

    public SyntaxLineSpan(SyntaxNode node)
    {
      var lineSpan = node.GetLocation().GetLineSpan();

      var nextLines = 0;
      if (node.HasLeadingTrivia)
      {
        var leadingTrivia = node.GetLeadingTrivia();
        // Each line feed in the leading trivia means the node starts that many lines below where
        // its trivia begins.
        nextLines = leadingTrivia.ToFullString().Count(c => c == LINEFEED);
      }

      StartLineNumber = lineSpan.StartLinePosition.Line + 1;
      // Example: a node on line 10 with two line feeds in its leading trivia gets
      // LeadingTriviaStart 8.
      LeadingTriviaStart = StartLineNumber - nextLines;

      nextLines = 0;
      if (node.HasTrailingTrivia)
      {
        var trailingTrivia = node.GetTrailingTrivia();
        // The end-of-line that closes the trailing trivia stays on the node's last line, so only
        // line feeds before it, as in a block comment, widen the end.
        nextLines = trailingTrivia.ToFullString().TrimEnd('\r', '\n').Count(c => c == LINEFEED);
      }

      EndLineNumber = lineSpan.EndLinePosition.Line + 1;
      TrailingTriviaEnd = EndLineNumber + nextLines;
    }

    #endregion
  }
}
