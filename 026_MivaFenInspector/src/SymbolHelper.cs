using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
  /// <summary>
  /// The instances of one rich media configuration (LineDictionary.ReplaceComponent; as 002's
  /// PdfRichMediaInstanceCollection): kept in step with the configuration's instances array, each
  /// instance tied to the annotation's assets. The array is stored under a key name this part reads
  /// from its hidden table, and no caller shows which SelectionLoader name it is, so building the
  /// collection throws that the table is not shipped.
  /// </summary>
  public class SymbolHelper : Collection<ServerResolver>
  {
    internal SymbolHelper(LineDictionary lineAvailable, TextFileSettings managerInitialized)
    {
      throw HiddenTable.NotShipped();
    }
  }
}
