// Stand-in for the host's script runtime (Rhino.Runtime.Code): the path and folder helpers the IronPython part
// (009) deploys its runtime with.
using System;
using System.IO;
using System.Threading;

namespace Rhino.Runtime.Code.Storage
{
  public static partial class StorageExtensions
  {
    /// <summary>The uri diagnostics of a script that is not stored point at.</summary>
    public static Uri EmptyFileUri { get; } = new Uri("file:///untitled");

    public static string ToPath(this Uri uri) => uri.IsFile ? uri.LocalPath : uri.ToString();

    /// <summary>Creates the folder (and its parents) when missing.</summary>
    public static void EnsureDirectory(this string path) => Directory.CreateDirectory(path);

    /// <summary>Deletes what the folder holds, keeping the folder (recursive: its sub-folders too).</summary>
    public static void DeleteContents(this string path, bool recursive)
    {
      foreach (var file in Directory.GetFiles(path))
        File.Delete(file);
      if (recursive)
        foreach (var folder in Directory.GetDirectories(path))
          Directory.Delete(folder, true);
    }

    public static bool WaitPathExists(this string path, TimeSpan timeout) => WaitPath(path, true, timeout);

    public static bool WaitPathNotExists(this string path, TimeSpan timeout) => WaitPath(path, false, timeout);

    static bool WaitPath(string path, bool exists, TimeSpan timeout)
    {
      var end = DateTime.UtcNow + timeout;
      while ((Directory.Exists(path) || File.Exists(path)) != exists)
      {
        if (DateTime.UtcNow > end)
          return false;
        Thread.Sleep(10);
      }

      return true;
    }
  }
}
