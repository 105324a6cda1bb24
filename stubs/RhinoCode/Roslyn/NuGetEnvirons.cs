// Stand-in for the host's script runtime (Rhino.Runtime.Code): the NuGet packages installed for scripts, in
// a package folder under RhinoCode.Directory laid out as NuGet lays out its own (<id>/<version>/...). The
// stand-in host installs packages from .nupkg files only; it has no internet to download them from.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Rhino.Runtime.Code.Environments
{
  public static partial class NuGetEnvirons
  {
    public static NuGetEnviron User { get; } = new NuGetEnviron();

    static string FrameworkReferencesFolder(int major, int minor)
      => Path.Combine(User.GetPackageFolder(new PackageSpec($"Microsoft.NETFramework.ReferenceAssemblies.net{major}{minor}")) ?? string.Empty,
                      "build", ".NETFramework", $"v{major}.{minor}");

    /// <summary>True when the reference assemblies of .NET Framework major.minor are installed.</summary>
    public static bool HasReferenceAssemblies(int major, int minor) => File.Exists(Path.Combine(FrameworkReferencesFolder(major, minor), "mscorlib.dll"));

    /// <summary>The reference assemblies of .NET Framework major.minor, with the facades when asked for.</summary>
    public static IEnumerable<string> GetNETFrameworkReferenceAssemblies(int major, int minor, bool facades)
    {
      var folder = FrameworkReferencesFolder(major, minor);
      if (!Directory.Exists(folder))
        return Enumerable.Empty<string>();

      var dlls = Directory.GetFiles(folder, "*.dll").AsEnumerable();
      if (facades && Directory.Exists(Path.Combine(folder, "Facades")))
        dlls = dlls.Concat(Directory.GetFiles(Path.Combine(folder, "Facades"), "*.dll"));
      return dlls;
    }
  }

  public partial class NuGetEnviron
  {
    public string Location => Path.Combine(RhinoCode.Directory, "packages", "nuget");

    internal string GetPackageFolder(PackageSpec spec)
    {
      var folder = Path.Combine(Location, spec.Id.ToLowerInvariant());
      if (!Directory.Exists(folder))
        return null;
      if (spec.Version is object)
        return Directory.Exists(Path.Combine(folder, spec.Version)) ? Path.Combine(folder, spec.Version) : null;
      return Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal).LastOrDefault();
    }

    public bool Contains(PackageSpec spec) => GetPackageFolder(spec) is object;

    public void AddPackage(PackageSpec spec)
      => throw new NotSupportedException($"Cannot download {spec}: the stand-in host has no internet access");

    /// <summary>Installs a package from its .nupkg file.</summary>
    public void AddPackage(string nupkgPath)
    {
      using (var zip = ZipFile.OpenRead(nupkgPath))
      {
        var nuspec = zip.Entries.First(e => !e.FullName.Contains('/') && e.Name.EndsWith(".nuspec", StringComparison.OrdinalIgnoreCase));
        XElement metadata;
        using (var stream = nuspec.Open())
          metadata = XDocument.Load(stream).Root.Elements().First(e => e.Name.LocalName == "metadata");
        string Value(string name) => metadata.Elements().First(e => e.Name.LocalName == name).Value;

        var folder = Path.Combine(Location, Value("id").ToLowerInvariant(), Value("version"));
        zip.ExtractToDirectory(folder, overwriteFiles: true);
      }
    }
  }
}
