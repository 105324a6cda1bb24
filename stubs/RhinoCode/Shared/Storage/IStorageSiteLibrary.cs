// Stand-in for the host's script runtime (Rhino.Runtime.Code): the scripts a storage site holds at a uri.
using System.Collections.Generic;
using Rhino.Runtime.Code.Languages;

namespace Rhino.Runtime.Code.Storage
{
  public partial interface IStorageSiteLibrary : ILibrary
  {
    IEnumerable<ICode> GetCodes();
  }
}
