/*
 * Turns a C# script into a compiled assembly and supplies editor support: diagnostics, hovers,
 * completions and signatures. At construction it builds a reference specifier and three
 * transformers and registers them on the text. The script transformer wraps the code into a script
 * class for default builds, the tracer serves debug builds, and the complete transformer serves
 * editor support. Builds gather `load` sources, turn `#r`/`#load` directives into comments, add an
 * assembly-info source and compile with options read from the build context. Editor support goes
 * through a completion provider that exists only between BeginSupport and EndSupport and follows
 * the code's references as they change.
 */
namespace Rhino.Runtime.Code.Languages.Roslyn
{
  using Microsoft.CodeAnalysis.CSharp;
  using Microsoft.CodeAnalysis.Text;
  using Rhino.Runtime.Code.Diagnostics;
  using Rhino.Runtime.Code.Execution;
  using Rhino.Runtime.Code.Execution.Roslyn;
  using Rhino.Runtime.Code.Languages.Roslyn.Core;
  using Rhino.Runtime.Code.Text;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Text;
  using System.Threading.Tasks;

  public abstract class CSharpCode : RoslynCode<LanguageVersion>
  {
    protected const string CSHARP_COMPILER_OPTIMIZE = "csharp.compiler.optimize";

    protected const string CSHARP_COMPILER_UNSAFE = "csharp.compiler.unsafe";

    /// <summary>
    /// Diagnostics whose Id is in this set are dropped by FilterDiagnosis before they are reported.
    /// </summary>
    protected static readonly HashSet<string> s_skippedMessages = new HashSet<string>()
    {
      "CS1633",
      "CS7011",
      "CS8097",
      "CS8805",
    };

    protected readonly ICodeSourceTransformer m_scriptTransformer;

    protected readonly ICodeSourceTransformer m_scriptTraceTransformer;

    protected readonly ISupportCompleteTransformer m_completeTransformer;

    protected readonly ICodeSpecifier<ReferenceSpecResult> m_referenceSpecifier;

    /// <summary>
    /// Null until BeginSupport succeeds and again after EndSupport; while it is null, hover,
    /// completion and signature requests return empty sequences.
    /// </summary>
    protected ICSharpCompletionProvider m_completionProvider;

    public CSharpCode(Languages.ILanguage lang, Environments.IEnviron env, LanguageVersion langVersion,
      string text, bool readOnly) : base(lang, env, text, readOnly)
    {
      // LanguageVersion must be set before the factory calls below, because
      // CreateCompleteTransformer and the tracer transformer's constructor read it. The factories
      // are virtual and run from this constructor, so an override runs before a derived class's
      // constructor body.
      this.LanguageVersion = langVersion;

      this.Title = "Untitled.cs";

      this.m_referenceSpecifier = this.CreateReferenceSpecifier();
      this.m_scriptTransformer = this.CreateScriptTransformer();
      this.m_scriptTraceTransformer = this.CreateTracerTransformer();
      this.m_completeTransformer = this.CreateCompleteTransformer();

      // The complete transformer goes on the support chain, the script transformer on the default
      // source group and the tracer on the debug group, so each build kind gets its own rewrite.
      this.Text.Transformers.Support.Push(this.m_completeTransformer);
      this.Text.Transformers.Push(SourceGroup.Default, this.m_scriptTransformer);
      this.Text.Transformers.Push(SourceGroup.Debug, this.m_scriptTraceTransformer);
    }

    protected override IEnumerable<Execution.SourceCode> GetReferencedSources()
    {
      // Sources come from the `load` lines the specifier finds; with none found, this is the empty
      // array of ReferenceSpecResult.NotSpecified.
      var result = this.m_referenceSpecifier.Specify(this);

      return result.Sources;
    }

    public override ReadOnlyContextOptions GetContextOptionsDefaults() =>
      new ReadOnlyContextOptions(new Dictionary<string, object>()
      {
        {CSHARP_COMPILER_OPTIMIZE, false},
        {CSHARP_COMPILER_UNSAFE, false}
      });

    protected override IEnumerable<CompileSource> GetTextReferenceSources()
    {
      foreach (var codeSource in this.Text.References)
      {
        // Each referenced text gets the same `#r`/`#load` rewrite as the main script, so those
        // lines become comments the compiler ignores.
        var text = CSharpCodeScriptTransformer.TransformCompilerDirectives(codeSource.Text);

        yield return new CompileSource(text, codeSource.Uri);
      }
    }

    protected override IEnumerable<Diagnostic> FilterDiagnosis(Diagnosis diagnosis)
      => diagnosis.Where(d => !s_skippedMessages.Contains(d.Id));

    protected override RoslynCompileCache CreateCache(Assembly cache, BuildContext context)
      => new CSharpCompileCache(this, cache, context);

    protected override bool TryCompile(BuildContext context, ICollection<CompileSource> sources,
      ICollection<CompileReference> compileRefs,
      out MemoryStream assembly, out Diagnosis diagnosis)
    {
      var csOpt = context.Options.Get(CSHARP_COMPILER_OPTIMIZE, false);
      var csUnsafe = context.Options.Get(CSHARP_COMPILER_UNSAFE, false);

      // The assembly name is the lower-cased Id plus ".dll", so each code object compiles under
      // its own name; the version is derived from a time stamp and the build kind.
      var asmName = this.Id.ToString().ToLower() + ".dll";
      var asmVersion = BuildContext.GetVersionFromTimeStamp(0, (int)context.BuildKind);

      var assemblyInfo = CSharpCompiler.CreateCodeAssemblyInfo(this.Id, asmName, asmVersion, this.Id);

      // The assembly-info source is appended to the caller's collection, so this call changes the
      // sources it was given.
      sources.Add(assemblyInfo.GetCompileSource());

      return CSharpCompiler.TryCompile(
        new CSharpCompileRequest(context, this.LanguageVersion, asmName, sources, compileRefs,
          null, csOpt, csUnsafe), out assembly, out diagnosis);
    }

    protected override void BeginSupport()
    {
      try
      {
        // The provider is stored only after its references have loaded; if either step throws, the
        // error is logged and m_completionProvider is not assigned.
        var completion = this.CreateCompletionProvider();

        this.TryUpdateCompletionReferences(completion);

        this.m_completionProvider = completion;
      }
      catch (Exception ex)
      {
        RhinoCode.Logger.Error($"Error creating C# completion provider | {ex}");
      }
    }

    protected override void EndSupport()
    {
      this.m_completionProvider = default;
    }

    protected override IEnumerable<Diagnostic> GetDiagnostics()
    {
      // References are refreshed first so the provider sees packages and references added since
      // the last call; with no provider this does nothing.
      this.TryUpdateCompletionReferences(this.m_completionProvider);

      var context = new BuildContext(BuildKind.Default);

      // apply options
      if (this.Text.GetExecSpecs().TryGetContextOptions(out var options))
        context.Options.Merge(options);

      // build the script code
      var scriptTransformer = new CSharpCodeScriptTransformer(this);

      // A fresh script transformer stands in for m_scriptTransformer because Transform sets the
      // transformer's PositionConverter, which leaves the shared transformer's converter
      // untouched. Every other default transformer is pushed as it is, walking OfSource in
      // reverse.
      var transformer = new TransformerStack();
      {
        var transformers = this.Text.Transformers.OfSource(BuildKind.Default).Reverse();
        foreach (var xTransformer in transformers)
        {
          if (ReferenceEquals(xTransformer, this.m_scriptTransformer))
            transformer.Push(SourceGroup.Default, scriptTransformer);
          else
            transformer.Push(SourceGroup.Default, xTransformer);
        }
      }

      transformer.Transform(context, this, this.Text, out var xformCode, this.Text.TransformOptions);

      var source = new CompileSource(xformCode, this.Uri.ToString());

      // compile
      if (this.TryCompile(context, source, out var _, out var diagnosis))
        return Diagnosis.Empty;

      // On failure, diagnostic positions are mapped back from the transformed script to the user's
      // text through the same stack that produced it; success yields Diagnosis.Empty.
      return new Diagnosis(transformer.ConvertPositions(BuildKind.Default, diagnosis));
    }

    protected override IEnumerable<HoverInfo> GetHovers(SupportRequest request, int position, HoverOptions options)
    {
      if (this.m_completionProvider == null)
        return Enumerable.Empty<HoverInfo>();

      // when the text tranformed by others before transform chain invoked, position could not match anymore
      // should consider it
      string xcode;
      int xposition;
      // TryGetTransformed succeeds when the text was already rewritten before this chain; its
      // transformed text and position are then used instead of the raw text and caret.
      if (this.Text.TryGetTransformed(position, options, out xcode, out xposition))
        xcode = this.GetSupportText(xcode, xposition, out xposition);
      else
        xcode = this.GetSupportText(this.Text, position, out xposition);

      // for memory safe, always wrap async call in Task.Run
      return Task.Run(() => this.m_completionProvider.GetHoverInfosAsync(xcode, xposition)).GetAwaiter().GetResult();
    }

    protected override IEnumerable<CompletionInfo> GetCompletions(SupportRequest request, int position,
      CompleteOptions options)
    {
      if (this.m_completionProvider == null)
        return Enumerable.Empty<CompletionInfo>();

      var includeSnippets = options.Snippets ?? false;

      // when the text tranformed by others before transform chain invoked, position could not match anymore
      // should consider it
      string xcode;
      int xposition;
      if (this.Text.TryGetTransformed(position, options, out xcode, out xposition))
        xcode = this.GetSupportText(xcode, xposition, out xposition);
      else
        xcode = this.GetSupportText(this.Text, position, out xposition);

      // for memory safe, always wrap async call in Task.Run
      return Task.Run(() => this.m_completionProvider.GetCompletionItemsAsync(xcode, xposition, includeSnippets))
        .GetAwaiter().GetResult();
    }

    protected override IEnumerable<SignatureInfo> GetSignatures(SupportRequest request, int position,
      CompleteSignatureOptions options)
    {
      if (this.m_completionProvider == null)
        return Enumerable.Empty<SignatureInfo>();

      // when the text tranformed by others before transform chain invoked, position could not match anymore
      // should consider it
      string xcode;
      int xposition;
      if (this.Text.TryGetTransformed(position, options, out xcode, out xposition))
        xcode = this.GetSupportText(xcode, xposition, out xposition);
      else
        xcode = this.GetSupportText(this.Text, position, out xposition);

      return Task.Run(() => this.m_completionProvider.GetSignatureItems(xcode, xposition)).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Rewrites directives in the text, moving the caret into xformedPosition, then appends every
    /// referenced source after it, each followed by a line holding only ";". Because the extra code
    /// follows the script, the adjusted position still points to the same place while the provider
    /// also sees what the `load` lines bring in. With no referenced sources, the rewritten text is
    /// returned as is.
    /// </summary>
    protected string GetSupportText(string text, int position, out int xformedPosition)
    {
      // the code will be transformed, revert back to the origin
      // and append referenced sources at the end of the code
      // so that we got a complete script for completion and signature

      text = CSharpCompleteTransformer.TransformCompilerDirectives(text, position,
        out xformedPosition);

      var referecnedSources = this.GetTextReferenceSources().ToArray();
      if (referecnedSources.Length > 0)
      {
        var sb = new StringBuilder();

        // it is important to terminate script with new line, causing syntax error
        sb.AppendLine(text);
        // a dummy expression to prevent completion weired results ()()
        sb.AppendLine(";");

        foreach (var source in referecnedSources)
        {
          sb.AppendLine(source.Text);
          sb.AppendLine(";");
        }

        return sb.ToString();
      }

      return text;
    }

    /// <summary>
    /// Added and removed references are passed to the provider by Name when a provider exists; the
    /// base handling always runs first.
    /// </summary>
    protected override void OnReferenceAdded(CompileReference item)
    {
      base.OnReferenceAdded(item);

      this.m_completionProvider?.AddAssembly(item.Name);
    }

    protected override void OnReferenceRemoved(CompileReference item)
    {
      base.OnReferenceRemoved(item);

      this.m_completionProvider?.RemoveAssembly(item.Name);
    }

    protected virtual ICodeSpecifier<ReferenceSpecResult> CreateReferenceSpecifier()
      => new CSharpCodeReferenceSpecifier();

    protected virtual ICodeSourceTransformer CreateScriptTransformer()
      => new CSharpCodeScriptTransformer(this);

    protected virtual ICodeSourceTransformer CreateTracerTransformer()
      => new CSharpCodeTracerTransformer(this);

    protected virtual ISupportCompleteTransformer CreateCompleteTransformer()
      => new CSharpCompleteTransformer(this.LanguageVersion);

    protected virtual ICSharpCompletionProvider CreateCompletionProvider()
      => new CSharpCompletionProvider(this);

    /// <summary>
    /// Package references reach the provider only when TryResolveReferences succeeds; the code's
    /// own References are added in every case, and a null provider skips everything.
    /// </summary>
    protected virtual void TryUpdateCompletionReferences(ICSharpCompletionProvider provider = null)
    {
      if (provider == null)
        return;

      var packageSpecs = this.Text.GetPackageSpecs();

      if (packageSpecs.Packages.TryResolveReferences(this, out var compileRefs, out var diagis))
      {
        AddReferences(provider, compileRefs);
      }

      AddReferences(provider, this.References);
    }

    /// <summary>
    /// Only references yielded by GetAssemblies are added, each by its file path.
    /// </summary>
    protected static void AddReferences(ICSharpCompletionProvider provider, IEnumerable<CompileReference> references)
    {
      foreach (var refPath in references.GetAssemblies().Select(r => r.Path))
        provider.AddAssembly(refPath);
    }
  }
}
