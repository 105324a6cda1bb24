// Stand-in for the host's script runtime (Rhino.Runtime.Code): a script language.
using System.Collections.Generic;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code.Languages
{
  public partial interface ILanguage
  {
    LanguageIdentity Id { get; }
    IRuntime Runtime { get; }
    ISupport Support { get; }
    LanguageStatus Status { get; }
    LanguageCapabilities Capabilities { get; }
    IEnumerable<IStorageFilter> StorageFilters { get; }
  }
}
