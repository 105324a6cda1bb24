/*
 * Writes pixel spans into an OptionsSet surface whose rows are separate byte arrays with two bytes
 * per pixel, gray then alpha. DisconnectForm sends spans, BuildPlugin sends ARGB ints packed to
 * gray and alpha, and OpenVector sends rows copied from another OptionsSet with an optional strip
 * mask. All of these go to the inherited currentSyncObject's RemoveCondition, with x offsets
 * multiplied by 2.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class ServerAttribute
    : DomainSerializer
  {
    private OptionsSet nodePosition;
    private byte[] childLog;
    private const int childMessage = 65536;

    internal ServerAttribute(OptionsSet nodePosition)
    {
      this.nodePosition = nodePosition;
      // Two bytes for each of up to 65536 pixels, which is the span limit for BuildPlugin.
      childLog = new byte[131072];
    }

    /// <summary>
    /// Puts alpha in the high byte and the truncated average of the three color bytes in the low
    /// byte; opaque white, 0xFFFFFFFF, gives 0xFFFF.
    /// </summary>
    internal override int AllocateToolbox(int nodePosition)
    {
      byte aa = (byte)(((nodePosition & 0xff000000) >> 24));
      byte r = (byte)(((nodePosition & 0xff0000) >> 16));
      byte g = (byte)(((nodePosition & 0xff00) >> 8));
      byte b = (byte)((nodePosition & 0xff));
      byte gs = (byte)((r + g + b) / 3);
      return ((aa << 8) | gs);
    }

    internal override void DisconnectForm(FileOptions nodePosition)
    {
      int array_y = nodePosition.UpdateCommand;
      int arraysCount = nodePosition.RemoveOutline();

      DiskQueue h;
      byte[][] pixelRows = this.nodePosition.Bitmap;
      // Index 0 of rootQuery is not read; the spans run from 1 through arraysCount inclusive.
      for (int r = 1; r <= arraysCount; r++)
      {
        h = nodePosition.rootQuery[r];
        currentSyncObject.RemoveCondition(pixelRows[array_y - this.nodePosition.Bounds.Y1],
          (h.nodePosition - this.nodePosition.Bounds.X1) * 2, h.childLog,
          nodePosition.activeTimer, nodePosition.timerMap, h.childMessage);
      }
    }

    internal override void BuildPlugin(int nodePosition, int childLog, int childMessage, int[] versionDisposed, int urlCount, byte[] currentSyncObject, int handlerDisposed)
    {
      for (int i = 0; i < childMessage; i++)
      {
        //ARGB order
        byte ba = (byte)((versionDisposed[urlCount + i] & 0xff000000) >> 24);
        // Whatever the local names say, these read bits 16-23, 8-15 and 0-7, and only their
        // average is kept, so their order does not change the result.
        byte gb = (byte)((versionDisposed[urlCount + i] & 0xff0000) >> 16);
        byte rb = (byte)((versionDisposed[urlCount + i] & 0xff00) >> 8);
        byte ab = (byte)((versionDisposed[urlCount + i] & 0xff));
        this.childLog[2 * i]
          = (byte)((gb + rb + ab) / 3);
        this.childLog[2 * i + 1] = ba;

      }
      byte[][] byteRows = this.nodePosition.Bitmap;
      // The packed gray buffer is filled from index 0, so the source offset is 0 regardless of
      // urlCount.
      this.currentSyncObject.RemoveCondition(byteRows[childLog - this.nodePosition.Bounds.Y1],
        (nodePosition - this.nodePosition.Bounds.X1) * 2, childMessage, this.childLog,
        0, currentSyncObject, handlerDisposed);
    }

    internal override void OpenVector(PdfRenderingSurface nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount, int currentSyncObject, int handlerDisposed, IMaskRenderingSurface timerCache, int sessionAvailable)
    {
      byte[][] bk = (nodePosition as OptionsSet).Bitmap;

      int a = childLog;
      int ca = 0;
      byte[][] am;
      // Without a mask, one row of 255s is shared by every row because ca is 0 and the start a is
      // 0; with a mask, row r is read starting at x childLog.
      if (timerCache == null)
      {
        sessionAvailable = 0;
        a = 0;
        am = new byte[1][];
        am[0] = new byte[nodePosition.Width];
        for (int i3 = 0; i3 < am[0].Length; i3++)
          am[0][i3] = 255;
      }
      else
      {
        ca = 1;
        am = (timerCache as PdfGray8StripRenderingSurface).Bitmap;
      }
      byte[][] byteRows = this.nodePosition.Bitmap;
      for (int r = 0; r < urlCount; r++)
        this.currentSyncObject.RemoveCondition(byteRows[r + handlerDisposed - this.nodePosition.Bounds.Y1],
          (currentSyncObject - this.nodePosition.Bounds.X1) * 2, versionDisposed,
          bk[r + childMessage - nodePosition.Bounds.Y1], childLog * 2, am[r * ca], a);
    }
  }
}
