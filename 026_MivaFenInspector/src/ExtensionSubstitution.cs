using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Dispatches a wrapped lookup to the reader for the inner subtable type it names.
  /// </summary>
  internal class ExtensionSubstitution : ServerEventArgs
  {
    public ExtensionSubstitution()
    {
    }

    /// <summary>
    /// Reads a header of format, inner type and a 32-bit offset, then parses the subtable that
    /// offset points to.
    /// </summary>
    internal static ServerEventArgs QuotePackage(
      Stream lineAvailable,
      ProjectDesigner managerInitialized,
      out ushort activeMessage)
    {
      long position = lineAvailable.Position;
      // Errors from this header go to a local flag and are not stored on any object.
      bool enabled = PaneManagerContextEditor.SaveLine(1631019) != 0;
      ushort num1 = ViewCollection.UpdateAddin(lineAvailable, ref enabled);
      activeMessage = ViewCollection.UpdateAddin(lineAvailable, ref enabled);
      uint num2 = ViewCollection.ReplaceTreeNode(lineAvailable, ref enabled);
      // The 32-bit offset is relative to the header start, so it can reach beyond the 16-bit range
      // of the other offsets.
      long num3 = lineAvailable.Seek(position + (long) num2, (SeekOrigin) PaneManagerContextEditor.SaveLine(1631023));
      // The type is shifted by a base so that the cases run from zero; types outside the handled
      // range return null and are skipped.
      switch (activeMessage - PaneManagerContextEditor.SaveLine(1631027))
      {
        case 0:
          return (ServerEventArgs) SingleSubstitution.QuotePackage(lineAvailable);
        case 1:
          return (ServerEventArgs) DeploymentSettings.QuotePackage(lineAvailable);
        case 2:
          return (ServerEventArgs) LineSerializer.QuotePackage(lineAvailable);
        case 3:
          return (ServerEventArgs) LigatureSubstitution.QuotePackage(lineAvailable);
        case 4:
          // These two readers also take the shared lookup context, unlike the rest.
          return PartitionEventArgs.QuotePackage(lineAvailable, managerInitialized);
        case 5:
          return ReferenceConverter.QuotePackage(lineAvailable, managerInitialized);
        case 6:
          return (ServerEventArgs) null;
        default:
          return (ServerEventArgs) null;
      }
    }

    public override string ToString() => IconConverterContextEditor.NavigateXmlFile(180951);
  }
}
