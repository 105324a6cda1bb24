// Stand-in for the host's script runtime (Rhino.Runtime.Code): the files the IronPython part's (009) language opens.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Storage
{
  public partial class StorageExtensionFilter
  {
    public static IEnumerable<IStorageFilter> Python2FileFilters { get; } = new[] { new StorageExtensionFilter("Python Script", ".py") };
  }
}
