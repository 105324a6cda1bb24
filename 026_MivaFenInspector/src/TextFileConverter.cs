using System.Collections.ObjectModel;

namespace MivaFen.Inspector {
    /// <summary>
    /// Specialized operation info collection.
    /// </summary>
    public class TextFileConverter : Collection<PartitionInfo> {
    }
}
