/*
 * Removes end-of-line trivia from a node's leading trivia, keeping comments and indentation, so a
 * node can be placed without the blank lines that came before it.
 */
#region Usings

using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

#endregion

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  internal static class CSharpSyntaxExtensions
  {
    public static TNode WithoutNewLineTrivia<TNode>(this TNode node) where TNode : SyntaxNode
    {
      var trivia = GetCleanLeadingTrivia(node);
      return node.WithLeadingTrivia(trivia).WithAdditionalAnnotations();
    }

    public static SyntaxTriviaList GetCleanLeadingTrivia(this SyntaxNode node)
    {
      // Only EndOfLineTrivia is filtered out; whitespace and comment trivia keep their order.
      var trivias = from t in node.GetLeadingTrivia() where !t.IsKind(SyntaxKind.EndOfLineTrivia) select t;

      return new SyntaxTriviaList(trivias);
    }
  }
}
