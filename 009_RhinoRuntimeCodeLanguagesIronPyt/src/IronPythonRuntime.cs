/*
 * Hosts an IronPython 2.7 script engine for the code runtime. The constructor loads the stored
 * config and creates the engine. InitRuntime then either reuses a matching deployment or wipes old
 * ones, extracts the bundled standard library, sets up site-packages, adds the bundled pip and
 * setuptools wheels and saves the config. Module search paths live in _searchPaths with the newest
 * first, and the whole list is pushed to the engine on each change and again after Reload rebuilds
 * the engine. Deployment, package and reset work runs inside Access.Run keyed by the runtime id,
 * with Wait at the start and Release in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using IronPython;
using IronPython.Compiler;
using IronPython.Hosting;
using IronPython.Runtime;
using IronPython.Runtime.Exceptions;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Logging;
using Rhino.Runtime.Code.Registry;
using Rhino.Runtime.Code.Storage;
using Rhino.Runtime.Code.Text;
using IPyList = IronPython.Runtime.PythonList;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  public sealed class IronPythonRuntime : Runtime
  {
    static readonly Assembly s_assembly = typeof(IronPythonRuntime).Assembly;
    /// <summary>
    /// The helper scripts are read once, when the type is first used, from resources embedded in
    /// this assembly.
    /// </summary>
    static readonly string s_fix_locales = GetScript("fix_locales.py");
    static readonly string s_trace_begin = GetScript("trace_begin.py");
    static readonly string s_trace_end = GetScript("trace_end.py");
    static readonly string s_compile_library = GetScript("compile_library.py");

    /// <summary>
    /// A shared marshaller with no item converter, used by Marsh and by the parameterless
    /// CreateListMarshaller.
    /// </summary>
    static readonly IronPythonListMarsh s_listMarshaller = new IronPythonListMarsh();

    /// <summary>
    /// Holds this runtime's own ordered copy of the search paths. Reload reapplies it, because a
    /// fresh engine starts with only its default paths.
    /// </summary>
    readonly List<string> _searchPaths;
    /// <summary>
    /// Set by InitUtilityScripts, so CompileLibrary works only after InitRuntime or Reload has run.
    /// </summary>
    CompiledCode _compileLibCode;

    public const int PythonMajorVersion = 2;
    public const int PythonMinorVersion = 7;
    public const int PythonPatchVersion = 12;
    /// <summary>
    /// LoadConfigs compares this with the patch number in the stored config. Raising it makes the
    /// stored config fail to match, so the next InitRuntime deploys again.
    /// </summary>
    public const int RuntimePatchNumber = 3;

    /// <summary>
    /// Static, and overwritten by every InitScriptRuntime, so it holds the streams of the engine
    /// created most recently.
    /// </summary>
    public static Stream DefaultOutputStream { get; private set; }
    public static Stream DefaultErrorStream { get; private set; }

    public CompiledCode BeginTraceCode { get; private set; }
    public CompiledCode EndTraceCode { get; private set; }

    public IIronPython Language { get; }
    public string RuntimeDirectory { get; }
    public string ConfigFile { get; }
    public bool IsConfigured { get; private set; }
    public IronPythonRuntimeConfigs Configs { get; private set; }

    public ScriptRuntime ScriptRuntime { get; private set; }
    public ScriptEngine ScriptEngine { get; private set; }
    public IEnumerable<string> SearchPaths => _searchPaths;

    public IronPythonEnvirons Environs { get; private set; }
    public IronPythonEnviron SitePackagesEnv { get; private set; }

    /// <summary>
    /// Replaced on each Reload, so callers can tell that the engine behind this runtime has
    /// changed.
    /// </summary>
    public Guid Id { get; private set; } = Guid.NewGuid();

    CultureInfo _ci = CultureInfo.InvariantCulture;
    /// <summary>
    /// Setting null falls back to the invariant culture. Every set runs the locale script again,
    /// even when the value is unchanged.
    /// </summary>
    public override CultureInfo CurrentCulture
    {
      get => _ci;
      set
      {
        _ci = value ?? CultureInfo.InvariantCulture;
        SetCulture(_ci);
      }
    }

    public override bool CanMarsh { get; } = true;
    public override bool CanMarshLists { get; } = true;

    /// <summary>
    /// The config is loaded before the engine exists. _searchPaths starts as the engine's default
    /// paths and gains the deployment paths later.
    /// </summary>
    public IronPythonRuntime(IIronPython ipyLang)
    {
      Language = ipyLang;
      RuntimeDirectory = Path.Combine(RhinoCode.Directory, ipyLang.RuntimeId);
      RuntimeDirectory.EnsureDirectory();
      ConfigFile = Path.Combine(RuntimeDirectory, "config.json");
      IsConfigured = LoadConfigs();

      InitScriptRuntime();
      _searchPaths = new List<string>(ScriptEngine.GetSearchPaths());
    }

    /// <summary>
    /// With a valid config, the existing deployment is reused and only the environments and scripts
    /// are set up. Otherwise everything is deployed again and the config is saved at the end.
    /// </summary>
    public void InitRuntime(IronPythonStartupSteps startup)
    {
      Access.Run(Language.RuntimeId, (access) =>
      {
        access.Wait();

        startup.BeginStep(IronPythonStartupSteps.CreatingPythonEnvionment);

        RhinoCode.Logger.Info($"Loading IronPython {Language.Id.Version}/{RuntimePatchNumber} runtime");

        try
        {
          // This matches the "Lib" package id on the deployment path below, because
          // DeployRuntimePackage extracts into RuntimeDirectory/<package id>.
          var stdlib = Path.Combine(RuntimeDirectory, "Lib");
          if (IsConfigured)
          {
            InitEnvironments(startup, stdlib);
            InitUtilityScripts(startup);
          }
          else
          {
            RhinoCode.Logger.Info($"Deploying IronPython {Language.Id.Version}/{RuntimePatchNumber} runtime");

            // 1. delete everything
            // 2. create rhino-code/ironpython/
            // 3. extract std lib in that folder
            // 4. configure environs
            // 5. create utility scripts
            // 6. add site-packages

            DeleteDeployments(startup);
            var pkg = new RuntimePackage("Lib", s_assembly, "ironpython.stdlib.2.7.12.zip");
            DeployRuntimePackage(startup, pkg);

            // Runs after extraction so that the site-packages environment is created inside the
            // freshly extracted Lib folder.
            InitEnvironments(startup, stdlib);
            InitUtilityScripts(startup);

            // NOTE: it took a lot of hassle to get pip / setuptools working,
            // NOTE: you need to manually sync the metadata path with these .wheel numbers
            var bundled = Path.Combine(RuntimeDirectory, "Lib", "ensurepip", "_bundled");
            // The wheels come with the standard-library zip; a build without that zip (see README) has
            // none to add.
            var setup = Path.Combine(bundled, "setuptools-41.2.0-py2.py3-none-any.whl");
            if (File.Exists(setup)) SitePackagesEnv.AddPackage(new PythonWheelSpec("setuptools", "41.2.0", setup));

            var pip = Path.Combine(bundled, "pip-19.2.3-py2.py3-none-any.whl");
            if (File.Exists(pip)) SitePackagesEnv.AddPackage(new PythonWheelSpec("pip", "19.2.3", pip));

            // The config is saved only in the deployment branch. The config object itself came
            // from InitConfigs inside DeleteDeployments.
            SaveConfigs();
          }
        }
        finally
        {
          access.Release();
        }

      });
    }

    /// <summary>
    /// An empty sequence is ignored. This does not change _searchPaths, so a later
    /// PrependSearchPaths or Reload pushes _searchPaths again and replaces these paths.
    /// </summary>
    public void SetSearchPaths(IEnumerable<string> paths)
    {
      if (paths.Any())
      {
        ScriptEngine.SetSearchPaths(new List<string>(paths));
      }
    }

    /// <summary>
    /// The name is written into the statement as it is, and the statement runs in a new default
    /// scope. Any compile or run error is logged and returns false instead of throwing.
    /// </summary>
    public bool TryReloadModule(string name)
    {
      var builder = new StringBuilder();
      builder.Append("import importlib; importlib.reload(");
      builder.Append(name);
      builder.AppendLine(")");

      // compile source
      try
      {
        var source = ScriptEngine.CreateScriptSourceFromString(builder.ToString(), SourceCodeKind.Statements);
        var code = source.Compile();

        // execute code and store in output scope
        code.Execute();

        return true;
      }
      catch (Exception e)
      {
        RhinoCode.Logger.Error($"Failed reloading IronPython module \"{name}\" | {e}");
        return false;
      }
    }

    public CompileReference CompileLibrary(ILanguageLibrary library, LibraryBuildOptions options)
    {
      if (!options.HasBuildPath) throw new LanguageException("Build path must be provided to build ironpython library");

      // A new scope for each call keeps build inputs apart. The compile script reads __buildpath__
      // and __library__ and is expected to set __dllpath__, which becomes the returned reference.
      var scope = ScriptEngine.CreateScope();

      scope.SetVariable("__buildpath__", options.BuildPath);
      scope.SetVariable("__library__", library);

      _compileLibCode.Execute(scope);
      return CompileReference.FromPath(scope.GetVariable("__dllpath__"));
    }

    #region Runtime API
    /// <summary>
    /// Installs a runtime package into RuntimeDirectory/&lt;package id&gt; and always ends by
    /// putting that folder first in the search paths.
    /// </summary>
    public override string AddPackage(RuntimePackage package) => Access.Run(Language.RuntimeId, (access) =>
    {
      access.Wait();
      try
      {
        var path = Path.Combine(RuntimeDirectory, package.Id);

        // remove all other versions
        var allOtherVersions = Configs.Packages.Where(p => p.Id == package.Id).ToArray();
        // The same version is treated as present only when its folder still exists as well, so a
        // folder deleted by hand is extracted again.
        var versionExists = allOtherVersions.Any(p => p.Equals(package)) && Directory.Exists(path);
        foreach (var p in allOtherVersions.Where(p => !p.Equals(package)))
        {
          Configs.Packages.Remove(p);
        }

        if (!versionExists)
        {
          // The folder is deleted first because DeployRuntimePackage skips extraction whenever the
          // folder already exists. The path is added to the search paths at the end rather than
          // during deployment.
          DeleteRuntimePackage(package);
          DeployRuntimePackage(package, false);

          Configs.Packages.Add(new RuntimePackageInfo(package));
          IronPythonRuntimeConfigs.TryStoreConfigs(Configs);
        }

        PrependSearchPaths(path);

        return path;
      }
      finally
      {
        access.Release();
      }
    });

    /// <summary>
    /// Not run inside Access.Run. The old engine is shut down and collected before a new one is
    /// created, and the compiled scripts and Id are then renewed for the new engine.
    /// </summary>
    public override void Reload()
    {
      ScriptRuntime.Shutdown();
      GC.Collect();

      InitScriptRuntime();

      // we need to re-add the paths that were removed
      ScriptEngine.SetSearchPaths(_searchPaths);

      // utility scripts must be compiled against the new engine
      InitUtilityScripts(null);
      Id = Guid.NewGuid();
    }

    public override void Reset() => Access.Run(Language.RuntimeId, (access) =>
    {
      access.Wait();
      try
      {
        // Removes the file that LoadConfigs reads, so unless it is written again, a later start
        // finds no stored config to accept.
        File.Delete(ConfigFile);
      }
      finally
      {
        access.Release();
      }
    });

    public override IEnumerable<Assembly> GetGeneratedAssemblies() => Enumerable.Empty<Assembly>();

    public override bool Contains(PackageSpec pkgSpec) => Environs.Contains(pkgSpec);

    public override IPackage QueryPackage(PackageSpec pkgSpec) => Environs.QueryPackage(pkgSpec);
    public override IEnumerable<IPackage> QueryPackages() => Environs.QueryPackages();

    public override IEnumerable<IPackage> AddPackages(IEnumerable<PackageSpec> pkgSpecs) => Environs.AddPackages(pkgSpecs);
    public override IEnumerable<IPackage> AddPackages(IEnumerable<PackageSpec> pkgSpecs, IProgress<ProgressReport> progress) => Environs.AddPackages(pkgSpecs, progress);
    public override IPackage AddPackage(PackageSpec pkgSpec) => Environs.AddPackage(pkgSpec);
    public override IPackage AddPackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress) => Environs.AddPackage(pkgSpec, progress);

    public override IEnumerable<IPackage> RemovePackages(IEnumerable<PackageSpec> pkgSpecs) => Environs.RemovePackages(pkgSpecs);
    public override IEnumerable<IPackage> RemovePackages(IEnumerable<PackageSpec> pkgSpecs, IProgress<ProgressReport> progress) => Environs.RemovePackages(pkgSpecs, progress);
    public override IPackage RemovePackage(PackageSpec pkgSpec) => Environs.RemovePackage(pkgSpec);
    public override IPackage RemovePackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress) => Environs.RemovePackage(pkgSpec, progress);

    /// <summary>
    /// Only inbound data of a generic List type is converted. For example, a List&lt;int&gt;
    /// holding 1 and 2 becomes an IronPython list [1, 2], while an int[] or a PythonList is
    /// returned unchanged.
    /// </summary>
    public override object Marsh(ConvertDirection direction, object data)
    {
      if (data is null || direction == ConvertDirection.Out)
        return data;

      if (data is IPyList)
        return data;

      if (ParamType.IsGenericType(data.GetType(), typeof(List<>)))
        if (s_listMarshaller.Cast(direction, data, out var marshalledData))
          return marshalledData;

      return data;
    }

    public override IParamValueMarshaller CreateListMarshaller() => s_listMarshaller;

    public override IParamValueMarshaller CreateListMarshaller(IParamValueConverter itemConverter) => new IronPythonListMarsh(itemConverter);
    #endregion

    /// <summary>
    /// Folders whose names start with the runtime id are emptied but kept. Folders starting with
    /// "python2." are removed entirely. A new config is then started in memory, which is saved
    /// later by SaveConfigs.
    /// </summary>
    void DeleteDeployments(IronPythonStartupSteps startup)
    {
      startup.BeginOptionalStep(new Step("Clearing Existing IronPython Runtime"));
      foreach (var folder in Directory.GetDirectories(RhinoCode.Directory))
      {
        var name = Path.GetFileName(folder);

        // clear all IronPython installation folders
        if (name.StartsWith(Language.RuntimeId))
        {
          folder.DeleteContents(true);
        }

        // clear up foldered older version runtimes
        else if (name.StartsWith("python2."))
        {
          Directory.Delete(folder, true);
        }
      }

      // initialize runtim directory
      RuntimeDirectory.EnsureDirectory();
      InitConfigs();
    }

    void DeployRuntimePackage(IronPythonStartupSteps startup, RuntimePackage package, bool addToSys = true)
    {
      startup.BeginStep(IronPythonStartupSteps.DeployingPythonRuntime);
      DeployRuntimePackage(package, addToSys);
    }

    void DeployRuntimePackage(RuntimePackage package, bool addToSys = true)
    {
      var path = Path.Combine(RuntimeDirectory, package.Id);

      // The path is added before the existence check, so a folder that was already deployed is
      // still put on the search path.
      if (addToSys)
        PrependSearchPaths(path);

      if (Directory.Exists(path))
        return;

      path.EnsureDirectory();

      // A failed extraction is only logged and does not stop startup. The wait that follows gives
      // the folder up to 200 ms to appear.
      var result = package.ExtractZipTo(path, true);
      if (result.Failure)
      {
        RhinoCode.Logger.Error($"Error deploying IronPython 2 runtime | {result}");
      }

      path.WaitPathExists(TimeSpan.FromMilliseconds(200));
    }

    void DeleteRuntimePackage(RuntimePackage package)
    {
      var path = Path.Combine(RuntimeDirectory, package.Id);
      if (Directory.Exists(path))
      {
        Directory.Delete(path, true);
        // Waits up to 200 ms for the delete to show on disk, so that the extraction which follows
        // in AddPackage sees the folder gone.
        path.WaitPathNotExists(TimeSpan.FromMilliseconds(200));
      }
    }

    void InitScriptRuntime()
    {
      var options = new Dictionary<string, object>();
      // Python 3 division is always new-style (1/2 gives 0.5), so no division option is set.
      var setup = Python.CreateRuntimeSetup(options);

      ScriptRuntime = new ScriptRuntime(setup);
      // Setting the default streams here lets a later Reload plug back the streams of the new
      // engine.
      ScriptEngine = ScriptRuntime.GetEngine("py");

      // save the default streams to plug back in when reloading a runtime
      DefaultOutputStream = ScriptRuntime.IO.OutputStream;
      DefaultErrorStream = ScriptRuntime.IO.ErrorStream;
    }

    void InitEnvironments(IronPythonStartupSteps startup, string stdlib)
    {
      startup.BeginStep(IronPythonStartupSteps.InitializingEnvironments);

      // prepare environs
      Environs = new IronPythonEnvirons(this);
      SitePackagesEnv = Environs.CreateEnviron("site-packages", Path.Combine(stdlib, "site-packages"));

      // Each prepend goes to the front, so the final order is stdlib, then site-packages, then the
      // earlier paths. Standard-library modules are therefore found before installed packages.
      PrependSearchPaths(SitePackagesEnv.Location);
      PrependSearchPaths(stdlib);
    }

    void InitUtilityScripts(IronPythonStartupSteps startup)
    {
      // startup is null when called from Reload, which reports no steps.
      startup?.BeginStep(IronPythonStartupSteps.InitializingUtilityScripts);

      var begin = ScriptEngine.CreateScriptSourceFromString(s_trace_begin, SourceCodeKind.Statements);
      BeginTraceCode = begin.Compile();

      var end = ScriptEngine.CreateScriptSourceFromString(s_trace_end, SourceCodeKind.Statements);
      EndTraceCode = end.Compile();

      var compile = ScriptEngine.CreateScriptSourceFromString(s_compile_library, SourceCodeKind.Statements);
      _compileLibCode = compile.Compile();
    }

    void SetCulture(CultureInfo cultureInfo)
    {
      string lang;
      // The culture is turned into a Python locale name, for example en-US becomes en_US and the
      // invariant culture becomes C.
      if (CultureInfo.InvariantCulture == cultureInfo)
      {
        // if setting culture is invariant then python is based on c lenguage
        lang = "C";
      }
      else
      {
        //lenguage+culture standards are "-" but for python understanding replace with "_"
        lang = cultureInfo.ToString().Replace('-', '_');
      }

      RhinoCode.Logger.Info("Setting ironpython locale to " + lang);
      var code = (IronPythonCode)Language.CreateCode(s_fix_locales);
      code.Inputs.Add("__pylocale__");
      // Runs the locale script with its input supplied directly and with no caching, no document
      // undo and no automatic parameters. The result of TryRun is ignored.
      var context = new RunContext(false, false);
      context.CachePolicy = CachePolicy.NoCache;
      context.RecordDocumentUndo = false;
      context.AutoApplyParams = false;
      context.Inputs["__pylocale__"] = lang;
      code.TryRun(context);
    }

    void PrependSearchPaths(string path)
    {
      // A path already in the list keeps its position. Matching uses exact string comparison.
      if (_searchPaths.Contains(path))
      {
        return;
      }

      // The whole list is pushed to the engine each time, because the engine takes a complete
      // replacement list.
      _searchPaths.Insert(0, path);
      ScriptEngine.SetSearchPaths(_searchPaths);
    }

    bool LoadConfigs()
    {
      var configs = IronPythonRuntimeConfigs.LoadConfigs(ConfigFile);
      if (configs is object)
      {
        var info = configs.RuntimeInfo;
        // A stored config is accepted only when both its architecture and its patch number match
        // this build. Otherwise false is returned and InitRuntime deploys again.
        if (info.Architecture == RhinoCode.TargetArchitecture && info.Patch == RuntimePatchNumber)
        {
          RhinoCode.Logger.Info($"Using existing runtime: {configs.RuntimeInfo}");
          Configs = configs;
          return true;
        }
        else
        {
          RhinoCode.Logger.Info($"Skipping runtime created on {configs.RuntimeInfo.Architecture} architecure");
        }

      }

      return false;
    }

    void InitConfigs()
    {
      var architecture = RuntimeInformation.ProcessArchitecture;
      RhinoCode.Logger.Info("Configuring IronPython runtime for the " + $"first time on {architecture}");
      // Creates the config in memory only. Nothing is written to disk until SaveConfigs runs.
      Configs = new IronPythonRuntimeConfigs(ConfigFile, RuntimePatchNumber);
    }

    void SaveConfigs() => IronPythonRuntimeConfigs.TryStoreConfigs(Configs);

    static string GetScript(string name)
    {
      var assemblyName = s_assembly.GetName().Name;
      // The resource name is the assembly name followed by ".Resources.scripts." and the file
      // name, for example <assembly>.Resources.scripts.trace_begin.py.
      var resourceName = $"{assemblyName}.Resources.scripts.{name}";

      using (var stream = s_assembly.GetManifestResourceStream(resourceName))
      {
        return new StreamReader(stream).ReadToEnd();
      }
    }
  }
}
