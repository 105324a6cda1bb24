// Stand-in for the host's script runtime (Rhino.Runtime.Code): a set of scripts.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Languages
{
  public partial interface ILibrary
  {
    IEnumerable<ICode> Codes { get; }
  }
}
