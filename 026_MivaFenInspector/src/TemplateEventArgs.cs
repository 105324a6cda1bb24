using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Like VectorHelper, but holds an array of value records that all share one format mask.
  /// </summary>
  internal class TemplateEventArgs : DialogSerializer
  {
    private ContextDesigner[] urlList;

    internal TemplateEventArgs()
    {
    }

    internal ContextDesigner[] OrderBookmark => this.urlList;

    /// <summary>
    /// The starting position is kept because the optional table's offset is measured from it.
    /// </summary>
    internal static TemplateEventArgs UnregisterDomain(
      Stream lineAvailable)
    {
      long position = lineAvailable.Position;
      TemplateEventArgs templateEventArgs = new TemplateEventArgs();
      templateEventArgs.lastQuery = ViewCollection.ShowNetwork(lineAvailable, ref templateEventArgs.uriToken);
      ushort num1 = ViewCollection.UpdateAddin(lineAvailable, ref templateEventArgs.uriToken);
      templateEventArgs.urlCollection = ViewCollection.ShowNetwork(lineAvailable, ref templateEventArgs.uriToken);
      // The count read here sizes urlList; a count of zero gives an empty array and no further
      // value records are read.
      ushort num2 = ViewCollection.UpdateAddin(lineAvailable, ref templateEventArgs.uriToken);
      templateEventArgs.urlList = new ContextDesigner[(int) num2];
      // Every entry uses the same mask, so each record has the same layout and is read one after
      // another without seeking.
      for (int index = PaneManagerContextEditor.SaveLine(1630895); index < (int) num2; index += PaneManagerContextEditor.SaveLine(1630899))
        templateEventArgs.urlList[index] = ContextDesigner.DisconnectActivity(lineAvailable, templateEventArgs.urlCollection);
      // The optional table is read last, after the value array, because reaching it needs a seek
      // away from the sequential data.
      if ((int) num1 > PaneManagerContextEditor.SaveLine(1630903))
      {
        long num3 = lineAvailable.Seek(position + (long) num1, (SeekOrigin) PaneManagerContextEditor.SaveLine(1630907));
        templateEventArgs.logInitialized = PathAttribute.QuotePackage(lineAvailable);
      }
      return templateEventArgs;
    }

    public override string ToString() => IconConverterContextEditor.NavigateXmlFile(180847);
  }
}
