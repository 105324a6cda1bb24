/*
 * Compiles and runs script text as Python in an IronPython engine. Compile goes to CreateCache,
 * which builds a scope-prep source that imports sys and clr and adds assembly references, compiles
 * it and the script, and stores both with a prepared scope in an IronPythonCodeCache. Execute may
 * rebuild that cache with a context-aware print, picks a kept or fresh scope, sets search paths,
 * binds inputs and context variables, runs the script, and copies outputs back. Static state is
 * shared by every instance: s_iolock guards stream redirection, s_scopeLock guards cache rebuilds
 * and search-path updates, and s_tracelock serializes the trace hooks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Scripting.Hosting;
using IronPython.Runtime;
using Rhino.Runtime.Code.Environments;
using Code = Rhino.Runtime.Code.Code;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Storage;
using Rhino.Runtime.Code.Text;
using Microsoft.Scripting;
using global::IronPython.Compiler;
using global::IronPython.Runtime;
using Rhino.Runtime.Code.Languages.IronPython2.Exceptions;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  public abstract class IronPythonCode : Code
  {
    /// <summary>
    /// Prepended to both the scope-prep source and the script so that print is a function that the
    /// context-aware wrapper can replace. Python 3's print is one already, and importing __future__
    /// needs the standard library, so the prefix is empty.
    /// </summary>
    private const string IRONPY_FUTURE_PRINT = "";
    /// <summary>
    /// Option keys read by CreateScope. GetContextOptionsDefaults sets both to false, so the engine
    /// is not reloaded and every run gets a new scope unless a context asks otherwise.
    /// </summary>
    private const string IRONPY_RELOAD_ENGINE = "python.reloadEngine";
    private const string IRONPY_KEEP_SCOPE = "python.keepScope";

    /// <summary>
    /// Null until the first compile and again after ExpireCache. Every reader uses null-conditional
    /// access, so a null cache means "not cached" and gives no kept scope.
    /// </summary>
    private IronPythonCodeCache _cache;
    /// <summary>
    /// Only set between BeginRunGroup and EndRunGroup when the group has no context. Execute reuses
    /// it so the group computes search paths only once.
    /// </summary>
    private Uri _scriptUri;

    protected IronPythonRuntime Runtime => (IronPythonRuntime)Language.Runtime;

    public IronPythonCode(ILanguage lang, string text, bool readOnly)
      : base(lang)
    {
      Text.Set(text);
      Text.IsReadOnly = readOnly;
      Title = "Untitled.py";
    }

    protected override TextContainer CreateTextContainer() =>
      new TextContainer(this, new IronPythonPackageSpecifierByText());

    /// <summary>
    /// The cache also has to match the runtime's scope state, not only the code.
    /// </summary>
    public override bool IsCached() =>
      _cache?.IsValid(this, Runtime) ?? false;

    public override bool IsCached(BuildContext context) =>
      _cache?.IsValid(this, context, Runtime) ?? false;

    public override void ExpireCache() => _cache = null;

    public ScriptScope GetScope() => _cache?.ScopeCache.Scope;

    /// <summary>
    /// Changing where the code is stored changes its file path and the search paths, so the
    /// compiled code is dropped.
    /// </summary>
    protected override void OnStorageSet(CodeStorageSetEventArgs args)
    {
      base.OnStorageSet(args);
      ExpireCache();
    }

    protected override void BeginTrace(IExecTracer tracer) =>
      IronPythonTracer.Tracker.BeginTrack(this, tracer);

    protected override void EndTrace() =>
      IronPythonTracer.Tracker.EndTrack(this);

    private static readonly Regex s_msgParser = new Regex(@",\sline\s(?<line>\d+?),\sin\s(?<module>.+)");
    private static readonly ReaderWriterLockSlim s_scopeLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    private static readonly object s_tracelock = new object();
    private static readonly object s_iolock = new object();
    private static bool s_hasStreams = false;
    private static Stream s_stdout_prev = null;
    private static Stream s_stderr_prev = null;

    protected override void BeginStreams(RunContext context)
    {
      lock (s_iolock)
      {
        // Once streams are redirected, later calls return early, so the first redirection and its
        // saved previous streams stay in place until EndStreams.
        if (s_hasStreams) return;
        s_hasStreams = false;

        if (context.HasOutputStream)
        {
          s_stdout_prev = Runtime.ScriptRuntime.IO.OutputStream;
          Runtime.ScriptRuntime.IO.SetOutput(context.OutputStream, Encoding.Default);
        }
        if (context.HasErrorStream)
        {
          s_stderr_prev = Runtime.ScriptRuntime.IO.ErrorStream;
          Runtime.ScriptRuntime.IO.SetErrorOutput(context.ErrorStream, Encoding.Default);
        }

        s_hasStreams = context.HasOutputStream || context.HasErrorStream;
      }
    }

    protected override void EndStreams(ResetStreamPolicy resetPolicy)
    {
      lock (s_iolock)
      {
        // If BeginStreams redirected nothing, there is nothing to reset.
        if (!s_hasStreams) return;

        switch (resetPolicy)
        {
          case ResetStreamPolicy.Create:
            // Create and Reuse drop the saved previous streams. Restore puts them back and falls
            // back to the runtime defaults when none were saved.
            DisposePrevStreams();
            Runtime.ScriptRuntime.IO.SetOutput(PlatformStream.CreateOutput(), Encoding.Default);
            Runtime.ScriptRuntime.IO.SetErrorOutput(PlatformStream.CreateError(), Encoding.Default);
            break;
          case ResetStreamPolicy.Reuse:
            DisposePrevStreams();
            Runtime.ScriptRuntime.IO.SetOutput(IronPythonRuntime.DefaultOutputStream, Encoding.Default);
            Runtime.ScriptRuntime.IO.SetErrorOutput(IronPythonRuntime.DefaultErrorStream, Encoding.Default);
            break;
          case ResetStreamPolicy.Restore:
            Runtime.ScriptRuntime.IO.SetOutput(s_stdout_prev ?? IronPythonRuntime.DefaultOutputStream, Encoding.Default);
            Runtime.ScriptRuntime.IO.SetErrorOutput(s_stderr_prev ?? IronPythonRuntime.DefaultErrorStream, Encoding.Default);
            break;
        }

        s_hasStreams = false;
      }
    }

    private void DisposePrevStreams()
    {
      // The reference comparison keeps the runtime's shared default streams from being disposed,
      // because other code may still write to them.
      if ((object)s_stdout_prev != (object)IronPythonRuntime.DefaultOutputStream)
      {
        s_stdout_prev?.Dispose();
      }
      s_stdout_prev = null;
      if ((object)s_stderr_prev != (object)IronPythonRuntime.DefaultErrorStream)
      {
        s_stderr_prev?.Dispose();
      }
      s_stderr_prev = null;
    }

    public override ReadOnlyContextOptions GetContextOptionsDefaults() =>
      new ReadOnlyContextOptions(
        new Dictionary<string, object>
        {
          {IRONPY_RELOAD_ENGINE, false },
          {IRONPY_KEEP_SCOPE, false }
        });

    protected override void Compile(BuildContext context) => CreateCache(context, false);

    protected override void Execute(RunContext context)
    {
      // This must run before CreateScope, because a rebuilt cache brings its own scope-prep code
      // and scope.
      PrepareCache(context);
      ScriptScope scope = CreateScope(context);

      // Any build kind ordered after Optimized counts as debug. Debug turns on the trace hooks and
      // exposes the text transformers to them.
      bool isDebug = context.BuildKind > BuildKind.Optimized;

      Uri uri;
      if (m_inRunGroup)
        uri = _scriptUri;
      else
        uri = UpdateSearchPaths();

      string filename = uri.IsFile ? Path.GetFullPath(uri.ToPath()) : uri.AbsoluteUri;

      // Every auto-declared input gets a variable, set to null when no value was supplied, so the
      // script can always refer to the name.
      foreach (Param param in Inputs)
      {
        if (!param.AutoDeclare) continue;
        if (context.Inputs.TryGet(param, out object value))
          scope.SetVariable(param.Name, value);
        else
          scope.SetVariable(param.Name, null);
      }
      // Parameters that are both input and output are skipped here, so the input value bound above
      // is not overwritten.
      foreach (Param param in Outputs.Except(Inputs))
      {
        if (!param.AutoDeclare) continue;
        if (context.Outputs.TryGet(param, out object value))
          scope.SetVariable(param.Name, value);
        else
          scope.SetVariable(param.Name, null);
      }

      SetContext(scope, context);

      // The script's own path, or its absolute URI when it is not a file, so that the script can
      // locate itself.
      scope.SetVariable("__file__", filename);
      if (isDebug) scope.SetVariable("__transformers__", Text.Transformers);

      BeginRun(context, scope);

      // The trace code is shared by the runtime, so the lock keeps concurrent runs from
      // interleaving the begin and end hooks.
      if (isDebug) lock (s_tracelock) Runtime.BeginTraceCode.Execute(scope);

      _cache.CachedObject.Execute(scope);

      if (isDebug) lock (s_tracelock) Runtime.EndTraceCode.Execute(scope);

      EndRun(context, scope);

      if (isDebug) scope.RemoveVariable("__transformers__");

      // Only variables the scope actually holds are copied back. An output the script never
      // assigned keeps whatever value the context already had.
      foreach (var outp in Outputs)
      {
        if (outp.AutoDeclare && scope.TryGetVariable(outp.Name, out var value))
          context.Outputs.Set(outp, value, true, true);
      }
    }

    protected override ExecuteException ParseException(RunContext context, Exception exception)
    {
      // Known exception types are mapped first. The traceback parsing below is only a fallback.
      if (TryParseKnownException(context, exception, out var e))
        return e;

      var msg = Runtime.ScriptEngine.GetService<ExceptionOperations>().FormatException(exception);
      TextPosition pos = TextPosition.None;
      var match = s_msgParser.Match(msg);
      if (match.Success && int.TryParse(match.Groups["line"].Value, out var line))
      {
        pos = new TextPosition(line);
        // The traceback line refers to the transformed text that was compiled. Converting it maps
        // it back to a position in the user's text for this build kind.
        pos = Text.Transformers.ConvertPosition(context.BuildKind, pos);
      }
      return new ExecuteException(exception.Message, msg, pos, exception);
    }

    private ScriptScope CreateScope(RunContext context)
    {
      bool shouldReload = context.Options.Get(IRONPY_RELOAD_ENGINE, false);
      if (shouldReload) Runtime.Reload();

      ScriptScope ret;
      bool shouldKeepScope = context.Options.Get(IRONPY_KEEP_SCOPE, false);
      // Keeping the scope reuses the cache's scope, so variables survive between runs. Without a
      // cache, the code falls through to a fresh scope.
      if (shouldKeepScope && _cache is IronPythonCodeCache cache)
      {
        ret = cache.ScopeCache.Scope;
      }
      else
      {
        ret = Runtime.ScriptEngine.CreateScope();

        // With no cache, the prep code is null, so the new scope only gets the exit function.
        PrepareNewScope(ret, _cache?.ScopePrepCodeObj);
      }
      return ret;
    }

    private void PrepareCache(RunContext context)
    {
      // The context-aware print is only needed when the context owns the output streams. With no
      // cache yet, nothing is built here.
      if (!context.ExclusiveStreams) return;
      if (_cache is IronPythonCodeCache cache)
      {
        // A cache that already includes the print wrapper is reused as is.
        if (cache.UsingFuturePrint) return;

        // FOR PRINT WITH STREAM.
        s_scopeLock.EnterWriteLock();
        try { CreateCache(context, true); }
        finally { if (s_scopeLock.IsWriteLockHeld) s_scopeLock.ExitWriteLock(); }
      }
    }

    private void CreateCache(BuildContext context, bool useFuturePrint)
    {
      var storedPath = GetStoredPath();
      Uri scriptUri = storedPath.uri;

      try
      {
        string code = TransformText(context);
        // The same prefix goes on the script and on the scope-prep source, so both are compiled
        // with matching print semantics.
        if (useFuturePrint) code = IRONPY_FUTURE_PRINT + code;

        bool isDebug = context.BuildKind > BuildKind.Optimized;

        // This scope supplies the compiler options and later becomes the cached scope used when
        // the keep-scope option is on.
        ScriptScope scope = Runtime.ScriptEngine.CreateScope();
        var options = (PythonCompilerOptions)Runtime.ScriptEngine.GetCompilerOptions(scope);
        options.Optimized = !isDebug;
        // Compiling as __main__ lets the script's module-name checks take the main-module branch.
        options.ModuleName = "__main__";
        options.Module |= ModuleOptions.Initialize;

        var libs = Libraries.Build(new LibraryBuildContext(context)).ToArray();

        // Built after the libraries, because their references are added to the prep source as
        // well.
        string scopePrep = GetScopePrepSource(scriptUri, useFuturePrint, libs);
        CompiledCode scopePrepCodeObj = Runtime.ScriptEngine
            .CreateScriptSourceFromString(scopePrep, SourceCodeKind.Statements)
            .Compile(options);
        CompiledCode codeObj = Runtime.ScriptEngine
            .CreateScriptSourceFromString(code, GetFilePath(scriptUri), SourceCodeKind.File)
            .Compile(options);

        var scopeCache = new IronPythonScopeCache(Runtime, scope);
        // The cached scope is prepared right away, so a keep-scope run already has the imports,
        // the references and the print wrapper.
        PrepareNewScope(scopeCache.Scope, scopePrepCodeObj);
        _cache = new IronPythonCodeCache(this, codeObj, context, scopePrepCodeObj, scopeCache, libs, useFuturePrint);
      }
      catch (Exception ex)
      {
        // Every build failure becomes a single diagnostic, including a CompileException thrown
        // while resolving package references.
        throw new CompileException(new Diagnostic("IPYC01", DiagnosticSeverity.Error, ex.Message), ex);
      }
    }

    protected override void BeginRunGroup(RunGroup runGroup)
    {
      base.BeginRunGroup(runGroup);
      // A group with a context binds the context and starts tracing once on the cached scope. A
      // group without one precomputes the search paths for Execute instead.
      if (runGroup.HasContext)
      {
        var scope = _cache?.ScopeCache.Scope;
        if (scope is not null)
        {
          SetContext(scope, runGroup.Context);
          if (runGroup.IsTracing)
          {
            scope.SetVariable("__transformers__", Text.Transformers);
            Runtime.BeginTraceCode.Execute(scope);
          }
        }
      }
      else _scriptUri = UpdateSearchPaths();
    }

    protected override void EndRunGroup(RunGroup runGroup)
    {
      if (runGroup.HasContext)
      {
        var scope = _cache?.ScopeCache.Scope;
        if (scope is not null && runGroup.IsTracing)
        {
          Runtime.EndTraceCode.Execute(scope);
        }
      }
      else _scriptUri = null;

      // The base is called last, which mirrors BeginRunGroup calling the base first.
      base.EndRunGroup(runGroup);
    }

    /// <summary>
    /// Hooks for derived languages. They run with the scope fully bound to inputs and context,
    /// after any begin-trace hook and before outputs are read.
    /// </summary>
    protected virtual void BeginRun(RunContext context, ScriptScope scope)
    {
    }
    protected virtual void EndRun(RunContext context, ScriptScope scope)
    {
    }

    private void SetContext(ScriptScope scope, RunContext context)
    {
      // These names are read by the scope-prep print wrapper (__context__) and by the trace code.
      scope.SetVariable("__id__", Id);
      scope.SetVariable("__code__", This);
      scope.SetVariable("__context__", context);
    }
    private static void PrepareNewScope(ScriptScope scope, CompiledCode scopePrep)
    {
      // Calling exit from the script throws ExitScriptException, which ends the run.
      scope.SetVariable("exit", new Action(() => throw new ExitScriptException()));

      scopePrep?.Execute(scope);
    }

    /// <summary>
    /// Builds the interpreter search paths in this order: the script's folder, search paths
    /// declared in the text, environment paths, folders of non-assembly references, folders of
    /// library references, then the runtime's paths. Repeated folders are removed.
    /// </summary>
    private Uri UpdateSearchPaths()
    {
      var storedPath = GetStoredPath();
      bool isStored = storedPath.isStored;
      Uri scriptUri = storedPath.uri;

      s_scopeLock.EnterWriteLock();
      try
      {
        var paths = new List<string>();

        if (isStored && scriptUri.IsFile)
        {
          paths.Add(Path.GetDirectoryName(scriptUri.LocalPath));  // always the search path of the most inner script.
        }
        // Uses the specs captured at compile time when a cache exists, otherwise reads them from
        // the current text.
        if ((_cache?.ExecSpecs ?? Text.GetExecSpecs()).TryGetSearchPaths(out var searchPaths))
        {
          paths.AddRange(searchPaths);
        }

        if (Environ is IronPythonEnviron environ)
        {
          paths.AddRange(environ.SearchPaths);
        }
        foreach (var r in References.Where(r => !r.IsAssembly))
        {
          paths.Add(Path.GetDirectoryName(r.Path));
        }
        foreach (var r in _cache?.References ?? Array.Empty<CompileReference>())
        {
          // Library assembly references are loaded rather than added as paths, so that clr can
          // resolve them.
          if (r.IsAssembly) r.TryLoad();
          else paths.Add(Path.GetDirectoryName(r.Path));
        }

        paths.AddRange(Runtime.Environs.SearchPaths);
        paths.AddRange(Runtime.SearchPaths);
        Runtime.SetSearchPaths(paths.Distinct());

        return scriptUri;
      }
      finally { if (s_scopeLock.IsWriteLockHeld) s_scopeLock.ExitWriteLock(); }
    }

    private string GetFilePath(Uri uri) => uri.IsFile ? Path.GetFullPath(uri.ToPath()) : uri.AbsoluteUri;

    private string GetScopePrepSource(Uri scriptUri, bool useFuturePrint, CompileReference[] librefs)
    {
      var scopePrep = new StringBuilder(useFuturePrint ? IRONPY_FUTURE_PRINT : string.Empty);
      // Each reference becomes a clr.AddReference line under a private alias, so it does not clash
      // with the script's own names.
      void addReference(string name) => scopePrep.AppendLine($"__ironpy_clr__.AddReference('{name}')");

      scopePrep.Append(
@"
import sys as __ironpy_sys__
import clr as __ironpy_clr__
__ironpy_clr__.AddReference('System')
");

      foreach (var rh in Runtime.References.Where(r => r.IsAssembly))  // standard runtimes library.
      {
        addReference(rh.Name);
      }
      foreach (var refer in RhinoCode.Platforms.GetReferences())  // standard platform metareference library
      {
        addReference(refer.Name);
      }
      // Package references declared in the script are resolved against the environment. If
      // resolution fails, compilation stops with the resolver's diagnostic.
      if (QueryPackageSpecs().TryResolveReferences(Environ, out var refs, out var diag, scriptUri))  // specified libraries.
      {
        foreach (var refer in refs)
        {
          // References that fail to load are skipped rather than added, so the prep code does not
          // fail on them.
          if (refer.TryLoad())
          {
            addReference(refer.Name);
          }
        }
      }
      else throw new CompileException(diag);
      foreach (var r in References.Where(r => r.IsAssembly))  // additional references
      {
        if (r.TryLoad()) addReference(r.Name);
      }
      foreach (var libref in librefs)  // references from libraries.
      {
        // Uses the loaded assembly's own name rather than the reference's name.
        if (libref.TryLoad(out var asm))
          addReference(asm.GetName().Name);
      }

      if (useFuturePrint)
      {
        // Replaces print with a wrapper. When no file argument is given and the context owns the
        // streams, it writes the joined text through the context. For example, print(1, 2,
        // sep='-') writes "1-2\n". Otherwise it calls the saved original print. The tuple
        // assignment evaluates the right side first, so __print__ receives the builtin print.
        scopePrep.AppendLine(
@"
def __ironpy_context_print__(*args, **kwargs):
  file = kwargs.get('file', None)
  if not file and __context__ and __context__.ExclusiveStreams:
    sep = kwargs.get('sep', ' ')
    end = kwargs.get('end', '\n')
    __context__.TryWrite(sep.join(str(o) for o in args) + end)
  else:
    __print__(*args, **kwargs)
__print__, print = print, __ironpy_context_print__
");
      }
      return scopePrep.ToString();
    }
  }
}
