// Stand-in for the host's script runtime (Rhino.Runtime.Code): the root's folder, storage sites, platforms
// and target runtime. The stand-in host never reaches the internet.
using System;
using Rhino.Runtime.Code.Platform;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code
{
  public static partial class RhinoCode
  {
    /// <summary>Where the runtime keeps its packages and settings.</summary>
    public static string Directory { get; set; } =
      System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "rhinocode-standin");

    public static StorageSites StorageSites { get; } = new StorageSites();

    public static Platforms Platforms { get; } = new Platforms();

    /// <summary>
    /// The stand-in host runs on .NET (not 4.8): scripts are compiled against the assemblies of the runtime
    /// it runs on, the runtime folder branch.
    /// </summary>
    public static TargetRuntime TargetRuntime { get; set; } = TargetRuntime.NetFramework;

    public static bool CanAccessInternet => false;

    public static bool IsWebConnected(string url) => false;
  }
}
