// Stand-in for the host's script runtime (Rhino.Runtime.Code): the build a script's libraries are built for.
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages
{
  public partial class LibraryBuildContext
  {
    public BuildContext BuildContext { get; }

    public LibraryBuildContext(BuildContext context) => BuildContext = context;
  }
}
