// Stand-in for the host's script runtime (Rhino.Runtime.Code): path and uri helpers.
using System;

namespace Rhino.Runtime.Code.Storage
{
  public static partial class StorageExtensions
  {
    /// <summary>The uri of a path or uri text (relative for a relative path), or null when it is not one.</summary>
    public static Uri ToUri(this string path) =>
      Uri.TryCreate(path, UriKind.Absolute, out var uri) || Uri.TryCreate(path, UriKind.Relative, out uri) ? uri : null;
  }
}
