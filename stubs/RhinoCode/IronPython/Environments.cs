// Stand-in for the host's script runtime (Rhino.Runtime.Code): package environments (folders of installed
// packages a language imports from) and package specs, as the IronPython part (009) uses them. Installing
// NuGet packages is not part of the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Rhino.Runtime.Code.Environments
{
  public partial interface IPackage
  {
    string Id { get; }
    PackageVersion Version { get; }
  }

  public partial class PackageVersionSpec
  {
    public string Text { get; }
    public PackageVersionSpec(string text) => Text = text;
    public override string ToString() => Text;
  }

  public partial class PackageVersion
  {
    public PackageVersionSpec Spec { get; }
    public PackageVersion(PackageVersionSpec spec) => Spec = spec;
    public override string ToString() => Spec.ToString();
  }

  public partial class Package : IPackage
  {
    public string Id { get; }
    public PackageVersion Version { get; }

    public Package(string id, PackageVersion version)
    {
      Id = id;
      Version = version;
    }

    public override string ToString() => $"{Id}=={Version}";
  }

  public partial class NuGetPackageSpec : PackageSpec
  {
    public NuGetPackageSpec(string id, string version = null) : base(id, version) { }
  }

  /// <summary>A Python package spec: matches installed packages by name (case-insensitive) and version when given.</summary>
  public partial class PythonPackageSpec : PackageSpec
  {
    public PythonPackageSpec(PackageSpec spec) : base(spec.Id, spec.Version) { }

    public bool Matches(IPackage package) =>
      string.Equals(package.Id, Id, StringComparison.OrdinalIgnoreCase)
      && (Version is null || package.Version.ToString() == Version);
  }

  /// <summary>A wheel file (name-version-tags.whl) to install.</summary>
  public partial class PythonWheelSpec : PackageSpec
  {
    public string Location { get; }

    public PythonWheelSpec(string id, string version, string location) : base(id, version) => Location = location;

    public static bool TryCreateFromPath(string path, out PythonWheelSpec spec)
    {
      spec = null;
      var parts = Path.GetFileNameWithoutExtension(path).Split('-');
      if (!path.EndsWith(".whl", StringComparison.OrdinalIgnoreCase) || parts.Length < 2)
        return false;
      spec = new PythonWheelSpec(parts[0], parts[1], path);
      return true;
    }
  }

  /// <summary>A package spec named on one line of a script's text.</summary>
  public partial class PackageSpecEntry : IEquatable<PackageSpecEntry>
  {
    public int LineNumber { get; }
    public PackageSpec Spec { get; }

    public PackageSpecEntry(int lineNumber, PackageSpec spec)
    {
      LineNumber = lineNumber;
      Spec = spec;
    }

    public bool Equals(PackageSpecEntry other) => other is object && LineNumber == other.LineNumber && Spec.ToString() == other.Spec.ToString();
    public override bool Equals(object obj) => Equals(obj as PackageSpecEntry);
    public override int GetHashCode() => HashCode.Combine(LineNumber, Spec.ToString());
  }

  public partial class PythonWheelSpecEntry : PackageSpecEntry
  {
    public PythonWheelSpecEntry(int lineNumber, PythonWheelSpec spec) : base(lineNumber, spec) { }

    public static bool TryCreateFromPath(int lineNumber, string path, out PythonWheelSpecEntry entry)
    {
      entry = PythonWheelSpec.TryCreateFromPath(path.Trim(), out var spec) ? new PythonWheelSpecEntry(lineNumber, spec) : null;
      return entry is object;
    }
  }

  /// <summary>
  /// Reads the package specs a Python script's lines name; the stand-in host installs no packages, so the base
  /// reads none.
  /// </summary>
  public abstract partial class PythonPackageSpeciferByText
  {
    protected virtual bool TryParsePackageSpec(int lineNumber, string line, out IEnumerable<PackageSpecEntry> packageSpecs)
    {
      packageSpecs = Enumerable.Empty<PackageSpecEntry>();
      return false;
    }

    protected virtual IEnumerable<PackageSpecEntry> GetPackageSpecEntries(int lineNumber, IEnumerable<PackageSpec> packageSpecs) =>
      packageSpecs.Select(s => new PackageSpecEntry(lineNumber, s));
  }

  public partial class EnvironException : Exception
  {
    public EnvironException(string message) : base(message) { }
    public EnvironException(string message, Exception inner) : base(message, inner) { }
  }

  public delegate void EnvironEventHandler<T>(IEnviron environ, T args);

  public partial class PackagesEventArgs : EventArgs
  {
    public IEnumerable<IPackage> Packages { get; }
    public PackagesEventArgs(params IPackage[] packages) => Packages = packages;
  }

  public partial class ProgressReport
  {
    public double Progress { get; }
    public string Message { get; }

    public ProgressReport(double progress, string message)
    {
      Progress = progress;
      Message = message;
    }
  }

  /// <summary>A Python package environment: a folder of installed packages and the paths it adds to imports.</summary>
  public abstract partial class PythonEnviron : IEnviron
  {
    protected readonly List<string> m_searchPaths = new List<string>();

    public abstract string Id { get; }
    public abstract string Location { get; }
    public abstract IEnumerable<string> SearchPaths { get; }

    public abstract event EnvironEventHandler<PackagesEventArgs> PackagesAdded;
    public abstract event EnvironEventHandler<PackagesEventArgs> PackagesRemoved;

    public abstract bool Contains(PackageSpec pkgSpec);
    public abstract IPackage QueryPackage(PackageSpec pkgSpec);
    public abstract IEnumerable<IPackage> QueryPackages();
    public abstract IPackage AddPackage(PackageSpec pkgSpec);
    public abstract IPackage AddPackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress);
    public abstract IPackage RemovePackage(PackageSpec pkgSpec);
    public abstract IPackage RemovePackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress);

    /// <summary>NuGet packages are the host's to install; the stand-in host installs none.</summary>
    protected bool TryAddNuGetPackage(PackageSpec pkgSpec, out IPackage package, IProgress<ProgressReport> progress)
    {
      package = null;
      if (pkgSpec is NuGetPackageSpec)
        throw new EnvironException($"NuGet package \"{pkgSpec}\" can not be installed by this host");
      return false;
    }

    protected bool TryRemoveNuGetPackage(PackageSpec pkgSpec, out IPackage package, IProgress<ProgressReport> progress)
    {
      package = null;
      if (pkgSpec is NuGetPackageSpec)
        throw new EnvironException($"NuGet package \"{pkgSpec}\" is not installed by this host");
      return false;
    }

    public override string ToString() => $"{Id} ({Location})";
  }

  public partial interface IEnvirons
  {
    string Id { get; }
    IEnumerable<string> SearchPaths { get; }
  }

  /// <summary>The environments of a language; package calls go to the Shared one.</summary>
  public abstract partial class Environs<TEnviron, TPackage> : IEnvirons
    where TEnviron : PythonEnviron
    where TPackage : IPackage
  {
    public abstract string Id { get; }
    public abstract TEnviron Shared { get; }

    public abstract IEnumerable<TEnviron> QueryEnvirons();
    public abstract TEnviron OfIdentity(string environId);
    public abstract TEnviron CreateEnviron(string id);
    public abstract TEnviron CreateEnviron(string id, string location);
    public abstract bool DeleteEnviron(TEnviron environ);
    public abstract IEnumerable<PackageSpec> QueryPackageSpecs(string text);

    public IEnumerable<string> SearchPaths => Shared.SearchPaths;

    public bool Contains(PackageSpec pkgSpec) => Shared.Contains(pkgSpec);
    public IPackage QueryPackage(PackageSpec pkgSpec) => Shared.QueryPackage(pkgSpec);
    public IEnumerable<IPackage> QueryPackages() => Shared.QueryPackages();
    public IPackage AddPackage(PackageSpec pkgSpec) => Shared.AddPackage(pkgSpec);
    public IPackage AddPackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress) => Shared.AddPackage(pkgSpec, progress);
    public IEnumerable<IPackage> AddPackages(IEnumerable<PackageSpec> pkgSpecs) => pkgSpecs.Select(AddPackage).ToArray();
    public IEnumerable<IPackage> AddPackages(IEnumerable<PackageSpec> pkgSpecs, IProgress<ProgressReport> progress) => pkgSpecs.Select(s => AddPackage(s, progress)).ToArray();
    public IPackage RemovePackage(PackageSpec pkgSpec) => Shared.RemovePackage(pkgSpec);
    public IPackage RemovePackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress) => Shared.RemovePackage(pkgSpec, progress);
    public IEnumerable<IPackage> RemovePackages(IEnumerable<PackageSpec> pkgSpecs) => pkgSpecs.Select(RemovePackage).ToArray();
    public IEnumerable<IPackage> RemovePackages(IEnumerable<PackageSpec> pkgSpecs, IProgress<ProgressReport> progress) => pkgSpecs.Select(s => RemovePackage(s, progress)).ToArray();
  }
}
