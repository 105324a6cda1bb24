// Stand-in for the host's script runtime (Rhino.Runtime.Code): a package named by id and, optionally, version.
namespace Rhino.Runtime.Code.Environments
{
  public partial class PackageSpec
  {
    public string Id { get; }

    /// <summary>The version asked for; null for any.</summary>
    public string Version { get; }

    public PackageSpec(string id, string version = null)
    {
      Id = id;
      Version = version;
    }

    public override string ToString() => Version is null ? Id : $"{Id}=={Version}";
  }
}
