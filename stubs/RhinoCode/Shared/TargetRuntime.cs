// Stand-in for the host's script runtime (Rhino.Runtime.Code): the .NET the host runs scripts on.
namespace Rhino.Runtime.Code
{
  public enum TargetRuntime
  {
    /// <summary>Scripts compile against the assemblies of the runtime the host runs on.</summary>
    NetFramework = 0,
    /// <summary>Scripts compile against the .NET Framework 4.8 reference assemblies.</summary>
    Modern = 1,
  }
}
