using Microsoft.CodeAnalysis;

namespace Rhino.Runtime.Code.Languages.Roslyn;

/// <summary>
/// Prepares a parsed script for the rewriters: every node gets a "line" annotation with the line it starts
/// on in the script, which the trace sprinkler puts in its trace calls and the line converter maps the
/// lines of the generated code back with.
/// </summary>
internal static class CSharpSyntaxPreProcessor
{
  public static SyntaxNode ProcessTree(SyntaxTree tree) => new CSharpSyntaxAnnotator(tree).Annotate();

  /// <summary>
  /// The same, as a tree, for the script class maker (which names the run context parameter
  /// <paramref name="contextParam"/>; the annotation does not depend on it).
  /// </summary>
  public static SyntaxTree ProcessTree(SyntaxTree tree, string contextParam) => new CSharpSyntaxAnnotator(tree).AnnotateTree();
}
