// Stand-in for the host's script runtime (Rhino.Runtime.Code): a library build has the build options (where to
// build) the IronPython part (009) reads.
namespace Rhino.Runtime.Code.Languages
{
  public partial class LibraryBuildContext : LibraryBuildOptions
  {
  }
}
