using System;
using System.IO;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Wraps a FileStream for reading, writing and seeking, and exposes its length. Dispose may be
  /// called more than once.
  /// </summary>
  internal class ReferenceStreamContextEditor : DockingPaneListContextEditor, System.IDisposable
  {
    private const uint endMarker = 0xffffffff;

    private System.IO.FileStream fileStream = null;

    /// <summary>
    /// The second argument selects one of two FileStream open modes. Both modes come from SaveLine
    /// lookups and are cast to the System.IO enums.
    /// </summary>
    public ReferenceStreamContextEditor(string lineAvailable, bool managerInitialized)
    {
      if (managerInitialized)
      {
        fileStream = new System.IO.FileStream(lineAvailable, (FileMode)PaneManagerContextEditor.SaveLine(2702065), (FileAccess)PaneManagerContextEditor.SaveLine(2702069), (FileShare)PaneManagerContextEditor.SaveLine(2702073));
      }
      else
      {
        fileStream = new System.IO.FileStream(lineAvailable, (FileMode)PaneManagerContextEditor.SaveLine(2702077));
      }
    }

    public void Dispose()
    {
      // The stream is set to null after disposal, so a second Dispose does nothing, but any later
      // read or write throws NullReferenceException.
      if (fileStream != null)
        fileStream.Dispose();

      fileStream = null;
    }

    public uint lineAvailable(byte[] lineAvailable, long managerInitialized, uint activeMessage)
    {
      // The offset and count are cast to int, so values above int.MaxValue wrap around and Read
      // throws.
      uint lastProp = (uint)fileStream.Read(lineAvailable, (int)managerInitialized, (int)activeMessage);

      // A zero-byte read, meaning end of file, is replaced by a SaveLine value, so callers cannot
      // test the result against 0.
      if (lastProp == 0) return (uint)PaneManagerContextEditor.SaveLine(2702045);
      return lastProp;
    }

    public uint managerInitialized(byte[] lineAvailable, long managerInitialized, uint activeMessage)
    {
      fileStream.Write(lineAvailable, (int)managerInitialized, (int)activeMessage);
      // Returns the requested count rather than a count of bytes written, because FileStream.Write
      // either writes everything or throws.
      return activeMessage;
    }

    public long RebuildAddin(long lineAvailable)
    {
      // The position Seek returns is discarded, and the method returns the requested offset
      // instead.
      long messageCollection = fileStream.Seek(lineAvailable, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(2702049));
      return lineAvailable;
    }

    public bool ReplaceComponent(long lineAvailable)
    {
      fileStream.Seek(lineAvailable, System.IO.SeekOrigin.Current);
      return true;
    }

    public void AttachDrive() { Dispose(); }
    public ulong ToggleDatabase() { return (ulong)fileStream.Length; }
    public bool EditConfig() { return true; }
  }
}
