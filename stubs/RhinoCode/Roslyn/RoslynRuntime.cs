// Stand-in for the host's script runtime (Rhino.Runtime.Code): base of the runtime of the Roslyn languages.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Rhino.Runtime.Code.Languages;

namespace Rhino.Runtime.Code.Execution
{
  public abstract partial class RoslynRuntime : IRuntime
  {
    public IEnumerable<CompileReference> References { get; protected set; } = Enumerable.Empty<CompileReference>();

    public abstract CultureInfo CurrentCulture { get; set; }

    public abstract IEnumerable<Assembly> GetGeneratedAssemblies();
  }
}
