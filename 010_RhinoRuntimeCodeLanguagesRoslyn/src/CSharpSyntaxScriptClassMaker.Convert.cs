using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Rhino.Runtime.Code.Text;

#nullable enable

namespace Rhino.Runtime.Code.Languages.Roslyn;

internal static partial class CSharpSyntaxScriptClassMaker
{
  /// <summary>
  /// Wraps the provided tree in a class declaration with a Run method.
  /// Also adjusts all of the statements to include typed access to runtime input/outputs.
  /// Returns a tree containing a single class declaration with a single Run method.
  /// </summary>
  /// <param name="tree">Syntax tree representing the code to wrap.</param>
  /// <param name="code">The <see cref="ICode"/> instance from which the tree comes from.</param>
  /// <param name="allowAsync">Flag to determine whether the original code contains <see langword="await"/> expressions.</param>
  public static SyntaxTree Convert(SyntaxTree tree, ICode code, bool allowAsync)
  {
    // Preprocessing runs before the root is read, so every node and all trivia below come from the
    // processed tree rather than the one passed in.
    tree = CSharpSyntaxPreProcessor.ProcessTree(tree, SCRIPT_CONTEXT_PARAM);

    var cunit = (CompilationUnitSyntax)tree.GetRoot();
    // This array is mutated by TryStealFirstLeadingTrivia, so the later OfType filters see the
    // node with its leading trivia already removed.
    var nodes = cunit.ChildNodes().ToArray();

    // We must isolate the leading trivia of the first node of the
    // original code.  We should add this trivia back just before our
    // generated Class Declaration wrapper node.
    bool hasInitialTrivia = TryStealFirstLeadingTrivia(nodes, out var initialTrivia);

    // Detect the line ending in the original code and try to keep it
    // consistent
    var lineEnding = code.Text.GetLineEnding().Contains('\r')
      ? SyntaxFactory.CarriageReturnLineFeed
      : SyntaxFactory.LineFeed;

    //
    // Construct Method
    //
    var bodyBlock = SyntaxFactory.Block()
      .WithOpenBraceToken(SyntaxFactory.Token(SyntaxKind.OpenBraceToken).WithTrailingTrivia(lineEnding));

    //
    // Add variable bindings for inputs and outputs.
    //
    // For each of these we first declare the value with its default
    // then we try to get the value from the context.
    // We declare the type as object if the Param is marked as IsStrict == false.
    string bindVariableDeclaration(string valueType, string paramName) =>
      $"{valueType} {paramName} = default;\n";

    // TryGet writes into the variable declared just before it, so a missing input leaves the
    // default value in place instead of failing.
    string bindVariableInitializer(string valueType, string paramName) =>
      $"{SCRIPT_CONTEXT_PARAM}.{nameof(ICode.Inputs)}.TryGet<{valueType}>(\"{paramName}\", out {paramName});\n";

    foreach (var param in code.Inputs)
    {
      if (!param.AutoDeclare)
        continue;

      // A non-strict parameter is typed as object, so the script sees an untyped value and TryGet
      // is asked for object rather than the declared type.
      string valueType = param.IsStrict ? param.ValueType.FullName! : "object";
      bodyBlock = bodyBlock.AddStatements(SyntaxFactory.ParseStatement(bindVariableDeclaration(valueType, param.Name)));
      var expr = SyntaxFactory.ParseStatement(bindVariableInitializer(valueType, param.Name));
      bodyBlock = bodyBlock.AddStatements(expr);
    }

    string bindOutputInitializer(string valueType, string paramName) =>
      $"{SCRIPT_CONTEXT_PARAM}.{nameof(ICode.Outputs)}.TryGet<{valueType}>(\"{paramName}\", out {paramName});\n";

    string trySetOutputs(string valueType, string paramName) =>
      $"\n{SCRIPT_CONTEXT_PARAM}.{nameof(ICode.Outputs)}[\"{paramName}\"] = {paramName};";

    // A name that is both input and output was already declared by the input loop; excluding it
    // here avoids a duplicate local declaration.
    foreach (var param in code.Outputs.Except(code.Inputs))
    {
      if (!param.AutoDeclare)
        continue;

      string valueType = param.IsStrict ? param.ValueType.FullName! : "object";
      var expr = SyntaxFactory.ParseStatement(bindVariableDeclaration(valueType, param.Name));
      bodyBlock = bodyBlock.AddStatements(expr);
      // Outputs are read from Outputs rather than Inputs, so a value already stored under that
      // name becomes the starting value.
      bodyBlock = bodyBlock.AddStatements(SyntaxFactory.ParseStatement(bindOutputInitializer(valueType, param.Name)));
    }

    //
    // Add statements.
    // All of the original statements from the code tree are added in this step
    // and are limited to "global" context statements.
    // This should practically prohibit the use of local functions and miscellaneous types
    // within the top level code snippet.
    //
    bodyBlock = bodyBlock.AddStatements(GetBodyStatements(cunit, nodes).ToArray());

    // Try to write back any outs
    foreach (var param in code.Outputs)
    {
      if (!param.AutoDeclare)
        continue;

      // The write-back always uses the declared value type, even for non-strict outputs, and it
      // runs after the script body so the final value is what gets stored.
      bodyBlock = bodyBlock.AddStatements(
        SyntaxFactory.ParseStatement(trySetOutputs(param.ValueType.FullName!, param.Name)));
    }

    bodyBlock = bodyBlock.WithCloseBraceToken(
      bodyBlock.CloseBraceToken.WithLeadingTrivia(lineEnding));

    // If the provided AllowAsync is true, we have to actually check whether it contains
    // await expressions, otherwise, if the AllowAsync is false,
    // we can't assume that async is allowed anyway.
    // We need to traverse the whole tree here and we do so manually.
    bool containsAwaitExpressions = allowAsync && bodyBlock.ChildNodes().Any(
      node => CheckAwaitExpression(node));

    // Awaits inside nested types, namespaces or local functions belong to their own bodies, so
    // they must not make the Run method async.
    bool CheckAwaitExpression(SyntaxNode node)
    {
      switch (node)
      {
        // Ignore namespace and type declaration AwaitExpressionSyntax.
        case EnumDeclarationSyntax _: return false;
        case TypeDeclarationSyntax _: return false;
        case NamespaceDeclarationSyntax _: return false;
        case LocalFunctionStatementSyntax _: return false;
      }

      // Return true if we find an await expression.
      if (node is AwaitExpressionSyntax)
        return true;

      // Otherwise keep going down the tree until all the children nodes are exhausted.
      foreach (var childNode in node.ChildNodes())
      {
        if (CheckAwaitExpression(childNode))
          return true;
      }

      return false;
    }

    //
    // Create method and maybe set it as async.
    // The "async" keyword cannot be parsed as part of the return type,
    // so it is added as a modifier instead.
    //
    var methodDecl = SyntaxFactory.MethodDeclaration(
      returnType: (containsAwaitExpressions
        ? SyntaxFactory.QualifiedName(s_systemThreadingTasks, SyntaxFactory.IdentifierName("Task"))
        : SyntaxFactory.ParseTypeName("void")).WithTrailingTrivia(SyntaxFactory.Space),
      identifier: SCRIPT_CLASS_RUN_METHOD)
      .AddModifiers(SyntaxFactory.Token(SyntaxKind.PublicKeyword).WithTrailingTrivia(SyntaxFactory.Space));

    // An async method here always returns Task, never void, so callers can await it. Adding async
    // without the Task return type would change that contract.
    if (containsAwaitExpressions)
    {
      // This is really why the async keyword must be added as a modifier.
      methodDecl = methodDecl
        .AddModifiers(SyntaxFactory.Token(SyntaxKind.AsyncKeyword).WithTrailingTrivia(SyntaxFactory.Space));
    }

    // The Frame id attribute names this method Main() for tracing, whatever the method's actual
    // identifier is.
    methodDecl = methodDecl
      .AddAttributeLists(CSharpSyntaxTraceSprinkler.CreateFrameIdAttributeList("Main()").WithTrailingTrivia(lineEnding))
      .AddParameterListParameters(
        SyntaxFactory.Parameter(SyntaxFactory.Identifier(SCRIPT_THIS_PARAM))
          .WithType(SyntaxFactory.QualifiedName(s_rhinoRuntimeCode, SyntaxFactory.IdentifierName("IThisCode")).WithTrailingTrivia(SyntaxFactory.Space)),
        SyntaxFactory.Parameter(SyntaxFactory.Identifier(SCRIPT_CONTEXT_PARAM))
          .WithType(SyntaxFactory.QualifiedName(s_rhinoRuntimeCodeExec, SyntaxFactory.IdentifierName("RunContext")).WithTrailingTrivia(SyntaxFactory.Space)))
      .WithBody(bodyBlock)
      .WithTrailingTrivia(lineEnding);

    //
    // Construct Class
    //
    var classDecl = SyntaxFactory.ClassDeclaration(" " + SCRIPT_CLASS)
      .AddModifiers(SyntaxFactory.Token(SyntaxKind.SealedKeyword).WithTrailingTrivia(SyntaxFactory.Space))
      .AddMembers([methodDecl])
      .WithTrailingTrivia(lineEnding);

    if (hasInitialTrivia)
    {
      // Comments or directives that led the first non-using node now lead the wrapper class,
      // keeping them above the generated code.
      classDecl = classDecl.WithLeadingTrivia(initialTrivia);
    }

    //
    // Create compilation unit with the using directives,
    // the class declaration and any global members.
    // Filter out any other top-level declarations.
    //
    var compilationUnit = SyntaxFactory.CompilationUnit()
      .AddUsings(nodes.OfType<UsingDirectiveSyntax>().ToArray())
      .AddMembers(classDecl);

    // Enums, types, delegates and namespaces stay at top level beside the wrapper; global
    // statements are excluded because they now live inside Run.
    compilationUnit = compilationUnit.AddMembers(
      nodes.OfType<EnumDeclarationSyntax>().ToArray());

    compilationUnit = compilationUnit.AddMembers(
      nodes.OfType<TypeDeclarationSyntax>().ToArray());

    compilationUnit = compilationUnit.AddMembers(
      nodes.OfType<DelegateDeclarationSyntax>().ToArray());

    compilationUnit = compilationUnit.AddMembers(
      nodes.OfType<NamespaceDeclarationSyntax>().ToArray());

    compilationUnit = compilationUnit.WithTrailingTrivia(lineEnding);

    return CSharpSyntaxTree.Create(compilationUnit);
  }

  /// <summary>
  /// Returns false when there are no nodes or when every node is a using directive; the trivia is
  /// then left at its default and nothing is moved.
  /// </summary>
  static bool TryStealFirstLeadingTrivia(
    SyntaxNode[] nodes,
    out SyntaxTriviaList trivia)
  {
    trivia = default;
    if (nodes.Length == 0)
      return false;

    // Find the first node that isn't using directive
    // This still isn't a perfect solution; we need to make sure that comments are
    // always read as "leading trivia" coming from some node in the code tree.
    int foundIndex = -1;
    SyntaxNode? foundNode = null;
    for (int i = 0; i < nodes.Length; i++)
    {
      var node = nodes[i];

      // Not a using directive, this is what we want.
      if (node is not UsingDirectiveSyntax)
      {
        // Take the leading trivia from this node
        trivia = node.GetLeadingTrivia();

        // Store the index in case we need to clear the leading trivia
        // Otherwise the trivia will appear twice.
        foundIndex = i;
        foundNode = node;
        break;
      }
    }

    // We still didn't find the trivia
    if (foundIndex == -1 || foundNode is null)
      return false;

    // Do not include this trivia twice.
    nodes[foundIndex] = foundNode.WithoutLeadingTrivia();
    // The node in the array is replaced without its leading trivia, so the same comments do not
    // appear both above the class and on the node.
    return true;
  }

  static IEnumerable<StatementSyntax> GetBodyStatements(
    CompilationUnitSyntax cunit,
    SyntaxNode[] nodes)
  {
    //
    // Get only the individual statements in code from within the CompilationUnit.
    // This sheds off the leading whitespace of the original code snippet.
    //
    int index = 0;
    var globalStatements = nodes.OfType<GlobalStatementSyntax>().ToArray();
    // Directives after the last statement attach to the end-of-file token and would be lost once
    // the statements are moved into the method body.
    bool eofHasDirectives = cunit.EndOfFileToken.HasStructuredTrivia;
    int endIndex = globalStatements.Length - 1;
    foreach (var global in globalStatements)
    {
      var statement = global.Statement;

      // If this is the last statement, include any directive trivia from the end of file token.
      if (index == endIndex && eofHasDirectives)
      {
        // A line feed is prepended so that the first directive starts on its own line, since a
        // directive must begin a line to parse.
        statement = statement.WithTrailingTrivia(
          cunit.EndOfFileToken.GetAllTrivia().Prepend(SyntaxFactory.LineFeed));
      }

      index++;
      yield return statement;
    }
  }
}
