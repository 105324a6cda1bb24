/*
 * Keeps the set of IronPython package environments stored as subfolders of site-envs under the
 * runtime directory. The constructor loads every existing subfolder and picks the one whose id
 * reads as default as Shared, creating it when absent. Later creation and deletion change both the
 * set and the folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  public class IronPythonEnvirons : Environs<IronPythonEnviron, IPackage>
  {
    public override string Id { get; } = "Python (Wheels)";
    public override IronPythonEnviron Shared { get; }
    public string Location { get; }

    private readonly IronPythonRuntime _runtime;
    private readonly HashSet<IronPythonEnviron> _envs = new HashSet<IronPythonEnviron>();

    public override IEnumerable<IronPythonEnviron> QueryEnvirons()
    {
      // Returns a copy, so callers can iterate it while the set changes.
      return _envs.ToList();
    }

    public override IronPythonEnviron OfIdentity(string environId)
    {
      return _envs.FirstOrDefault(e => e.Id == environId);
    }

    public override IronPythonEnviron CreateEnviron(string id)
    {
      // Duplicates are checked ignoring case, while OfIdentity matches ids exactly.
      if (_envs.Any(e => e.Id.Equals(id, StringComparison.OrdinalIgnoreCase)))
      {
        throw new Exception("Environment \"" + id + "\" already exists");
      }
      
      var environ = new IronPythonEnviron(id, this);
      _envs.Add(environ);
      
      return environ;
    }

    public override IronPythonEnviron CreateEnviron(string id, string location)
    {
      if (_envs.Any(e => e.Id.Equals(id, StringComparison.OrdinalIgnoreCase)))
      {
        throw new Exception("Environment with name \"" + id + "\" already exists");
      }
      
      var environ = new IronPythonEnviron(id, location);
      _envs.Add(environ);
      
      return environ;
    }

    public override bool DeleteEnviron(IronPythonEnviron environ)
    {
      try
      {
        // The folder is deleted before the set is updated. If the environ is not in the set, First
        // throws, the error is logged and false is returned.
        if (Directory.Exists(environ.Location))
        {
          Directory.Delete(environ.Location, recursive: true);
        }

        var toDelete = _envs.First(e => e.Equals(environ));
        if (toDelete != null)
          return _envs.Remove(toDelete);
      }
      catch (Exception e)
      {
        RhinoCode.Logger.Error($"Error deleting environ {environ} | {e.Message}");
      }

      return false;
    }
    public override IEnumerable<PackageSpec> QueryPackageSpecs(string text)
    {
      return IronPythonPackageSpecifierByText.QueryPackageSpecs(text);
    }

    public IronPythonEnvirons(IronPythonRuntime runtime)
    {
      _runtime = runtime;
      
      Location = Path.Combine(_runtime.RuntimeDirectory, "site-envs");
      Location.EnsureDirectory();

      // Each subfolder becomes an environ whose Id is the folder name's text before the last
      // dash.
      foreach (var dir in Directory.GetDirectories(Location))
      {
        var environ = new IronPythonEnviron(dir);
        // If several folders read as default, the last one enumerated becomes Shared, though all
        // of them are added.
        if (environ.Id == "default")
        {
          Shared = environ;
        }

        _envs.Add(environ);
      }

      // With no default folder on disk, one is created through the id-based constructor and added
      // to the set.
      if (Shared == null)
      {
        Shared = new IronPythonEnviron("default", this);
        _envs.Add(Shared);
      }
    }
  }
}
