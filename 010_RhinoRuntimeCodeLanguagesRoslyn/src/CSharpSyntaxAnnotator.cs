/*
 * Rewrites a syntax tree so every node carries a "line" annotation holding its start line number
 * in the tree it was given.
 */
using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace Rhino.Runtime.Code.Languages.Roslyn
{
  /// <summary>
  /// Annotates roslyn code with original lines numbers.
  /// </summary>
  internal sealed class CSharpSyntaxAnnotator : CSharpSyntaxRewriter
  {
    private readonly SyntaxTree _tree;

    public CSharpSyntaxAnnotator(SyntaxTree tree) : base(false) { _tree = tree; }

    public SyntaxTree AnnotateTree() => SyntaxFactory.SyntaxTree(Annotate());
    public SyntaxNode Annotate() => Visit(_tree.GetRoot());

    public override SyntaxNode Visit(SyntaxNode node)
    {
      if (node == null)
        return node;
      // Annotations are built before base.Visit so the line comes from the original node, not from
      // the rewritten copy.
      var annotations = CreateAnnotations(node);
      node = base.Visit(node);
      return node.WithAdditionalAnnotations(annotations);
    }

    private static IEnumerable<SyntaxAnnotation> CreateAnnotations(SyntaxNode node)
    {
      return new List<SyntaxAnnotation> { new SyntaxAnnotation("line", GetLineNumber(node).ToString()) };
    }

    public static int GetLineNumber(SyntaxNode node) => SyntaxLineSpan.GetStartLineNumber(node);
    public static SyntaxLineSpan GetSpanLineNumbers(SyntaxNode node) => new SyntaxLineSpan(node);
  }
}
