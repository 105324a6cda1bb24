// Stand-in for the host's script runtime (Rhino.Runtime.Code): base of a script of a language, and the run
// pipeline: the language builds the script text (through its transformers) unless a build for it is cached,
// runs it with the run's inputs, and turns what went wrong into an ExecuteException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Execution.Debugging;
using Rhino.Runtime.Code.Languages;
using Rhino.Runtime.Code.Text;

namespace Rhino.Runtime.Code
{
  public abstract partial class Code : ICode, IThisCode
  {
    protected Code(ILanguage language)
    {
      Language = language;
      Uri = new Uri("memory:///" + Id.ToString("N"));
      Text = CreateTextContainer();
      References = new CodeReferences(this);
    }

    public Guid Id { get; } = Guid.NewGuid();

    /// <summary>Where the script is stored; an in-memory uri for a script that is not.</summary>
    public Uri Uri { get; set; }

    public string Title { get; set; }

    public TextContainer Text { get; }

    public ILanguage Language { get; }

    public LanguageSpec LanguageSpec => new LanguageSpec(Language?.Id?.Taxonomy);

    public IEnviron Environ { get; set; }

    public CodeParams Inputs { get; } = new CodeParams();

    public CodeParams Outputs { get; } = new CodeParams();

    /// <summary>Assemblies the script is compiled against, besides the language's own.</summary>
    public CodeReferences References { get; }

    public CodeLibraries Libraries { get; } = new CodeLibraries();

    public IThisCode This => this;

    public ContextTracker ContextTracker { get; } = new ContextTracker();

    public DebugControls DebugControls { get; } = new DebugControls();

    #region Run

    /// <summary>Builds (unless cached) and runs the script; a failure is thrown as ExecuteException.</summary>
    public void Run(RunContext context)
    {
      var build = new BuildContext(context.BuildKind) { CachePolicy = context.CachePolicy };
      build.Options.Merge(GetContextOptionsDefaults());
      build.Options.Merge(context.Options);

      ContextTracker.CurrentContext = new ContextIdentity(Guid.NewGuid());
      BeginStreams(context);
      if (context.Tracer is object)
        BeginTrace(context.Tracer);
      try
      {
        if (!IsCached(build))
          Compile(build);

        ExecuteAsync(context).GetAwaiter().GetResult();
      }
      catch (Exception e)
      {
        if (e is TargetInvocationException invoke && invoke.InnerException is object)
          e = invoke.InnerException;
        throw ParseException(context, e);
      }
      finally
      {
        if (context.Tracer is object)
          EndTrace();
        EndStreams(context.ResetStreamPolicy);
      }
    }

    /// <summary>The script text as the build of the given kind compiles it.</summary>
    public string TransformText(BuildContext context)
    {
      Text.Transformers.Transform(context, this, Text, out var text, Text.TransformOptions);
      return text;
    }

    public PackageSpecs QueryPackageSpecs() => Text.GetPackageSpecs();

    /// <summary>An exception the host already knows how to report (e.g. one a script run threw before).</summary>
    public bool TryParseKnownException(RunContext context, Exception exception, out ExecuteException known)
    {
      while (exception is TargetInvocationException invoke && invoke.InnerException is object)
        exception = invoke.InnerException;
      known = exception as ExecuteException;
      return known is object;
    }

    internal IEnumerable<SourceCode> GetReferencedSourcesOfText() => GetReferencedSources();

    #endregion

    #region Language overrides

    public virtual bool IsCached() => false;
    public virtual bool IsCached(BuildContext context) => false;
    public virtual void ExpireCache() { }

    protected abstract void Compile(BuildContext context);
    protected abstract void Execute(RunContext context);

    protected virtual Task ExecuteAsync(RunContext context)
    {
      Execute(context);
      return Task.CompletedTask;
    }

    protected virtual ExecuteException ParseException(RunContext context, Exception exception)
      => TryParseKnownException(context, exception, out var known) ? known : new ExecuteException(exception.Message, exception.StackTrace, TextPosition.None, exception);

    protected virtual void BeginStreams(RunContext context) { }
    protected virtual void EndStreams(ResetStreamPolicy resetPolicy) { }
    protected virtual void BeginTrace(IExecTracer tracer) { }
    protected virtual void EndTrace() { }

    public virtual ReadOnlyContextOptions GetContextOptionsDefaults() => new ReadOnlyContextOptions(new Dictionary<string, object>());

    protected virtual TextContainer CreateTextContainer() => new TextContainer(this);

    protected virtual IEnumerable<SourceCode> GetReferencedSources() => Enumerable.Empty<SourceCode>();

    protected virtual void OnReferenceAdded(CompileReference item) { }
    protected virtual void OnReferenceRemoved(CompileReference item) { }

    #endregion

    /// <summary>The assemblies a script references; adding or removing one tells the script.</summary>
    public sealed partial class CodeReferences : IEnumerable<CompileReference>
    {
      readonly Code m_code;
      readonly List<CompileReference> m_references = new List<CompileReference>();

      internal CodeReferences(Code code) => m_code = code;

      public void Add(CompileReference reference)
      {
        if (m_references.Contains(reference))
          return;
        m_references.Add(reference);
        m_code.OnReferenceAdded(reference);
      }

      public bool Remove(CompileReference reference)
      {
        if (!m_references.Remove(reference))
          return false;
        m_code.OnReferenceRemoved(reference);
        return true;
      }

      public IEnumerator<CompileReference> GetEnumerator() => m_references.GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
  }
}
