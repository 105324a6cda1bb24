/*
 * Walks a C# syntax tree and tags each syntax node with a "line" annotation holding its one-based
 * start line in that tree, then wraps the rewritten root in a new tree. Because annotations travel
 * with nodes through later rewrites, code moved elsewhere can still report its source line, which
 * CSharpSyntaxLineConverter reads back.
 */
#region Usings

using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

#endregion

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  internal sealed class CSharpSyntaxAnnotator : CSharpSyntaxRewriter
  {
    #region Instance

    private readonly SyntaxTree _tree;

    public CSharpSyntaxAnnotator(SyntaxTree tree) : base(false)
    {
      _tree = tree;
    }

    public SyntaxTree AnnotateTree()
    {
      return SyntaxFactory.SyntaxTree(Annotate());
    }

    public SyntaxNode Annotate()
    {
      return Visit(_tree.GetRoot());
    }

    public override SyntaxNode? Visit(SyntaxNode? node)
    {
      if (node == null)
        return node;

      // Computed before base.Visit because the location must come from the node still attached to
      // _tree; the rewritten node no longer carries the original positions.
      var annotations = CreateAnnotations(node);

      node = base.Visit(node);

      return node?.WithAdditionalAnnotations(annotations);
    }

    private static IEnumerable<SyntaxAnnotation> CreateAnnotations(SyntaxNode node)
    {
      // The data is a string, so a node starting on the third line gets "3".
      var annotations = new List<SyntaxAnnotation> { new("line", GetLineNumber(node).ToString()) };
      return annotations;
    }

    #endregion

    #region Static

    public static int GetLineNumber(SyntaxNode node)
    {
      return SyntaxLineSpan.GetStartLineNumber(node);
    }

    public static SyntaxLineSpan GetSpanLineNumbers(SyntaxNode node)
    {
      return new SyntaxLineSpan(node);
    }

    #endregion
  }
}
