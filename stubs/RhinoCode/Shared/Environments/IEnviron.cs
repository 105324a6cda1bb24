// Stand-in for the host's script runtime (Rhino.Runtime.Code): a package environment a script runs in.
namespace Rhino.Runtime.Code.Environments
{
  public partial interface IEnviron
  {
    string Id { get; }
    string Location { get; }
  }
}
