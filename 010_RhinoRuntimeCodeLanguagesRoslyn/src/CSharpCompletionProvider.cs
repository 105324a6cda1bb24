using System.Collections.Generic;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Host.Mef;
using System.Linq;
using System.Collections.Immutable;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis.Text;
using System.Text;
using Microsoft.CodeAnalysis.Host;
using Microsoft.CodeAnalysis.Options;
using Microsoft.CodeAnalysis.Recommendations;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;
using Microsoft.CodeAnalysis.FindSymbols;
using Microsoft.CodeAnalysis.Editing;
using Rhino.Runtime.Code.Languages;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Text;
using Rhino.Runtime.Code;

namespace Rhino.Runtime.Code.Languages.Roslyn
{
  public class CSharpCompletionProvider : ICSharpCompletionProvider
  {
    #region ** constants **

    /// <summary>
    /// Member-access operator
    /// </summary>
    protected const char DOT = '.';
    /// <summary>
    /// C# Preprocessor operator
    /// </summary>
    protected const char HASH = '#';
    /// <summary>
    /// Tuple and Variable-list operator
    /// </summary>
    protected const char COMMA = ',';
    /// <summary>
    /// C# Keyword or Statement separator
    /// </summary>
    protected const char SPACE = ' ';
    /// <summary>
    /// Open parenthesis operator: separator or for invocations.
    /// </summary>
    protected const char PARENTHESIS_OPEN = '(';

    /// <summary>
    /// Used to order keywords last in completion listings.
    /// </summary>
    protected const string KEYWORD_SORT_PREFIX = "zzkw_";

    /// <summary>
    /// Display format used in signature info.
    /// </summary>
    protected static readonly SymbolDisplayFormat s_signatureFormat = SymbolDisplayFormat.MinimallyQualifiedFormat
                                                                                        .WithMemberOptions(SymbolDisplayMemberOptions.IncludeType |
                                                                                                           SymbolDisplayMemberOptions.IncludeParameters |
                                                                                                           SymbolDisplayMemberOptions.IncludeRef)
                                                                                        .WithMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.UseSpecialTypes);
    /// <summary>
    /// Display format used in hover info.
    /// </summary>
    protected static readonly SymbolDisplayFormat s_hoverFormat = SymbolDisplayFormat.FullyQualifiedFormat
                                                                                     .WithGlobalNamespaceStyle(SymbolDisplayGlobalNamespaceStyle.Omitted)
                                                                                     .WithMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.None)
                                                                                     .WithMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.EscapeKeywordIdentifiers);
    /// <summary>
    /// Display format used in hover info without full qualifications.
    /// </summary>
    protected static readonly SymbolDisplayFormat s_hoverMinFormat = SymbolDisplayFormat.MinimallyQualifiedFormat
                                                                                       .WithMemberOptions(SymbolDisplayMemberOptions.IncludeType |
                                                                                                          SymbolDisplayMemberOptions.IncludeParameters |
                                                                                                          SymbolDisplayMemberOptions.IncludeContainingType |
                                                                                                          SymbolDisplayMemberOptions.IncludeConstantValue |
                                                                                                          SymbolDisplayMemberOptions.IncludeRef);
    #endregion

    #region ** statics **

    /// <summary>
    /// MEF services object
    /// </summary>
    protected static MefHostServices s_host;

    #endregion

    #region ** default **

    /// <summary>
    /// Defaut assembies used.
    /// </summary>
    public static IEnumerable<Assembly> GetDefaultAssemblies()
    {
      // Get a reference of the core library.
      yield return typeof(object).Assembly;
      yield return typeof(string).Assembly;
      yield return typeof(Enumerable).Assembly;
      yield return typeof(Task).Assembly;

      // Other base assemblies.
      yield return typeof(List<string>).Assembly;
      yield return typeof(System.Text.UTF8Encoding).Assembly;
      yield return typeof(Cookie).Assembly;
    }

    /// <summary>
    /// The default using list.
    /// </summary>
    public static IEnumerable<string> GetDefaultUsings()
    {
      yield return "System";
      yield return "System.Collections";
      yield return "System.Collections.Generic";
      yield return "System.Linq";
    }
    #endregion

    #region ** fields **

    /// <summary>
    /// The code.
    /// </summary>
    protected readonly CSharpCode m_code;
    /// <summary>
    /// Set of assemblies used during e.g. compilation
    /// </summary>
    protected readonly HashSet<string> m_assemblies;
    /// <summary>
    /// Default set of using statements used during e.g. compilation
    /// </summary>
    protected readonly HashSet<string> m_usings;
    /// <summary>
    /// Completions for keywords active
    /// </summary>
    protected readonly CompletionInfo[] m_keywords;

    /// <summary>
    /// Workspace project information based on the various sets
    /// </summary>
    protected ProjectInfo m_scriptProjectInfo;

    #endregion

    #region ** constructor **

    /// <summary>
    /// Initializes the provider.
    /// </summary>
    /// <param name="code"></param>
    public CSharpCompletionProvider(CSharpCode code)
    {
      m_code = code;

      // Merge all assemblies to prepare perf bump during intellisense
      var refs = new List<string>();

      // Add default asssemblies
      refs.AddRange(GetDefaultAssemblies().Select(r => r.Location)
                                          .Where(p => File.Exists(p)));
      // Add platform assemblies
      refs.AddRange(code.Language.Runtime.References.GetAssemblies().Select(ra => ra.Path));
      refs.AddRange(RhinoCode.Platforms.GetReferences().GetAssemblies().Select(ra => ra.Path));

      // Duplicate paths collapse here, for example core types that live in the same assembly. The
      // default comparer is case-sensitive, so the same path in a different case is kept twice.
      m_assemblies = new HashSet<string>(refs);
      m_usings = new HashSet<string>(GetDefaultUsings());

      // Prepare language keywords for completion
      m_keywords = code.Language.Support.Syntax.Keywords.Select((k, i) =>
      {
        // The sort text puts keywords after other items and keeps them in their declared order.
        // For example, keyword index 3 "if" gets "zzkw_0003_if". The four-digit pad keeps numeric
        // order for up to 9999 keywords.
        return  new CompletionInfo(k, string.Empty, string.Empty,
                                   KEYWORD_SORT_PREFIX + string.Format("{0:D4}_", i) + k,
                                   k,
                                   CompletionKind.Keyword);
      }).ToArray();

      // Ensure host is initialized
      if (s_host is null)
      {
        InitMFCHost();
      }
      // Must run after m_assemblies and m_usings are set, because it reads both.
      ResetProjectInfo();
    }
    #endregion

    #region ** public  **

    /// <summary>
    /// Adds an assembly
    /// </summary>
    public bool AddAssembly(string name)
    {
      // The project info is rebuilt only when the set actually changed, and each rebuild gets a
      // new project id.
      if (m_assemblies.Add(name))
      {
        ResetProjectInfo();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Removes the specified assembly
    /// </summary>
    public bool RemoveAssembly(string name)
    {
      if (m_assemblies.Remove(name))
      {
        ResetProjectInfo();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Commenced required analysis of code and provide candidates at position
    /// </summary>
    /// <param name="code">code text</param>
    /// <param name="position">position being requested</param>
    /// <param name="includeSnippets">flag whether to include snippets</param>
    /// <returns></returns>
    public virtual async Task<IEnumerable<CompletionInfo>> GetCompletionItemsAsync(string code, int position, bool includeSnippets)
    {
      // Cannot exceed code string length
      if (position > code.Length)
      {
        return Enumerable.Empty<CompletionInfo>();
      }

      // Pull character from position
      if (code.TryGetCharacter(position - 1, out char c))
      {
        // Create adhoc workspace
        using (var workspace = CreateWorkspaceAndDocument(code, m_scriptProjectInfo, out var document))
        {
          // Get syntax context
          var ctx = new SyntaxContext(this, workspace, document,
                                      await document.GetSemanticModelAsync(),
                                      position, c, includeSnippets);
          // Delegate
          var provider = await GetCompletionsProviderAsync(ctx);
          var completions = await provider.GetCompletionsAsync();
          // The filter is deferred, but it only reads the finished list, so it does not depend on
          // the disposed workspace.
          return completions.Where(i => PassesCompletion(i));
        }
      }
      return Enumerable.Empty<CompletionInfo>();
    }

    /// <summary>
    /// Prepares signature items for the provided position in the code.
    /// </summary>
    public virtual Task<IEnumerable<SignatureInfo>> GetSignatureItems(string code, int position)
    {
      // Text cannot exceed code length
      if (position > code.Length || PositionIsInsideStringLiteral(code, position))
      {
        return Task.FromResult(Enumerable.Empty<SignatureInfo>());
      }

      // Move back to last valid character
      var actualpos = position - 1;

      // Load code into a roslyn syntax tree
      var tree = CSharpSyntaxTree.ParseText(code);

      // Find the active parameter node from the root
      FindActiveParameter(tree.GetCompilationUnitRoot().FindToken(actualpos).Parent, actualpos, out var activeparam, out var activenode);

      // Build a semantic model from the tree to search method overloads in
      var model = CSharpCompilation.Create("ScriptPadCompilation")
                                   .AddReferences(m_scriptProjectInfo.MetadataReferences)
                                   .AddSyntaxTrees(tree)
                                   .GetSemanticModel(tree);
      // Build the signature items from overloads
      var methods = model.GetMemberGroup(activenode).OfType<IMethodSymbol>();
      if (methods != null)
      {
        return Task.FromResult(methods.Select(mst =>
        {
          var desc = mst.ToMinimalDisplayString(model, position, s_signatureFormat);

          var doccomm = mst.GetDocumentationCommentXml();

          var commparse = DocumentationComment.From(doccomm, "\n") ?? DocumentationComment.Empty;

          var parsitems = mst.Parameters.Select(psymb =>
          {
            var pdesc = psymb.ToMinimalDisplayString(model, position, s_signatureFormat);
            var pdoc = commparse.GetParameterText(psymb.Name);

            return new SignatureParamInfo(pdesc, pdoc);
          }).ToArray();

          string paramdoc;
          // An index past the last parameter shows only the summary. For example, two parameters
          // with index 3 fall to the summary.
          if (activeparam >= 0 && activeparam < parsitems.Length)
          {
            var pitem = parsitems[activeparam];
            // The active parameter's text is shown first, then a blank line, then the method
            // summary.
            paramdoc = pitem.Description + Environment.NewLine + Environment.NewLine + commparse.SummaryText;
          }
          else
          {
            paramdoc = commparse.SummaryText;
          }

          return new SignatureInfo(desc, paramdoc, parsitems, activeparam);
        }).ToArray().AsEnumerable());
      }

      return Task.FromResult(Enumerable.Empty<SignatureInfo>());
    }

    /// <summary>
    /// Prepares the hover info items for the provided position in the code.
    /// </summary>
    public virtual async Task<IEnumerable<HoverInfo>> GetHoverInfosAsync(string code, int position)
    {
      // Text cannot exceed code length
      if (position > code.Length || PositionIsInsideStringLiteral(code, position))
      {
        return Enumerable.Empty<HoverInfo>();
      }
      
      using (var workspace = CreateWorkspaceAndDocument(code, m_scriptProjectInfo, out var document))
      {
        // Find the symbol for the position
        var symbol = await SymbolFinder.FindSymbolAtPositionAsync(document, position);

        if (symbol != null)
        {
          // Obtain full or minimal qualified name string, based on pattern
          var model = await document.GetSemanticModelAsync();
          // Named types are shown fully qualified, for example
          // "System.Collections.Generic.List<T>". Other symbols are shown minimally qualified with
          // their type and containing type.
          var content = SymbolKind.NamedType == symbol.Kind
                      ? symbol.ToDisplayString(s_hoverFormat)
                      : symbol.ToMinimalDisplayString(model, position, s_hoverMinFormat);

          return new[] { new HoverInfo(content) };
        }
      }
      return Enumerable.Empty<HoverInfo>();
    }
    #endregion

    #region ** protected **

    /// <summary>
    /// Resolves the completion provider based on the context of the cursor position.
    /// </summary>
    /// <param name="context">syntax information</param>
    protected virtual async Task<IProvider> GetCompletionsProviderAsync(SyntaxContext context)
    {
      #region -- > first: always look at the trigger character

      // Comma triggers nothing
      if (COMMA == context.Character)
      {
        return Empty.Provider;
      }

      // Trigger processing opts and directives
      if (HASH == context.Character)
      {
        return GetDirectiveProvider(context);
      }

      #endregion

      #region -- > then: walk up the syntax tree to find the matching context.

      var tree = await context.Document.GetSyntaxTreeAsync();
      var root = tree.GetRoot();
      // The node searched is the one covering the single character just before the caret, which is
      // the character that triggered completion.
      var node = root.FindNode(TextSpan.FromBounds(context.Position - 1, context.Position),
                               getInnermostNodeForTie: false,
                               findInsideTrivia: false);

      // Quick-fix for statements that fail to cast.
      var gstatement = node as GlobalStatementSyntax;
      // Top-level statements are wrapped in a global statement node. It is unwrapped so the switch
      // below matches the inner statement kind.
      if (gstatement != null)
      {
        node = gstatement.Statement;
      }

      if (DOT == context.Character)
      {
        return GetMembersProvider(context, node);
      }

      // Prepare for complete on the same line source position
      var srctrackspan = new TextSpan(context.Position, 0);
      // Compares the line where the found node starts with the caret's line. A caret on a later
      // line, for example after pressing Enter past a finished statement, takes the next-line
      // path.
      var orignpos = tree.GetLineSpan(node.Span).StartLinePosition.Line;
      var spantrpos = tree.GetLineSpan(srctrackspan).StartLinePosition.Line;

      // Handle the case where the span tracking position is not on the same position as the actual node.
      if (orignpos != spantrpos)
      {
        // Only done when the lines differ, because this scan walks every token in the document.
        if (TryFindTriviaContainingSpan(root, srctrackspan, out var trivia))
        {
          // A caret inside any kind of comment gets no completions.
          if (trivia.IsKind(SyntaxKind.SingleLineCommentTrivia) ||
              trivia.IsKind(SyntaxKind.MultiLineCommentTrivia) ||
              trivia.IsKind(SyntaxKind.MultiLineDocumentationCommentTrivia) ||
              trivia.IsKind(SyntaxKind.SingleLineDocumentationCommentTrivia))
          {
            return Empty.Provider;
          }
        }

        return GetNextLineProviderByNode(context, tree, node);
      }

      // Handle the case where the completion is on the same line
      return GetProviderByNode(context, tree, node);

      #endregion
    }

    /// <summary>
    /// Resolves the completion provider for members context.
    /// </summary>
    /// <param name="context">The context information</param>
    /// <param name="node">The node</param>
    protected virtual IProvider GetMembersProvider(SyntaxContext context, SyntaxNode node)
    {
      // Handle using
      if (node is UsingDirectiveSyntax) return GetNamespaceProvider(context);
      if (node is QualifiedNameSyntax q)
      {
        if (q.FirstAncestorOrSelf<UsingDirectiveSyntax>() != null) return GetNamespaceProvider(context);
        var lds = q.FirstAncestorOrSelf<LocalDeclarationStatementSyntax>();
        // A top-level "using X.Y" in a script can parse as a local declaration, so it is routed to
        // namespaces too.
        if (lds != null && IsUsingDirectiveSyntax(lds)) return GetNamespaceProvider(context);
      }

      // Handle base list for classes, records and interfaces
      var bal = node.FirstAncestorOrSelf<BaseListSyntax>();
      // Inside a base list, member-access completion is narrowed with the bases filter.
      if (bal != null) return GetMembersProvider(context, Bases.Filter);

      // Handle members
      return GetMembersProvider(context);
    }

    /// <summary>
    /// Resolves the completion provider for the provided context node.
    /// </summary>
    /// <param name="context">The syntax context</param>
    /// <param name="tree">The code tree</param>
    /// <param name="node">The found node in position</param>
    protected virtual IProvider GetProviderByNode(SyntaxContext context, SyntaxTree tree, SyntaxNode node)
    {
      var allowspace = true;

      switch (node)
      {
        // USING
        case UsingDirectiveSyntax _:
        case NamespaceDeclarationSyntax _:
          return GetNamespaceProvider(context);

        // ASSIGN
        case LocalDeclarationStatementSyntax lvalassign:
          if (IsUsingDirectiveSyntax(lvalassign))
          {
            return GetNamespaceProvider(context);
          }
          var ldeclr = node.FirstAncestorOrSelf<VariableDeclarationSyntax>();
          if (ldeclr?.Type is TypeSyntax ltype)
          {
            var lids = ldeclr.Variables.Select(v => v.Identifier);
            return ltype.IsVar ? GetAssignProvider(context, lids) : GetAssignProvider(context, ltype, lids);
          }
          break;

        case ObjectCreationExpressionSyntax _:
          var odeclr = node.FirstAncestorOrSelf<VariableDeclarationSyntax>();
          if (odeclr?.Type is TypeSyntax otype)
          {
            var oids = odeclr.Variables.Select(v => v.Identifier);
            return otype.IsVar ? GetAssignProvider(context, oids, isNew: true) : GetAssignProvider(context, otype, oids, isNew: true);
          }
          break;

        case PropertyDeclarationSyntax pdeclr when TryGetOverrideProvider(context, tree, pdeclr, out var provider):
          return provider;
        case MethodDeclarationSyntax mdeclr when TryGetOverrideProvider(context, tree, mdeclr, out var provider):
          return provider;
        case IncompleteMemberSyntax imember when TryGetOverrideProvider(context, tree, imember, out var provider):
          return provider;

        case EqualsValueClauseSyntax _:
          // Variables
          var edeclr = node.FirstAncestorOrSelf<VariableDeclarationSyntax>();
          if (edeclr?.Type is TypeSyntax etype)
          {
            var eids = edeclr.Variables.Select(v => v.Identifier);
            return etype.IsVar ? GetAssignProvider(context, eids) : GetAssignProvider(context, etype, eids);
          }

          // Parameters
          var eparam = node.FirstAncestorOrSelf<ParameterSyntax>();
          if (eparam?.Type is TypeSyntax ptype)
          {
            return ptype.IsVar ? GetAssignProvider(context, eparam.Identifier) : GetAssignProvider(context, ptype, eparam.Identifier);
          }

          // Fields
          var efield = node.FirstAncestorOrSelf<FieldDeclarationSyntax>();
          if (efield?.Declaration?.Type is TypeSyntax ftype)
          {
            var fids = efield.Declaration.Variables.Select(v => v.Identifier);
            return ftype.IsVar ? GetAssignProvider(context, fids) : GetAssignProvider(context, ftype, fids);
          }

          // Properties
          var eprop = node.FirstAncestorOrSelf<PropertyDeclarationSyntax>();
          if (eprop?.Type is TypeSyntax prtype)
          {
            return prtype.IsVar ? GetAssignProvider(context, eprop.Identifier) : GetAssignProvider(context, prtype, eprop.Identifier);
          }
          break;

        case ExpressionStatementSyntax s
             when s.Expression is AssignmentExpressionSyntax a
             && TryGetAssignProvider(context, a, out var provider):
          return provider;
        case AssignmentExpressionSyntax a when TryGetAssignProvider(context, a, out var provider):
          return provider;
        case InitializerExpressionSyntax init:
          // Inside an initializer, a space trigger still falls through to general completion
          // instead of being suppressed.
          allowspace = false;
          if (TryGetInitProvider(context, init, out var initprovider))
          {
            return initprovider;
          }
          break;

        // INVOKE
        case ArgumentSyntax a when a.FirstAncestorOrSelf<InvocationExpressionSyntax>() is { } i:
          var preinfo = context.Model.GetSymbolInfo(i);
          var preargs = i.ChildNodes().OfType<ArgumentListSyntax>().LastOrDefault();
          if (preargs == null)
          {
            break;
          }
          // The parameter index is the argument count minus one, clamped to 0. For example,
          // "Foo(x, y, " has three argument nodes and gives index 2.
          var precounter = preargs.ChildNodes().OfType<ArgumentSyntax>().Count() - 1;
          precounter = precounter < 0 ? 0 : precounter;
          // Only ref and out mark a ref-argument context. An "in" argument is treated like a
          // normal one.
          var isref = a.RefKindKeyword.IsKind(SyntaxKind.RefKeyword) || a.RefKindKeyword.IsKind(SyntaxKind.OutKeyword);
          return this.GetInvokeProvider(context,
                                        preinfo.CandidateSymbols.OfType<IMethodSymbol>(), precounter,
                                        isref);

        // Ancestors are searched out of trivia, so the nearest enclosing invocation or object
        // creation supplies the overloads. No flag for ref or out is passed (null), so every
        // parameter kind is considered.
        case ArgumentListSyntax a when a.Ancestors(ascendOutOfTrivia: true).FirstOrDefault(IsArgumentListSyntaxParent) is { } incr:
          var methinfo = context.Model.GetSymbolInfo(incr);
          var ordscount = a.ChildNodes().OfType<ArgumentSyntax>().Count() - 1;
          ordscount = ordscount < 0 ? 0 : ordscount;
          return GetInvokeProvider(context, methinfo.CandidateSymbols.OfType<IMethodSymbol>(), ordscount, null);

        // CASE
        case SwitchSectionSyntax s when s.FirstAncestorOrSelf<SwitchStatementSyntax>() is { } c:
          var info = context.Model.GetTypeInfo(c.Expression);
          var type = info.Type;
          if (type == null)
          {
            break;
          }
          return CreateSwitchCaseProvider(context, type);

        // RETURN
        case ReturnStatementSyntax r when r.FirstAncestorOrSelf<MethodDeclarationSyntax>() is { } m && m.ReturnType != null:
          // A void method gets a Return provider with no type, which yields no completions.
          if (!m.ReturnType.IsKind(SyntaxKind.VoidKeyword))
          {
            return this.GetReturnProvider(context, m.ReturnType);
          }
          return GetReturnProvider(context);
        case ReturnStatementSyntax r when r.FirstAncestorOrSelf<LocalFunctionStatementSyntax>() is { } lf && lf.ReturnType != null:
          if (!lf.ReturnType.IsKind(SyntaxKind.VoidKeyword))
          {
            return this.GetReturnProvider(context, lf.ReturnType);
          }
          return GetReturnProvider(context);

        // BASES
        case BaseListSyntax _:
          return GetBasesProvider(context);

        // NO PROVIDER: Bracketed argument is index
        case BracketedArgumentListSyntax _:
          // An element-access argument list gets no completions.
          return Empty.Provider;

        // NO PROVIDER: no IntelliSense for raw strings
        case LiteralExpressionSyntax _:
        case InterpolatedStringTextSyntax _:
        case InterpolatedStringExpressionSyntax _:
          return Empty.Provider;

        // Identifiers inside object initializers
        case IdentifierNameSyntax tinit:
          allowspace = false;
          if (TryGetInitProvider(context, tinit, out var idprovider))
          {
            return idprovider;
          }
          break;
      }

      // If completions not resolved, you may oppress the IntelliSense effect for
      // whitespace trigger, while still allowing the editor to auto-complete on
      // character trigger.
      if (SPACE == context.Character && allowspace)
      {
        return Empty.Provider;
      }

      // If node isn't profiled, consider it a generic area of completion
      return GetAnyProvider(context);
    }

    /// <summary>
    /// Resolves the completion provider for the provided context node when the window caret is on the next line
    /// instead of the completed syntax node.
    /// </summary>
    /// <param name="context">The syntax context</param>
    /// <param name="tree">The code tree</param>
    /// <param name="node">The last found node</param>
    protected virtual IProvider GetNextLineProviderByNode(SyntaxContext context, SyntaxTree tree, SyntaxNode node)
    {
      switch (node)
      {
        // No intellisense for literal values.
        case LiteralExpressionSyntax _:
        case InterpolatedStringTextSyntax _:
        case InterpolatedStringExpressionSyntax _:
          return Empty.Provider;

        // Handle inductors
        case InitializerExpressionSyntax init when TryGetInitProvider(context, init, out var provider):
          return provider;
        case IdentifierNameSyntax id when TryGetInitProvider(context, id, out var provider):
          return provider;
      }

      // Return default behaviour
      return GetAnyProvider(context);
    }

    /// <summary>
    /// Filter out some of the providers completions
    /// </summary>
    /// <param name="completion"></param>
    /// <returns></returns>
    protected virtual bool PassesCompletion(CompletionInfo completion)
    {
      return true;
    }

    /// <summary>
    /// Gets an expression assignment provider based on the assignment context.
    /// </summary>
    /// <param name="context">The code context.</param>
    /// <param name="assignment">The assignment expression.</param>
    /// <param name="provider">Receives the provider if it can be determined.</param>
    protected virtual bool TryGetAssignProvider(SyntaxContext context, AssignmentExpressionSyntax assignment, out IProvider provider)
    {
      provider = null;
      if (assignment.Left is IdentifierNameSyntax id)
      {
        var type = context.Model.GetTypeInfo(id).Type;
        if (type != null)
        {
          var generator = SyntaxGenerator.GetGenerator(context.Document);
          if (generator != null)
          {
            var expression = generator.TypeExpression(type);
            if (expression is TypeSyntax t)
            {
              if (t is QualifiedNameSyntax q)
              {
                // A qualified type is reduced to its rightmost name because TryGetTypeName rejects
                // qualified names. For example, System.Text.StringBuilder becomes StringBuilder.
                t = q.Right;
              }
              provider = GetAssignProvider(context, t, id.Identifier);
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Gets an expression initializer given an identifier base on its position.
    /// </summary>
    /// <param name="context">The code context.</param>
    /// <param name="id">The identifier.</param>
    /// <param name="provider">Receives the provider if it can be determined.</param>
    protected virtual bool TryGetInitProvider(SyntaxContext context, IdentifierNameSyntax id, out IProvider provider)
    {
      provider = null;
      // An identifier on the left of an assignment is a member being set, not a spot to list
      // initializer members.
      if (id.Parent is AssignmentExpressionSyntax)
      {
        return false;
      }

      var init = id.FirstAncestorOrSelf<InitializerExpressionSyntax>();
      return init != null && TryGetInitProvider(context, init, out provider);
    }

    /// <summary>
    /// Gets the init provider for the provided initializer.
    /// </summary>
    /// <param name="context">The code context.</param>
    /// <param name="init">The initialize expression.</param>
    /// <param name="provider">Receives the provider if it can be determined.</param>
    protected virtual bool TryGetInitProvider(SyntaxContext context, InitializerExpressionSyntax init, out IProvider provider)
    {
      provider = null;
      // A nested initializer that is the value of an assignment, such as Items = { ... }, is not
      // completed as an object initializer.
      if (init.Parent is AssignmentExpressionSyntax)
      {
        return false;
      }

      // The cast gives both sides of ?? a common type. Both explicit "new T { }" and target-typed
      // "new() { }" creations are covered.
      var expression = (ExpressionSyntax)init.FirstAncestorOrSelf<ObjectCreationExpressionSyntax>()
                     ?? init.FirstAncestorOrSelf<ImplicitObjectCreationExpressionSyntax>();

      if (expression != null)
      {
        var info = context.Model.GetTypeInfo(expression);
        if (info.Type != null)
        {
          provider = GetInitProvider(context, info.Type, init.Expressions);
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Gets the override provider for a member declaration.
    /// </summary>
    /// <param name="context">The code context.</param>
    /// <param name="tree">The syntax tree.</param>
    /// <param name="memberDeclr">The member.</param>
    /// <param name="provider">Receives the provider if it can be determined.</param>
    protected virtual bool TryGetOverrideProvider(SyntaxContext context, SyntaxTree tree, MemberDeclarationSyntax memberDeclr, out IProvider provider)
    {
      provider = null;
      // Any member carrying the override modifier triggers override completion. It works only
      // inside a class declaration, so structs and records are not handled.
      foreach (var modifier in memberDeclr.Modifiers)
      {
        if (modifier.IsKind(SyntaxKind.OverrideKeyword))
        {
          var classDeclr = memberDeclr.FirstAncestorOrSelf<ClassDeclarationSyntax>();

          if (classDeclr != null)
          {
            // The span is the zero-based line and column range of the override keyword. Override
            // converts it to one-based positions.
            var modifierSpan = tree.GetText().Lines.GetLinePositionSpan(modifier.Span);
            provider = GetOverrideProvider(context, classDeclr, modifierSpan);
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Gets the <see cref="Any"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    protected virtual IProvider GetAnyProvider(SyntaxContext context)
    {
      return new Any(context);
    }

    /// <summary>
    /// Gets the <see cref="Members"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    protected virtual IProvider GetMembersProvider(SyntaxContext context)
    {
      return new Members(context);
    }

    /// <summary>
    /// Gets the <see cref="Members"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="filter">The completion filter to use.</param>
    protected virtual IProvider GetMembersProvider(SyntaxContext context, IProviderFilter filter)
    {
      return new Members(context, filter);
    }

    /// <summary>
    /// Gets the <see cref="Directive"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    protected virtual IProvider GetDirectiveProvider(SyntaxContext context)
    {
      return Directive.Provider;
    }

    /// <summary>
    /// Gets the <see cref="Namespace"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    protected virtual IProvider GetNamespaceProvider(SyntaxContext context)
    {
      return new Namespace(context);
    }

    /// <summary>
    /// Gets the assign <see cref="Assign"/> provider for new expressions and field, for single identifier..
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="id">The identifier being assignment.</param>
    /// <param name="isNew">Whether it is a new expression assignment.</param>
    protected virtual IProvider GetAssignProvider(SyntaxContext context, SyntaxToken id, bool isNew = false)
    {
      return new Assign(context, id, isNew);
    }

    /// <summary>
    /// Gets the assign <see cref="Assign"/> provider for new expressions and field, for a set of identifiers.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="ids">The identifiers being assignment.</param>
    /// <param name="isNew">Whether it is a new expression assignment.</param>
    protected virtual IProvider GetAssignProvider(SyntaxContext context, IEnumerable<SyntaxToken> ids, bool isNew = false)
    {
      return new Assign(context, ids, isNew);
    }

    /// <summary>
    /// Gets the assign <see cref="Assign"/> provider for typed expression, like variables, single argument.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="type">The assigment variable type.</param>
    /// <param name="id">The assigment variable identifier.</param>
    /// <param name="isNew">Whether it is a new expression.</param>
    protected virtual IProvider GetAssignProvider(SyntaxContext context, TypeSyntax type, SyntaxToken id, bool isNew = false)
    {
      return new Assign(context, type, id, isNew);
    }

    /// <summary>
    /// Gets the assign <see cref="Assign"/> provider for typed expression, like variables, for a set of arguments.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="type">The assigment variable type.</param>
    /// <param name="ids">The assigment variable identifiers.</param>
    /// <param name="isNew">Whether it is a new expression.</param>
    protected virtual IProvider GetAssignProvider(SyntaxContext context, TypeSyntax type, IEnumerable<SyntaxToken> ids, bool isNew = false)
    {
      return new Assign(context, type, ids, isNew);
    }

    /// <summary>
    /// Gets the <see cref="Init"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="type">THe type of object being initialized.</param>
    protected virtual IProvider GetInitProvider(SyntaxContext context, ITypeSymbol type, IEnumerable<ExpressionSyntax> expressions)
    {
      return new Init(context, type, expressions);
    }

    /// <summary>
    /// Gets the <see cref="Override"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="declr">The class being declared.</param>
    /// <param name="span">The token span to trigger out.</param>
    protected virtual IProvider GetOverrideProvider(SyntaxContext context, ClassDeclarationSyntax declr, LinePositionSpan span)
    {
      return new Override(context, declr, span);
    }

    /// <summary>
    /// Gets the <see cref="Invoke"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="overloads">The candidate overloads.</param>
    /// <param name="index">The index of the current parameter being invoked.</param>
    /// <param name="isRef">Whether the trigger is a ref or out expression.</param>
    protected virtual IProvider GetInvokeProvider(SyntaxContext context, IEnumerable<IMethodSymbol> overloads, int index, bool? isRef)
    {
      return new Invoke(context, overloads, index, isRef);
    }

    /// <summary>
    /// Gets the <see cref="Case"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="type">The switch-case target type.</param>
    protected virtual IProvider CreateSwitchCaseProvider(SyntaxContext context, ITypeSymbol type)
    {
      return new Case(context, type);
    }

    /// <summary>
    /// Gets the check expression <see cref="Return"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    protected virtual IProvider GetReturnProvider(SyntaxContext context)
    {
      return new Return(context);
    }

    /// <summary>
    /// Gets the <see cref="Return"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    /// <param name="type">The expected return type for the statement.</param>
    protected virtual IProvider GetReturnProvider(SyntaxContext context, TypeSyntax type)
    {
      return new Return(context, type);
    }

    /// <summary>
    /// Gets the <see cref="Bases"/> provider.
    /// </summary>
    /// <param name="context">The completion syntax context.</param>
    protected virtual IProvider GetBasesProvider(SyntaxContext context)
    {
      return new Bases(context);
    }

    /// <summary>
    /// Signal reset of the project information.
    /// </summary>
    protected virtual void ResetProjectInfo()
    {
      // The default usings are applied as global usings of the compilation. Public-only metadata
      // import hides non-public members of referenced assemblies from completion.
      var compilation = new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                                                     reportSuppressedDiagnostics: false,
                                                     moduleName: null,
                                                     mainTypeName: null,
                                                     scriptClassName: null,
                                                     usings: m_usings,
                                                     optimizationLevel: OptimizationLevel.Debug,
                                                     checkOverflow: false,
                                                     allowUnsafe: false,
                                                     cryptoKeyContainer: null,
                                                     cryptoKeyFile: null,
                                                     delaySign: null,
                                                     platform: Microsoft.CodeAnalysis.Platform.AnyCpu,
                                                     generalDiagnosticOption: ReportDiagnostic.Default,
                                                     warningLevel: 4,
                                                     concurrentBuild: true,
                                                     publicSign: false,
                                                     deterministic: false,
                                                     xmlReferenceResolver: null,
                                                     sourceReferenceResolver: null,
                                                     metadataReferenceResolver: null,
                                                     assemblyIdentityComparer: null,
                                                     strongNameProvider: null,
                                                     metadataImportOptions: MetadataImportOptions.Public,
                                                     nullableContextOptions: NullableContextOptions.Disable);

      // Each reference gets the documentation provider found next to its file, if any.
      var references = m_assemblies.Select(a => MetadataReference.CreateFromFile(a, documentation: GetDocumentationProvider(a)));

      // A new project id is created on every reset.
      m_scriptProjectInfo = ProjectInfo.Create(ProjectId.CreateNewId(),
                                               VersionStamp.Create(),
                                               "Script",
                                               "Script",
                                               LanguageNames.CSharp)
                                                .WithMetadataReferences(references)
                                                .WithCompilationOptions(compilation);
    }
    #endregion

    #region ** helpers **

    /// <summary>
    /// MFC Host initialization
    /// </summary>
    private static void InitMFCHost()
    {
      try
      {
        s_host = MefHostServices.Create(MefHostServices.DefaultAssemblies);
      }
      catch (Exception ex)
      {
        RhinoCode.Logger.Error($"Error initializing C# completion provided | {ex}");
      }
    }

    /// <summary>
    /// Attempts to find a trivia containing a span.
    /// </summary>
    /// <param name="root">The root node.</param>
    /// <param name="targetSpan">The target span.</param>
    /// <param name="trivia">The search result.</param>
    private bool TryFindTriviaContainingSpan(SyntaxNode root, TextSpan targetSpan, out SyntaxTrivia trivia)
    {
      trivia = default;
      // Visits every token's leading and trailing trivia in document order and returns the first
      // trivia whose span contains the target. The cost grows with the document size.
      foreach (var token in root.DescendantTokens())
      {
        foreach (var triv in token.LeadingTrivia.Concat(token.TrailingTrivia))
        {
          // The target is a zero-length span, so a caret sitting exactly at the end of a comment
          // still counts as contained.
          if (triv.Span.Contains(targetSpan))
          {
            trivia = triv;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// The documentation provider for the provided assembly path.
    /// </summary>
    /// <param name="assemblyPath">The documentation path.</param>
    private static DocumentationProvider GetDocumentationProvider(string assemblyPath)
    {
      // The documentation file is looked for next to the assembly with an .xml extension. For
      // example, "lib\Foo.dll" gives "lib\Foo.xml". When it does not exist, no documentation
      // provider is attached and parameter help stays empty.
      string documentationPath = Path.ChangeExtension(assemblyPath ?? "", "xml");
      if (File.Exists(documentationPath))
      {
        return XmlDocumentationProvider.CreateFromFile(documentationPath);
      }

      return null;
    }

    /// <summary>
    /// Represents the items of the document comment.
    /// </summary>
    private class DocumentationItem
    {
      public string Name { get; }

      public string Documentation { get; }

      public DocumentationItem(string name, string documentation)
      {
        Name = name;
        Documentation = documentation;
      }
    }

    /// <summary>
    /// Used to build documented items with string builders.
    /// </summary>
    private class DocumentationItemBuilder
    {
      public string Name { get; set; }

      public StringBuilder Documentation { get; set; }

      public DocumentationItemBuilder()
      {
        Documentation = new StringBuilder();
      }

      public DocumentationItem ConvertToDocumentedObject()
      {
        return new DocumentationItem(Name, Documentation.ToString());
      }
    }

    /// <summary>
    /// Represents a documentation comment.
    /// </summary>
    private class DocumentationComment
    {
      public string SummaryText { get; }

      public DocumentationItem[] TypeParamElements { get; }

      public DocumentationItem[] ParamElements { get; }

      public string ReturnsText { get; }

      public string RemarksText { get; }

      public string ExampleText { get; }

      public string ValueText { get; }

      public DocumentationItem[] Exception { get; }

      /// <summary>
      /// Shared result for null or empty documentation, so callers never have to handle a null
      /// comment for missing docs.
      /// </summary>
      public static readonly DocumentationComment Empty = new DocumentationComment("");

      public DocumentationComment(string summaryText = "", DocumentationItem[] typeParamElements = null,
          DocumentationItem[] paramElements = null, string returnsText = "", string remarksText = "",
          string exampleText = "", string valueText = "", DocumentationItem[] exception = null)
      {
        SummaryText = summaryText;
        TypeParamElements = typeParamElements ?? Array.Empty<DocumentationItem>();
        ParamElements = paramElements ?? Array.Empty<DocumentationItem>();
        ReturnsText = returnsText;
        RemarksText = remarksText;
        ExampleText = exampleText;
        ValueText = valueText;
        Exception = exception ?? Array.Empty<DocumentationItem>();
      }

      public static DocumentationComment From(string xmlDocumentation, string lineEnding)
      {
        if (string.IsNullOrEmpty(xmlDocumentation))
          return Empty;

        // The documentation XML may hold several sibling elements, such as summary, param and
        // returns, with no single root. Wrapping it in one element lets the reader parse it as a
        // single well-formed document.
        var sr = new StringReader("<docroot>" + xmlDocumentation + "</docroot>");
        var summaryBuilder = new StringBuilder();
        var typeParamBuilders = new List<DocumentationItemBuilder>();
        var paramBuilders = new List<DocumentationItemBuilder>();
        var returnsBuilder = new StringBuilder();
        var remarksBuilder = new StringBuilder();
        var exampleBuilder = new StringBuilder();
        var valueBuilder = new StringBuilder();
        var exceptionBuilders = new List<DocumentationItemBuilder>();
        using (var reader = XmlReader.Create(sr))
        {
          try
          {
            reader.Read();
            string lastTagName = null;
            StringBuilder docBuilder = null;
            // This is a do-while loop because the first node was already read before it. Each
            // continue inside the switch jumps to the reader.Read() condition, which moves on to
            // the next node.
            do
            {
              if (reader.NodeType == XmlNodeType.Element)
              {
                // Tag names are lowercased so that, for example, <Summary> and <summary> select
                // the same section.
                lastTagName = reader.Name.ToLowerInvariant();
                switch (lastTagName)
                {
                  // contentless tags
                  case "filterpriority": // used for intellisense filtering in SOME Microsoft IDEs
                    // Skip moves the reader past the end of this element. The following continue
                    // then reads once more before the next element check.
                    reader.Skip(); // ignore the element and all of its contents
                    continue;
                  case "remarks":
                    docBuilder = remarksBuilder;
                    continue;
                  case "example":
                    docBuilder = exampleBuilder;
                    continue;
                  case "exception":
                    var exceptionBuilder = new DocumentationItemBuilder();
                    // An exception entry is named after its cref with the kind prefix removed.
                    exceptionBuilder.Name = GetCref(reader["cref"]).TrimEnd();
                    docBuilder = exceptionBuilder.Documentation;
                    exceptionBuilders.Add(exceptionBuilder);
                    continue;
                  case "returns":
                    docBuilder = returnsBuilder;
                    continue;
                  case "summary":
                    docBuilder = summaryBuilder;
                    continue;
                  case "see":
                    // See tags contribute their cref, langword or both inline.
                    docBuilder.Append(GetCref(reader["cref"]));
                    docBuilder.Append(reader["langword"]);
                    continue;
                  case "seealso":
                    docBuilder.Append("See also: ");
                    docBuilder.Append(GetCref(reader["cref"]));
                    continue;
                  case "paramref":
                    docBuilder.Append(reader["name"]);
                    docBuilder.Append(" ");
                    continue;
                  case "param":
                    var parameterBuilder = new DocumentationItemBuilder();
                    parameterBuilder.Name = TrimMultiLineString(reader["name"], lineEnding);
                    docBuilder = parameterBuilder.Documentation;
                    paramBuilders.Add(parameterBuilder);
                    continue;
                  case "typeparamref":
                    docBuilder.Append(reader["name"]);
                    docBuilder.Append(" ");
                    continue;
                  case "typeparam":
                    var typeParameterBuilder = new DocumentationItemBuilder();
                    typeParameterBuilder.Name = TrimMultiLineString(reader["name"], lineEnding);
                    docBuilder = typeParameterBuilder.Documentation;
                    typeParamBuilders.Add(typeParameterBuilder);
                    continue;
                  case "value":
                    docBuilder = valueBuilder;
                    continue;
                  case "br":
                  case "para":
                    // br and para become line breaks in the current section.
                    docBuilder.Append(lineEnding);
                    continue;
                }
              }
              else if (reader.NodeType == XmlNodeType.Text)
              {
                if (docBuilder != null)
                {
                  // Text directly under a code tag is kept verbatim so its indentation survives.
                  // All other text is trimmed line by line.
                  if (lastTagName == "code")
                  {
                    docBuilder.Append(reader.Value);
                  }
                  else docBuilder.Append(TrimMultiLineString(reader.Value, lineEnding));
                }
              }
            } while (reader.Read());
          }
          catch (Exception)
          {
            // Any exception while reading, including malformed XML, makes From return null instead
            // of a partial comment.
            return null;
          }
        }

        return new DocumentationComment(
             summaryText: summaryBuilder.ToString(),
             typeParamElements: typeParamBuilders.Select(s => s.ConvertToDocumentedObject()).ToArray(),
             paramElements: paramBuilders.Select(s => s.ConvertToDocumentedObject()).ToArray(),
             returnsText: returnsBuilder.ToString(),
             remarksText: remarksBuilder.ToString(),
             exampleText: exampleBuilder.ToString(),
             valueText: valueBuilder.ToString(),
             exception: exceptionBuilders.Select(s => s.ConvertToDocumentedObject()).ToArray()
         );
      }

      public string GetParameterText(string name)
      {
        // Parameters are matched by exact, case-sensitive name. When no param element has that
        // name, an empty string is returned, never null.
        return Array.Find(ParamElements, parameter => parameter.Name == name)?.Documentation ?? string.Empty;
      }

      public string GetTypeParameterText(string name)
      {
        return Array.Find(TypeParamElements, typeParam => typeParam.Name == name)?.Documentation ?? string.Empty;
      }

      private static string TrimMultiLineString(string input, string lineEnding)
      {
        // Empty lines are removed and each remaining line is trimmed before the lines are joined.
        // For example, "  a\n\n  b " with a "\n" line ending becomes "a\nb". Both "\n" and "\r\n"
        // count as line breaks.
        string[] splitNewLines = input.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        return string.Join(lineEnding, splitNewLines.Select(l => l.Trim()));
      }

      private static string GetCref(string cref)
      {
        if (cref == null || cref.Trim().Length == 0)
        {
          return "";
        }
        if (cref.Length < 2)
        {
          return cref;
        }
        // Strips a one-letter cref kind prefix and its colon, then adds a trailing space so the
        // next appended text does not run into the name. For example, "T:System.String" becomes
        // "System.String ". A cref shorter than two characters is returned as it is, with no space
        // added.
        if (cref.Substring(1, 1) == ":")
        {
          return cref.Substring(2, cref.Length - 2) + " ";
        }
        return cref + " ";
      }
    }

    /// <summary>
    /// Gets the snippets as CompletionInfo.
    /// </summary>
    private static IEnumerable<CompletionInfo> GetSnippetCompletionItems(string indent, string newLine)
    {
      string Lines(params string[] parts) => string.Join(newLine, parts);

      // Snippet sort texts share the "zzkw_" prefix with keywords but continue with a letter.
      // Under an ordinal comparison, letters sort after the digit-led keyword entries, so snippets
      // follow keywords. The doubled braces in the interpolated strings produce literal braces:
      // $"if (${{1:true}})" yields "if (${1:true})", a tab-stop placeholder with the default text
      // "true".
      yield return new CompletionInfo("if", string.Empty, "if block", "zzkw_if2",
                                      Lines(
                                        $"if (${{1:true}})",
                                        $"{{",
                                        $"{indent}${{2}}",
                                        $"}}"),
                                      CompletionKind.Snippet);
      yield return new CompletionInfo("for", string.Empty, "for block", "zzkw_for2",
                                      Lines(
                                        $"for (int ${{1:i}} = 0; ${{1}} < ${{2:length}}; ${{1}}++)",
                                        $"{{",
                                        $"{indent}${{3}}",
                                        $"}}"),
                                      CompletionKind.Snippet);
      yield return new CompletionInfo("foreach", string.Empty, "foreach block", "zzkw_foreach2",
                                      Lines(
                                        $"foreach (${{1:var}} ${{2:item}} in ${{3:collection}})",
                                        $"{{",
                                        $"{indent}${{4}}",
                                        $"}}"),
                                      CompletionKind.Snippet);
      yield return new CompletionInfo("while", string.Empty, "while block", "zzkw_while2",
                                      Lines(
                                        $"while (${{1:true}})",
                                        $"{{",
                                        $"{indent}${{2}}",
                                        $"}}"),
                                      CompletionKind.Snippet);
      // The condition placeholder is numbered 1 even though it appears after the body (2), so the
      // condition is visited first.
      yield return new CompletionInfo("do", string.Empty, "do-while block", "zzkw_do2",
                                      Lines(
                                        $"do",
                                        $"{{",
                                        $"{indent}${{2}}",
                                        $"}} while (${{1:true}});"),
                                      CompletionKind.Snippet);
      yield return new CompletionInfo("switch", string.Empty, "switch block", "zzkw_switch2",
                                      Lines(
                                        $"switch (${{1:switch_on}})",
                                        $"{{",
                                        $"{indent}default:",
                                        $"}}"),
                                      CompletionKind.Snippet);
    }

    /// <summary>
    /// Determines whether the node is of type ObjectCreation or Invocation.
    /// </summary>
    private static bool IsArgumentListSyntaxParent(SyntaxNode node)
    {
      if (node is ObjectCreationExpressionSyntax || node is InvocationExpressionSyntax)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Determines whether the source represents a line-wise script using directive
    /// </summary>
    private static bool IsUsingDirectiveSyntax(LocalDeclarationStatementSyntax node)
    {
      return node.UsingKeyword.IsKind(SyntaxKind.UsingKeyword) &&
             (node.Parent is GlobalStatementSyntax || node.Parent is CompilationUnitSyntax);
    }

    /// <summary>
    /// Determines whether the position is inside a string literal.
    /// </summary>
    private static bool PositionIsInsideStringLiteral(string code, int position)
    {
      // A position counts as inside a string literal when an odd number of double-quote characters
      // appear before it. For example, in Foo("ab the single quote before the caret gives a count
      // of 1, which is odd, so signature and hover lookups return nothing there.
      return (code?.Length >= position) && (code.Substring(0, position).Where(c => c == '"').Count() % 2 == 1);
    }

    /// <summary>
    /// Create a new adhoc workspace and populate it with a new document, including the source code.
    /// </summary>
    /// <param name="code">The source</param>
    /// <param name="projectInfo">The project info</param>
    /// <param name="document">Receives the document</param>
    private static AdhocWorkspace CreateWorkspaceAndDocument(string code, ProjectInfo projectInfo, out Document document)
    {
      // Create adhoc workspace
      var workspace = new AdhocWorkspace(s_host);
      // Every request builds its own workspace from the current project info. The caller disposes
      // it.
      workspace.AddProject(projectInfo);

      // Create document info
      var srctext = SourceText.From(code, null, SourceHashAlgorithm.Sha1);
      var srcctxt = TextAndVersion.Create(srctext, VersionStamp.Create());
      var textl = TextLoader.From(srcctxt);
      // The script is parsed as regular C#, so top-level statements appear as global statements.
      var dinfo = DocumentInfo.Create(DocumentId.CreateNewId(projectInfo.Id), "Script", null, SourceCodeKind.Regular, textl);

      // Create document
      document = workspace.AddDocument(dinfo);

      return workspace;
    }

    /// <summary>
    /// Process the code tree to find the active method parameter.
    /// </summary>
    /// <param name="node">The compilation root</param>
    /// <param name="index">The position.</param>
    /// <param name="activeparam">Receives the parameter index.</param>
    /// <param name="activeNode">Receives the word at position.</param>
    private static void FindActiveParameter(SyntaxNode node, int index, out int activeparam, out SyntaxNode activeNode)
    {
      activeNode = node;
      activeparam = 0;

      // The walk goes up from the token's parent to the root. The innermost call, creation or
      // attribute whose argument list contains the position wins. When none matches, the starting
      // node is kept with parameter 0.
      while (node != null)
      {
        if (node is InvocationExpressionSyntax invocation)
        {
          if (invocation.ArgumentList?.Span.Contains(index) == true)
          {
            var list = invocation.ArgumentList.Arguments;
            // The active parameter is taken from the number of arguments already in the list, not
            // from where the caret sits inside it. For example, "Foo(a, b" gives index 1. An empty
            // list also gives 0.
            var pos = list.Count - 1;
            activeparam = pos >= 0 ? pos : 0;
            activeNode = invocation.Expression;
            return;
          }
        }

        if (node is ObjectCreationExpressionSyntax creation)
        {
          // Object creations test FullSpan, which includes trivia, while invocations and
          // attributes test Span. So trailing whitespace after a constructor's argument list still
          // counts as inside it.
          if (creation.ArgumentList?.FullSpan.Contains(index) == true)
          {
            var list = creation.ArgumentList.Arguments;
            var pos = list.Count - 1;
            activeparam = pos >= 0 ? pos : 0;
            activeNode = creation;
            return;
          }
        }

        if (node is AttributeSyntax attr)
        {
          if (attr.ArgumentList?.Span.Contains(index) == true)
          {
            var total = attr.ArgumentList.Arguments.Count - 1;
            activeparam = total >= 0 ? total : 0;
            activeNode = attr;
            return;
          }
        }

        node = node.Parent;
      }
    }
    #endregion

    #region ** case: SyntaxContext **

    /// <summary>
    /// Represents a completion syntax context.
    /// </summary>
    protected sealed class SyntaxContext
    {
      /// <summary>
      /// The provider that created this context.
      /// </summary>
      public CSharpCompletionProvider Provider;

      /// <summary>
      /// The completion syntax workspace.
      /// </summary>
      public readonly AdhocWorkspace Workspace;

      /// <summary>
      /// The completion syntax document.
      /// </summary>
      public readonly Document Document;

      /// <summary>
      /// The completion syntax model.
      /// </summary>
      public readonly SemanticModel Model;

      /// <summary>
      /// The completion syntax position.
      /// </summary>
      public readonly int Position;

      /// <summary>
      /// The completion syntax character (if any).
      /// </summary>
      public readonly char Character;

      /// <summary>
      /// Whether to include snippets.
      /// </summary>
      public readonly bool IncludeSnippets;

      /// <summary>
      /// Initializes the syntax context.
      /// </summary>
      /// <param name="provider">The provider that created this context</param>
      /// <param name="workspace">The adhoc workspace.</param>
      /// <param name="document">The adhoc document.</param>
      /// <param name="model">The semantic model.</param>
      /// <param name="position">The completion position.</param>
      /// <param name="c">The completion char (if any).</param>
      /// <param name="includeSnippets">Whether to include snippets.</param>
      public SyntaxContext(CSharpCompletionProvider provider,
                           AdhocWorkspace workspace, Document document, SemanticModel model,
                           int position, char c, bool includeSnippets)
      {
        Provider = provider;
        Workspace = workspace;
        Model = model;
        Document = document;
        Position = position;
        Character = c;
        IncludeSnippets = includeSnippets;
      }
    }
    #endregion

    #region ** interface: IProvider **

    /// <summary>
    /// Represents an available completion provider.
    /// </summary>
    protected interface IProvider
    {
      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the completion provider.
      /// </summary>
      Task<IEnumerable<CompletionInfo>> GetCompletionsAsync();
    }
    #endregion

    #region ** interface: IProviderFilter **

    /// <summary>
    /// Represents a filter used to refine completion info.
    /// </summary>
    protected interface IProviderFilter
    {
      /// <summary>
      /// Gets whether the specified symbol and completion kind pass the filter.
      /// </summary>
      /// <param name="symbol">The filtered symbol.</param>
      /// <param name="kind">The filtered completion kind.</param>
      bool Passes(ISymbol symbol, CompletionKind kind);
    }
    #endregion

    #region ** class: Provider **

    /// <summary>
    /// Represents a completion info provider.
    /// </summary>
    protected abstract class Provider : IProvider
    {
      #region ** class: SeenCache **

      protected class SeenCache : HashSet<string>
      {
        /// <summary>
        /// Checks if the method signature is contained or adds it to the cache
        /// </summary>
        public bool IsSeen(IMethodSymbol symbol)
        {
          // All overloads of a method share one entry, keyed by name, with "<>" added for generic
          // methods. So only the first overload of Foo is listed, while a generic Foo<T> and a
          // plain Foo each get their own entry.
          if (symbol.IsGenericMethod)
          {
            var name = symbol.Name + "<>";
            if (Contains(name)) return true;
            else Add(name);
          }
          else
          {
            if (Contains(symbol.Name)) return true;
            else Add(symbol.Name);
          }
          return false;
        }

        /// <summary>
        /// Checks if the method type is contained or adds it to the cache
        /// </summary>
        public bool IsSeen(INamedTypeSymbol symbol)
        {
          // Only generic types are recorded, keyed by their bare name. Non-generic types are never
          // reported as seen, and only the first generic type with a given name is kept.
          if (symbol.IsGenericType)
          {
            if (Contains(symbol.Name)) return true;
            else Add(symbol.Name);
          }
          return false;
        }
      }
      #endregion

      #region ** fields **

      /// <summary>
      /// The syntax context for the provider.
      /// </summary>
      protected readonly SyntaxContext m_context;
      #endregion

      #region ** constructor **

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      protected Provider(SyntaxContext context)
      {
        m_context = context;
      }
      #endregion

      #region ** public **

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the completion provider.
      /// </summary>
      public abstract Task<IEnumerable<CompletionInfo>> GetCompletionsAsync();
      #endregion

      #region ** protected **

      /// <summary>
      /// Gets the symbols that are accessible from the context.
      /// </summary>
      protected async Task<IEnumerable<ISymbol>> GetRecommendedSymbolsAsync(bool includeLocals = true)
      {
        // Create combined list of methods + local types
        var symbols = new List<ISymbol>();
        var seen = new SeenCache();

        // Recommended symbol do not show symbols from event assemblies.
        foreach (var symbol in await Recommender.GetRecommendedSymbolsAtPositionAsync(m_context.Document, m_context.Position))
        {
          // Never add empty symbols
          if (string.IsNullOrWhiteSpace(symbol.Name)) continue;

          // Unfortunate hack: Some symbols like extensions won't detect as local symbols, so need
          // to filter out anything that is detecting as script assembly.
          var scriptasm = m_context.Model.Compilation.AssemblyName;
          // Skips parameters of the entry point the compiler synthesises for top-level statements.
          // Its name starts with "<Main>$".
          if (symbol is IParameterSymbol p && (p.ContainingSymbol?.Name ?? string.Empty).StartsWith("<Main>$")) continue;
          if (symbol is IMethodSymbol m && seen.IsSeen(m)) continue;
          // Types from the script's own assembly are dropped here without being recorded in the
          // seen cache, because of the short-circuit. This lets them be added again from syntax by
          // GetRecommendedLocalSymbols.
          if (symbol is INamedTypeSymbol t && (symbol.ContainingAssembly?.Name == scriptasm || seen.IsSeen(t))) continue;

          symbols.Add(symbol);
        }

        // This type of member AFAIK 21/07/23 is not detected as a recommended symbol.
        if (includeLocals)
        {
          // The same seen cache is shared with the recommender pass, so a local function already
          // listed above is not added twice.
          symbols.AddRange(GetRecommendedLocalSymbols(seen));
        }

        return symbols;
      }

      /// <summary>
      /// Gets types and methods found locally in the source code.
      /// </summary>
      protected IEnumerable<ISymbol> GetRecommendedLocalSymbols(SeenCache seen)
      {
        // Find types declared in the code
        var nodes = m_context.Model.SyntaxTree.GetRoot().DescendantNodes();
        // Types are found from every type declaration in the tree, not only those visible at the
        // caret.
        var types = nodes.OfType<TypeDeclarationSyntax>()
                         .Select(typeNode => m_context.Model.GetDeclaredSymbol(typeNode))
                         .OfType<INamedTypeSymbol>();

        // Iterate all types and immediately return those that are not generic 
        foreach (var t in types)
        {
          if (!seen.IsSeen(t))
          {
            yield return t;
          }
        }

        // Find methods declared in the code
        var methods = nodes.OfType<LocalFunctionStatementSyntax>()
                           .Select(typeNode => m_context.Model.GetDeclaredSymbol(typeNode))
                           .OfType<IMethodSymbol>();

        // Iterate all methods and immediately return those that are not generic
        foreach (var m in methods)
        {
          if (!seen.IsSeen(m))
          {
            yield return m;
          }
        }
      }

      /// <summary>
      /// Tests whether a symbol may be assigned to a variable of the target type..
      /// </summary>
      protected static bool IsAssignableTo(ITypeSymbol candidate, ITypeSymbol target)
      {
        // Assignability is checked as identity, any implemented interface, or a base class in the
        // chain, with the chain walked only for classes. No implicit conversions are considered.
        // For example, an int candidate does not match a double target, and a struct does not
        // match object.
        if (SymbolEqualityComparer.Default.Equals(candidate, target))
          return true;

        if (candidate.AllInterfaces.Contains<ISymbol>(target, SymbolEqualityComparer.Default))
          return true;

        if (candidate.TypeKind == TypeKind.Class)
        {
          for (var b = candidate.BaseType; b != null; b = b.BaseType)
          {
            if (SymbolEqualityComparer.Default.Equals(b, target))
              return true;
          }
        }

        return false;
      }

      /// <summary>
      /// Gets a <see cref="CompletionKind"/> for the specified symbol.
      /// </summary>
      /// <param name="symbol">The ISymbol.</param>
      /// <param name="kind">Receives the completion kind if it could be obtained.</param>
      protected static bool TryParseCompletionKind(ISymbol symbol, out CompletionKind kind)
      {
        // When the method returns false, kind is left as Class and must not be used.
        kind = CompletionKind.Class;
        switch (symbol)
        {
          case INamespaceSymbol _:
          case IAssemblySymbol _:
          case IModuleSymbol _:
            kind = CompletionKind.Module;
            return true;
          case ILocalSymbol _:
            kind = CompletionKind.Variable;
            return true;
          case IAliasSymbol _:
            kind = CompletionKind.Variable;
            return true;
          case INamedTypeSymbol n:
            switch (n.TypeKind)
            {
              case TypeKind.Class:
              case TypeKind.Dynamic:
                kind = CompletionKind.Class;
                return true;
              case TypeKind.Error:
                kind = CompletionKind.Class;
                return true;
              case TypeKind.Interface:
                kind = CompletionKind.Interface;
                return true;
              case TypeKind.Pointer:
                kind = CompletionKind.Class;
                return true;
              case TypeKind.Struct:
                kind = CompletionKind.Struct;
                return true;
              case TypeKind.Delegate:
                kind = CompletionKind.Class;
                return true;
              case TypeKind.Enum:
                kind = CompletionKind.Enum;
                return true;
              case TypeKind.Module:
                kind = CompletionKind.Module;
                return true;
              case TypeKind.Array:
                kind = CompletionKind.Class;
                return true;
              case TypeKind.Submission:
                kind = CompletionKind.TypeParameter;
                return true;
              case TypeKind.TypeParameter:
                kind = CompletionKind.Class;
                return true;
              case TypeKind.FunctionPointer:
                kind = CompletionKind.Class;
                return true;
              default:
                break;
            }
            break;
          case IFieldSymbol _:
            kind = CompletionKind.Field;
            return true;
          case IPropertySymbol _:
            kind = CompletionKind.Property;
            return true;
          case IMethodSymbol m:
            switch (m.MethodKind)
            {
              case MethodKind.Constructor:
              case MethodKind.StaticConstructor:
                kind = CompletionKind.Constructor;
                return true;

              case MethodKind.UserDefinedOperator:
              case MethodKind.BuiltinOperator:
                kind = CompletionKind.Operator;
                return true;

              case MethodKind.LocalFunction:
                kind = CompletionKind.Function;
                return true;

              // Method Types
              case MethodKind.DeclareMethod:
              case MethodKind.Ordinary:
              case MethodKind.ReducedExtension:
              case MethodKind.ExplicitInterfaceImplementation:
              case MethodKind.PropertyGet:
              case MethodKind.PropertySet:
              case MethodKind.EventAdd:
              case MethodKind.EventRaise:
              case MethodKind.EventRemove:
                kind = CompletionKind.Method;
                return true;
            }
            break;
          case IEventSymbol _:
            // No distinction between event and delegate type
            kind = CompletionKind.Event;
            return true;
          case IParameterSymbol _:
            kind = CompletionKind.Variable;
            return true;
          // Reached only by namespace or type symbols that are not named types, for example array
          // or pointer types, because named types are handled above.
          case INamespaceOrTypeSymbol t:
            kind = t.IsNamespace ? CompletionKind.Module : CompletionKind.Class;
            return true;
        }
        return false;
      }

      /// <summary>
      /// Gets the <see cref="CompletionInfo"/> for the specified symbol.
      /// </summary>
      /// <param name="symbol">The symbol to get info for.</param>
      /// <param name="kind">The completion kind for the symbol.</param>
      protected static CompletionInfo CreateCompletion(ISymbol symbol, CompletionKind kind)
      {
        var name = GetName(symbol);
        return new CompletionInfo(name, string.Empty, GetDescription(symbol), name, commit: GetCommitText(symbol), kind);
      }

      /// <summary>
      /// Creates completion for types based on targets assignment.
      /// </summary>
      /// <param name="symbol">The candidate symbol.</param>
      /// <param name="targets">The target types.</param>
      /// <param name="kind">The type's kind.</param>
      /// <param name="sortIndex">The sort index counter.</param>
      protected static IEnumerable<CompletionInfo> CreateTypeCompletions(ISymbol symbol, IEnumerable<ITypeSymbol> targets, CompletionKind kind, ref int sortIndex)
      {
        var completions = new List<CompletionInfo>();

        // Filter out variables using their types
        if (symbol is ILocalSymbol local)
        {
          var vartype = local.Type;
          // A local whose type fits a target is listed with an index-based sort text and returned
          // at once, so it is not added again below. Locals that do not fit fall through and may
          // be listed unsorted.
          if (vartype != null && targets.Any(t => IsAssignableTo(vartype, t)))
          {
            var text = GetName(local);
            completions.Add(new CompletionInfo(text, string.Empty, string.Empty,
                                               $"{sortIndex:D4}_" + GetName(local), GetCommitText(symbol),
                                               kind));
            sortIndex++;
            return completions;
          }
        }

        // When all targets are enums, only enum types are offered
        if (targets.All(t => t.TypeKind == TypeKind.Enum) && CompletionKind.Enum != kind)
        {
          return completions;
        }

        // Add candidates if assigneable
        if (symbol is ITypeSymbol candidate && targets.Any(t => IsAssignableTo(candidate, t)))
        {
          foreach (var c in CreateTypeCompletions(candidate, kind, ref sortIndex))
          {
            completions.Add(c);
          }
        }
        else
        {
          completions.Add(CreateCompletion(symbol, kind));
        }

        return completions;
      }

      /// <summary>
      /// Gets the type completions recursively.
      /// </summary>
      /// <param name="symbol">The symbol to generate for.</param>
      /// <param name="kind">The completion kind.</param>
      /// <param name="sortIndex">The sort index counter.</param>
      protected static IEnumerable<CompletionInfo> CreateTypeCompletions(ITypeSymbol symbol, CompletionKind kind, ref int sortIndex)
      {
        var completions = new List<CompletionInfo>();
        
        var name = GetName(symbol);
        completions.Add(new CompletionInfo(name, string.Empty, GetDescription(symbol),
                                          $"{sortIndex:D4}_" + name, commit: GetCommitText(symbol), kind));
        sortIndex++;
        
        if (CompletionKind.Enum == kind)
        {
          // Enum members are taken as fields with constant values and are listed right after their
          // enum type, in declaration order.
          var fieldsyms = symbol.GetMembers().OfType<IFieldSymbol>().Where(f => f.HasConstantValue);
          foreach (var fsymb in fieldsyms)
          {
            var fname = fsymb.ToDisplayString(SymbolDisplayFormat.MinimallyQualifiedFormat);
            completions.Add(new CompletionInfo(fname, string.Empty, string.Empty,
                                              $"{sortIndex:D4}_" + fname, commit: fname, CompletionKind.EnumMember));
            sortIndex++;
          }
        }
        return completions;
      }

      /// <summary>
      /// Appends the bool keywords to the provided completions collection
      /// </summary>
      /// <param name="completions"></param>
      /// <param name="sortIndex"></param>
      protected static void AppendBoolKeywords(IList<CompletionInfo> completions, ref int sortIndex)
      {
        completions.Add(new CompletionInfo("true", string.Empty, string.Empty,
                                           $"{sortIndex:D4}_true", commit: "true",
                                           CompletionKind.Keyword));
        completions.Add(new CompletionInfo("false", string.Empty, string.Empty,
                                           $"{sortIndex:D4}_false", commit: "false",
                                           CompletionKind.Keyword));
        // "true" and "false" share one sort index. Between them, "0000_false" sorts before
        // "0000_true".
        sortIndex++;
      }

      /// <summary>
      /// Attempts to get a type name based on the type syntax.
      /// </summary>
      /// <param name="type">The type syntax.</param>
      /// <param name="name">Receives the name if it can be parsed.</param>
      protected static bool TryGetTypeName(TypeSyntax type, out string name)
      {
        name = null;
        switch (type)
        {
          // Qualified names return false, so callers fall back to untyped completions.
          case QualifiedNameSyntax _:
            return false;
          case GenericNameSyntax g:
            name = g.Identifier.Text;
            return true;
          case PredefinedTypeSyntax p:
            switch (p.Keyword.RawKind)
            {
              // Predefined keywords are mapped to their metadata type names because LookupSymbols
              // searches by that name. For example, int becomes "Int32". Keywords not listed here,
              // such as object, yield no name.
              case (int)SyntaxKind.BoolKeyword: name = "Boolean"; return true;
              case (int)SyntaxKind.ByteKeyword: name = "Byte"; return true;
              case (int)SyntaxKind.ShortKeyword: name = "Int16"; return true;
              case (int)SyntaxKind.UShortKeyword: name = "UInt16"; return true;
              case (int)SyntaxKind.IntKeyword: name = "Int32"; return true;
              case (int)SyntaxKind.UIntKeyword: name = "UInt32"; return true;
              case (int)SyntaxKind.LongKeyword: name = "Int64"; return true;
              case (int)SyntaxKind.ULongKeyword: name = "UInt64"; return true;
              case (int)SyntaxKind.DoubleKeyword: name = "Double"; return true;
              case (int)SyntaxKind.FloatKeyword: name = "Single"; return true;
              case (int)SyntaxKind.DecimalKeyword: name = "Decimal"; return true;
              case (int)SyntaxKind.StringKeyword: name = "String"; return true;
              case (int)SyntaxKind.CharKeyword: name = "Char"; return true;
            }
            break;
          default:
            if (type != null)
            {
              // Any other syntax uses its text as the lookup name, for example "Foo" or "int[]". A
              // name that matches no type leads the caller to its fallback.
              name = type.ToString();
              return true;
            }
            break;
        }
        return false;
      }

      /// <summary>
      /// Gets the name of the provided symbol.
      /// </summary>
      /// <param name="s">The symbol to get the name of.</param>
      protected static string GetName(ISymbol s)
      {
	      if (s is INamedTypeSymbol ts)
	      {
		      // Named types display with their type arguments, for example "List<T>". Other
		      // symbols use their bare name.
		      return ts.ToDisplayString(SymbolDisplayFormat.MinimallyQualifiedFormat);
	      }
	      return s.Name;
      }

      /// <summary>
      /// Gets the commit text of the provided symbol.
      /// Use this function to get a simple name without generic type arguments.
      /// </summary>
      /// <param name="s">The symbol to get the name of.</param>
      protected static string GetCommitText(ISymbol s)
      {
        // Generic types commit only their bare name, for example "List", so no placeholder type
        // arguments are inserted into the code.
        if (s is INamedTypeSymbol ts && ts.IsGenericType)
          return ts.Name;
        return GetName(s);
      }

      /// <summary>
      /// Gets the description of the provided symbol.
      /// </summary>
      /// <param name="s">The symbol to describe.</param>
      protected static string GetDescription(ISymbol s)
      {
        switch (s)
        {
          case INamedTypeSymbol n:
            if (s.ContainingNamespace?.OriginalDefinition is INamespaceSymbol ns)
            {
              // The description is the containing namespace, or empty for types in the global
              // namespace. Every other symbol gets an empty description.
              return ns.IsGlobalNamespace ? string.Empty : ns.ToDisplayString();
            }
            break;
          default:
            break;
        }
        return string.Empty;
      }
      #endregion
    }
    #endregion

    #region ** class: Empty **

    /// <summary>
    /// Represents a provider with no completions.
    /// </summary>
    protected class Empty : Provider
    {
      /// <summary>
      /// The shared instance has no context and must never use m_context.
      /// </summary>
      private Empty() : base(null) {}

      public static Empty Provider { get; } = new Empty();

      public override Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        return Task.FromResult(Enumerable.Empty<CompletionInfo>());
      }
    }
    #endregion

    #region ** class Any: **

    /// <summary>
    /// Represents a collection of completion infos as code.
    /// </summary>
    protected class Any : Provider
    {
      /// <summary>
      /// Initializes the provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      public Any(SyntaxContext context) : base(context) {}

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the completion provider.
      /// </summary>
      public override async Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        var cinfos = new List<CompletionInfo>();

        // Check which symbols are accessible from the context.
        foreach (var symbol in await GetRecommendedSymbolsAsync())
        {
          if (TryParseCompletionKind(symbol, out var kind))
          {
            cinfos.Add(CreateCompletion(symbol, kind));
          }
        }
        
        // If no context was provide keyword and if a dot wasn't the trigger also add the keywords!
        if ('.' != m_context.Character && '(' != m_context.Character)
        {
          cinfos.AddRange(m_context.Provider.m_keywords);

          if (m_context.IncludeSnippets)
          {
            // Snippets always use a tab indent and "\n" line breaks.
            cinfos.AddRange(GetSnippetCompletionItems("\t", "\n"));
          }
        }
        return cinfos;
      }
    }
    #endregion

    #region ** class Members: **

    /// <summary>
    /// Represents a member completion item provider.
    /// </summary>
    protected class Members : Provider
    {
      /// <summary>
      /// The completion filter.
      /// </summary>
      protected readonly IProviderFilter m_filter;

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      public Members(SyntaxContext context) : base(context) {}

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="filter">The completion filter to use.</param>
      public Members(SyntaxContext context, IProviderFilter filter) : base(context)
      {
        m_filter = filter;
      }

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the completion provider.
      /// </summary>
      public override async Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        var cinfos = new List<CompletionInfo>();

        // Check which symbols are accessible from the context.
        foreach (var symbol in await GetRecommendedSymbolsAsync(false))
        {
          if (TryParseCompletionKind(symbol, out var kind))
          {
            if (m_filter == null || m_filter.Passes(symbol, kind))
            {
              cinfos.Add(CreateCompletion(symbol, kind));
            }
          }
        }
        return cinfos;
      }
    }
    #endregion

    #region ** class: Directive **

    /// <summary>
    /// Represents a processor directive completion provider.
    /// </summary>
    protected class Directive : Provider
    {
      private Directive() : base(null) {}

      /// <summary>
      /// The directive completions.
      /// </summary>
      private static readonly CompletionInfo[] s_directives =
      [
        new CompletionInfo("define", string.Empty, string.Empty,
                           "01", "define", CompletionKind.Keyword),
        new CompletionInfo("undef", string.Empty, string.Empty,
                           "02", "undef", CompletionKind.Keyword),
        new CompletionInfo("region", string.Empty, string.Empty,
                           "11", "region", CompletionKind.Keyword),
        new CompletionInfo("endregion", string.Empty, string.Empty,
                           "12", "endregion", CompletionKind.Keyword),
        new CompletionInfo("if", string.Empty, string.Empty,
                           "31", "if", CompletionKind.Keyword),
        new CompletionInfo("elif", string.Empty, string.Empty,
                           "32", "elif", CompletionKind.Keyword),
        new CompletionInfo("else", string.Empty, string.Empty,
                           "33", "else", CompletionKind.Keyword),
        new CompletionInfo("endif", string.Empty, string.Empty,
                           "34", "endif", CompletionKind.Keyword)
      ];

      /// <summary>
      /// Gets the static instance of this provider.
      /// </summary>
      public static Directive Provider { get; } = new Directive();

      public override Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        // All callers share the same static array.
        return Task.FromResult(s_directives.AsEnumerable());
      }
    }
    #endregion

    #region ** class Namespace: **

    /// <summary>
    /// Represents a namespace completion provider.
    /// </summary>
    protected class Namespace : Provider
    {
      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      public Namespace(SyntaxContext context) : base(context) {}

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the completion provider.
      /// </summary>
      public override async Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        var cinfos = new List<CompletionInfo>();

        // Check which symbols are accessible from the context.
        foreach (var symbol in await GetRecommendedSymbolsAsync(true))
        {
          // Only namespace, assembly and module symbols are listed. They are sorted by full name
          // so nested namespaces group under their parent, while the short name is displayed and
          // committed.
          if (TryParseCompletionKind(symbol, out var kind) && CompletionKind.Module == kind)
          {
            var fullname = symbol.ToDisplayString(s_nsformat);
            cinfos.Add(new CompletionInfo(symbol.Name, string.Empty, string.Empty,
                                          GetNamespaceSortText(fullname),
                                          commit: symbol.Name,
                                          kind));
          }
        }
        return cinfos;
      }

      /// <summary>
      /// Gets the name used to sort the namespace completion items.
      /// </summary>
      /// <param name="name">The namespace name.</param>
      protected virtual string GetNamespaceSortText(string name)
      {
        return name;
      }

      private static readonly SymbolDisplayFormat s_nsformat = SymbolDisplayFormat.FullyQualifiedFormat.WithGlobalNamespaceStyle(SymbolDisplayGlobalNamespaceStyle.Omitted);
    }
    #endregion

    #region ** class: Assign **

    /// <summary>
    /// Represents an assignment type member completion provider.
    /// </summary>
    protected class Assign : Provider
    {
      /// <summary>
      /// Whether the target type is defined.
      /// </summary>
      protected readonly bool m_hasType;

      /// <summary>
      /// Whether we are creating a new instance.
      /// </summary>
      protected readonly bool m_isNew;

      /// <summary>
      /// The target variable type
      /// </summary>
      protected readonly TypeSyntax m_type;

      /// <summary>
      /// The target variable identifiers
      /// </summary>
      protected readonly string[] m_ids;

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="id">The identifier being assigned.</param>
      public Assign(SyntaxContext context, SyntaxToken id, bool isNew = false) : base(context)
      {
        m_isNew = isNew;
        m_ids = [id.Text];
      }

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="ids">The identifiers being assigned.</param>
      public Assign(SyntaxContext context, IEnumerable<SyntaxToken> ids, bool isNew = false) : base(context)
      {
        m_isNew = isNew;
        m_ids = ids.Select(i => i.Text).ToArray();
      }

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="type">The type of the variable being assigned.</param>
      /// <param name="id">The identifier being assigned.</param>
      public Assign(SyntaxContext context, TypeSyntax type, SyntaxToken id, bool isNew = false) : base(context)
      {
        m_hasType = true;
        m_type = type;
        m_isNew = isNew;
        m_ids = [id.Text];
      }

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="type">The type of the variable being assigned.</param>
      /// <param name="ids">The identifiers being assigned.</param>
      public Assign(SyntaxContext context, TypeSyntax type, IEnumerable<SyntaxToken> ids, bool isNew = false) : base(context)
      {
        m_hasType = true;
        m_type = type;
        m_isNew = isNew;
        m_ids = ids.Select(i => i.Text).ToArray();
      }

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the provider.
      /// </summary>
      public override async Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        // Can assign this to anything.
        if (TryGetTypeName(m_type, out string name))
        {
          var symbols = m_context.Model.LookupSymbols(m_context.Position, name: name).OfType<INamedTypeSymbol>();
          if (symbols != null && symbols.Any())
          {
            return await GetSpecificCompletionsAsync(symbols.ToArray());
          }
        }

        return await GetAnyCompletionsAsync();
      }

      /// <summary>
      /// Determines whether the provided candidate should be shown.
      /// </summary>
      /// <param name="kind">The candidate kind.</param>
      private bool CanShowOnAssignRightHand(CompletionKind kind)
      {
        // After new, only types and namespaces fit.
        if (m_isNew)
        {
          return CompletionKind.Class == kind ||
                 CompletionKind.Struct == kind ||
                 CompletionKind.Module == kind;
        }

        return CompletionKind.Class == kind ||
               CompletionKind.Struct == kind ||
               CompletionKind.Interface == kind ||
               CompletionKind.Enum == kind ||
               CompletionKind.Module == kind ||
               CompletionKind.Constant == kind ||
               CompletionKind.Variable == kind ||
               CompletionKind.Value == kind;
      }

      /// <summary>
      /// Gets the <see cref="CompletionInfo"/> for assignment where type is not specified.
      /// </summary>
      private async Task<IEnumerable<CompletionInfo>> GetAnyCompletionsAsync()
      {
        var sortIndex = 0;
        var cinfos = new List<CompletionInfo>();
        // When the target is bool, true and false come first and the general keywords are left
        // out.
        var needsKeywords = !TryAppendBoolKeywords(cinfos, ref sortIndex);

        // Check which symbols are accessible from the context.
        foreach (var symbol in await GetRecommendedSymbolsAsync(true))
        {
          // The variable being declared is not offered as its own value. For example, in "int x =
          // " the local x is not listed.
          if (symbol is ILocalSymbol l && m_ids.Contains(l.Name)) continue;

          if (TryParseCompletionKind(symbol, out var kind))
          {
            if (CanShowOnAssignRightHand(kind))
            {
              cinfos.Add(CreateCompletion(symbol, kind));
            }
          }
        }

        if (needsKeywords)
        {
          TryAppendKeywords(cinfos, ref sortIndex);
        }
        return cinfos;
      }

      /// <summary>
      /// Gets the <see cref="CompletionInfo"/> for assignment where type is specified.
      /// </summary>
      /// <param name="targets">The types being assigned.</param>
      private async Task<IEnumerable<CompletionInfo>> GetSpecificCompletionsAsync(IEnumerable<INamedTypeSymbol> targets)
      {
        var sortIndex = 0;
        var cinfos = new List<CompletionInfo>();
        var needsKeywords = !TryAppendBoolKeywords(cinfos, ref sortIndex);

        // Check which symbols are accessible from the context.
        foreach (var symbol in await GetRecommendedSymbolsAsync(true))
        {
          if (symbol is ILocalSymbol l && m_ids.Contains(l.Name)) continue;

          if (TryParseCompletionKind(symbol, out CompletionKind kind))
          {
            if (CanShowOnAssignRightHand(kind))
            {
              foreach (var c in CreateTypeCompletions(symbol, targets, kind, ref sortIndex))
              {
                cinfos.Add(c);
              }
            }
          }
        }

        if (needsKeywords)
        {
          TryAppendKeywords(cinfos, ref sortIndex);
        }
        return cinfos;
      }

      /// <summary>
      /// Attempts to append bool completions.
      /// </summary>
      /// <param name="completions">The completions.</param>
      private bool TryAppendBoolKeywords(IList<CompletionInfo> completions, ref int sortIndex)
      {
        if (m_hasType)
        {
          if (m_type is PredefinedTypeSyntax p &&
              p.Keyword.IsKind(SyntaxKind.BoolKeyword))
          {
            AppendBoolKeywords(completions, ref sortIndex);
            return true;
          }
          if (m_type is IdentifierNameSyntax d)
          {
            switch (d.ToString())
            {
              case "Boolean":
              case "bool":
                AppendBoolKeywords(completions, ref sortIndex);
                return true;
            }
          }
        }
        return false;
      }

      /// <summary>
      /// Attempts to append completions.
      /// </summary>
      /// <param name="completions">The completions.</param>
      private bool TryAppendKeywords(IList<CompletionInfo> completions, ref int sortIndex)
      {
        // No expression keywords are offered after new.
        if (m_isNew)
        {
          return false;
        }

        completions.Add(new CompletionInfo("new", string.Empty, string.Empty,
                                           $"{sortIndex:D4}_new", "new", CompletionKind.Keyword));
        sortIndex++;
        completions.Add(new CompletionInfo("default", string.Empty, string.Empty,
                                           $"{sortIndex:D4}_default", "default", CompletionKind.Keyword));
        sortIndex++;
        // These keywords have no index prefix, so they sort by their own text among the prefixed
        // items.
        completions.Add(new CompletionInfo("await", string.Empty, string.Empty,
                                           "await", "await", CompletionKind.Keyword));
        completions.Add(new CompletionInfo("delegate", string.Empty, string.Empty,
                                           "delegate", "delegate", CompletionKind.Keyword));
        completions.Add(new CompletionInfo("null", string.Empty, string.Empty,
                                           "null", "null", CompletionKind.Keyword));
        completions.Add(new CompletionInfo("sizeof", string.Empty, string.Empty,
                                           "sizeof", "sizeof", CompletionKind.Keyword));
        completions.Add(new CompletionInfo("typeof", string.Empty, string.Empty,
                                           "typeof", "typeof", CompletionKind.Keyword));
        completions.Add(new CompletionInfo("nameof", string.Empty, string.Empty,
                                           "nameof", "nameof", CompletionKind.Keyword));
        completions.Add(new CompletionInfo("checked", string.Empty, string.Empty,
                                           "checked", "checked", CompletionKind.Keyword));
        completions.Add(new CompletionInfo("unchecked", string.Empty, string.Empty,
                                           "unchecked", "unchecked", CompletionKind.Keyword));
        completions.Add(new CompletionInfo("stackalloc", string.Empty, string.Empty,
                                           "stackalloc", "stackalloc", CompletionKind.Keyword));
        return true;
      }
    }
    #endregion

    #region ** class: Init **

    /// <summary>
    /// Represents an initializer type member completion provider.
    /// </summary>
    protected class Init : Provider
    {
      /// <summary>
      /// Text for non-inductor assignment
      /// </summary>
      protected const string ASSIGN = " =";

      /// <summary>
      /// Text for inductor assignment
      /// </summary>
      protected const string ASSIGN_COL = " = {";

      /// <summary>
      /// Represents the type of object being initialized.
      /// </summary>
      protected readonly ITypeSymbol m_type;

      /// <summary>
      /// Represents the assignment properties to skip.
      /// </summary>
      protected readonly string[] m_skip;

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="type">The type of the object being initialized.</param>
      /// <param name="expressions">The initialize expression collection.</param>
      public Init(SyntaxContext context, ITypeSymbol type, IEnumerable<ExpressionSyntax> expressions) : base(context)
      {
        m_type = type;
        // Members already assigned in the initializer are not offered again. Only simple
        // identifier targets are collected.
        m_skip = expressions.OfType<AssignmentExpressionSyntax>()
                            .Select(e => e.Left)
                            .OfType<IdentifierNameSyntax>()
                            .Select(i => i.Identifier.Text)
                            .ToArray();
      }

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the provider.
      /// </summary>
      public override Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        var items = new List<CompletionInfo>();

        // Follow the compiler logic here, at least for fields and properties,
        // you cannot set readonly props unless you meet certain conditions.
        var symbols = m_context.Model.LookupSymbols(m_context.Position, container: m_type);
        foreach (var symbol in symbols.Where(s => s.DeclaredAccessibility == Accessibility.Public))
        {
          var name = GetName(symbol);
          if (m_skip.Contains(name)) continue;

          if (symbol is IFieldSymbol f)
          {
            // Static and read-only fields cannot be set in an object initializer.
            if (!f.IsStatic && !f.IsReadOnly)
            {
              items.Add(CreateInitCompletion(name, f, CompletionKind.Field, ASSIGN));
            }
            continue;
          }

          if (symbol is IPropertySymbol p)
          {
            // A get-only property is still offered when its type has an Add method, as an instance
            // method or an applicable extension method. It is then completed with "= {" for a
            // collection initializer.
            var cinit = CanUseCollectionInit(m_context, p.Type as INamedTypeSymbol);
            if (!p.IsStatic && (!p.IsReadOnly || cinit))
            {
              items.Add(CreateInitCompletion(name, p, CompletionKind.Property, cinit ? ASSIGN_COL : ASSIGN));
            }
          }
        }
        return Task.FromResult(items.AsEnumerable());
      }

      /// <summary>
      /// Determines whether the provided type can be initialized using collection initializer.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="type">The type being checked out.</param>
      protected static bool CanUseCollectionInit(SyntaxContext context, INamedTypeSymbol type)
      {
        if (type == null)
        {
          return false;
        }

        // Check for type extensions as well
        var id = "Add";
        var instances = context.Model.LookupSymbols(context.Position, container: type, name: id)
                                     .OfType<IMethodSymbol>()
                                     .Where(m => m.MethodKind == MethodKind.Ordinary &&
                                                 !m.IsStatic);
        var extensions = context.Model.LookupSymbols(context.Position, name: id).OfType<IMethodSymbol>()
                                     .Where(m => m.IsExtensionMethod)
                                     .Select(m => m.ReduceExtensionMethod(type))
                                     .Where(m => m != null);

        return instances.Concat(extensions).Any();
      }

      /// <summary>
      /// Gets the <see cref="CompletionInfo"/> for the specified initializing symbol.
      /// </summary>
      /// <param name="name">The name of the symbol.</param>
      /// <param name="symbol">The symbol to get info for.</param>
      /// <param name="kind">The completion kind for the symbol.</param>
      /// <param name="initPostfix">The init expression as a postfix string.</param>
      protected static CompletionInfo CreateInitCompletion(string name, ISymbol symbol, CompletionKind kind, string initPostfix)
      {
        var descr = GetDescription(symbol);
        var comit = GetCommitText(symbol) + initPostfix;
        // The display and commit texts carry the postfix, for example "Name =", while the sort
        // text is the bare name.
        return new CompletionInfo(name + initPostfix, string.Empty, descr, name, comit, kind);
      }
    }
    #endregion

    #region ** class Override: **

    /// <summary>
    /// Represents a class member inheritance type of member completion provider.
    /// </summary>
    protected class Override : Provider
    {
      /// <summary>
      /// The format used to compare overridable members.
      /// </summary>
      private static readonly SymbolDisplayFormat s_format
      = SymbolDisplayFormat.MinimallyQualifiedFormat.WithMemberOptions(SymbolDisplayMemberOptions.IncludeType |
                                                                       SymbolDisplayMemberOptions.IncludeParameters |
                                                                       SymbolDisplayMemberOptions.IncludeRef)
                                                    .WithMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.UseSpecialTypes);

      /// <summary>
      /// Syntax format
      /// </summary>
      private static readonly SymbolDisplayFormat s_methodformat = SymbolDisplayFormat.MinimallyQualifiedFormat.WithMemberOptions(SymbolDisplayMemberOptions.IncludeParameters)
                                                                                     .WithMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.UseSpecialTypes);

      /// <summary>
      /// The class syntax context.
      /// </summary>
      protected readonly ClassDeclarationSyntax m_declr;

      /// <summary>
      /// The class line-wise range at where completions take place.
      /// </summary>
      protected readonly Rhino.Runtime.Code.Text.TextRange m_range;

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="declr">The class declaration.</param>
      /// <param name="span">The token span to trigger out.</param>
      public Override(SyntaxContext context, ClassDeclarationSyntax declr, LinePositionSpan span) : base(context)
      {
        m_declr = declr;

        // The editor is 1 based, so lets adjust this
        var lin = span.Start.Line + 1;
        var elin = span.End.Line + 1;
        var ch = span.Start.Character + 1;
        var ech = span.End.Character + 1;
        m_range = new TextRange(lin, ch, elin, ech);
      }

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the provider.
      /// </summary>
      public override Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        // Get the class symbol, work from the base classes.
        if (m_context.Model.GetDeclaredSymbol(m_declr) is INamedTypeSymbol classType)
        {
          // Build completions
          var compltions = new List<CompletionInfo>();
          var members = classType.GetMembers();

          foreach (var prop in GetOverridableProperties(classType, members))
          {
            compltions.Add(CreateCompletion(prop));
          }

          foreach (var method in GetOverridableMethods(classType, members))
          {
            compltions.Add(CreateCompletion(method));
          }

          return Task.FromResult(compltions.AsEnumerable());
        }

        return Task.FromResult(Enumerable.Empty<CompletionInfo>());
      }

      /// <summary>
      /// Creates completion item for a property.
      /// </summary>
      private CompletionInfo CreateCompletion(IPropertySymbol property)
      {
        var name = property.Name;
        // Properties sort before ordinary methods ("0_" before "1_"). The common object and
        // dispose members use "_zzz_", which sorts after both under an ordinal comparison.
        var sort = "0_" + name;
        var text = "override " + name;
        var commit = GenerateCommitText(property);
        return new CompletionInfo(name, string.Empty, string.Empty,
                                  sort, text, commit, CompletionKind.Property,
                                  m_range);
      }

      /// <summary>
      /// Creates a completion item for a method.
      /// </summary>
      private CompletionInfo CreateCompletion(IMethodSymbol method)
      {
        var name = method.ToDisplayString(s_methodformat);

        string sort;
        switch (method.Name)
        {
          case "Equals":
          case "GetHashCode":
          case "GetType":
          case "ReferenceEquals":
          case "ToString":
          case "Dispose":
            sort = "_zzz_" + method.Name;
            break;
          default:
            sort = "1_" + method.Name;
            break;
        }

        var text = "override " + name;
        var commit = GenerateCommitText(method);
        return new CompletionInfo(name, string.Empty, string.Empty,
                                  sort, text, commit, CompletionKind.Method,
                                  m_range);
      }

      /// <summary>
      /// Gets overridable properties for the type.
      /// </summary>
      /// <param name="classType">The source type.</param>
      /// <param name="members">The source members.</param>
      private IEnumerable<IPropertySymbol> GetOverridableProperties(INamedTypeSymbol classType, ImmutableArray<ISymbol> members)
      {
        var symbols = new List<IPropertySymbol>();
        var hiden = new HashSet<string>();

        var baset = classType.BaseType;
        var mbprops = members.OfType<IPropertySymbol>().ToArray();

        while (baset != null)
        {
          foreach (var prop in baset.GetMembers().OfType<IPropertySymbol>())
          {
            // Its overridable or abstract, meaning we require implementations to be defined out.
            if (prop.IsVirtual || prop.IsAbstract || prop.IsOverride)
            {
              // May as well skip everything hidden along the chain.
              if (hiden.Contains(prop.ToDisplayString(s_format))) continue;

              // Compiler disallows to override accessors that are not public or usage of the protected keyword.
              if (prop.DeclaredAccessibility != Accessibility.Public &&
                  prop.DeclaredAccessibility != Accessibility.Protected) continue;

              // See if we already defined an overrided for this candidate, so it is skipped for us
              if (mbprops.Any(m => m.OverriddenProperty is IPropertySymbol s && SymbolEqualityComparer.Default.Equals(s, prop))) continue;

              // Completion item
              if (prop.IsSealed)
              {
                hiden.Add(prop.ToDisplayString(s_format));
              }
              else
              {
                symbols.Add(prop);
              }
            }
          }

          baset = baset.BaseType;
        }

        // The hash set removes the same symbol listed twice. Different symbols with the same
        // signature are both kept.
        return symbols.ToHashSet<IPropertySymbol>(SymbolEqualityComparer.Default);
      }

      /// <summary>
      /// Gets the overridable methods for the type.
      /// </summary>
      /// <param name="classType">The source type.</param>
      /// <param name="members">The source members.</param>
      private IEnumerable<IMethodSymbol> GetOverridableMethods(INamedTypeSymbol classType, ImmutableArray<ISymbol> members)
      {
        // Walks the base classes; property accessors are never suggested, and members
        // sealed along the chain are hidden from the candidates further down.
        var symbols = new List<IMethodSymbol>();
        var hiden = new HashSet<string>();

        var baset = classType.BaseType;
        var mbmeths = members.OfType<IMethodSymbol>().ToArray();

        while (baset != null)
        {
          foreach (var method in baset.GetMembers().OfType<IMethodSymbol>())
          {
            // Its overridable or abstract, meaning we require implementations to be defined out.
            if (method.IsVirtual || method.IsAbstract || method.IsOverride)
            {
              // We do not want to suggest accessors
              if (MethodKind.PropertyGet == method.MethodKind ||
                  MethodKind.PropertySet == method.MethodKind) continue;

              // Compiler disallows to override accessors that are not public or usage of the protected keyword.
              if (method.DeclaredAccessibility != Accessibility.Public &&
                  method.DeclaredAccessibility != Accessibility.Protected) continue;

              // May as well skip everything hidden along the chain.
              if (hiden.Contains(method.ToDisplayString(s_format))) continue;

              // See if we already defined an overrided for this candidate, so it is skipped for us
              if (mbmeths.Any(m => m.OverriddenMethod is IMethodSymbol s && SymbolEqualityComparer.Default.Equals(s, method))) continue;

              // Completion item
              if (method.IsSealed)
              {
                hiden.Add(method.ToDisplayString(s_format));
              }
              else
              {
                symbols.Add(method);
              }
            }
          }

          baset = baset.BaseType;
        }

        return symbols.ToHashSet<IMethodSymbol>(SymbolEqualityComparer.Default);
      }

      /// <summary>
      /// Generates the commit text to use on the editor.
      /// </summary>
      /// <param name="property">The basis for the commit text.</param>
      private string GenerateCommitText(IPropertySymbol property)
      {
        var text = new StringBuilder();

        // Create an overriden property with a readonly getter
        if (TryGetAccess(property, out string pacces, skipPublic: false))
        {
          text.Append(pacces);
          text.Append(' ');
        }

        text.Append("override ");
        text.AppendLine(property.ToDisplayString(s_format));

        text.AppendLine("{");
        text.Append('\t');

        // An accessor's modifier is written only when it is not public and differs from the
        // property's. For example, a public property with a protected setter produces "protected
        // set".
        if (TryGetAccess(property.GetMethod, out string gacces, skipPublic: true) && gacces != pacces)
        {
          text.Append(gacces);
          text.Append(' ');
        }

        text.Append("get => base.");
        text.Append(property.Name);
        text.AppendLine(";");

        // Create an overriden propert with a setter as well
        if (!property.IsReadOnly)
        {
          text.Append('\t');

          if (TryGetAccess(property.SetMethod, out string sacces, skipPublic: true) && sacces != pacces)
          {
            text.Append(sacces);
            text.Append(' ');
          }

          text.Append("set => base.");
          text.Append(property.Name);
          text.AppendLine(" = value;");
        }

        text.Append('}');
        return text.ToString();
      }

      /// <summary>
      /// Generates the commit text to use on the editor.
      /// </summary>
      /// <param name="method">The basis for the commit text.</param>
      /// <returns></returns>
      private string GenerateCommitText(IMethodSymbol method)
      {
        var text = new StringBuilder();

        if (TryGetAccess(method, out string macces, skipPublic: false))
        {
          text.Append(macces);
          text.Append(' ');
        }

        text.Append("override ");
        text.AppendLine(method.ToDisplayString(s_format));

        text.AppendLine("{");
        text.Append('\t');

        if (method.IsAbstract)
        {
          // An abstract member has no base implementation to call, so the body throws.
          text.AppendLine("throw new NotImplementedException();");
        }
        else
        {
          if (method.ReturnsVoid)
          {
            text.Append("base." + method.Name);
          }
          else
          {
            text.Append("return base." + method.Name);
          }

          text.Append('(');
          // Arguments are forwarded by name with their ref, ref readonly or out prefix. For
          // example, "return base.Foo(ref a, b);". In and by-value parameters get no prefix.
          var last = method.Parameters.Length - 1;
          for (var i = 0; i < method.Parameters.Length; i++)
          {
            var mparam = method.Parameters[i];
            switch (mparam.RefKind)
            {
              case RefKind.Ref:
                text.Append("ref ");
                break;
              case RefKind.RefReadOnly:
                text.Append("ref readonly ");
                break;
              case RefKind.Out:
                text.Append("out ");
                break;
              default:
                break;
            }
            text.Append(mparam.Name);

            if (i != last)
            {
              text.Append(", ");
            }
          }
          text.AppendLine(");");
        }
        text.Append('}');
        return text.ToString();
      }

      /// <summary>
      /// Gets the access modifier string for the provided syombol.
      /// </summary>
      /// <param name="s">The symbol</param>
      /// <param name="access">The access modifier</param>
      /// <param name="skipPublic">Whether to return the access for public properties.</param>
      private bool TryGetAccess(ISymbol s, out string access, bool skipPublic = false)
      {
        access = null;
        switch (s.DeclaredAccessibility)
        {
          case Accessibility.Public:
            if (!skipPublic)
            {
              access = "public";
              return true;
            }
            break;
          case Accessibility.Private:
            access = "private";
            return true;
          case Accessibility.Protected:
            access = "protected";
            return true;
          case Accessibility.Internal:
            access = "internal";
            return true;
          case Accessibility.ProtectedOrInternal:
            access = "protected internal";
            return true;
          case Accessibility.ProtectedAndInternal:
            // ProtectedAndInternal is written with the C# spelling "private protected".
            access = "private protected";
            return true;
          default:
            break;
        }
        return false;
      }
    }
    #endregion

    #region ** class Invoke **

    /// <summary>
    /// Represents a method invoke parameters type of member completion provider.
    /// </summary>
    protected class Invoke : Provider
    {
      /// <summary>
      /// The overloads collection.
      /// </summary>
      protected readonly IMethodSymbol[] m_overloads;

      /// <summary>
      /// Whether to include only ref targets.
      /// </summary>
      protected readonly bool? m_isRef;

      /// <summary>
      /// The zero-based index of the parameter to complete types for.
      /// -1 of none should be shown.
      /// </summary>
      protected readonly int m_index = -1;

      /// <summary>
      /// Initializes the provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="overloads">The method overloads.</param>
      /// <param name="index">The index of the current parameter being invoked.</param>
      /// <param name="isRef">Whether the trigger is a ref or out expression.</param>
      public Invoke(SyntaxContext context, IEnumerable<IMethodSymbol> overloads, int index, bool? isRef) : base(context)
      {
        m_overloads = overloads.ToArray();
        m_index = index;
        m_isRef = isRef;
      }

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the provider.
      /// </summary>
      public override async Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        // Create combined list of methods + variables + local types
        var cinfos = new List<CompletionInfo>();

        // Iterate all overloads zero-based index
        var sortIndex = 0;
        var needsoutext = false;
        var needsreftext = false;
        var needsbool = false;
        var targets = new HashSet<ITypeSymbol>(SymbolEqualityComparer.Default);
        // Only overloads with more parameters than the index qualify. For example, index 2 keeps
        // overloads with three or more parameters.
        var candidates = m_overloads.Where(c => c.Parameters.Length > m_index).ToArray();
        foreach (IMethodSymbol m in candidates)
        {
          // Get the parameter but skip of exceeds definitions
          var param = m.Parameters[m_index];
          // When the argument already starts with ref or out, only ref and out parameters
          // contribute. Otherwise every parameter does.
          if (m_isRef != true || param.RefKind == RefKind.Ref || param.RefKind == RefKind.Out)
          {
            // Parameter or its base type must be assignable to the target type
            var ptype = param.Type;
            switch (param.RefKind)
            {
              case RefKind.Ref:
                // The ref keyword is offered once, and only when the user has not typed ref or out
                // already.
                if (m_isRef != true && !needsreftext)
                {
                  needsreftext = true;
                  cinfos.Add(new CompletionInfo("ref", string.Empty, string.Empty,
                                                $"{sortIndex:D4}_ref", commit: "ref",
                                                CompletionKind.Keyword));
                  sortIndex++;
                } break;
              case RefKind.Out:
                if (m_isRef != true && !needsoutext)
                {
                  needsoutext = true;
                  cinfos.Add(new CompletionInfo("out", string.Empty, string.Empty,
                                                $"{sortIndex:D4}_out", commit: "out",
                                                CompletionKind.Keyword));
                  sortIndex++;

                  // Also offers an inline out declaration with the parameter's type, for example
                  // "out int ".
                  var text = "out " + ptype.ToDisplayString(s_signatureFormat) + " ";
                  cinfos.Add(new CompletionInfo(text, string.Empty, string.Empty,
                                                $"{sortIndex:D4}_" + text, commit: text,
                                                CompletionKind.Snippet));
                  sortIndex++;
                } break;
            }

            // Check out bool type
            if (ptype.SpecialType == SpecialType.System_Boolean && !needsbool)
            {
              needsbool = true;
              AppendBoolKeywords(cinfos, ref sortIndex);
              sortIndex++;
            }

            targets.Add(ptype);
          }
        }

        // Get completion items when theres targets to look for.
        if (candidates.Length > 0)
        {
          // Check which symbols are accessible from the context.
          foreach (var symbol in await GetRecommendedSymbolsAsync())
          {
            if (TryParseCompletionKind(symbol, out var kind))
            {
              foreach (var c in CreateTypeCompletions(symbol, targets, kind, ref sortIndex))
              {
                cinfos.Add(c);
              }
            }
          }
        }
        return cinfos;
      }
    }
    #endregion

    #region ** class Case: **

    /// <summary>
    /// Represents completion providers for case expressions.
    /// </summary>
    protected class Case : Provider
    {
      /// <summary>
      /// The target type member being initialized with an expression.
      /// </summary>
      protected readonly ITypeSymbol m_type;

      /// <summary>
      /// Initializes the completion provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="type">THe type of object being initialized.</param>
      public Case(SyntaxContext context, ITypeSymbol type) : base(context)
      {
        m_type = type;
      }

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the provider.
      /// </summary>
      public override async Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        var sortIndex = 0;
        var cinfos = new List<CompletionInfo>();
        TryAppendBoolKeywords(cinfos, ref sortIndex);

        // Handles all of the other types
        var targets = new ITypeSymbol[] { m_type };

        // Check which symbols are accessible from the context.
        foreach (var symbol in await GetRecommendedSymbolsAsync(true))
        {
          if (TryParseCompletionKind(symbol, out var kind))
          {
            foreach (var c in CreateTypeCompletions(symbol, targets, kind, ref sortIndex))
            {
              cinfos.Add(c);
            }
          }
        }
        return cinfos;
      }

      private bool TryAppendBoolKeywords(IList<CompletionInfo> completions, ref int sortIndex)
      {
        if (m_type.SpecialType == SpecialType.System_Boolean)
        {
          AppendBoolKeywords(completions, ref sortIndex);
          return true;
        }
        return false;
      }
    }
    #endregion

    #region ** class Return: **

    /// <summary>
    /// Represents a method return type of member completion provider.
    /// </summary>
    protected class Return : Provider
    {
      /// <summary>
      /// Whether the target type is defined.
      /// </summary>
      protected readonly bool m_hasType;

      /// <summary>
      /// An explicit return type by this method, if any.
      /// </summary>
      protected readonly TypeSyntax m_type;

      /// <summary>
      /// Initializes the completion provider, with no specified return type.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      public Return(SyntaxContext context) : base(context) {}

      /// <summary>
      /// Initializes the completion provider, with an explicit return type.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      /// <param name="type">The expected return type for the statement.</param>
      public Return(SyntaxContext context, TypeSyntax type) : base(context)
      {
        m_hasType = true;
        m_type = type;
      }

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the provider.
      /// </summary>
      public override async Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        // Check if the return type is well known by type
        if (TryGetTypeName(m_type, out string name))
        {
          var symbols = m_context.Model.LookupSymbols(m_context.Position, name: name).OfType<INamedTypeSymbol>();
          if (symbols != null && symbols.Any())
          {
            return await GetSpecificCompletionsAsync(symbols.ToArray());
          }
        }

        // Nothing to do with other cases atm.
        return Enumerable.Empty<CompletionInfo>();
      }

      /// <summary>
      /// Gets the <see cref="CompletionInfo"/> for assignment where type is specified.
      /// </summary>
      /// <param name="targets">The types being returned.</param>
      private async Task<IEnumerable<CompletionInfo>> GetSpecificCompletionsAsync(IEnumerable<INamedTypeSymbol> targets)
      {
        var sortIndex = 0;
        var cinfos = new List<CompletionInfo>();
        TryAppendBoolKeywords(cinfos, ref sortIndex);

        // Check which symbols are accessible from the context.
        foreach (var symbol in await GetRecommendedSymbolsAsync(true))
        {
          if (TryParseCompletionKind(symbol, out var kind))
          {
            foreach (var c in CreateTypeCompletions(symbol, targets, kind, ref sortIndex))
            {
              cinfos.Add(c);
            }
          }
        }

        return cinfos;
      }

      /// <summary>
      /// Attempts to append bool completions.
      /// </summary>
      /// <param name="completions">The completions.</param>
      private bool TryAppendBoolKeywords(IList<CompletionInfo> completions, ref int sortIndex)
      {
        // Only the bool keyword triggers true and false here, not a Boolean identifier.
        if (m_hasType &&
            m_type is PredefinedTypeSyntax p &&
            p.Keyword.IsKind(SyntaxKind.BoolKeyword))
        {
          AppendBoolKeywords(completions, ref sortIndex);
          return true;
        }
        return false;
      }
    }
    #endregion

    #region ** class Bases: **

    /// <summary>
    /// Represents class and interface bases completion provider.
    /// </summary>
    protected class Bases : Provider
    {
      /// <summary>
      /// Gets the filter to use on base completions.
      /// </summary>
      public static IProviderFilter Filter { get; } = new F();

      /// <summary>
      /// Initializes the provider.
      /// </summary>
      /// <param name="context">The completion syntax context.</param>
      public Bases(SyntaxContext context) : base(context) {}

      /// <summary>
      /// Gets a <see cref="CompletionInfo"/> array for the provider.
      /// </summary>
      public override async Task<IEnumerable<CompletionInfo>> GetCompletionsAsync()
      {
        var cinfos = new List<CompletionInfo>();

        // Check which symbols are accessible from the context.
        foreach (var symbol in await GetRecommendedSymbolsAsync(true))
        {
          if (TryParseCompletionKind(symbol, out var kind) && Filter.Passes(symbol, kind))
          {
            cinfos.Add(CreateCompletion(symbol, kind));
          }
        }
        return cinfos;
      }

      /// <summary>
      /// Represents a filter for bases completions.
      /// </summary>
      private sealed class F : IProviderFilter
      {
        public bool Passes(ISymbol symbol, CompletionKind kind)
        {
          switch (kind)
          {
            case CompletionKind.Class:
            case CompletionKind.Interface:
              // Sealed types cannot be bases and are dropped. Namespaces pass so that qualified
              // base names can be typed.
              return !(symbol is INamedTypeSymbol s && s.IsSealed);
            case CompletionKind.Module:
              return true;
            default:
              return false;
          }
        }
      }
    }
    #endregion

  }
}
