// Stand-in for the host's script runtime (Rhino.Runtime.Code): which stored files a language opens.
namespace Rhino.Runtime.Code.Storage
{
  public partial interface IStorageFilter
  {
    bool Matches(string path);
  }
}
