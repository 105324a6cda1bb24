/*
 * Reads one record made of an optional 16-bit value followed by up to two EditorScope records.
 * Each EditorScope is present only when its format mask is nonzero, so the record's size, and
 * where the next record starts, follows from the three arguments.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
  internal class GroupSettings:OtfTable
  {
    private ushort wrapperAvailable;
    private EditorScope messageList;
    private EditorScope syncObjectCache;
    public GroupSettings()
    {
    }
    internal ushort AddPane
    {
      get
      {
        return this.wrapperAvailable;
      }
    }
    internal EditorScope UpdateControl
    {
      get
      {
        return this.messageList;
      }
    }
    internal EditorScope ConnectActivity
    {
      get
      {
        return this.syncObjectCache;
      }
    }
    internal static GroupSettings ViewDrive(Stream handlerHeader, bool timerID, short uriMap, short reasonHeader)
    {
      GroupSettings item = new GroupSettings();
      // When timerID is true, a leading 16-bit field is read first. PathTable passes true for its
      // pair records, and TextFileAttribute passes false for its matrix cells.
      if (timerID)
      {
        item.wrapperAvailable = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      }
      // A zero mask reads nothing and leaves the value null.
      if (uriMap != 0)
      {
        item.messageList = EditorScope.HideMenu(handlerHeader, uriMap);
      }
      if (reasonHeader != 0)
      {
        item.syncObjectCache = EditorScope.HideMenu(handlerHeader, reasonHeader);
      }
      return item;
    }
  }
}
