// Stand-in for the host's script runtime (Rhino.Runtime.Code): extracting a package shipped in a language's
// assembly as a file (e.g. a .nupkg to install), whose path is the result's Value.
using System;
using System.IO;

namespace Rhino.Runtime.Code.Languages
{
  public partial class RuntimePackage
  {
    public partial class ExtractResult
    {
      /// <summary>The extracted file.</summary>
      public string Value { get; internal set; }
    }

    /// <summary>Writes the resource (&lt;assembly name&gt;.&lt;resource name&gt;) to a file of its name under RhinoCode.Directory.</summary>
    public ExtractResult Extract()
    {
      var name = $"{Assembly.GetName().Name}.{ResourceName}";
      using (var stream = Assembly.GetManifestResourceStream(name))
      {
        if (stream is null)
          return new ExtractResult(true, $"Resource \"{name}\" is not in {Assembly.GetName().Name}");

        var path = Path.Combine(RhinoCode.Directory, "runtime-packages", ResourceName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var file = File.Create(path))
          stream.CopyTo(file);
        return new ExtractResult(false, $"Extracted \"{name}\" to {path}") { Value = path };
      }
    }
  }
}
