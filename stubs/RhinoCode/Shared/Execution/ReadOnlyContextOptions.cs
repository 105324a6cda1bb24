// Stand-in for the host's script runtime (Rhino.Runtime.Code): a language's default options.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Execution
{
  public partial class ReadOnlyContextOptions : ContextOptions
  {
    public ReadOnlyContextOptions(IDictionary<string, object> options) : base(options) { }
  }
}
