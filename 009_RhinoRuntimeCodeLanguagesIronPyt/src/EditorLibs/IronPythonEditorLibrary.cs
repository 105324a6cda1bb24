/*
 * Base class for IronPython editor libraries. It holds a runtime and a cached script scope built
 * by the derived class's CreateScope. The scope is rebuilt on access whenever the cache stops
 * matching the runtime's Id. It also widens browse filters so that a request for inner levels also
 * walks the levels that enclose them.
 */
#nullable enable

using System;

using Microsoft.Scripting.Hosting;

using Rhino.Runtime.Code.Editing;

namespace Rhino.Runtime.Code.Languages.IronPython2.EditorLibs
{
  internal abstract class IronPythonEditorLibrary : EditorLibrary
  {
    protected readonly IronPythonRuntime m_runtime;
    protected IronPythonScopeCache m_scopeCache;
    protected abstract ScriptScope CreateScope(IronPythonRuntime runtime);

    /// <summary>
    /// Checked on every read: if the runtime Id differs from the cached one, a fresh scope is
    /// created, so callers get a scope that belongs to the current runtime.
    /// </summary>
    protected ScriptScope m_scope
    {
      get
      {
        if (!m_scopeCache .IsValid(m_runtime))
        {
          m_scopeCache = new IronPythonScopeCache(m_runtime, CreateScope(m_runtime));
        }
        return m_scopeCache.Scope;
      }
    }

    public IronPythonEditorLibrary(IronPythonRuntime runtime, Uri baseUri, string name) : base(baseUri)
    {
      Name = name;
      m_runtime = runtime;
      m_scopeCache = new IronPythonScopeCache(runtime, CreateScope(runtime));
    }

    /// <summary>
    /// Function adds Package, and Package adds Module, so Function becomes Function|Package|Module.
    /// A kind that is None or only Module is replaced by All before being merged into the filter.
    /// </summary>
    protected EditorLibraryFilter FixFilter(EditorLibraryFilter filter)
    {
      var kind = filter.Kind;
      if (kind.HasFlag(EditorLibraryKind.Function))
        kind |= EditorLibraryKind.Package;
      if (kind.HasFlag(EditorLibraryKind.Package))
        kind |= EditorLibraryKind.Module;

      // Check for None or Module both
      if ((kind | EditorLibraryKind.Module) == EditorLibraryKind.Module)
        kind = EditorLibraryKind.All;

      return filter | kind;
    }
  }
}
