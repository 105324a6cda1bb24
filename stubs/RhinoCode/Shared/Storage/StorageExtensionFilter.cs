// Stand-in for the host's script runtime (Rhino.Runtime.Code): a storage filter by file extension.
using System;
using System.Collections.Generic;
using System.IO;

namespace Rhino.Runtime.Code.Storage
{
  public partial class StorageExtensionFilter : IStorageFilter
  {
    public static IEnumerable<IStorageFilter> CSharpFileFilters { get; } = new[] { new StorageExtensionFilter("C# Script", ".cs") };
    public static IEnumerable<IStorageFilter> VisualBasicFileFilters { get; } = new[] { new StorageExtensionFilter("Visual Basic Script", ".vb") };

    public string Title { get; }
    public string Extension { get; }

    public StorageExtensionFilter(string title, string extension)
    {
      Title = title;
      Extension = extension;
    }

    public bool Matches(string path) => string.Equals(Path.GetExtension(path), Extension, StringComparison.OrdinalIgnoreCase);
  }
}
