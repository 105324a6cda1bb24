/*
 * Names and fully qualified namespaces shared by the generated wrapper class, its run method and
 * its two parameters.
 */
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis;

namespace Rhino.Runtime.Code.Languages.Roslyn;

#nullable enable

internal static partial class CSharpSyntaxScriptClassMaker
{
  public const string SCRIPT_CLASS = "__RhinoCodeScript__";
  public const string SCRIPT_CLASS_RUN_METHOD = "__RunScript__";
  public const string SCRIPT_THIS_PARAM = "__this__";
  /// <summary>
  /// Also written as text into the generated input and output binding statements, so it must stay a
  /// valid C# identifier.
  /// </summary>
  public const string SCRIPT_CONTEXT_PARAM = "__context__";

  /// <summary>
  /// Qualifies Task in the run method's return type when the body contains await.
  /// </summary>
  static readonly QualifiedNameSyntax s_systemThreadingTasks = SyntaxFactory.QualifiedName(
    SyntaxFactory.QualifiedName(
      SyntaxFactory.IdentifierName("System"),
      SyntaxFactory.IdentifierName("Threading")),
    SyntaxFactory.IdentifierName("Tasks"));

  static readonly QualifiedNameSyntax s_rhinoRuntimeCode = SyntaxFactory.QualifiedName(
      SyntaxFactory.QualifiedName(
        SyntaxFactory.IdentifierName("Rhino"),
        SyntaxFactory.IdentifierName("Runtime")),
      SyntaxFactory.IdentifierName("Code"));

  /// <summary>
  /// Built from s_rhinoRuntimeCode, so it must stay below it because static initializers run in
  /// text order.
  /// </summary>
  static readonly QualifiedNameSyntax s_rhinoRuntimeCodeExec = SyntaxFactory.QualifiedName(
    s_rhinoRuntimeCode,
    SyntaxFactory.IdentifierName("Execution"));
}
