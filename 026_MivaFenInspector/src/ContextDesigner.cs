using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Holds one value record; only the fields selected by the mask passed to DisconnectActivity are
  /// read, and the rest stay zero.
  /// </summary>
  internal class ContextDesigner : ViewCollection
  {
    private short lastQuery;
    private short addressID;
    private short captionHandle;
    private short windowToken;
    private short idCollection;
    private ushort userDataEnabled;
    private ushort rootUrl;
    private ushort rootContainer;
    private ushort nextQuery;
    /// <summary>
    /// These flags are distinct powers of two, so any combination can be set in one mask.
    /// </summary>
    internal const short variableToken = 1;
    internal const short queryCache = 2;
    internal const short logCache = 4;
    internal const short outputLength = 8;
    internal const short activeKeywords = 16;
    internal const short cancelAvailable = 32;
    internal const short rootSession = 64;
    internal const short filterCount = 128;

    public ContextDesigner()
    {
    }

    internal short AddWindow => this.lastQuery;

    internal short HideView => this.addressID;

    internal short SortMethod => this.captionHandle;

    internal short SortView => this.windowToken;

    internal short BatchBuildBookmark => this.idCollection;

    /// <summary>
    /// Bytes consumed depend entirely on managerInitialized; a mask with no matching bits reads
    /// nothing and returns only the stored mask.
    /// </summary>
    internal static ContextDesigner DisconnectActivity(
      Stream lineAvailable,
      short managerInitialized)
    {
      ContextDesigner contextDesigner = new ContextDesigner();
      // The mask is kept so callers can tell a field that is absent from one that was read as
      // zero.
      contextDesigner.lastQuery = managerInitialized;
      // The checks run in a fixed order that must match the on-disk field order; moving one would
      // shift every later field.
      if (((int) managerInitialized & PaneManagerContextEditor.SaveLine(1630911)) == PaneManagerContextEditor.SaveLine(1630915))
        contextDesigner.addressID = ViewCollection.ShowNetwork(lineAvailable, ref contextDesigner.uriToken);
      if (((int) managerInitialized & PaneManagerContextEditor.SaveLine(1630919)) == PaneManagerContextEditor.SaveLine(1630923))
        contextDesigner.captionHandle = ViewCollection.ShowNetwork(lineAvailable, ref contextDesigner.uriToken);
      if (((int) managerInitialized & PaneManagerContextEditor.SaveLine(1630927)) == PaneManagerContextEditor.SaveLine(1630931))
        contextDesigner.windowToken = ViewCollection.ShowNetwork(lineAvailable, ref contextDesigner.uriToken);
      if (((int) managerInitialized & PaneManagerContextEditor.SaveLine(1630935)) == PaneManagerContextEditor.SaveLine(1630939))
        contextDesigner.idCollection = ViewCollection.ShowNetwork(lineAvailable, ref contextDesigner.uriToken);
      // The last four fields are read as unsigned values, while the first four are signed.
      if (((int) managerInitialized & PaneManagerContextEditor.SaveLine(1630943)) == PaneManagerContextEditor.SaveLine(1630947))
        contextDesigner.userDataEnabled = ViewCollection.UpdateAddin(lineAvailable, ref contextDesigner.uriToken);
      if (((int) managerInitialized & PaneManagerContextEditor.SaveLine(1630951)) == PaneManagerContextEditor.SaveLine(1630955))
        contextDesigner.rootUrl = ViewCollection.UpdateAddin(lineAvailable, ref contextDesigner.uriToken);
      if (((int) managerInitialized & PaneManagerContextEditor.SaveLine(1630959)) == PaneManagerContextEditor.SaveLine(1630963))
        contextDesigner.rootContainer = ViewCollection.UpdateAddin(lineAvailable, ref contextDesigner.uriToken);
      if (((int) managerInitialized & PaneManagerContextEditor.SaveLine(1630967)) == PaneManagerContextEditor.SaveLine(1630971))
        contextDesigner.nextQuery = ViewCollection.UpdateAddin(lineAvailable, ref contextDesigner.uriToken);
      return contextDesigner;
    }
  }
}
