/*
 * Rewrites a C# syntax tree so that, when run, it reports its progress to RoslynTracer. Before
 * each statement that has a "line" annotation it inserts a Trace call carrying the code's id, its
 * URI, the line, an ExecEvent and a Scope that lists the names and current values of the variables
 * visible there. Sprinkle first runs CSharpSyntaxPreProcessor over the tree and then visits it.
 * During the visit the rewriter keeps a stack of variable sets, pushed and popped by methods,
 * blocks and loops, plus one set for top-level statements. It records each declaration as it
 * passes it, so a trace only names variables declared before that trace. Function bodies also get
 * Enter and Exit events and a try/catch that reports exceptions through TraceCatch and rethrows
 * them, and loops get cached copies of their loop variables plus guard flags so that each
 * iteration can be traced.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Rhino.Runtime.Code.Execution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rhino.Runtime.Code.Languages.Roslyn
{
    /// <summary>
    /// Each Sprinkle call creates one instance and uses it once, because the scope stack, the
    /// global sets and the name counters are instance state that is never reset.
    /// </summary>
    internal sealed class CSharpSyntaxTraceSprinkler : CSharpSyntaxRewriter
    {
        #region Flags

        /// <summary>
        /// Tells ComposeTrace how to read a recorded variable's value. Default, InjectedCodeParam
        /// and IsPatternExpression entries are read by name. OutVariable entries are emitted as
        /// default(Type), because an out parameter is unassigned when the method starts.
        /// InjectedLoopCache entries read the object cache declared around a loop. The values are
        /// distinct bits, but the code only compares kinds with == and never combines them.
        /// </summary>
        private enum VariableKind
        {
            Default = 0,
            OutVariable = 1,
            InjectedCodeParam = 2,
            InjectedLoopCache = 4,
            /// <summary>
            /// VisitIfStatement removes entries of this kind after the then-branch, so traces
            /// composed in the else clause do not include them.
            /// </summary>
            IsPatternExpression = 8, // C# 7.0
        }

        #endregion Flags

        #region Consts

        private const string DOT = ".";
        /// <summary>
        /// Name of the catch variable in the try/catch that CaptureExceptions wraps around function
        /// bodies; ComposeTraceCatch passes this name to TraceCatch as code.
        /// </summary>
        private const string EXCEPTION_VARNAME = "__roslynex__";
        /// <summary>
        /// Format for the temporary that holds a return value, numbered from _returnId; the first
        /// return rewritten by ConvertStatement stores its value in __roslynreturn__0__.
        /// </summary>
        private const string SCOPE_RETURN_VARNAME = "__roslynreturn__{0}__";
        /// <summary>
        /// Format for the bool guard of each loop, numbered from _stopId; the guard stays false
        /// until the first iteration has started, so the loop-line trace inside the body is skipped
        /// on that first pass.
        /// </summary>
        private const string LOOP_STOP_VARNAME = "__roslynloopstop__{0}__";
        /// <summary>
        /// Format for the object variable that keeps a loop variable's value where the loop
        /// variable itself is not in scope; for a loop over i it gives __roslynloopcache__i__.
        /// </summary>
        private const string LOOP_CACHE_VARNAME = "__roslynloopcache__{0}__";

        private static readonly string s_exception = "System.Exception";
        private static readonly string s_emptyArray = "System.Array.Empty";
        private static readonly string s_tracer = "Rhino.Runtime.Code.Languages.Roslyn.Core.RoslynTracer";
        /// <summary>
        /// Statement template for a trace: {0} is the code id text, {1} its URI, {2} the line, {3}
        /// the ExecEvent as an int and {4} the scope expression, which is either Scope.EmptyScope
        /// or new Scope(...) built by ComposeTrace. The id and URI are placed inside verbatim
        /// string literals.
        /// </summary>
        private static readonly string s_traceCallFormat = s_tracer + ".Trace(new System.Guid(@\"{0}\"), new System.Uri(@\"{1}\"), {2}, {3}, {4});";
        private static readonly string s_traceCallScopeFormat = s_tracer + ".Scope";
        /// <summary>
        /// Scope expression used by every Exit trace and by CreateTrace, so those calls carry no
        /// variable values.
        /// </summary>
        private static readonly string s_traceCallScopeEmpty = s_tracer + ".Scope.EmptyScope";
        /// <summary>
        /// Template for the call emitted inside the injected catch block: id, URI, then the caught
        /// exception, inserted as an expression rather than as a string.
        /// </summary>
        private static readonly string s_traceCatchCallFormat = s_tracer + ".TraceCatch(new System.Guid(@\"{0}\"), new System.Uri(@\"{1}\"), {2});";

        #endregion Consts

        #region Fields

        /// <summary>
        /// Open local scopes, innermost on top; each Push in a Visit override is matched by a Pop
        /// before that override returns. ComposeTrace unions every set on the stack, so a trace
        /// sees the variables of all enclosing scopes.
        /// </summary>
        private readonly Stack<HashSet<Variable>> _scopes = new Stack<HashSet<Variable>>();
        /// <summary>
        /// Variables of top-level statements. PeekScope returns this set when the stack is empty,
        /// and ComposeTrace adds it only while _isGlobalScope is set.
        /// </summary>
        private readonly HashSet<Variable> _globalScope = new HashSet<Variable>();
        /// <summary>
        /// The code's inputs and outputs merged into one set; those with AutoDeclare are traced by
        /// name in top-level code as InjectedCodeParam entries.
        /// </summary>
        private readonly HashSet<Param> _globalParams = new HashSet<Param>();

        private readonly SyntaxTree _tree;
        private readonly string _id;
        private readonly string _filePath;

        /// <summary>
        /// Set while top-level statements are being visited or instrumented; it decides whether
        /// ComposeTrace includes _globalScope and the global params.
        /// </summary>
        private bool _isGlobalScope;

        /// <summary>
        /// Counters that keep injected return temporaries and loop guards unique within one
        /// rewritten tree; they only ever increase.
        /// </summary>
        private int _returnId = 0;
        private int _stopId = 0;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Converts the code's id and URI to text once, since every trace string embeds them, and
        /// gathers its inputs and outputs into a single set.
        /// </summary>
        private CSharpSyntaxTraceSprinkler(SyntaxTree tree, ICode code)
        {
            _tree = tree;
            _id = code.Id.ToString();
            _filePath = code.Uri.ToString();

            foreach (var param in code.Inputs)
            {
                _globalParams.Add(param);
            }

            foreach (var param in code.Outputs)
            {
                _globalParams.Add(param);
            }
        }

        #endregion Ctors

        #region Static methods

        /// <summary>
        /// Builds a fresh rewriter for this tree and code and returns the instrumented tree; the
        /// input tree is not changed, because Roslyn syntax trees are immutable.
        /// </summary>
        public static SyntaxTree Sprinkle(SyntaxTree tree, ICode code)
        {
            return new CSharpSyntaxTraceSprinkler(tree, code).Sprinkle();
        }

        /// <summary>
        /// Builds a standalone trace statement for any event and line with an empty scope; unlike
        /// ComposeTrace it needs neither a line annotation nor any rewriter state.
        /// </summary>
        public static StatementSyntax CreateTrace(ICode code, ExecEvent execEvent, int line)
        {
            return SyntaxFactory.ParseStatement(string.Format(
                s_traceCallFormat, code.Id, code.Uri, line, (int)execEvent, s_traceCallScopeEmpty));
        }

        /// <summary>
        /// Builds [Rhino.Runtime.Code.Execution.SourceFrameAttribute("name")] with a fully
        /// qualified name, so no using directive is needed in the rewritten source.
        /// VisitLocalFunctionStatement passes the GetSignature text, for example "Add&lt;T&gt;(T a,
        /// T b)".
        /// </summary>
        public static AttributeListSyntax CreateFrameIdAttributeList(string name)
        {
            var attrName = SyntaxFactory.QualifiedName(
                SyntaxFactory.QualifiedName(
                    SyntaxFactory.QualifiedName(
                        SyntaxFactory.QualifiedName(
                            SyntaxFactory.IdentifierName(nameof(Rhino)),
                            SyntaxFactory.IdentifierName(nameof(Runtime))),
                        SyntaxFactory.IdentifierName(nameof(Rhino.Runtime.Code))),
                    SyntaxFactory.IdentifierName(nameof(Execution))),
                SyntaxFactory.IdentifierName(nameof(SourceFrameAttribute)));

            var attrArgs = SyntaxFactory.SingletonSeparatedList(
                SyntaxFactory.AttributeArgument(SyntaxFactory.LiteralExpression(SyntaxKind.StringLiteralExpression, SyntaxFactory.Literal(name))));

            var attrList = SyntaxFactory.AttributeList(
                SyntaxFactory.SingletonSeparatedList(
                    SyntaxFactory.Attribute(attrName).WithArgumentList(SyntaxFactory.AttributeArgumentList(attrArgs))));

            attrList.NormalizeWhitespace("    ", "\r\n");

            return attrList;
        }

        /// <summary>
        /// Joins the identifier, the type parameters and the parameter list as written, keeping
        /// inner trivia but dropping the list's trailing trivia. For `int Add&lt;T&gt;(T a, T b) {
        /// ... }` it yields "Add&lt;T&gt;(T a, T b)"; the return type and the body are left out.
        /// </summary>
        public static string GetSignature(LocalFunctionStatementSyntax func)
        {
            var sb = new StringBuilder();

            sb.Append(func.Identifier.ToFullString());
            sb.Append(func.TypeParameterList?.ToFullString());
            sb.Append(func.ParameterList.WithoutTrailingTrivia().ToFullString());

            return sb.ToString();
        }

        #endregion Static methods

        #region Private methods

        /// <summary>
        /// Traces are composed only for nodes that carry a "line" annotation after preprocessing.
        /// The visited root is wrapped in a new SyntaxTree.
        /// </summary>
        private SyntaxTree Sprinkle()
        {
            return SyntaxFactory.SyntaxTree(Visit(CSharpSyntaxPreProcessor.ProcessTree(_tree)));
        }

        #endregion Private methods

        #region CSharpSyntaxRewriter overrides

        public override SyntaxNode VisitCompilationUnit(CompilationUnitSyntax node)
        {
            // Everything below the root is rewritten first. Top-level statements are then
            // instrumented in a second pass over the already rewritten nodes.
            node = base.VisitCompilationUnit(node) as CompilationUnitSyntax;

            var childNodes = node.ChildNodes().ToArray();
            var globalStatements = childNodes.OfType<GlobalStatementSyntax>().ToArray();

            if (globalStatements.Length > 0)
            {
                // Tracking lets each original statement be found again through GetCurrentNode
                // after earlier replacements have produced a new root.
                node = node.TrackNodes(globalStatements);

                // The first pass filled _globalScope while it visited declarations. Clearing it
                // lets this pass rebuild the set statement by statement, so each injected trace
                // names only variables declared by earlier top-level statements.
                _globalScope.Clear();
                _isGlobalScope = true;

                var index = 0;
                var max = globalStatements.Length - 1;
                foreach (var originalGlobalStatement in globalStatements)
                {
                    if (!(originalGlobalStatement.Statement is BlockSyntax)) // "BlockSyntax" should trace its own "Enter" and "Exit" events
                    {
                        var globalStatement = node.GetCurrentNode(originalGlobalStatement);
                        if (globalStatement != null)
                        {
                            var trace = ComposeTrace(globalStatement);
                            if (trace != null)
                            {
                                var nodes = new List<GlobalStatementSyntax>();

                                // Inject the initial "Enter" event trace
                                if (index == 0)
                                {
                                    var enter = SyntaxFactory.GlobalStatement(ComposeTrace(globalStatement, ExecEvent.Enter));
                                    // The statement's leading trivia moves to the first injected
                                    // trace, so comments and indentation stay above the whole
                                    // traced group.
                                    nodes.Add(enter.WithLeadingTrivia(globalStatement.GetLeadingTrivia()));
                                    nodes.Add(SyntaxFactory.GlobalStatement(trace));
                                }
                                else
                                {
                                    nodes.Add(SyntaxFactory.GlobalStatement(trace).WithLeadingTrivia(globalStatement.GetLeadingTrivia()));
                                }

                                // Inject the last "Exit" event trace
                                if (max == index)
                                {
                                    // The Exit trace takes over the statement's trailing trivia,
                                    // which the statement then drops, so the line break comes
                                    // after the whole group.
                                    var exit = SyntaxFactory.GlobalStatement(ComposeTrace(globalStatement, ExecEvent.Exit)).WithTrailingTrivia(globalStatement.GetTrailingTrivia());
                                    nodes.Add(globalStatement.WithoutLeadingTrivia().WithoutTrailingTrivia());
                                    nodes.Add(exit);
                                }
                                else
                                {
                                    nodes.Add(globalStatement.WithoutLeadingTrivia());
                                }

                                // Replacing one node with several expands a single global
                                // statement into the traced sequence in place.
                                node = node.ReplaceNode(globalStatement, nodes.ToArray());
                            }

                            // Collected after the trace is composed, so a statement's own trace
                            // never names the variables that statement declares.
                            CollectVariables(globalStatement, _globalScope);
                        }
                    }
                    index++;
                }
            }
            else if (!childNodes.Any(c => c is NamespaceDeclarationSyntax))
            {
                // A file with no top-level statements and no namespace declaration still gets one
                // Enter and one Exit trace with line value 1, appended after its existing members.
                var cu = node;

                // Inject the initial "Enter" event trace
                var enter = SyntaxFactory.GlobalStatement(ComposeTrace(1, ExecEvent.Enter));

                // Inject the last "Exit" event trace
                var exit = SyntaxFactory.GlobalStatement(ComposeTrace(1, ExecEvent.Exit));

                node = cu.AddMembers(enter, exit);
            }

            _isGlobalScope = false;

            return node;
        }

        public override SyntaxNode VisitGlobalStatement(GlobalStatementSyntax node)
        {
            // Marks the first-pass visit of a top-level statement, so traces composed inside it,
            // for example in its nested blocks, include _globalScope and the auto-declared params.
            _isGlobalScope = true;
            node = base.VisitGlobalStatement(node) as GlobalStatementSyntax;
            _isGlobalScope = false;

            return node;
        }

        public override SyntaxNode VisitConstructorDeclaration(ConstructorDeclarationSyntax node)
        {
            // Parameters are added to a new scope before the body is rewritten, so every trace in
            // the body can read them. The body is replaced rather than visited through the base
            // rewriter.
            var scope = PushScope();

            CollectVariables(node.ParameterList, scope);

            var body = node.Body;
            if (body != null)
            {
                // With withEndReturn, the last statement is followed by an Exit trace when it is
                // not a return.
                var block = ConvertFunctionStatementsToBlock(node, body, withEndReturn: true);

                node = node.WithBody(block);
            }

            PopScope();

            return node;
        }

        public override SyntaxNode VisitLocalFunctionStatement(LocalFunctionStatementSyntax node)
        {
            // Uses the same scope handling as methods. An expression-bodied local function becomes
            // a block containing Enter, a step trace, Exit and then the expression.
            var scope = PushScope();

            CollectVariables(node.ParameterList, scope);

            var body = node.Body;
            if (body != null)
            {
                var block = ConvertFunctionStatementsToBlock(node, body, withEndReturn: true);

                node = node.WithBody(block);
            }
            else
            {
                var expression = node.ExpressionBody;
                if (expression != null)
                {
                    // Only the void keyword counts as void; any other return type turns the
                    // expression into a return statement.
                    var isVoid = (node.ReturnType as PredefinedTypeSyntax)?.Keyword.IsKind(SyntaxKind.VoidKeyword) == true;
                    var block = ConvertFunctionExpressionToBlock(node, expression, isVoid, withEndReturn: true);

                    node = node.WithExpressionBody(null).WithBody(block);
                }
            }

            PopScope();

            // Leading trivia moves from the function to the new attribute list, so comments and
            // indentation stay above the attribute instead of sitting between it and the function.
            var attrList = CreateFrameIdAttributeList(GetSignature(node)).WithLeadingTrivia(node.GetLeadingTrivia());

            node = node.WithoutLeadingTrivia().AddAttributeLists(attrList);

            return node;
        }

        public override SyntaxNode VisitMethodDeclaration(MethodDeclarationSyntax node)
        {
            var scope = PushScope();

            // Instance methods record this, so their traces report ("this", this); static methods
            // cannot refer to this.
            if (!node.Modifiers.Any(SyntaxKind.StaticKeyword))
            {
                scope.Add(Variable.This);
            }

            CollectVariables(node.ParameterList, scope);

            var body = node.Body;
            if (body != null)
            {
                var block = ConvertFunctionStatementsToBlock(node, body, withEndReturn: true);

                node = node.WithBody(block);
            }
            else
            {
                var expression = node.ExpressionBody;
                if (expression != null)
                {
                    var isVoid = (node.ReturnType as PredefinedTypeSyntax)?.Keyword.IsKind(SyntaxKind.VoidKeyword) == true;
                    var block = ConvertFunctionExpressionToBlock(node, expression, isVoid, withEndReturn: true);

                    // The semicolon that ended `=> expr;` is removed, because a block body takes
                    // the place of the arrow clause.
                    node = node.WithExpressionBody(null).WithSemicolonToken(SyntaxFactory.Token(SyntaxKind.None)).WithBody(block);
                }
            }

            PopScope();

            return node;
        }

        public override SyntaxNode VisitSimpleLambdaExpression(SimpleLambdaExpressionSyntax node)
        {
            var scope = PushScope();

            // Only the single parameter is recorded. A block body is instrumented without a
            // closing Exit trace; an expression body is left as it is.
            CollectVariable(node.Parameter.Identifier, VariableKind.Default, scope);

            if (node.Body is BlockSyntax block)
            {
                var convertedBlock = ConvertFunctionStatementsToBlock(node, block, withEndReturn: false);

                node = node.WithBody(convertedBlock);
            }

            PopScope();

            return node;
        }

        public override SyntaxNode VisitIfStatement(IfStatementSyntax node)
        {
            // The if statement's own trace comes from the caller's ConvertStatement. Here only the
            // condition and the branches are handled, in a scope that holds the variables found in
            // the condition.
            var scope = PushScope();

            // For `x is T t` this records the tested identifier x. For `int.TryParse(s, out var
            // n)` it records n. For other conditions, such as `a && o is T t`, it records the
            // first declaration pattern's variable t.
            CollectVariables(node.Condition, scope);

            var condition = (ExpressionSyntax)Visit(node.Condition);
            node = node.WithCondition(condition);

            if (node.Statement is BlockSyntax statementBlock)
            {
                var convertedBlock = (BlockSyntax)VisitBlock(statementBlock);
                node = node.WithStatement(convertedBlock);
            }
            else
            {
                // A single embedded statement becomes a braced block, so its trace can be placed
                // in front of it.
                var block = ConvertStatementToBlock(node.Statement);
                node = node.WithStatement(block);
            }

            // Pattern entries recorded from the condition are dropped after the then-branch, so
            // traces composed in the else clause do not include them. The ToArray copy allows
            // removing entries while iterating.
            foreach (var v in scope.Where(lv => lv.Kind == VariableKind.IsPatternExpression).ToArray())
            {
                scope.Remove(v);
            }

            var elseClause = node.Else;
            if (elseClause != null)
            {
                elseClause = (ElseClauseSyntax)VisitElseClause(elseClause);
                node = node.WithElse(elseClause);
            }

            PopScope();

            return node;
        }

        public override SyntaxNode VisitElseClause(ElseClauseSyntax node)
        {
            // An `else if` arrives here as a non-block statement and becomes `else { trace; if ...
            // }`, which gives the nested if its own trace.
            if (!(node.Statement is BlockSyntax))
            {
                var block = ConvertStatementToBlock(node.Statement);

                node = node.WithStatement(block);
            }
            else
            {
                node = base.VisitElseClause(node) as ElseClauseSyntax;
            }

            return node;
        }

        public override SyntaxNode VisitForStatement(ForStatementSyntax node)
        {
            var scope = PushScope();

            // Composed before the loop variables are recorded, so this trace, which runs ahead of
            // the loop, does not name them.
            var enterTrace = ComposeTrace(node).WithLeadingTrivia(node.GetLeadingTrivia());

            // Loop variables with initializers are recorded as InjectedLoopCache, so forLoopTrace
            // reads their object caches rather than the variables themselves.
            var injectedVariables = CollectVariables(node.Declaration, VariableKind.InjectedLoopCache, scope).ToArray();
            var forLoopTrace = ComposeTrace(node);

            var guardStatements = new List<StatementSyntax>();
            var loopCachSetStatements = new List<StatementSyntax>();
            var defaultCachDeclarationStatements = new List<StatementSyntax>();

            // For `for (var i = 0; ...)` this produces `object __roslynloopcache__i__ = default;`
            // before the loop, and `cache = cache ?? i;` and `cache = i;` inside the body.
            foreach (var iv in injectedVariables)
            {
                var cacheName = iv.GetLoopCacheName();
                guardStatements.Add(SyntaxFactory.ParseStatement($"{cacheName} = {cacheName} ?? {iv.Name};"));
                loopCachSetStatements.Add(SyntaxFactory.ParseStatement($"{cacheName} = {iv.Name};"));
                defaultCachDeclarationStatements.Add(SyntaxFactory.ParseStatement($"object {cacheName} = default;"));

                // Switching to Default while the body is converted makes traces inside the body
                // read i directly, since i is in scope there.
                iv.ToDefault();
            }

            var guardName = string.Format(LOOP_STOP_VARNAME, _stopId++);

            // Remove scope for the for-statement declaration and conditions
            PushScope();

            var block = ConvertStatementToBlock(node.Statement);

            PopScope();

            foreach (var iv in injectedVariables)
            {
                // Switched back to the cache kind, so the trace after the loop, where i is out of
                // scope, reads the cached object instead.
                iv.ToInjectedLoopCache();
            }

            // An InnerStep trace on the for line, placed after the loop; it reports the value the
            // cache held last.
            var exitTrace = ComposeTrace(node);

            PopScope();

            // Each iteration runs: the cache guard, the for-line trace except on the first pass,
            // guard set to true, the cache update, then the original body. For three passes with i
            // = 0, 1, 2, the for-line trace runs when i is 1 and when i is 2, and reports the
            // cache, which still holds 0 and then 1, the previous iteration's values.
            var blockStatements =
                guardStatements
                    .Append(SyntaxFactory.IfStatement(
                        SyntaxFactory.ParseExpression(guardName), // "true" or null
                        forLoopTrace))
                    .Append(SyntaxFactory.ParseStatement($"{guardName} = true;"))
                    .Concat(loopCachSetStatements)
                    .Concat(block.Statements);

            if (node.Statement is BlockSyntax originalStatementBlock)
            {
                // Reusing the original open brace keeps its trivia; the close brace is a new
                // token.
                node = node.WithStatement(SyntaxFactory.Block(blockStatements).WithOpenBraceToken(originalStatementBlock.OpenBraceToken));
            }
            else
            {
                node = node.WithStatement(SyntaxFactory.Block(blockStatements));
            }

            // The loop is replaced by a block that declares the caches and the guard, traces the
            // for line, runs the loop and traces the line again. Because the block scopes these
            // locals, two sibling loops over i can each declare their own cache.
            return SyntaxFactory.Block(new List<StatementSyntax>(defaultCachDeclarationStatements)
            {
                SyntaxFactory.ParseStatement($"bool {guardName} = false;"),
                enterTrace,
                node.WithoutLeadingTrivia(),
                exitTrace
            });
        }

        public override SyntaxNode VisitForEachStatement(ForEachStatementSyntax node)
        {
            var nodes = new List<StatementSyntax>();
            var scope = PushScope();

            var enterTrace = ComposeTrace(node).WithLeadingTrivia(node.GetLeadingTrivia());

            // The iteration variable is recorded as InjectedLoopCache after enterTrace is built,
            // so only forEachLoopTrace and the trace after the loop read its cache.
            var injectedVariable = CollectVariable(node.Identifier, VariableKind.InjectedLoopCache, scope);
            var cacheName = injectedVariable.GetLoopCacheName();

            var forEachLoopTrace = ComposeTrace(node);

            // Set to Default while the body is converted, so body traces read the iteration
            // variable directly.
            injectedVariable.ToDefault();

            var guardName = string.Format(LOOP_STOP_VARNAME, _stopId++);

            BlockSyntax block;
            {
                // On each pass: keep the cache from the previous pass, trace the foreach line from
                // the second pass on, set the guard, then store the current element in the cache.
                var blockStatements = new List<StatementSyntax>
                {
                    SyntaxFactory.ParseStatement($"{cacheName} = {cacheName} ?? {injectedVariable.Name};"),
                    SyntaxFactory.IfStatement(
                        SyntaxFactory.ParseExpression(guardName), // "true" or null
                        forEachLoopTrace),
                    SyntaxFactory.ParseStatement($"{guardName} = true;"),
                    SyntaxFactory.ParseStatement($"{cacheName} = {injectedVariable.Name};")
                };

                // Remove scope for the foreach-statement declaration and conditions
                PushScope();

                var blk = ConvertStatementToBlock(node.Statement);

                PopScope();

                foreach (var s in blk.Statements)
                {
                    blockStatements.Add(s);
                }

                // Restored so the trace after the loop reads the cache, which holds the last
                // element, or null when the sequence was empty and the body never ran.
                injectedVariable.ToInjectedLoopCache();

                var exitTrace = ComposeTrace(node);

                PopScope();

                if (node.Statement is BlockSyntax originalStatementBlock)
                {
                    node = node.WithStatement(SyntaxFactory.Block(blockStatements).WithOpenBraceToken(originalStatementBlock.OpenBraceToken));
                }
                else
                {
                    node = node.WithStatement(SyntaxFactory.Block(blockStatements));
                }

                // The declarations come first, so the cache and the guard exist before the loop
                // and can still be read after it.
                nodes.Add(SyntaxFactory.ParseStatement($"object {cacheName} = default;"));
                nodes.Add(SyntaxFactory.ParseStatement($"bool {guardName} = false;"));
                nodes.Add(enterTrace);
                nodes.Add(node.WithoutLeadingTrivia());
                nodes.Add(exitTrace);

                return SyntaxFactory.Block(nodes);
            }
        }

        public override SyntaxNode VisitWhileStatement(WhileStatementSyntax node)
        {
            var scope = PushScope();

            // Pattern and out variables from the condition are recorded so the trace in each
            // iteration can name them.
            CollectVariables(node.Condition, scope);

            var trace = ComposeTrace(node);
            var block = ConvertStatementToBlock(node.Statement);

            // Each iteration starts with a trace of the while line, which runs only after the
            // condition has passed; the trace before the loop comes from the caller.
            var statements = new List<StatementSyntax>
            {
                trace
            };

            foreach (var statement in block.Statements)
            {
                statements.Add(statement);
            }

            PopScope();

            node = node.WithStatement(SyntaxFactory.Block(statements));

            return node;
        }

        public override SyntaxNode VisitDoStatement(DoStatementSyntax node)
        {
            PushScope();

            // Composed before the body is converted, so it names only variables of enclosing
            // scopes. It is appended after the body and traces the do line each time the condition
            // is about to be evaluated.
            var trace = ComposeTrace(node);
            var block = ConvertStatementToBlock(node.Statement);

            var statements = new List<StatementSyntax>();
            foreach (var statement in block.Statements)
            {
                statements.Add(statement);
            }
            statements.Add(trace);

            PopScope();

            node = node.WithStatement(SyntaxFactory.Block(statements));

            return node;
        }

        public override SyntaxNode VisitUsingStatement(UsingStatementSyntax node)
        {
            var scope = PushScope();

            // Resources declared with initializers are recorded so traces inside the using body
            // can read them.
            CollectVariables(node.Declaration, VariableKind.Default, scope);

            // A braced body goes through the base rewriter and so through VisitBlock; a single
            // statement is visited part by part and then wrapped in a block.
            if (!(node.Statement is BlockSyntax))
            {
                var declaration = Visit(node.Declaration) as VariableDeclarationSyntax;
                var expression = Visit(node.Expression) as ExpressionSyntax;
                var block = ConvertStatementToBlock(node.Statement);

                node = node.WithDeclaration(declaration).WithExpression(expression).WithStatement(block);
            }
            else
            {
                node = base.VisitUsingStatement(node) as UsingStatementSyntax;
            }

            PopScope();

            return node;
        }

        public override SyntaxNode VisitCatchClause(CatchClauseSyntax node)
        {
            var scope = PushScope();

            var declaration = node.Declaration;
            if (declaration != null)
            {
                // `catch (Exception ex)` records ex; `catch (Exception)` has a None identifier and
                // records nothing.
                var declartionIdentified = declaration.Identifier;
                if (!declartionIdentified.IsKind(SyntaxKind.None))
                {
                    CollectVariable(declartionIdentified, VariableKind.Default, scope);
                }
            }

            node = base.VisitCatchClause(node) as CatchClauseSyntax;

            PopScope();

            return node;
        }

        public override SyntaxNode VisitSwitchSection(SwitchSectionSyntax node)
        {
            PushScope();

            // Each section gets its own scope and a trace before each annotated statement,
            // including its break or return.
            node = node.WithStatements(ConvertStatements(node.Statements));

            PopScope();

            return node;
        }

        public override SyntaxNode VisitFixedStatement(FixedStatementSyntax node)
        {
            var scope = PushScope();

            // The fixed declarations are recorded before the base visit so traces inside the body
            // can read them; a non-block body is then wrapped like other embedded statements.
            CollectVariables(node.Declaration, VariableKind.Default, scope);
            node = base.VisitFixedStatement(node) as FixedStatementSyntax;

            if (!(node.Statement is BlockSyntax))
            {
                var block = ConvertStatementToBlock(node.Statement);

                node = node.WithStatement(block);
            }

            PopScope();

            return node;
        }

        public override SyntaxNode VisitBlock(BlockSyntax node)
        {
            PushScope();

            // The block's statements are traced one by one in a scope that is discarded
            // afterwards, so traces after the block do not name its declarations.
            node = ConvertBlockToBlock(node);

            PopScope();

            return node;
        }

        public override SyntaxNode VisitLocalDeclarationStatement(LocalDeclarationStatementSyntax node)
        {
            node = base.VisitLocalDeclarationStatement(node) as LocalDeclarationStatementSyntax;

            // Recorded after the statement is visited, and ConvertStatement composes the
            // statement's trace before that visit, so `var x = 1;` is preceded by a trace that
            // does not read x. Declarators without initializers are skipped, because reading an
            // unassigned local does not compile.
            CollectVariables(node.Declaration, VariableKind.Default, PeekScope());

            return node;
        }

        public override SyntaxNode VisitAssignmentExpression(AssignmentExpressionSyntax node)
        {
            node = base.VisitAssignmentExpression(node) as AssignmentExpressionSyntax;

            // A plain identifier on the left resets a same-named entry in the innermost scope to
            // Default. An out parameter assigned directly in the method body, which was traced as
            // default(T) until then, is therefore read by value in later traces.
            CollectVariables(node.Left, PeekScope());

            return node;
        }

        public override SyntaxNode VisitInvocationExpression(InvocationExpressionSyntax node)
        {
            node = base.VisitInvocationExpression(node) as InvocationExpressionSyntax;

            // Out-declared arguments, as in `int.TryParse(s, out var n)`, add n to the innermost
            // scope, so traces composed after this point can read it.
            CollectVariables(node.ArgumentList, PeekScope());

            return node;
        }

        #endregion CSharpSyntaxRewriter overrides

        #region Private convert methods

        private BlockSyntax ConvertFunctionExpressionToBlock(SyntaxNode funcNode, ArrowExpressionClauseSyntax node, bool isVoid, bool withEndReturn)
        {
            // For `int Sq(int x) => x * x;` the body becomes try { Enter; step trace; Exit; return
            // x * x; } catch { ... }, so Exit is reported before the expression runs. Here Enter
            // sits inside the try. Void functions, and calls without withEndReturn, keep the
            // expression as a statement. The function node supplies Enter's line and the arrow
            // clause supplies the other lines.
            var statements = new List<StatementSyntax>();

            var enterTrace = ComposeTrace(funcNode, ExecEvent.Enter);
            if (enterTrace != null)
            {
                statements.Add(enterTrace);

                var trace = ComposeTrace(node);
                if (trace != null)
                {
                    var exitTrace = ComposeTrace(node, ExecEvent.Exit);

                    if (exitTrace != null)
                    {
                        statements.Add(trace.WithLeadingTrivia(node.GetLeadingTrivia()));
                        statements.Add(exitTrace);

                        if (withEndReturn)
                        {
                            if (isVoid)
                            {
                                statements.Add(SyntaxFactory.ExpressionStatement(node.Expression.WithoutLeadingTrivia()));
                            }
                            else
                            {
                                // A single space replaces the leading trivia, so the result reads
                                // `return x * x`.
                                statements.Add(SyntaxFactory.ReturnStatement(node.Expression.WithLeadingTrivia(SyntaxFactory.Space)));
                            }
                        }
                        else
                        {
                            statements.Add(SyntaxFactory.ExpressionStatement(node.Expression.WithoutLeadingTrivia()));
                        }
                    }
                }
            }

            return SyntaxFactory.Block(CaptureExceptions(
                statements,
                SyntaxFactory.Token(SyntaxKind.OpenBraceToken),
                SyntaxFactory.Token(SyntaxKind.CloseBraceToken)));
        }

        private BlockSyntax ConvertFunctionStatementsToBlock(SyntaxNode funcNode, BlockSyntax body, bool withEndReturn)
        {
            var statements = new List<StatementSyntax>();

            // The Enter trace is placed before the try and the body statements inside it. An empty
            // body gets only an Exit trace at the function's line.
            var enterTrace = ComposeTrace(funcNode, ExecEvent.Enter);
            if (enterTrace != null)
            {
                statements.Add(enterTrace);

                SyntaxList<StatementSyntax> stats;
                if (body.Statements.Any())
                {
                    // Statements are traced one by one; with withEndReturn the last one, unless it
                    // is a return, is followed by an Exit trace.
                    stats = ConvertStatements(body.Statements, withEndReturn);
                }
                else
                {
                    stats = ComposeTraceReturn(funcNode);
                }

                // The original braces become the try block's braces and keep their trivia.
                statements.AddRange(CaptureExceptions(stats, body.OpenBraceToken, body.CloseBraceToken));
            }

            return SyntaxFactory.Block(statements);
        }

        /// <summary>
        /// Turns a lambda's expression body into a block: a trace at the lambda's line, followed by
        /// either `return expr` or `expr;`. Without a line annotation the block is empty.
        /// </summary>
        private BlockSyntax ConvertExpressionToBlock(ParenthesizedLambdaExpressionSyntax node, bool withEndReturn)
        {
            var statements = new List<StatementSyntax>();

            var trace = ComposeTrace(node);
            if (trace != null)
            {
                statements.Add(trace.WithLeadingTrivia(node.GetLeadingTrivia()));

                if (withEndReturn)
                {
                    statements.Add(
                        SyntaxFactory.ReturnStatement(node.ExpressionBody.WithLeadingTrivia(SyntaxFactory.Space)));
                }
                else
                {
                    statements.Add(SyntaxFactory.ExpressionStatement(node.ExpressionBody.WithoutLeadingTrivia()));
                }
            }

            return SyntaxFactory.Block(statements);
        }

        /// <summary>
        /// Performs the same conversion for a single-parameter lambda's expression body.
        /// </summary>
        private BlockSyntax ConvertExpressionToBlock(SimpleLambdaExpressionSyntax node, bool withEndReturn)
        {
            var statements = new List<StatementSyntax>();

            var trace = ComposeTrace(node);
            if (trace != null)
            {
                statements.Add(trace.WithLeadingTrivia(node.GetLeadingTrivia()));

                if (withEndReturn)
                {
                    statements.Add(
                        SyntaxFactory.ReturnStatement(node.ExpressionBody.WithLeadingTrivia(SyntaxFactory.Space)));
                }
                else
                {
                    statements.Add(SyntaxFactory.ExpressionStatement(node.ExpressionBody.WithoutLeadingTrivia()));
                }
            }

            return SyntaxFactory.Block(statements);
        }

        /// <summary>
        /// A braced statement keeps its braces and gets a trace per statement; a single statement
        /// becomes a new block holding its trace and itself. Neither path pushes a scope, so
        /// callers manage scopes.
        /// </summary>
        private BlockSyntax ConvertStatementToBlock(StatementSyntax statement)
        {
            if (statement is BlockSyntax ob)
            {
                return ConvertBlockToBlock(ob);
            }

            return SyntaxFactory.Block(ConvertStatement(statement, false));
        }

        /// <summary>
        /// Keeps the original brace tokens, so the layout around the braces stays as it was.
        /// </summary>
        private BlockSyntax ConvertBlockToBlock(BlockSyntax block)
        {
            return SyntaxFactory.Block(ConvertStatements(block.Statements))
                .WithOpenBraceToken(block.OpenBraceToken)
                .WithCloseBraceToken(block.CloseBraceToken);
        }

        private SyntaxList<StatementSyntax> CaptureExceptions(IEnumerable<StatementSyntax> statements, SyntaxToken openBrace, SyntaxToken closeBrace)
        {
            // Builds try { statements } catch (System.Exception __roslynex__) { TraceCatch(...,
            // __roslynex__); throw; }. The bare throw rethrows the same exception, so callers
            // still see it after the tracer has been told. The result is a one-item list so
            // callers can splice it into statement lists.
            var catchTrace = ComposeTraceCatch(EXCEPTION_VARNAME);

            var tryBlock = SyntaxFactory.Block(new SyntaxList<StatementSyntax>(statements)).WithOpenBraceToken(openBrace).WithCloseBraceToken(closeBrace);
            TryStatementSyntax tryStatement = SyntaxFactory.TryStatement(
                tryBlock,
                new SyntaxList<CatchClauseSyntax>(
                    new List<CatchClauseSyntax>()
                    {
                        SyntaxFactory.CatchClause(
                            SyntaxFactory.CatchDeclaration(
                                SyntaxFactory.ParseTypeName(s_exception).WithTrailingTrivia(SyntaxFactory.Space),
                                SyntaxFactory.Identifier(EXCEPTION_VARNAME)),
                            filter: null,
                            block: SyntaxFactory.Block(new[]
                            {
                                SyntaxFactory.ParseStatement(catchTrace),
                                SyntaxFactory.ParseStatement("throw;")
                            }))
                    }),
                @finally: null);

            return SyntaxFactory.List(new List<StatementSyntax>()
            {
                tryStatement
            });
        }

        private SyntaxList<StatementSyntax> ConvertStatements(IEnumerable<StatementSyntax> statements, bool withEndReturn = false)
        {
            // Walks the statements with an index so that only the last one receives withEndReturn;
            // for three statements with withEndReturn true, only index 2 gets it. Nested blocks go
            // through VisitBlock and never get the end trace themselves.
            var lastIndex = 0;
            var maxIndex = statements.Count() - 1;

            var converted = new List<StatementSyntax>();
            foreach (var statement in statements)
            {
                if (statement is BlockSyntax block)
                {
                    converted.Add(Visit(block) as BlockSyntax);
                }
                else
                {
                    converted.AddRange(ConvertStatement(statement, withEndReturn && maxIndex == lastIndex));
                }

                lastIndex++;
            }

            return SyntaxFactory.List(converted);
        }

        // Note: "withReturnTrace" should not apply to a last return-less statement within a function body
        private SyntaxList<StatementSyntax> ConvertStatement(StatementSyntax statement, bool withReturnTrace)
        {
            // Each annotated statement is preceded by its trace, which takes over the statement's
            // leading trivia; a statement without an annotation is returned unvisited.
            var statements = new List<StatementSyntax>();

            var trace = ComposeTrace(statement);
            if (trace != null)
            {
                statements.Add(trace.WithLeadingTrivia(statement.GetLeadingTrivia()));

                // A return statement is not visited further; its expression is either moved into a
                // temporary or kept as it is.
                if (statement is ReturnStatementSyntax returnSyntax && ComposeTrace(returnSyntax, ExecEvent.Exit) is StatementSyntax returnTrace)
                {
                    var returnExpression = returnSyntax.Expression;
                    // `return x + 1;` becomes `var __roslynreturn__0__ = x + 1;`, then the Exit
                    // trace, then `return __roslynreturn__0__;`, so the value is computed before
                    // Exit is reported. null and default literals cannot initialize a var
                    // declaration, so those returns, and a bare return, simply follow the Exit
                    // trace.
                    if (returnExpression != null
                        && !returnExpression.IsKind(SyntaxKind.NullLiteralExpression)
                        && !returnExpression.IsKind(SyntaxKind.DefaultLiteralExpression))
                    {
                        var varName = string.Format(SCOPE_RETURN_VARNAME, _returnId++);

                        var declaration = SyntaxFactory.VariableDeclaration(SyntaxFactory.IdentifierName("var"))
                            .WithVariables(SyntaxFactory.SingletonSeparatedList(
                                SyntaxFactory.VariableDeclarator(SyntaxFactory.Identifier(varName))
                                    .WithInitializer(SyntaxFactory.EqualsValueClause(returnExpression)))).NormalizeWhitespace("    ", "\r\n");

                        // Inject the pre-return variable assignment
                        statements.Add(SyntaxFactory.LocalDeclarationStatement(declaration));

                        // Inject the final "Exit" event trace before the final return
                        statements.Add(returnTrace);

                        statements.Add(SyntaxFactory.ParseStatement($"return {varName};").WithTrailingTrivia(returnSyntax.GetTrailingTrivia()));
                    }
                    else
                    {
                        // Inject the final "Exit" event trace before the final return
                        statements.Add(returnTrace);
                        statements.Add(returnSyntax);
                    }
                }
                else
                {
                    // Composed before the statement is visited; Exit traces carry an empty scope,
                    // so the visiting order does not change them.
                    var exitTrace = withReturnTrace ? ComposeTrace(statement, ExecEvent.Exit) : null;

                    statement = Visit(statement) as StatementSyntax;
                    // The leading trivia already went to the trace in front of the statement.
                    statements.Add(statement.WithoutLeadingTrivia());

                    // Inject the final "Exit" event trace at the first opportunity
                    if (exitTrace != null)
                    {
                        statements.Add(exitTrace);
                    }
                }
            }
            else
            {
                statements.Add(statement);
            }

            return SyntaxFactory.List(statements);
        }

        #endregion Private convert methods

        #region Private compose methods

        /// <summary>
        /// Exit trace for a function with an empty body, at the function's annotated line; returns
        /// an empty list when the node has no line annotation.
        /// </summary>
        private SyntaxList<StatementSyntax> ComposeTraceReturn(SyntaxNode node)
        {
            var statements = new List<StatementSyntax>();

            var lineAnnotation = node.GetAnnotations("line").FirstOrDefault();
            if (lineAnnotation != null)
            {
                var line = int.Parse(lineAnnotation.Data);

                var trace = SyntaxFactory.ParseStatement(ComposeTrace(ExecEvent.Exit, line));
                statements.Add(trace);
            }

            return SyntaxFactory.List(statements);
        }

        /// <summary>
        /// Reads the line from the node's "line" annotation, which int.Parse requires to be a
        /// decimal integer. A null result means the node is left untraced, and callers check for
        /// it.
        /// </summary>
        private StatementSyntax ComposeTrace(SyntaxNode node, ExecEvent kind = ExecEvent.InnerStep)
        {
            var lineAnnotation = node.GetAnnotations("line").FirstOrDefault();
            if (lineAnnotation != null)
            {
                var line = int.Parse(lineAnnotation.Data);

                return ComposeTrace(line, kind);
            }

            return default;
        }

        private StatementSyntax ComposeTrace(int line, ExecEvent kind = ExecEvent.InnerStep)
        {
            return SyntaxFactory.ParseStatement(ComposeTrace(kind, line));
        }

        private string ComposeTrace(ExecEvent kind, int line)
        {
            // Exit traces skip variable collection and report Scope.EmptyScope.
            if (kind == ExecEvent.Exit)
            {
                return string.Format(s_traceCallFormat, _id, _filePath, line, (int)ExecEvent.Exit, s_traceCallScopeEmpty);
            }

            // Variables from every stack level are merged as a set under Variable equality.
            var all = new HashSet<Variable>();

            foreach (var set in _scopes)
            {
                all.UnionWith(set);
            }

            if (_isGlobalScope)
            {
                all.UnionWith(_globalScope);

                // Auto-declared params are added only in top-level code, and only while
                // _isGlobalScope is set.
                foreach (var p in _globalParams)
                {
                    if (p.AutoDeclare)
                    {
                        all.Add(new Variable(p.Name, VariableKind.InjectedCodeParam));
                    }
                }
            }

            string literal;

            // With x as a Default entry and i as a loop cache, the literal is `new(string,
            // object)[] {new ("x", x), new ("i", __roslynloopcache__i__)}`; an out parameter r of
            // type int appears as `new ("r", default(int))`. The order follows the set's
            // enumeration.
            if (all.Any())
            {
                var sb = new StringBuilder();
                sb.Append("new(string, object)[] {");
                sb.Append(string.Join(", ", all.Select(v => v.Kind == VariableKind.InjectedLoopCache
                    ? $"new (\"{v}\", {v.GetLoopCacheName()})"
                    : (v.Kind == VariableKind.OutVariable
                    ? ("new (\"" + v.Name + "\", default(" + v.TypeName + "))")
                    : $"new (\"{v}\", {v})"))));
                sb.Append('}');

                literal = sb.ToString();
            }
            else
            {
                // When no variables are visible, `System.Array.Empty<(string, object)>()` is used
                // as the literal.
                literal = s_emptyArray + "<(string, object)>()";
            }

            // The scope argument becomes `new
            // Rhino.Runtime.Code.Languages.Roslyn.Core.RoslynTracer.Scope(literal)`; string.Format
            // turns the StringBuilder into text through its ToString.
            return string.Format(s_traceCallFormat, _id, _filePath, line, (int)kind, new StringBuilder()
                .Append("new ")
                .Append(s_traceCallScopeFormat)
                .Append('(')
                .Append(literal)
                .Append(')'));
        }

        #endregion Private compose methods

        #region Private compose catch methods

        /// <summary>
        /// The exception value is inserted as code, so it must name a variable in scope inside the
        /// catch; CaptureExceptions passes EXCEPTION_VARNAME.
        /// </summary>
        private string ComposeTraceCatch(string exceptionValue)
        {
            return string.Format(s_traceCatchCallFormat, _id, _filePath, exceptionValue);
        }

        #endregion Private compose catch methods

        #region Private collect methods

        private IEnumerable<Variable> CollectVariables(GlobalStatementSyntax node, HashSet<Variable> scope)
        {
            // For top-level statements, a local declaration yields its initialized declarators.
            // Otherwise only the first invocation in document order is checked for out-declared
            // arguments, and anything else yields nothing.
            if (node.Statement is LocalDeclarationStatementSyntax declaration)
            {
                return CollectVariables(declaration.Declaration.Variables, VariableKind.Default, scope);
            }

            var functionCallStatement = node.DescendantNodes().OfType<InvocationExpressionSyntax>().FirstOrDefault();
            if (functionCallStatement != null)
            {
                return CollectVariables(functionCallStatement.ArgumentList, scope);
            }

            return Enumerable.Empty<Variable>();
        }

        /// <summary>
        /// Out parameters become OutVariable entries carrying their type text; every other
        /// parameter, including ref, in and params, becomes a Default entry read by name. A null
        /// list yields nothing.
        /// </summary>
        private IEnumerable<Variable> CollectVariables(ParameterListSyntax node, HashSet<Variable> scope)
        {
            var list = new List<Variable>();

            if (node == null)
            {
                return list;
            }

            foreach (var arg in node.Parameters)
            {
                if (arg.Modifiers.Any(m => m.IsKind(SyntaxKind.OutKeyword))) // may be other modifiers like ref or params
                {
                    list.Add(CollectOutVariable(arg.Identifier, arg.Type, scope));
                }
                else
                {
                    list.Add(CollectVariable(arg.Identifier, VariableKind.Default, scope));
                }
            }

            list.TrimExcess();

            return list;
        }

        /// <summary>
        /// Only `out T name` and `out var name` arguments count. Arguments that name existing
        /// variables, and declarations with a discard or tuple designation, are skipped.
        /// </summary>
        private IEnumerable<Variable> CollectVariables(ArgumentListSyntax node, HashSet<Variable> scope)
        {
            var list = new List<Variable>();

            if (node == null)
            {
                return list;
            }

            foreach (var arg in node.Arguments)
            {
                if (arg.RefKindKeyword.IsKind(SyntaxKind.OutKeyword) // may be other modifiers like ref or params
                    && arg.Expression is DeclarationExpressionSyntax declaration
                    && declaration.Designation is SingleVariableDesignationSyntax singleDesignation)
                {
                    list.Add(CollectVariable(singleDesignation.Identifier, VariableKind.Default, scope));
                }
            }

            list.TrimExcess();

            return list;
        }

        /// <summary>
        /// Dispatches on the expression's shape: identifiers, is-patterns and invocations each have
        /// their own path, and anything else falls through to a pattern search.
        /// </summary>
        private IEnumerable<Variable> CollectVariables(ExpressionSyntax node, HashSet<Variable> scope)
        {
            var list = new List<Variable>();

            if (node == null)
            {
                return list;
            }

            switch (node)
            {
                case IdentifierNameSyntax identifierNameSyntax:
                {
                    list.AddRange(CollectVariables(identifierNameSyntax, VariableKind.Default, scope));
                    break;
                }
                case IsPatternExpressionSyntax isPatternExpressionSyntax:
                {
                    if (TryCollectVariable(isPatternExpressionSyntax, scope, out var isVariable))
                    {
                        list.Add(isVariable);
                    }

                    break;
                }
                case InvocationExpressionSyntax invocationExpressionSyntax:
                {
                    list.AddRange(CollectVariables(invocationExpressionSyntax.ArgumentList, scope));
                    break;
                }
                default:
                {
                    // The default case adds the first declaration pattern's variable straight to
                    // the scope, as IsPatternExpression, without adding it to the returned list.
                    var declarationPattern = node.DescendantNodes().OfType<DeclarationPatternSyntax>().FirstOrDefault();
                    if (declarationPattern != null)
                    {
                        if (declarationPattern.Designation is SingleVariableDesignationSyntax designation)
                        {
                            CollectVariable(designation.Identifier, VariableKind.IsPatternExpression, scope);
                        }
                    }

                    break;
                }
            }

            list.TrimExcess();

            return list;
        }

        /// <summary>
        /// Records the identifier being tested, such as x in `x is string s`, with the
        /// IsPatternExpression kind; a test of any other expression records nothing and returns
        /// false.
        /// </summary>
        private bool TryCollectVariable(IsPatternExpressionSyntax node, HashSet<Variable> scope, out Variable variable)
        {
            variable = null;

            if (node == null)
            {
                return false;
            }

            if (node.Expression is IdentifierNameSyntax identifierNameSyntax)
            {
                return TryCollectVariable(
                    identifierNameSyntax,
                    VariableKind.IsPatternExpression,
                    scope,
                    out variable);
            }

            return false;
        }

        /// <summary>
        /// Searches only the given set for the first entry with this name, whatever its kind, and
        /// switches it to Default in place. The entry stays reachable in the set because its hash
        /// depends only on the name.
        /// </summary>
        private bool TryClearOutVariable(IdentifierNameSyntax node, HashSet<Variable> scope, out Variable variable)
        {
            variable = null;

            string name = node.Identifier.Text;

            // "out var" declaration
            Variable found = scope.FirstOrDefault(v => v.Name == name);
            if (found != null)
            {
                found.ToDefault();

                variable = found;

                return true;
            }

            return false;
        }

        /// <summary>
        /// A null declaration, as in `using (expr)` or a for loop without a declaration, yields
        /// nothing.
        /// </summary>
        private IEnumerable<Variable> CollectVariables(VariableDeclarationSyntax node, VariableKind kind, HashSet<Variable> scope)
        {
            if (node == null)
            {
                return Enumerable.Empty<Variable>();
            }

            return CollectVariables(node.Variables, kind, scope);
        }

        /// <summary>
        /// The identifier `var` records a new variable of the given kind; any other identifier is
        /// treated as an assignment target and resets a matching entry through TryClearOutVariable.
        /// </summary>
        private IEnumerable<Variable> CollectVariables(IdentifierNameSyntax node, VariableKind kind, HashSet<Variable> scope)
        {
            var list = new List<Variable>();

            if (node == null)
            {
                return list;
            }

            if (node.IsVar)
            {
                if (TryCollectVariable(node, kind, scope, out var variable))
                {
                    list.Add(variable);
                }
            }
            else
            {
                if (TryClearOutVariable(node, scope, out var variable))
                {
                    list.Add(variable);
                }
            }

            list.TrimExcess();

            return list;
        }

        /// <summary>
        /// Only declarators with initializers are recorded; `int a, b = 2;` records b alone.
        /// </summary>
        private IEnumerable<Variable> CollectVariables(SeparatedSyntaxList<VariableDeclaratorSyntax> variableDeclarations, VariableKind kind, HashSet<Variable> scope)
        {
            var list = new List<Variable>();

            foreach (var arg in variableDeclarations)
            {
                if (arg.Initializer != null)
                {
                    list.Add(CollectVariable(arg.Identifier, kind, scope));
                }
            }

            list.TrimExcess();

            return list;
        }

        /// <summary>
        /// Returns true for any non-null node, with the variable recorded in the scope.
        /// </summary>
        private bool TryCollectVariable(IdentifierNameSyntax node, VariableKind kind, HashSet<Variable> scope, out Variable variable)
        {
            variable = null;

            if (node == null)
            {
                return false;
            }

            variable = CollectVariable(node.Identifier, kind, scope);

            return true;
        }

        /// <summary>
        /// Creates an OutVariable whose type text ComposeTrace places in default(T); a missing type
        /// makes the constructor throw.
        /// </summary>
        private Variable CollectOutVariable(SyntaxToken token, TypeSyntax type, HashSet<Variable> scope)
        {
            var v = new Variable(token.Text, type);

            scope.Remove(v); // NOTE: Prevents hash-set item update issue - "Variable.GetHashCode" and "Variable.Equals" depend on mutable properties
            scope.Add(v);

            return v;
        }

        /// <summary>
        /// Remove followed by Add makes the new instance the one stored, because HashSet.Add keeps
        /// an existing equal item. Callers can then change the returned instance's kind and see
        /// that change in the set. An entry with the same name but a different kind is not equal to
        /// it and stays.
        /// </summary>
        private Variable CollectVariable(SyntaxToken token, VariableKind kind, HashSet<Variable> scope)
        {
            var v = new Variable(token.Text, kind);

            scope.Remove(v); // NOTE: Prevents hash-set item update issue - "Variable.GetHashCode" and "Variable.Equals" depend on mutable properties
            scope.Add(v);

            return v;
        }

        #endregion Private collect methods

        #region Scope helper methods

        /// <summary>
        /// Falls back to _globalScope when no scope is open; this is how top-level declarations,
        /// assignments and out arguments end up in the global set.
        /// </summary>
        private HashSet<Variable> PeekScope()
        {
            if (_scopes.Count > 0)
            {
                return _scopes.Peek();
            }

            return _globalScope;
        }

        private HashSet<Variable> PushScope()
        {
            var scope = new HashSet<Variable>();

            _scopes.Push(scope);

            return scope;
        }

        /// <summary>
        /// Throws InvalidOperationException if no scope is open, so each push must be paired with
        /// exactly one pop.
        /// </summary>
        private HashSet<Variable> PopScope()
        {
            return _scopes.Pop();
        }

        #endregion Scope helper methods

        #region Private types

        /// <summary>
        /// Identifies a traced variable. Two entries are equal when name, type text and kind all
        /// match, but the hash uses only the name, so ToDefault and ToInjectedLoopCache can change
        /// the kind in place without moving the entry to another bucket.
        /// </summary>
        private sealed class Variable : IEquatable<Variable>
        {
            /// <summary>
            /// A single shared instance, added to the scope of each non-static method.
            /// </summary>
            public static Variable This { get; } = new Variable("this", VariableKind.Default);

            public VariableKind Kind { get; private set; }

            public string TypeName { get; private set; } = string.Empty;

            public string Name { get; private set; } = string.Empty;

            /// <summary>
            /// A null type or name becomes an empty string, so Equals and GetHashCode never see
            /// null.
            /// </summary>
            private Variable(string typename, string name, VariableKind kind)
            {
                this.TypeName = typename ?? string.Empty;
                this.Name = name ?? string.Empty;
                this.Kind = kind;
            }

            private Variable() : this(string.Empty, string.Empty, VariableKind.Default)
            {
            }

            /// <summary>
            /// Throws ArgumentNullException for a null or empty name.
            /// </summary>
            public Variable(string name, VariableKind kind) : this(string.Empty, name, kind)
            {
                if (string.IsNullOrEmpty(this.Name))
                {
                    throw new ArgumentNullException(nameof(name));
                }
            }

            /// <summary>
            /// Out-parameter form. The type text is trimmed, so `int ` gives "int"; a null or blank
            /// type throws ArgumentException.
            /// </summary>
            public Variable(string name, TypeSyntax outTypeSyntax) :
                this(outTypeSyntax?.ToFullString().Trim(), name, VariableKind.OutVariable)
            {
                if (string.IsNullOrEmpty(this.TypeName))
                {
                    throw new ArgumentException(nameof(outTypeSyntax));
                }
            }

            /// <summary>
            /// Only InjectedLoopCache entries map to a cache name, so the result is usable in any
            /// trace: i as a loop cache gives __roslynloopcache__i__, and otherwise plain i.
            /// </summary>
            public string GetLoopCacheName()
            {
                if (VariableKind.InjectedLoopCache != this.Kind)
                {
                    return this.Name;
                }

                return string.Format(LOOP_CACHE_VARNAME, this.Name);
            }

            public void ToDefault()
            {
                this.Kind = VariableKind.Default;
            }

            public void ToInjectedLoopCache()
            {
                this.Kind = VariableKind.InjectedLoopCache;
            }

            public bool Equals(Variable other)
            {
                return other != null
                    && this.TypeName == other.TypeName
                    && this.Name == other.Name
                    && this.Kind == other.Kind;
            }

            public override bool Equals(object obj)
            {
                return this.Equals(obj as Variable);
            }

            public override int GetHashCode()
            {
                // The name-only hash keeps an entry's bucket stable while its kind is switched in
                // place.
                return this.Name.GetHashCode();
            }

            public override string ToString()
            {
                // Returns the name as written in source; ComposeTrace relies on this when it
                // interpolates a variable into both the label string and the value expression.
                return this.Name;
            }
        }

        #endregion Private types
    }
}
