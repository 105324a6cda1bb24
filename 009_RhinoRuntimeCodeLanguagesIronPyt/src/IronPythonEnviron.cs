/*
 * Manages one package folder for IronPython, where packages are wheels unpacked into the folder
 * and each is recognized by a name-version.dist-info subfolder. Each constructor fixes the folder,
 * registers it as a search path and primes the package cache. Add and remove first hand the spec
 * to the NuGet path; if it does not take the spec, they work on the folder, refresh the cache and
 * raise the matching event. Lookups by spec go through the cache, which re-reads the folder each
 * time it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Languages.IronPython2.Exceptions;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  public class IronPythonEnviron : PythonEnviron
  {
    public override string Id { get; }
    private string _location;
    public override string Location => _location;

    public override event EnvironEventHandler<PackagesEventArgs> PackagesAdded;
    public override event EnvironEventHandler<PackagesEventArgs> PackagesRemoved;
    public override bool Contains(PackageSpec pkgSpec)
    {
      return Contains(new PythonPackageSpec(pkgSpec));
    }

    public bool Contains(PythonPackageSpec pkgSpec)
    {
      return _packages.Any(p => pkgSpec.Matches(p));
    }

    public override IPackage QueryPackage(PackageSpec pkgSpec)
    {
      var spec = new PythonPackageSpec(pkgSpec);
      return _packages.Where(p => spec.Matches(p)).FirstOrDefault();
    }

    /// <summary>
    /// Parses folder names of the form name-version.dist-info: for foo-1.2.dist-info the split
    /// gives foo and 1.2, while a name holding a dash, such as foo-bar-1.2, splits into three parts
    /// and is skipped.
    /// </summary>
    public override IEnumerable<IPackage> QueryPackages()
    {
      foreach (var dist in Directory.EnumerateDirectories(Location, "*.dist-info"))
      {
        var nameVersion = Path.GetFileName(dist).Replace(".dist-info", string.Empty).Split('-');
        if (nameVersion.Length == 2)
        {
          yield return new IronPythonPackage(nameVersion[0], nameVersion[1]);
        }
      }
    }

    public override IPackage AddPackage(PackageSpec pkgSpec)
    {
      return AddPackage(pkgSpec, null);
    }

    /// <summary>
    /// Order matters: a NuGet spec is handled first, an already installed match is returned
    /// unchanged, and only a wheel spec is installed; any other spec throws.
    /// </summary>
    public override IPackage AddPackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress)
    {
      if (TryAddNuGetPackage(pkgSpec, out var nuget, progress))
      {
        return nuget;
      }

      var existing = QueryPackage(pkgSpec);
      if (existing != null)
        return existing;
      
      if (pkgSpec is PythonWheelSpec wheelSpec)
      {
        progress?.Report(new ProgressReport(0, $"Installing {wheelSpec}"));
        InstallWheel(wheelSpec.Location);
        UpdatePackageCache();

        var image = QueryPackage(pkgSpec);
        PackagesAdded?.Invoke(this, new PackagesEventArgs(image));
        return image;
      }

      throw new PackageIsNotWheelException(pkgSpec);
    }
    public override IPackage RemovePackage(PackageSpec pkgSpec)
    {
      return RemovePackage(pkgSpec, null);
    }

    public override IPackage RemovePackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress)
    {
      if (TryRemoveNuGetPackage(pkgSpec, out var nuget, progress))
      {
        return nuget;
      }

      var pkg = QueryPackage(pkgSpec);
      if (pkg == null)
      {
        throw new EnvironException($"Package is not installed: {pkgSpec}");
      }
      // The package folder and its dist-info folder are each removed only if present, so a package
      // with just one of them is still cleared.
      var pkgPath = Path.Combine(Location, pkg.Id);
      var infoPath = Path.Combine(Location, $"{pkg.Id}-{pkg.Version}.dist-info");
      
      progress?.Report(new ProgressReport(0, $"Uninstalling {pkgSpec}"));
      if (Directory.Exists(pkgPath))
      {
        Directory.Delete(pkgPath, recursive: true);
      }
      if (Directory.Exists(infoPath))
      {
        Directory.Delete(infoPath, recursive: true);
      }

      UpdatePackageCache();
      PackagesRemoved?.Invoke(this, new PackagesEventArgs(pkg));
      return pkg;
    }

    /// <summary>
    /// Later-added paths come first, and repeated paths are dropped.
    /// </summary>
    public override IEnumerable<string> SearchPaths => m_searchPaths.Reverse<string>().Distinct();

    /// <summary>
    /// Holds the lazy iterator from QueryPackages, not a list, so every Contains or QueryPackage
    /// call rescans the folder.
    /// </summary>
    private IEnumerable<IPackage> _packages = Enumerable.Empty<IPackage>();

    public IronPythonEnviron(string id, IronPythonEnvirons environs) 
    {
      Id = id;
      var tempLocation = Path.Combine(environs.Location, Guid.NewGuid().ToString());
      // The folder name is the id, a dash and a unique suffix from RhinoCode.Stage. The
      // single-argument constructor reads the id back as the text before the last dash.
      InitFromLocation(Path.Combine(environs.Location, id + "-" + RhinoCode.Stage.CreateUniqueId(tempLocation)));
    }

    public IronPythonEnviron(string id, string location)
    {
      Id = id;
      InitFromLocation(location);
    }

    public IronPythonEnviron(string location)
    {
      // Reverses the naming above: the text before the last dash is taken as Id, so an id
      // containing a dash is kept whole.
      var info = Path.GetFileName(location);
      var dash = info.LastIndexOf('-');
      Id = dash >= 0 ? info.Substring(0, dash) : info;
      InitFromLocation(location);
    }
    
    private void InitFromLocation(string location)
    {
      // Location must be set before the cache is refreshed, because QueryPackages enumerates it.
      _location = location;
      _location.EnsureDirectory();
      m_searchPaths.Add(_location);
      UpdatePackageCache();
    }
    
    public void InstallWheel(string wheelPath)
    {
      try
      {
        using (var zip = ZipFile.OpenRead(wheelPath))
        {
          // Extraction does not overwrite, so a wheel whose files already exist in the folder
          // fails here and is rethrown as EnvironException.
          zip.ExtractToDirectory(Location);
        }
      }
      catch (Exception e)
      {
        RhinoCode.Logger.Error($"wheel install error | {e}");
        throw new EnvironException("Error extracting wheel from " + wheelPath + " to " + Location, e);
      }
    }

    private void UpdatePackageCache()
    {
      _packages = QueryPackages();
    }
  }
}
