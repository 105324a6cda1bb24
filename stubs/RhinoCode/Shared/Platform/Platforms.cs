// Stand-in for the host's script runtime (Rhino.Runtime.Code): the platforms (host program SDKs) scripts are
// compiled against. The stand-in host program offers no SDK of its own.
using System.Collections.Generic;
using System.Linq;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Platform
{
  public partial class Platforms
  {
    public IEnumerable<CompileReference> GetReferences() => Enumerable.Empty<CompileReference>();
  }
}
