// Stand-in for the host's script runtime (Rhino.Runtime.Code): the libraries a script uses (added by the
// IronPython part's tests and host; see CodeLibraries.IronPython.cs). The signature is empty.
using System.Collections.Generic;
using System.Linq;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages
{
  public partial class CodeLibraries
  {
    /// <summary>Identifies the set of libraries (a compiled script is reused only with the same set).</summary>
    public string Signature => string.Empty;

    /// <summary>The assemblies the libraries build to, for the given build.</summary>
    public IEnumerable<CompileReference> Build(LibraryBuildContext context) => BuildLibraries(context);
  }
}
