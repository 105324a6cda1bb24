/*
 * Turns a script's text into a compiled, in-memory assembly and runs it, for languages built on
 * Roslyn. Compile merges the runtime, platform, package, code and library references with the
 * transformed text, loads the resulting bytes as an assembly and keeps it in m_cache. Execute and
 * ExecuteAsync then run the script through that cache, so Compile must have succeeded first.
 * Console output is redirected through static fields guarded by one lock, so code objects of the
 * same language version share a single redirection. Editor support calls arrive through the
 * IRoslynLanguageSource interface and are forwarded to abstract members that subclasses implement.
 */
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Execution.Roslyn;
using System.IO;
using Rhino.Runtime.Code.Languages.Roslyn;
using Rhino.Runtime.Code.Optional;
using Rhino.Runtime.Code.Exceptions;
using System;
using Rhino.Runtime.Code.Text;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Reflection;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  public abstract class RoslynCode<TLangVersion> : Code, IRoslynLanguageSource
  {
    // Streams
    private static readonly object s_iolock = new object();
    /// <summary>
    /// Because these fields are static in a generic class, each closed type
    /// RoslynCode&lt;TLangVersion&gt; has its own copy, shared by all code objects of that language
    /// version. This flag is true while BeginStreams has redirected at least one Console stream.
    /// </summary>
    private static bool s_hasStreams = false;
    /// <summary>
    /// The Console writers that were active before redirection, kept so that
    /// ResetStreamPolicy.Previous can put them back; null when that stream was not redirected.
    /// </summary>
    private static TextWriter s_stdout_prev = null;
    private static TextWriter s_stderr_prev = null;

    // Caching
    protected RoslynCompileCache m_cache;

    public TLangVersion LanguageVersion { get; protected set; }

    #region Constructors

    protected RoslynCode(ILanguage lang, IEnviron env, string text, bool readOnly)
      : base(lang)
    {
      Text.Set(text);
      Text.IsReadOnly = readOnly;
      Environ = env;
    }

    #endregion

    #region Support

    protected abstract void BeginSupport();
    protected abstract void EndSupport();
    protected abstract IEnumerable<Diagnostic> GetDiagnostics();
    protected abstract IEnumerable<HoverInfo> GetHovers(SupportRequest request, int position, HoverOptions options);
    protected abstract IEnumerable<CompletionInfo> GetCompletions(SupportRequest request, int position, CompleteOptions options);
    protected abstract IEnumerable<SignatureInfo> GetSignatures(SupportRequest request, int position, CompleteSignatureOptions options);

    /// <summary>
    /// These explicit implementations let the language server reach the protected support members
    /// without making them public.
    /// </summary>
    void IRoslynLanguageSource.BeginSupport()
    {
      BeginSupport();
    }

    void IRoslynLanguageSource.EndSupport()
    {
      EndSupport();
    }

    IEnumerable<Diagnostic> IRoslynLanguageSource.GetDiagnostics()
    {
      return GetDiagnostics();
    }

    IEnumerable<HoverInfo> IRoslynLanguageSource.GetHovers(SupportRequest request, int position, HoverOptions options)
    {
      return GetHovers(request, position, options);
    }

    IEnumerable<CompletionInfo> IRoslynLanguageSource.GetCompletions(SupportRequest request, int position, CompleteOptions options)
    {
      return GetCompletions(request, position, options);
    }

    IEnumerable<SignatureInfo> IRoslynLanguageSource.GetSignatures(SupportRequest request, int position, CompleteSignatureOptions options)
    {
      return GetSignatures(request, position, options);
    }

    #endregion

    #region Life Cycle

    /// <summary>
    /// A missing cache counts as not cached; otherwise the cache decides whether it is still valid
    /// for this code, or for this code and build context.
    /// </summary>
    public override bool IsCached() => m_cache?.IsValid(this) ?? false;

    public override bool IsCached(BuildContext context) => m_cache?.IsValid(this, context) ?? false;

    public sealed override void ExpireCache()
    {
      m_cache = null;
    }

    #endregion

    #region Execute

    /// <summary>
    /// The first caller to redirect wins: while s_hasStreams is set, later calls return without
    /// touching the Console. With only an output stream, for example, stdout is redirected, stderr
    /// is left alone and the flag still becomes true.
    /// </summary>
    protected override void BeginStreams(RunContext context)
    {
      lock (s_iolock)
      {
        if (s_hasStreams)
          return;

        if (context.HasOutputStream)
        {
          s_stdout_prev = Console.Out;
          // AutoFlush pushes each write straight to the context stream instead of buffering it.
          Console.SetOut(new StreamWriter(context.OutputStream) { AutoFlush = true });
        }

        if (context.HasErrorStream)
        {
          s_stderr_prev = Console.Error;
          Console.SetError(new StreamWriter(context.ErrorStream) { AutoFlush = true });
        }

        s_hasStreams = context.HasOutputStream || context.HasErrorStream;
      }
    }

    /// <summary>
    /// Does nothing unless BeginStreams actually redirected something, and clears the flag
    /// afterwards so that the next run can redirect again.
    /// </summary>
    protected override void EndStreams(ResetStreamPolicy resetPolicy)
    {
      lock (s_iolock)
      {
        if (!s_hasStreams)
          return;

        switch (resetPolicy)
        {
          case ResetStreamPolicy.Platform:
            // The saved writers are disposed before fresh writers over the platform streams
            // replace the redirected ones.
            DisposePrevStreams();

            Console.SetOut(new StreamWriter(PlatformStream.CreateOutput()) { AutoFlush = true });
            Console.SetError(new StreamWriter(PlatformStream.CreateError()) { AutoFlush = true });
            break;

          case ResetStreamPolicy.Previous:
            // When a stream was never redirected, its saved writer is null and the runtime default
            // is used instead; the saved writers are not disposed here.
            Console.SetOut(s_stdout_prev ?? RoslynLanguageRuntime.DefaultStandardOutput);
            Console.SetError(s_stderr_prev ?? RoslynLanguageRuntime.DefaultStandardError);
            break;

          case ResetStreamPolicy.Default:
          default:
            DisposePrevStreams();

            Console.SetOut(RoslynLanguageRuntime.DefaultStandardOutput);
            Console.SetError(RoslynLanguageRuntime.DefaultStandardError);
            break;
        }

        s_hasStreams = false;
      }
    }

    /// <summary>
    /// Only saved writers that are StreamWriters, and not the runtime defaults, are disposed; both
    /// fields are cleared either way.
    /// </summary>
    private void DisposePrevStreams()
    {
      if (s_stdout_prev != RoslynLanguageRuntime.DefaultStandardOutput)
        (s_stdout_prev as StreamWriter)?.Dispose();

      s_stdout_prev = null;

      if (s_stderr_prev != RoslynLanguageRuntime.DefaultStandardError)
        (s_stderr_prev as StreamWriter)?.Dispose();

      s_stderr_prev = null;
    }

    protected override void BeginTrace(IExecTracer tracer)
    {
      RoslynTracer.Tracker.BeginTrack(this, tracer);
    }

    protected override void EndTrace()
    {
      RoslynTracer.Tracker.EndTrack(this);
    }

    protected override void Compile(BuildContext context)
    {
      // The code's Uri is passed along with the transformed text so that the compiler can tie
      // diagnostics to this source.
      var source = new CompileSource(TransformText(context), Uri.ToString());

      if (TryCompile(context, source, out MemoryStream assemblyRaw, out IEnumerable<Diagnostic> diagnostics))
      {
        Assembly assembly = Assembly.Load(assemblyRaw.ToArray());
        m_cache = CreateCache(assembly, context);
      }
      else
      {
        // Diagnostic positions refer to the transformed text, so they are mapped back onto the
        // user's text before the exception is raised.
        throw new CompileException(Text.Transformers.ConvertPositions(context.BuildKind, diagnostics));
      }
    }

    protected override void Execute(RunContext context)
    {
      var previousCulture = Thread.CurrentThread.CurrentCulture;
      try
      {
        // The script runs under the runtime's culture, which affects number and date formatting.
        Thread.CurrentThread.CurrentCulture = Language.Runtime.CurrentCulture;

        m_cache.RunScript(This, context);
      }
      catch (Exception e)
      {
        // In Debug builds, exceptions that TryParseKnownException does not recognise are traced
        // with this code's Id and Uri; the bare throw keeps the original stack trace.
        if (BuildKind.Debug == context.BuildKind && !TryParseKnownException(context, e, out _))
          RoslynTracer.TraceCatch(Id, Uri, e);

        throw;
      }
      finally
      {
        // The culture is restored whether the script succeeds or throws.
        Thread.CurrentThread.CurrentCulture = previousCulture;
      }
    }

    protected override async Task ExecuteAsync(RunContext context)
    {
      try
      {
        // Only a cache that reports an async entry point is awaited directly; otherwise the base
        // class's asynchronous path is used.
        if (m_cache.IsAsyncRunScript)
        {
          var previousCulture = Thread.CurrentThread.CurrentCulture;
          Thread.CurrentThread.CurrentCulture = Language.Runtime.CurrentCulture;

          await m_cache.RunScriptAsync(This, context);

          // The culture is put back once the awaited run returns.
          Thread.CurrentThread.CurrentCulture = previousCulture;
        }
        else
          await base.ExecuteAsync(context);
      }
      catch (Exception e)
      {
        if (BuildKind.Debug == context.BuildKind && !TryParseKnownException(context, e, out _))
          RoslynTracer.TraceCatch(Id, Uri, e);

        throw;
      }
    }

    protected override ExecuteException ParseException(RunContext context, Exception exception)
    {
      // Known exceptions take priority; a CompileException is turned into a message and position
      // from its first error diagnostic that has a reference; anything else is converted by
      // RoslynTracer.
      if (TryParseKnownException(context, exception, out ExecuteException knownException))
        return knownException;
      if (exception is CompileException ce)
      {
        string message = ce.Message;
        var position = TextPosition.None;

        // If no error has a reference, the exception's own message is kept and the position stays
        // TextPosition.None.
        var diag = ce.Diagnosis.Where(d=>d.Severity == DiagnosticSeverity.Error && d.HasReference).FirstOrDefault();
        if (diag != null)
        {
          message = diag.Message;
          position = diag.Reference.Position;
        }

        return new ExecuteException(message, ce.ToString(), position, ce);
      }
      else
        return RoslynTracer.CreateException(this, context.BuildKind, exception);
    }

    #endregion

    #region Compilations

    protected abstract IEnumerable<CompileSource> GetTextReferenceSources();

    protected abstract RoslynCompileCache CreateCache(Assembly assembly, BuildContext context);

    protected abstract bool TryCompile(BuildContext context, ICollection<CompileSource> sources, ICollection<CompileReference> compileRefs, out MemoryStream assembly, out Diagnosis diagnosis);

    /// <summary>
    /// Builds the references in this order: this library's assembly, runtime references, platform
    /// references, resolved package references, the code's own references, and then libraries. The
    /// main source goes first, followed by any text reference sources.
    /// </summary>
    protected bool TryCompile(BuildContext context, CompileSource source, out MemoryStream assemblyData, out IEnumerable<Diagnostic> diagnostics)
    {
      assemblyData = null;
      diagnostics = null;

      var uri = Uri;

      var diag = new List<Diagnostic> { };

      // Prepare compile references
      var compileRefs = new List<CompileReference>
      {
        CompileReference.FromAssembly(typeof(RoslynCode<>).Assembly)
      };

      // Add runtime defined refs
      if (Language.Runtime.References.Any())
      {
        foreach (CompileReference runtimeRef in Language.Runtime.References)
          compileRefs.Add(runtimeRef.Path);
      }

      foreach (var coreref in RhinoCode.Platforms.GetReferences())
        compileRefs.Add(coreref.Path);

      // Resolve Source Refs
      if (QueryPackageSpecs().TryResolveReferences(Environ, out IEnumerable<CompileReference> sourceRefs, out Diagnosis resolvedSourceRefsDiagnostics, uri))
      {
        foreach (var sref in sourceRefs)
        {
          // A reference that fails TryLoad is left out silently, with no diagnostic.
          if (sref.TryLoad())
            compileRefs.Add(sref);
        }
      }
      else
      {
        diag.AddRange(resolvedSourceRefsDiagnostics);
        diagnostics = diag.AsEnumerable();
        return false;
      }

      // Resolve references
      foreach (var cref in References)
      {
        if (cref.TryLoad())
          compileRefs.Add(cref);
      }

      // Resolve Library references
      foreach (var lref in Libraries.Build(new LibraryBuildContext(context)))
      {
        if (lref.TryLoad())
          compileRefs.Add(lref);
      }

      var sources = new List<CompileSource>(GetTextReferenceSources());
      // The main source goes at index 0, ahead of the text reference sources.
      sources.Insert(0, source);

      if (TryCompile(context, sources, compileRefs, out assemblyData, out Diagnosis compilerDiag))
        return true;
      else
      {
        // The list diag is always empty at this point, because resolution failures return earlier.
        // When the compiler reports no diagnostics, diagnostics stays null.
        if (compilerDiag.Any())
          diagnostics = diag.Concat(FilterDiagnosis(compilerDiag));

        return false;
      }
    }

    protected abstract IEnumerable<Diagnostic> FilterDiagnosis(Diagnosis diagnosis);

    #endregion
  }
}
