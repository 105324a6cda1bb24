// Stand-in for the host's script runtime (Rhino.Runtime.Code): an assembly a script is compiled against.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Rhino.Runtime.Code.Execution
{
  public partial class CompileReference : IEquatable<CompileReference>
  {
    public string Path { get; }

    public string Name => System.IO.Path.GetFileNameWithoutExtension(Path);

    public CompileReference(string path) => Path = path;

    public bool PathExists => File.Exists(Path);

    public static CompileReference FromPath(string path) => new CompileReference(path);

    public static CompileReference FromAssembly(Assembly assembly) => new CompileReference(assembly.Location);

    /// <summary>True when the assembly file is there to compile against.</summary>
    public bool TryLoad() => !string.IsNullOrEmpty(Path) && File.Exists(Path);

    public static implicit operator CompileReference(string path) => new CompileReference(path);

    public bool Equals(CompileReference other) => other is object && string.Equals(Path, other.Path, StringComparison.Ordinal);
    public override bool Equals(object obj) => Equals(obj as CompileReference);
    public override int GetHashCode() => Path?.GetHashCode() ?? 0;
    public override string ToString() => Path;
  }

  public static partial class CompileReferenceExtensions
  {
    /// <summary>The references that are assembly files.</summary>
    public static IEnumerable<CompileReference> GetAssemblies(this IEnumerable<CompileReference> references)
      => references.Where(r => r.TryLoad());
  }
}
