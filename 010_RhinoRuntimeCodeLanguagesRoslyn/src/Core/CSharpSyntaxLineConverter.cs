/*
 * Maps line numbers in a generated script tree back to the lines the user wrote, using the "line"
 * annotations from CSharpSyntaxAnnotator. Requested lines go into a dictionary where 0 means
 * unresolved. GetLineNumbers walks using directives, statements, members and invocations in
 * document order and fills entries until none is 0. Lines that stay 0 become TextPosition.None in
 * the position overload.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Rhino.Runtime.Code.Text;

#endregion

namespace Rhino.Runtime.Code.Languages.Roslyn
{
  internal sealed class CSharpSyntaxLineConverter : TextPositionConverter
  {
    #region Instance

    private readonly SyntaxTree _tree;

    private CSharpSyntaxLineConverter()
    {
    }

    public CSharpSyntaxLineConverter(SyntaxTree tree)
    {
      _tree = tree;
    }

    public override IDictionary<TextPosition, TextPosition> Convert(IEnumerable<TextPosition> positions)
    {
      var results = new Dictionary<TextPosition, TextPosition>();
      var lines = Convert(positions.Select(p => p.LineNumber).Distinct());
      foreach (var p in positions)
      {
        // A line missing from the map, because it is below the first line, or one left at 0, gives
        // 0 and so TextPosition.None.
        var newLine = lines.TryGetValue(p.LineNumber, out var mapped) ? mapped : 0;
        results[p] = newLine > 0 ? new TextPosition(newLine, p.ColumnNumber) : TextPosition.None;
      }

      return results;
    }

    public override TextPosition Convert(TextPosition position)
    {
      return new TextPosition(Convert(position.LineNumber));
    }

    public IDictionary<int, int> Convert(IEnumerable<int> linenumbers)
    {
      var results = new Dictionary<int, int>();
      if (_tree == null)
        return results;

      // Numbers below the first line are left out, so they come back missing rather than mapped.
      foreach (var lineno in linenumbers.Where(i => i >= TextPosition.Start.LineNumber))
        results[lineno] = 0;
      if (results.Any())
        GetLineNumbers(ref results);

      return results;
    }

    public int Convert(int lineno)
    {
      if (_tree == null)
        return lineno;

      if (lineno < TextPosition.Start.LineNumber)
        return lineno;

      var positions = new Dictionary<int, int> { { lineno, 0 } };

      GetLineNumbers(ref positions);
      // The key is always present, so an unresolved line returns 0; the lineno fallback is never
      // reached here.
      return positions.TryGetValue(lineno, out var result) ? result : lineno;
    }

    private void GetLineNumbers(ref Dictionary<int, int> results)
    {
      var nodes = from n in _tree.GetRoot().DescendantNodes()
                  where n is UsingDirectiveSyntax or StatementSyntax
                        or MemberDeclarationSyntax or InvocationExpressionSyntax
                  select n;

      foreach (var node in nodes)
      {
        if (!TryGetLineNumbers(node, ref results))
          continue;

        // Stops walking once every requested line has a mapping.
        if (results.All(p => p.Value != 0))
          break;
      }
    }

    private bool TryGetLineNumbers(SyntaxNode node, ref Dictionary<int, int> results)
    {
      var span = CSharpSyntaxAnnotator.GetSpanLineNumbers(node);
      // Scans the node's lines widened by its trivia; only the first requested, still-unresolved
      // line is set, so one node resolves at most one line per call.
      for (var i = span.LeadingTriviaStart; i <= span.TrailingTriviaEnd; i++)
      {
        if (!results.TryGetValue(i, out var mapped) || mapped != 0)
          continue;

        var a = node.GetAnnotations("line").FirstOrDefault();
        if (a == null)
          continue;

        var value = int.Parse(a.Data!);
        results[i] = value + (i - span.StartLineNumber);
        return true;
      }

      return false;
    }

    #endregion
  }
}
