// Stand-in for the host's script runtime (Rhino.Runtime.Code): the running script as the script itself sees it.
using System;

namespace Rhino.Runtime.Code
{
  public partial interface IThisCode
  {
    Guid Id { get; }
    Uri Uri { get; }
  }
}
