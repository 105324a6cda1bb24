/*
 * Hosts IronPython as a code language. The constructor takes the language identity and runtime id
 * from the runtime's Python version and builds the runtime. If the runtime is configured it starts
 * at once; otherwise it asks a yes/no question and starts only on a yes. Start runs the runtime's
 * own startup, then the InitRuntime hook, then builds the language server from the configs, and
 * reports the outcome through Status. Support stays null until Start has succeeded.
 */
using System;
using System.Collections.Generic;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  public abstract class IronPython<TCode> :
    Language<TCode>, IIronPython
    where TCode : IronPythonCode
  {
    protected IronPythonRuntime m_runtime;
    protected IronPythonLanguageServer m_langserver;

    /// <summary>
    /// Called from the base constructor, which runs before any derived constructor body, so
    /// implementations cannot rely on state that a derived constructor sets.
    /// </summary>
    protected abstract string CreateRuntimeId(int major, int minor, int patch);
    
    public LanguageIdentity IronPythonId { get; }
    public override LanguageIdentity Id => IronPythonId;
    public sealed override IRuntime Runtime => m_runtime;
    public sealed override IEnvirons Environs => m_runtime.Environs;
    public sealed override ISupport Support => m_langserver;
    public string RuntimeId { get; }
    public sealed override IEnumerable<IStorageFilter> StorageFilters { get; } =
      StorageExtensionFilter.Python2FileFilters;

    public IronPython(string name, string taxonomy)
    {
      IronPythonId = new LanguageIdentity(name, taxonomy, new Version(IronPythonRuntime.PythonMajorVersion, IronPythonRuntime.PythonMinorVersion, IronPythonRuntime.PythonPatchVersion));
      RuntimeId = CreateRuntimeId(IronPythonRuntime.PythonMajorVersion, IronPythonRuntime.PythonMinorVersion, IronPythonRuntime.PythonPatchVersion);

      m_runtime = new IronPythonRuntime(this);
      if (m_runtime.IsConfigured)
        Start();
      else
        Status.BeginWait<bool>(new WaitYesNo(
          "Initialize IronPython Runtime?", 
          OnInitializeAnswered, 0.0f));
    }

    public override LanguageLibrary CreateLibrary(Uri uri)
    {
      return new IronPythonModule(m_runtime, LanguageSpec.Python2, uri);
    }
    public override LanguageSourceLibrary CreateLibrary(string name)
    {
      return new IronPythonSourceModule(m_runtime, LanguageSpec.Python2, name);
    }

    private void Start()
    {
      try
      {
        var configs = new PythonLanguageConfigs();
        
        var steps = new IronPythonStartupSteps(this);
        m_runtime.InitRuntime(steps);
        // This hook runs after the runtime's own startup and before the server is built, so any
        // change an override makes to configs reaches the language server.
        InitRuntime(configs);
        
        m_langserver = new IronPythonLanguageServer(m_runtime, configs.Server);
        
        Status.EndInit();
        // Init is ended before the ready hook runs, and the hook's errors are only logged, so a
        // failing override does not turn a started runtime into a failed one.
        try
        {
          OnRuntimeReady();
        }
        catch (Exception e)
        {
          RhinoCode.Logger.Error($"Error calling OnRuntimeReady | {e}");
        }
      }
      catch (Exception e)
      {
        Status.EndInit("Error Initializing IronPython", 
          new RuntimeInitError("IPY001", Id, e));
        RhinoCode.Logger.Error("Error Initializing IronPython | " + e.Message + "\n" + e.StackTrace);
      }
    }

    protected virtual void InitRuntime(PythonLanguageConfigs configs) { }
    protected virtual void OnRuntimeReady() { }

    private void OnInitializeAnswered(bool yes)
    {
      // A no ends init with a cancelled error instead of a failure, and the runtime is never
      // started.
      if (yes) Start(); 
      else 
        Status.EndInit("Cancelled Initializing IronPython", 
          new RuntimeInitCancelledError("IPY002", Id));
    }
  }
}
