// Stand-in for the host's script runtime (Rhino.Runtime.Code): the base of a language runtime that manages
// packages and converts values, and the runtime info and configs a language stores, as the IronPython part
// (009) derives them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Serialization;

namespace Rhino.Runtime.Code.Languages
{
  public abstract partial class Runtime : IRuntime
  {
    /// <summary>The assemblies every script of the runtime references.</summary>
    public virtual IEnumerable<CompileReference> References => Enumerable.Empty<CompileReference>();

    public abstract CultureInfo CurrentCulture { get; set; }
    public abstract bool CanMarsh { get; }
    public abstract bool CanMarshLists { get; }

    public abstract string AddPackage(RuntimePackage package);
    public abstract void Reload();
    public abstract void Reset();
    public abstract IEnumerable<Assembly> GetGeneratedAssemblies();

    public abstract bool Contains(PackageSpec pkgSpec);
    public abstract IPackage QueryPackage(PackageSpec pkgSpec);
    public abstract IEnumerable<IPackage> QueryPackages();
    public abstract IEnumerable<IPackage> AddPackages(IEnumerable<PackageSpec> pkgSpecs);
    public abstract IEnumerable<IPackage> AddPackages(IEnumerable<PackageSpec> pkgSpecs, IProgress<ProgressReport> progress);
    public abstract IPackage AddPackage(PackageSpec pkgSpec);
    public abstract IPackage AddPackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress);
    public abstract IEnumerable<IPackage> RemovePackages(IEnumerable<PackageSpec> pkgSpecs);
    public abstract IEnumerable<IPackage> RemovePackages(IEnumerable<PackageSpec> pkgSpecs, IProgress<ProgressReport> progress);
    public abstract IPackage RemovePackage(PackageSpec pkgSpec);
    public abstract IPackage RemovePackage(PackageSpec pkgSpec, IProgress<ProgressReport> progress);

    public abstract object Marsh(ConvertDirection direction, object data);
    public abstract IParamValueMarshaller CreateListMarshaller();
    public abstract IParamValueMarshaller CreateListMarshaller(IParamValueConverter itemConverter);
  }

  /// <summary>What a runtime was deployed for; stored with its configs.</summary>
  public partial class RuntimeInfo : IDataObject
  {
    public Architecture Architecture { get; private set; } = RuntimeInformation.ProcessArchitecture;

    public virtual void Read(IReader reader) => Architecture = Enum.Parse<Architecture>(reader.ReadString("architecture"), true);

    public virtual void Write(IWriter writer) => writer.WriteString("architecture", Architecture.GetValueName());
  }

  /// <summary>A package a runtime deployed (id and version), as its configs record it.</summary>
  public partial class RuntimePackageInfo : IDataObject, IEquatable<RuntimePackageInfo>
  {
    public string Id { get; private set; }
    public string Version { get; private set; }

    [DataConstructor]
    public RuntimePackageInfo() { }

    public RuntimePackageInfo(RuntimePackage package)
    {
      Id = package.Id;
      Version = package.Version;
    }

    public bool Equals(RuntimePackageInfo other) => other is object && Id == other.Id && Version == other.Version;
    public override bool Equals(object obj) => obj is RuntimePackage p ? Id == p.Id && Version == p.Version : Equals(obj as RuntimePackageInfo);
    public override int GetHashCode() => HashCode.Combine(Id, Version);

    public void Read(IReader reader)
    {
      Id = reader.ReadString("id");
      Version = reader.ReadString("version");
    }

    public void Write(IWriter writer)
    {
      writer.WriteString("id", Id);
      writer.WriteString("version", Version);
    }
  }

  /// <summary>The stored configs of a runtime: what it was deployed for and the packages it deployed.</summary>
  public abstract partial class RuntimeConfigs<TInfo, TPackage> : IDataObject
    where TInfo : RuntimeInfo, new()
    where TPackage : IDataObject, new()
  {
    public TInfo RuntimeInfo { get; protected set; }
    public List<TPackage> Packages { get; private set; } = new List<TPackage>();

    public void Read(IReader reader)
    {
      RuntimeInfo = reader.ReadObject<TInfo>("runtime");
      Packages = reader.ReadList<TPackage>("packages");
    }

    public void Write(IWriter writer)
    {
      writer.WriteObject("runtime", RuntimeInfo);
      writer.WriteList("packages", Packages);
    }
  }

  public partial class LanguageException : Exception
  {
    public LanguageException(string message) : base(message) { }
  }
}
