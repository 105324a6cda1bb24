/*
 * Holds three 16-bit values that the constructor sets, each readable and writable through its own
 * property, with no checks.
 */
namespace MivaFen.Wpf
{
  internal class DomainLayout
  {
    internal DomainLayout(ushort handlerHeader, ushort timerID, ushort uriMap)
    {
      this.handlerHeader = handlerHeader;
      this.timerID = timerID;
      this.uriMap = uriMap;
    }

    internal ushort AttachEmulator
    {
      get { return handlerHeader; }
      set { handlerHeader = value; }
    }
    internal ushort LoadDisk
    {
      get { return timerID; }
      set { timerID = value; }
    }
    internal ushort ConnectPath
    {
      get { return uriMap; }
      set { uriMap = value; }
    }

    private ushort handlerHeader;

    private ushort timerID;

    private ushort uriMap;
  }
}
