// Stand-in for the host's script runtime (Rhino.Runtime.Code): the uri base, architecture and ids the
// IronPython part (009) deploys its runtime with.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Rhino.Runtime.Code
{
  public static partial class RhinoCode
  {
    /// <summary>The base of the uris of the runtime's own (not stored) items, e.g. editor libraries.</summary>
    public static Uri Base { get; } = new Uri("rhinocode:///");

    public static Architecture TargetArchitecture => RuntimeInformation.ProcessArchitecture;

    public static class Stage
    {
      /// <summary>A short id that is the same for the same text (e.g. a folder path).</summary>
      public static string CreateUniqueId(string text) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).Substring(0, 8).ToLowerInvariant();
    }
  }
}
