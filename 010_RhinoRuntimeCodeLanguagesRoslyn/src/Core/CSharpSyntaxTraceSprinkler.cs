/*
 * Rewrites a C# syntax tree into a tracing copy in which each statement that carries a "line"
 * annotation is preceded by a call to a trace endpoint. Each call reports the code id, its URI,
 * the source line, an event kind and a snapshot of the variables that can be read at that point.
 * Sprinkle runs the tree through CSharpSyntaxAnnotator, which supplies the line annotations, and
 * then walks the result with the visitor overrides below. During the walk, the Collect methods
 * record variable names into a stack of scope sets, or into a global set for top-level code, and
 * ComposeTraceCall turns the union of those sets into a tuple array. Function bodies are wrapped
 * in try/catch blocks that report any exception to the endpoint and then rethrow it.
 */
namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  using Microsoft.CodeAnalysis;
  using Microsoft.CodeAnalysis.CSharp;
  using Microsoft.CodeAnalysis.CSharp.Syntax;
  using Rhino.Runtime.Code.Execution;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;

  /// <summary>
  /// A single-use rewriter: each instance holds the scope state for one tree, so Sprinkle builds a
  /// fresh instance for every call.
  /// </summary>
  internal sealed class CSharpSyntaxTraceSprinkler : CSharpSyntaxRewriter
  {
    /// <summary>
    /// Name of the exception variable declared in every generated catch clause; the same name is
    /// passed to TraceCatch so the caught exception is reported.
    /// </summary>
    const string EXCEPTION_VARNAME = "__roslynex__";

    /// <summary>
    /// Entry point: builds a rewriter for the given code and endpoint expression and returns the
    /// rewritten tree.
    /// </summary>
    public static SyntaxTree Sprinkle(SyntaxTree tree, Rhino.Runtime.Code.ICode code, string traceEndpoint)
    {
      return new CSharpSyntaxTraceSprinkler(tree, code, traceEndpoint).Sprinkle();
    }

    readonly SyntaxTree _tree;
    readonly string _id;
    readonly string _filePath;
    /// <summary>
    /// Format string with placeholders {0} id, {1} uri, {2} line, {3} event kind and {4} scope
    /// expression; the doubled braces in the interpolated string survive as single format
    /// placeholders.
    /// </summary>
    readonly string _traceCallFormat;
    readonly string _traceCallScopeFormat;
    readonly string _traceCatchCallFormat;

    /// <summary>
    /// Inputs and outputs of the code; only those flagged AutoDeclare are reported, and only when
    /// globals are reported.
    /// </summary>
    readonly HashSet<Param> _params = new HashSet<Param>();
    /// <summary>
    /// Variables declared by top-level statements; it is used whenever the local scope stack is
    /// empty.
    /// </summary>
    readonly HashSet<string> _globals = new HashSet<string>();

    // enables reporting globals in trace scopes
    bool _reportGlobals = false;

    // collect local variables in a stack during trace rewriting
    // generate trace getscope call per scope (method, function...)
    readonly Stack<HashSet<string>> _locals = new Stack<HashSet<string>>();

    /// <summary>
    /// Matches the "{Type}" suffix that CollectDefaultVariable appends to an out parameter name,
    /// capturing the type text between the braces.
    /// </summary>
    static readonly Regex s_initFinder = new Regex(@"\{(?<type>.+)\}");

    private CSharpSyntaxTraceSprinkler(SyntaxTree tree, Rhino.Runtime.Code.ICode code, string traceEndpoint)
      : base(false)
    {
      _tree = tree;
      _id = code.Id.ToString();
      _filePath = code.Uri.ToString();
      // For an endpoint "E" this yields: E.Trace(new System.Guid(@"{0}"), new System.Uri(@"{1}"),
      // {2}, {3}, {4}); followed by a newline, which string.Format fills in later.
      _traceCallFormat = $"{traceEndpoint}.Trace(new System.Guid(@\"{{0}}\"), new System.Uri(@\"{{1}}\"), {{2}}, {{3}}, {{4}});\n";
      _traceCallScopeFormat = $"{traceEndpoint}.Scope";
      _traceCatchCallFormat = $"{traceEndpoint}.TraceCatch(new System.Guid(@\"{{0}}\"), new System.Uri(@\"{{1}}\"), {{2}});\n";

      foreach (var param in code.Inputs)
        _params.Add(param);

      foreach (var param in code.Outputs)
        _params.Add(param);
    }

    public SyntaxTree Sprinkle()
    {
      // create root
      var root = this.Visit(new CSharpSyntaxAnnotator(_tree).Annotate());

      // create tracing counterpart syntax tree
      return SyntaxFactory.SyntaxTree(root);
    }

    public override SyntaxNode? VisitCompilationUnit(CompilationUnitSyntax node)
    {
      // grab the updated node
      node = base.VisitCompilationUnit(node) as CompilationUnitSyntax;

      var globalStatementNodes = node.ChildNodes()
        .OfType<GlobalStatementSyntax>();

      if (globalStatementNodes.Any())
      {
        // The base visit has already filled _globals through the collectors, since the scope stack
        // is empty at top level. Clearing it lets the sweep re-collect in source order, so each
        // trace lists only the globals declared above it.
        _globals.Clear();
        // globals require a different sweeping technique
        _reportGlobals = true;

        // Tracking lets each original statement be found again in root after earlier replacements
        // have produced new node instances.
        var root = node.TrackNodes(globalStatementNodes);

        foreach (var statement in globalStatementNodes)
        {
          // These statement kinds get no leading trace at top level; their inner statements were
          // already traced by their own visitors during the base visit.
          if (statement.Statement is LocalFunctionStatementSyntax ||
              statement.Statement is TryStatementSyntax ||
              statement.Statement is DoStatementSyntax ||
              statement.Statement is BlockSyntax)
            continue;

          var current = root.GetCurrentNode(statement);

          // skip empty parsed content (might hit comments)
          if (current == null)
          {
            continue;
          }

          // The trace is composed before the current statement's variables are collected. For `var
          // x = 5;` followed by `Print(x);`, the trace before the first statement omits x and the
          // trace before the second includes it.
          var leftStatement = ComposeTraceStatement(current);

          if (leftStatement != null)
          {
            // The single global statement is replaced by two: the trace call, followed by the
            // original statement.
            root = root.ReplaceNode(current, new[]
            {
              SyntaxFactory.GlobalStatement(leftStatement),
              current.WithoutLeadingTrivia()
            });
          }

          // collect globals
          CollectGlobalVariables(current);
        }

        return root;
      }

      return node;
    }

    /// <summary>
    /// Sets the flag only while the base visitor descends into one top-level statement, so traces
    /// built inside top-level blocks or loops also list globals.
    /// </summary>
    public override SyntaxNode? VisitGlobalStatement(GlobalStatementSyntax node)
    {
      _reportGlobals = true;

      node = base.VisitGlobalStatement(node) as GlobalStatementSyntax;

      _reportGlobals = false;

      return node;
    }

    /// <summary>
    /// A declaration collects its initialized variables; any other statement collects `out var`
    /// variables from the first invocation found among its descendants.
    /// </summary>
    void CollectGlobalVariables(GlobalStatementSyntax node)
    {
      if (node.Statement is LocalDeclarationStatementSyntax varDeclaration)
        CollectVariables(varDeclaration.Declaration.Variables);

      else if(node.DescendantNodes().OfType<InvocationExpressionSyntax>().FirstOrDefault() is { } expr)
        CollectVariables(expr.ArgumentList);
    }

    /// <summary>
    /// A default trivia is dropped when the rewriter rebuilds a trivia list, so comments and every
    /// kind other than whitespace and line breaks disappear from the output.
    /// </summary>
    public override SyntaxTrivia VisitTrivia(SyntaxTrivia trivia)
    {
      // avoid commenting this out; commenting will activate trivia badly
      switch (trivia.Kind())
      {
        case SyntaxKind.EndOfLineTrivia:
        case SyntaxKind.WhitespaceTrivia:
          return trivia;
      }
      // blow anything else away
      return default;
    }

    /// <summary>
    /// Overrides that rebuild a node without calling the base never pass its outer tokens through
    /// token visiting, so this strips the node's own leading and trailing trivia in the same way.
    /// </summary>
    SyntaxNode VisitTrivia(SyntaxNode node)
    {
      var visited = node;

      if (visited.HasLeadingTrivia)
        visited = visited.WithLeadingTrivia(this.VisitList(visited.GetLeadingTrivia()));

      if (node.HasTrailingTrivia)
        visited = visited.WithTrailingTrivia(this.VisitList(visited.GetTrailingTrivia()));

      return visited;
    }

    public override SyntaxNode VisitLocalFunctionStatement(LocalFunctionStatementSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // Parameters are in scope throughout the body, so they are collected before it is converted.
      // Out parameters are recorded with a default value because they are unassigned on entry.
      CollectVariables(node.ParameterList);

      // what type is the body?
      var body = node.Body;
      // A block body always gets withReturn true, so its last non-return statement is followed by
      // a Return trace.
      if (body != null)
      {
        // convert trace on body behavior
        var block = ConvertFunctionStatementsToBlock(node, body.Statements, true);

        // reassign
        node = node.WithBody(block);
      }
      else
      {
        // extract the expression body
        var expressionBody = node.ExpressionBody;
        if (expressionBody != null)
        {
          // convert trace on body behavior
          var isVoid = (node.ReturnType as PredefinedTypeSyntax)?.Keyword.IsKind(SyntaxKind.VoidKeyword) == true;
          var block = ConvertFunctionExpressionToBlock(node, expressionBody, !isVoid);

          // reassign
          node = node.WithExpressionBody(null).WithBody(block);
        }
      }

      // remove last reference
      _locals.Pop();

      // The parameter scope has been popped before this point; only trivia cleanup remains.
      return VisitTrivia(node);
    }

    public override SyntaxNode VisitMethodDeclaration(MethodDeclarationSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      CollectVariables(node.ParameterList);

      // what type is the body?
      var body = node.Body;
      if (body != null)
      {
        // convert trace on body behavior
        var block = ConvertFunctionStatementsToBlock(node, body.Statements, true);

        // reassign
        node = node.WithBody(block);
      }
      else
      {
        // extract the expression body
        var expressionBody = node.ExpressionBody;
        if (expressionBody != null)
        {
          // convert trace on body behavior
          var isVoid = (node.ReturnType as PredefinedTypeSyntax)?.Keyword.IsKind(SyntaxKind.VoidKeyword) == true;
          var block = ConvertFunctionExpressionToBlock(node, expressionBody, !isVoid);

          // reassign
          node = node.WithExpressionBody(null).WithSemicolonToken(SyntaxFactory.Token(SyntaxKind.None)).WithBody(block);
        }
      }

      // remove last reference
      _locals.Pop();

      return VisitTrivia(node);
    }

    public override SyntaxNode VisitSimpleLambdaExpression(SimpleLambdaExpressionSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // collect lambda params
      CollectVariable(node.Parameter.Identifier);

      // what type is the body?
      var body = node.Body as BlockSyntax;
      // Only block-bodied lambdas are rewritten here; an expression-bodied lambda is returned
      // unchanged apart from trivia.
      if (body != null)
      {
        // convert trace on body behavior
        var block = ConvertFunctionStatementsToBlock(node, body.Statements);

        // reassign lambda
        node = node.WithBody(block);
      }

      // remove last reference
      _locals.Pop();

      return VisitTrivia(node);
    }

    public override SyntaxNode? VisitIfStatement(IfStatementSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // The condition can introduce pattern variables, for example `if (o is int n)` collects n,
      // so the branch traces can report it.
      CollectVariables(node.Condition);

      // perform conversion
      node = base.VisitIfStatement(node) as IfStatementSyntax;

      // is the body a block?
      if (!(node.Statement is BlockSyntax))
      {
        // convert single statement if body to block
        var block = ConvertStatementToBlock(node.Statement);

        // reassign
        node = node.WithStatement(block);
      }

      // remove last reference
      _locals.Pop();

      return VisitTrivia(node);
    }

    /// <summary>
    /// No scope is pushed for the else clause, because the enclosing if's scope remains on the
    /// stack while the base visitor visits it.
    /// </summary>
    public override SyntaxNode VisitElseClause(ElseClauseSyntax node)
    {
      // perform conversion
      node = base.VisitElseClause(node) as ElseClauseSyntax;

      // is the body a block?
      if (!(node.Statement is BlockSyntax))
      {
        // convert single statement if body to block
        var block = ConvertStatementToBlock(node.Statement);

        // reassign
        node = node.WithStatement(block);
      }

      return node;
    }

    public override SyntaxNode VisitForStatement(ForStatementSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // The loop variable is collected only when it is initialized, for example `int i = 0`, so
      // the per-iteration trace can read it.
      CollectVariables(node.Declaration);

      // grab for statement body
      StatementSyntax leftStatement = ComposeTraceStatement(node);

      // The for statement's base visit is not called, so its condition and incrementors are left
      // as written; only the body is converted.
      var block = ConvertStatementToBlock(node.Statement);

      var statements = new List<StatementSyntax>() { leftStatement };
      foreach (var statement in block.Statements)
        statements.Add(statement);

      // remove last reference
      _locals.Pop();

      // assign
      node = node.WithStatement(SyntaxFactory.Block(statements));

      return VisitTrivia(node);
    }

    public override SyntaxNode VisitForEachStatement(ForEachStatementSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // collect any identifiers
      CollectVariable(node.Identifier);

      // grab for each body
      StatementSyntax leftStatement = ComposeTraceStatement(node);

      var block = ConvertStatementToBlock(node.Statement);

      var statements = new List<StatementSyntax>() { leftStatement };
      foreach (var statement in block.Statements)
        statements.Add(statement);

      // remove last reference
      _locals.Pop();

      // assign
      node = node.WithStatement(SyntaxFactory.Block(statements));

      return VisitTrivia(node);
    }

    public override SyntaxNode VisitWhileStatement(WhileStatementSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // collect any identifiers
      CollectVariables(node.Condition);

      // grab while statement body
      StatementSyntax leftStatement = ComposeTraceStatement(node);

      var block = ConvertStatementToBlock(node.Statement);

      var statements = new List<StatementSyntax>() { leftStatement };
      foreach (var statement in block.Statements)
        statements.Add(statement);

      // remove last reference
      _locals.Pop();

      // assign
      node = node.WithStatement(SyntaxFactory.Block(statements));

      return VisitTrivia(node);
    }

    public override SyntaxNode VisitDoStatement(DoStatementSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // collect any identifiers
      CollectVariables(node.Condition);

      // grab do/while statement body
      StatementSyntax leftStatement = ComposeTraceStatement(node);

      // The loop trace is appended after the body statements, so it fires at the end of each pass,
      // just before the condition is evaluated.
      var block = ConvertStatementToBlock(node.Statement);

      // re-arrange while/do order
      var statements = new List<StatementSyntax>();
      foreach (var statement in block.Statements)
        statements.Add(statement);
      statements.Add(leftStatement);

      // remove last reference
      _locals.Pop();

      // assign
      node = node.WithStatement(SyntaxFactory.Block(statements));

      return VisitTrivia(node);
    }

    public override SyntaxNode VisitUsingStatement(UsingStatementSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // Resource variables declared in the using header are collected before the body is visited,
      // so traces inside the body list them.
      CollectVariables(node.Declaration);

      node = base.VisitUsingStatement(node) as UsingStatementSyntax;

      // is the body a block?
      if (!(node.Statement is BlockSyntax))
      {
        // convert single statement if body to block
        var block = ConvertStatementToBlock(node.Statement);

        // reassign
        node = node.WithStatement(block);
      }

      // remove last reference
      _locals.Pop();

      return node;
    }

    public override SyntaxNode VisitCatchClause(CatchClauseSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // not an empty catch?
      if (node.Declaration != null && !node.Declaration.Identifier.IsKind(SyntaxKind.None))
      {
        // collect any catch exception variables (except for empty catch)
        CollectVariable(node.Declaration.Identifier);
      }

      node = base.VisitCatchClause(node) as CatchClauseSyntax;

      // remove last reference
      _locals.Pop();

      return node;
    }

    /// <summary>
    /// No scope is pushed for a switch section, so variables declared in one case land in the
    /// enclosing scope.
    /// </summary>
    public override SyntaxNode VisitSwitchSection(SwitchSectionSyntax node)
    {
      // convert statements
      node = node.WithStatements(ConvertStatements(node.Statements));

      return VisitTrivia(node);
    }

    /// <summary>
    /// Like using, the pinned pointer declarations are collected first and a single-statement body
    /// is wrapped in a block.
    /// </summary>
    public override SyntaxNode VisitFixedStatement(FixedStatementSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      CollectVariables(node.Declaration);

      node = base.VisitFixedStatement(node) as FixedStatementSyntax;

      // is the body a block?
      if (!(node.Statement is BlockSyntax))
      {
        // convert single statement fixed body to block
        var block = ConvertStatementToBlock(node.Statement);

        // reassign
        node = node.WithStatement(block);
      }

      // remove last reference
      _locals.Pop();

      return node;
    }

    public override SyntaxNode VisitBlock(BlockSyntax node)
    {
      // create a new local reference
      _locals.Push(new HashSet<string>());

      // convert to block
      node = ConvertStatementsToBlock(node.Statements);

      // remove last reference
      _locals.Pop();

      return VisitTrivia(node);
    }

    public override SyntaxNode VisitLocalDeclarationStatement(LocalDeclarationStatementSyntax node)
    {
      // preserve assignment logic
      node = base.VisitLocalDeclarationStatement(node) as LocalDeclarationStatementSyntax;

      // Collection happens after the visit, and ConvertStatement composes the trace before
      // visiting. In `{ int a = 1; a++; }` the trace before the declaration omits a, and the trace
      // before `a++` includes it.
      CollectVariables(node.Declaration);

      return node;
    }

    public override SyntaxNode? VisitAssignmentExpression(AssignmentExpressionSyntax node)
    {
      // perform default conversion
      node = base.VisitAssignmentExpression(node) as AssignmentExpressionSyntax;

      // An assignment to a plain identifier turns an out parameter's "name{Type}" entry into a
      // readable name, because the variable now has a value.
      CollectVariables(node.Left);

      return node;
    }

    public override SyntaxNode? VisitInvocationExpression(InvocationExpressionSyntax node)
    {
      // handle `out var` expressions and the tests to see if invocation expressions captured for this
      node = base.VisitInvocationExpression(node) as InvocationExpressionSyntax;

      // collect `out var` variable expressions
      CollectVariables(node.ArgumentList);

      return node;
    }

    /// <summary>
    /// Both traces are placed before the expression, because nothing can run after a return. With
    /// withReturn false the expression becomes an expression statement.
    /// </summary>
    BlockSyntax ConvertFunctionExpressionToBlock(SyntaxNode funcNode, ArrowExpressionClauseSyntax node, bool withReturn = false)
    {
      var statements = new List<StatementSyntax>();

      StatementSyntax leftStatement = ComposeTraceStatement(funcNode, kind: ExecEvent.Function);

      if (leftStatement != null)
      {
        statements.Add(leftStatement);

        StatementSyntax retLeadStatement = ComposeTraceStatement(node);

        if (retLeadStatement != null)
        {
          StatementSyntax retTrailStatement = ComposeTraceStatement(node, ExecEvent.Return);

          if (retTrailStatement != null)
          {
            statements.Add(retLeadStatement);
            statements.Add(retTrailStatement);

            if (withReturn)
              statements.Add(SyntaxFactory.ReturnStatement(node.Expression.WithLeadingTrivia(SyntaxFactory.Space)));
            else
              statements.Add(SyntaxFactory.ExpressionStatement(node.Expression.WithoutLeadingTrivia()));
          }
        }
      }

      return SyntaxFactory.Block(CaptureExceptions(statements));
    }

    /// <summary>
    /// The Function trace stays outside the try, so only exceptions thrown by the body reach
    /// TraceCatch. An empty body gets a single Return trace in its place.
    /// </summary>
    BlockSyntax ConvertFunctionStatementsToBlock(SyntaxNode funcNode, SyntaxList<StatementSyntax> statements, bool withReturn = false)
    {
      var outStatements = new List<StatementSyntax>();

      StatementSyntax leftStatement = ComposeTraceStatement(funcNode, kind: ExecEvent.Function);

      if (leftStatement != null)
      {
        outStatements.Add(leftStatement);

        SyntaxList<StatementSyntax> bodyStatements;
        if (statements.Any())
        {
          bodyStatements = ConvertStatements(statements, withReturn);
        }
        else
        {
          bodyStatements = ComposeTraceReturnCall(funcNode);
        }

        outStatements.AddRange(CaptureExceptions(bodyStatements));
      }

      return SyntaxFactory.Block(outStatements);
    }

    BlockSyntax ConvertExpressionToBlock(ParenthesizedLambdaExpressionSyntax node, bool withReturn = false)
    {
      var statements = new List<StatementSyntax>();

      StatementSyntax leftStatement = ComposeTraceStatement(node);

      if (leftStatement != null)
      {
        statements.Add(leftStatement);

        if (withReturn)
          statements.Add(SyntaxFactory.ReturnStatement(node.ExpressionBody.WithLeadingTrivia(SyntaxFactory.Space)));
        else
          statements.Add(SyntaxFactory.ExpressionStatement(node.ExpressionBody.WithoutLeadingTrivia()));
      }

      return SyntaxFactory.Block(statements);
    }

    BlockSyntax ConvertExpressionToBlock(SimpleLambdaExpressionSyntax node, bool withReturn = false)
    {
      var statements = new List<StatementSyntax>();

      StatementSyntax leftStatement = ComposeTraceStatement(node);

      if (leftStatement != null)
      {
        statements.Add(leftStatement);

        if (withReturn)
          statements.Add(SyntaxFactory.ReturnStatement(node.ExpressionBody.WithLeadingTrivia(SyntaxFactory.Space)));
        else
          statements.Add(SyntaxFactory.ExpressionStatement(node.ExpressionBody.WithoutLeadingTrivia()));
      }

      return SyntaxFactory.Block(statements);
    }

    /// <summary>
    /// Callers push any scope they need; this method itself does not push one for the inner block's
    /// statements.
    /// </summary>
    BlockSyntax ConvertStatementToBlock(StatementSyntax statement)
    {
      if (statement is BlockSyntax block)
        return ConvertStatementsToBlock(block.Statements);

      // single statement
      return SyntaxFactory.Block(ConvertStatement(statement));
    }

    BlockSyntax ConvertStatementsToBlock(IEnumerable<StatementSyntax> statements)
    {
      return SyntaxFactory.Block(ConvertStatements(statements));
    }

    /// <summary>
    /// Produces a single statement, try { statements } catch (Exception __roslynex__) {
    /// TraceCatch(...); throw; }. The bare `throw;` rethrows the same exception, so the traced code
    /// fails exactly as the untraced code would.
    /// </summary>
    SyntaxList<StatementSyntax> CaptureExceptions(IEnumerable<StatementSyntax> statements)
    {
      string catchCall = ComposeTraceCatchCall(EXCEPTION_VARNAME);
      var tryBlock = SyntaxFactory.Block(statements);

      TryStatementSyntax tryStatement;

      tryStatement = SyntaxFactory.TryStatement(tryBlock,
        new SyntaxList<CatchClauseSyntax>(
          new [] {
            SyntaxFactory.CatchClause(
              SyntaxFactory.CatchDeclaration(
                SyntaxFactory.ParseTypeName("Exception").WithTrailingTrivia(SyntaxFactory.Space),
                SyntaxFactory.Identifier(EXCEPTION_VARNAME)
              ),
              null,
              SyntaxFactory.Block(
                SyntaxFactory.ParseStatement(catchCall),
                SyntaxFactory.ParseStatement("throw;")
              )
            )
          }
        ),
        null
      );
          
      return SyntaxFactory.List<StatementSyntax>(new List<StatementSyntax>() { tryStatement });
    }

    /// <summary>
    /// Only the last statement receives withReturn. For three statements lastStatementIndex is 2,
    /// so only the third one can get a Return trace; an empty sequence yields an empty list.
    /// </summary>
    SyntaxList<StatementSyntax> ConvertStatements(IEnumerable<StatementSyntax> statements, bool withReturn = false)
    {
      var outerStatementIndex = 0;
      var lastStatementIndex = statements.Count() - 1;

      var outStatements = new List<StatementSyntax>();

      foreach (var statement in statements)
      {
        // Nested blocks go through VisitBlock, which pushes their own scope.
        if (statement is BlockSyntax block)
        {
          //visit inner blocks recusively
          outStatements.Add(this.Visit(block) as BlockSyntax);
        }
        else
        {
          // convert current statement to its tracing friendly version
          outStatements.AddRange(ConvertStatement(statement, withReturn && lastStatementIndex == outerStatementIndex));
        }
        outerStatementIndex += 1;
      }

      return SyntaxFactory.List<StatementSyntax>(outStatements);
    }

    SyntaxList<StatementSyntax> ConvertStatement(StatementSyntax statement, bool withReturn = false)
    {
      var statements = new List<StatementSyntax>();

      // The trace is composed before the statement is visited, so variables declared by this
      // statement are not yet in the snapshot.
      StatementSyntax leftStatement = ComposeTraceStatement(statement);

      if (leftStatement != null)
      {
        statements.Add(leftStatement);

        // check for return (must execute left trace before return value expression)
        var hasReturnStatement = statement is ReturnStatementSyntax;
        if (hasReturnStatement || withReturn)
        {
          StatementSyntax leftReturnStatement = ComposeTraceStatement(statement, ExecEvent.Return);

          if (leftReturnStatement != null)
          {
            // A return statement gets its Return trace before it, since nothing after it would
            // run. Any other last statement gets the Return trace after it.
            if (hasReturnStatement)
            {
              // record builtin return action
              statements.Add(leftReturnStatement);
            }

            // append stashed statement
            statement = this.Visit(statement) as StatementSyntax;
            statements.Add(statement);

            if (!hasReturnStatement)
            {
              // record ending return action
              statements.Add(leftReturnStatement);
            }

            return SyntaxFactory.List<StatementSyntax>(statements);
          }
        }

        // append stashed statement
        statement = this.Visit(statement) as StatementSyntax;
        statements.Add(statement);
      }
      else
      {
        //add descendant as it is
        statements.Add(statement);
      }

      return SyntaxFactory.List<StatementSyntax>(statements);
    }

    /// <summary>
    /// Yields one Return trace, or an empty list when the node has no line annotation; it is used
    /// for functions with empty bodies.
    /// </summary>
    SyntaxList<StatementSyntax> ComposeTraceReturnCall(SyntaxNode node)
    {
      var stats = new List<StatementSyntax>();

      var lineAnnot = node.GetAnnotations("line").FirstOrDefault();

      if (lineAnnot != null)
      {
        var lineInfo = int.Parse(lineAnnot.Data);

        StatementSyntax traceLeftRetEvent = SyntaxFactory.ParseStatement(
          ComposeTraceCall(ExecEvent.Return, lineInfo, reportLocals: true, reportGlobals: _reportGlobals)
        );

        stats.Add(traceLeftRetEvent);
      }

      return SyntaxFactory.List<StatementSyntax>(stats);
    }

    /// <summary>
    /// Returns null when the node carries no "line" annotation; callers treat null as "do not trace
    /// this node".
    /// </summary>
    StatementSyntax ComposeTraceStatement(SyntaxNode node, ExecEvent kind = ExecEvent.Event)
    {
      var lineAnnot = node.GetAnnotations("line").FirstOrDefault();

      if (lineAnnot != null)
      {
        var lineInfo = int.Parse(lineAnnot.Data);

        // compose tracing counterpart of the given statement
        StatementSyntax leftTraceCall = SyntaxFactory.ParseStatement(
          ComposeTraceCall(kind, lineInfo, reportGlobals: _reportGlobals));

        return leftTraceCall;
      }

      return null;
    }

    /// <summary>
    /// Builds the source text of one trace call for the given line and event kind. The snapshot
    /// unions every scope on the stack, so nested statements also see the variables of enclosing
    /// scopes.
    /// </summary>
    string ComposeTraceCall(Rhino.Runtime.Code.Execution.ExecEvent kind, int line, bool reportLocals = true, bool reportGlobals = false)
    {
      var varValues = new HashSet<string>();

      if (reportLocals)
      {
        // collect all definitions in the local scope
        foreach (var locals in _locals)
          varValues.UnionWith(locals);
      }

      if (reportGlobals)
      {
        // collect globals not declared directly in global method (via auto-field declares)
        varValues.UnionWith(_globals);

        // all input/output parameters that have been set to auto declare
        foreach (var param in _params)
        {
          // Parameters not flagged AutoDeclare are left out of the snapshot.
          if (param.AutoDeclare)
            varValues.Add(param.Name);
        }
      }

      var pairings = new StringBuilder();

      // With no variables the scope gets an empty array rather than an array literal with no
      // elements.
      var defaultScopeTrace = "System.Array.Empty<(string, object)>()";
      if (varValues.Any())
      {
        pairings.Append("new (string, object)[] {");
        pairings.Append(string.Join(
          ",",
          varValues.Select(
            v =>
            {
              var match = s_initFinder.Match(v);

              // An entry such as "count{int}" has the name "count" and the type "int", and becomes
              // new ("count", default(int)), because an unassigned out parameter cannot be read.
              if (match.Success)
              {
                var varname = v.Substring(0, v.IndexOf('{'));
                var type = match.Groups["type"].Value;

                return $"new (\"{varname}\", default({type}))";
              }

              return $"new (\"{v}\", {v})";
            }
          ))
        );
        pairings.Append('}');
        defaultScopeTrace = pairings.ToString();
      }

      var composedTraceCall = string.Format(_traceCallFormat,
        _id,
        _filePath,
        line,
        (int)kind,
        $"new {_traceCallScopeFormat}({defaultScopeTrace})"
      );

      return composedTraceCall;
    }

    /// <summary>
    /// Fills the catch format with the id, the URI and the exception variable name.
    /// </summary>
    string ComposeTraceCatchCall(string exceptionValue)
    {
      var composedTraceCall = string.Format(_traceCatchCallFormat,
        _id,
        _filePath,
        exceptionValue
      );

      return composedTraceCall;
    }

    void CollectVariables(ParameterListSyntax node)
    {
      if (node == null)
        return;

      foreach (var parameter in node.Parameters)
      {
        // Out parameters are recorded as typed defaults; every other parameter is recorded by
        // name, since it already holds a value.
        if (parameter.Modifiers.Any(m => m.IsKind(SyntaxKind.OutKeyword)))
        {
          CollectDefaultVariable(parameter.Identifier, parameter.Type);
        }
        else
        {
          CollectVariable(parameter.Identifier);
        }
      }
    }

    void CollectVariables(ArgumentListSyntax node)
    {
      if (node == null)
        return;

      foreach (var argument in node.Arguments)
      {
        // Only `out` arguments with a single declared variable, such as `out var n` or `out int
        // n`, introduce a new name; `out x` on an existing variable is ignored.
        if (argument.RefKindKeyword.IsKind(SyntaxKind.OutKeyword))
        {
          if (argument.Expression is DeclarationExpressionSyntax declExpr)
          {
            if (declExpr.Designation is SingleVariableDesignationSyntax variableDecl)
              CollectVariable(variableDecl.Identifier);
          }
        }
      }
    }

    void CollectVariables(ExpressionSyntax node)
    {
      if (node == null) return;

      switch (node)
      {
        // An identifier whose text is `var` is collected; any other identifier clears an
        // out-parameter default entry of the same name in the current scope.
        case IdentifierNameSyntax ins:
          if (ins.IsVar)
            CollectVariable(ins);
          else
            ClearDefaultVariable(ins);
          break;

        // Otherwise only the first declaration pattern found among the descendants is collected,
        // for example n in `o is int n`.
        default:
          //  is pattern case
          if (node.DescendantNodes().OfType<DeclarationPatternSyntax>().FirstOrDefault() is { } declaredPattern)
          {
            if (declaredPattern.Designation is SingleVariableDesignationSyntax variableDesignation)
              CollectVariable(variableDesignation.Identifier);
          }
          break;
      }
    }

    void CollectVariables(VariableDeclarationSyntax node)
    {
      if (node == null)
        return;

      CollectVariables(node.Variables);
    }

    void CollectVariables(SeparatedSyntaxList<VariableDeclaratorSyntax> variables)
    {
      foreach (var variable in variables)
      {
        // Declarators without an initializer are skipped: `int b;` is unassigned, so reading it in
        // a trace call would not compile.
        switch (variable.Initializer)
        {
          case EqualsValueClauseSyntax initValue:
            CollectVariable(variable.Identifier);
            break;
        }
      }
    }

    void CollectVariable(IdentifierNameSyntax node)
    {
      if (node == null) return;

      CollectVariable(node.Identifier);
    }

    /// <summary>
    /// Stores "name{Type}", for example "count{int}", in the current scope; ComposeTraceCall turns
    /// it into a default value of that type.
    /// </summary>
    void CollectDefaultVariable(SyntaxToken token, TypeSyntax type)
    {
      var variables = _locals.Count > 0 ? _locals.Peek() : _globals;

      var defaultValue = $"{token.Text}{{{type.ToFullString().Trim()}}}";

      if (variables.Contains(defaultValue))
        return;

      variables.Add(defaultValue);
    }

    /// <summary>
    /// Only the innermost scope, or the global set, is searched. A matching "name{Type}" entry, or
    /// a plain name, is replaced by the plain name.
    /// </summary>
    void ClearDefaultVariable(IdentifierNameSyntax node)
    {
      var identifier = node.Identifier.Text;

      var variables = _locals.Count > 0 ? _locals.Peek() : _globals;

      var curvar = variables.FirstOrDefault(v =>
      {
        var td = v.IndexOf('{');
        if (td > -1)
          return v.Substring(0, td) == identifier;

        return v == identifier;
      });

      if (curvar != null)
      {
        variables.Remove(curvar);
        variables.Add(identifier);
      }
    }

    /// <summary>
    /// Adds the token text to the innermost scope, or to the global set when no scope is open; a
    /// name already present is left as it is.
    /// </summary>
    void CollectVariable(SyntaxToken token)
    {
      var variables = _locals.Count > 0 ? _locals.Peek() : _globals;

      if (variables.Contains(token.Text))
        return;

      variables.Add(token.Text);
    }

    #region diagnostics

    /// <summary>
    /// Debug helper that renders the whole tree as indented text, one line per node.
    /// </summary>
    public static string DumpSyntaxTree(SyntaxTree syntaxTree)
    {
      var builder = new StringBuilder();

      builder.AppendLine();
      DumpSyntaxNode(String.Empty, builder, syntaxTree.GetRoot());

      return builder.ToString();
    }

    static void DumpSyntaxNode(string indent, StringBuilder builder, SyntaxNode syntaxNode)
    {
      var sample = syntaxNode.ToString();

      // Each line shows the node's type name, up to its first ten characters of text, trimmed, and
      // its line span; child indentation grows by one space per level.
      builder.AppendLine($"{indent} TYPE: {syntaxNode.GetType().Name} -> \"{sample.Substring(0, Math.Min(10, sample.Length)).Trim()}...\" {$"@ {syntaxNode.GetLocation().GetLineSpan()}"}");

      indent += " ";

      foreach (SyntaxNode node in syntaxNode.ChildNodes())
        DumpSyntaxNode(indent, builder, node);
    }

    #endregion
  }
}
