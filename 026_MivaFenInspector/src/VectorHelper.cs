using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Reads a record whose value fields are laid out by a format mask, plus an optional table
  /// reached through a relative offset.
  /// </summary>
  internal class VectorHelper : DialogSerializer
  {
    private ContextDesigner optionsEnabled;

    internal VectorHelper()
    {
    }

    internal ContextDesigner CleanPane => this.optionsEnabled;

    /// <summary>
    /// Offsets in this record are relative to the stream position on entry, so that position is
    /// captured before any field is read.
    /// </summary>
    internal static VectorHelper RebuildDevice(
      Stream lineAvailable)
    {
      long position = lineAvailable.Position;
      VectorHelper vectorHelper = new VectorHelper();
      // The order of reads must match the record layout: a signed field, an unsigned offset, then
      // the mask that shapes the value record.
      vectorHelper.lastQuery = ViewCollection.ShowNetwork(lineAvailable, ref vectorHelper.uriToken);
      ushort num1 = ViewCollection.UpdateAddin(lineAvailable, ref vectorHelper.uriToken);
      vectorHelper.urlCollection = ViewCollection.ShowNetwork(lineAvailable, ref vectorHelper.uriToken);
      // The value record is read straight after the mask, with the mask deciding which fields are
      // present and so how many bytes are consumed.
      vectorHelper.optionsEnabled = ContextDesigner.DisconnectActivity(lineAvailable, vectorHelper.urlCollection);
      // The offset is only followed when it passes this check, so a record without the optional
      // table leaves logInitialized unset.
      if ((int) num1 > PaneManagerContextEditor.SaveLine(1630887))
      {
        // Jumps relative to the record start; reading in place would misplace the optional table.
        long num2 = lineAvailable.Seek(position + (long) num1, (SeekOrigin) PaneManagerContextEditor.SaveLine(1630891));
        vectorHelper.logInitialized = PathAttribute.QuotePackage(lineAvailable);
      }
      return vectorHelper;
    }

    public override string ToString() => IconConverterContextEditor.NavigateXmlFile(180776);
  }
}
