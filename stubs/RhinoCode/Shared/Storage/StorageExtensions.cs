// Stand-in for the host's script runtime (Rhino.Runtime.Code): path and uri helpers.
using System;

namespace Rhino.Runtime.Code.Storage
{
  public static partial class StorageExtensions
  {
    /// <summary>The absolute uri of a path or uri text, or null when it is not one.</summary>
    public static Uri ToUri(this string path) => Uri.TryCreate(path, UriKind.Absolute, out var uri) ? uri : null;
  }
}
