// Stand-in for the host's script runtime (Rhino.Runtime.Code): what runs a language's scripts.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages
{
  public partial interface IRuntime
  {
    /// <summary>The assemblies every script of the runtime references.</summary>
    IEnumerable<CompileReference> References { get; }

    CultureInfo CurrentCulture { get; set; }

    IEnumerable<Assembly> GetGeneratedAssemblies();
  }
}
