/*
 * Writes pixel spans into a PdfByteRenderingSurface that stores two bytes per pixel, a gray level
 * and then an alpha. Destination offsets are counted row by row from the Bounds corner of the
 * surface. DisconnectForm passes each span of a row to the inherited currentSyncObject.
 * BuildPlugin first packs ARGB ints into gray and alpha, and OpenVector copies rows from another
 * surface of the same kind through an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class ConfigManager
    : DomainSerializer
  {
    private PdfByteRenderingSurface nodePosition;
    private byte[] childLog;
    private const int childMessage = 16384;

    internal ConfigManager(PdfByteRenderingSurface nodePosition)
    {
      this.nodePosition = nodePosition;
      // Scratch buffer for BuildPlugin with two bytes for each of up to 16384 pixels, so a longer
      // span runs past its end.
      childLog = new byte[32768];
    }

    /// <summary>
    /// Puts alpha in the high byte and the plain average of R, G and B in the low byte; for
    /// example, 0x80FF0000 gives 128 and 85, which is 32853.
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
      // Entry 0 of rootQuery is never read; entries 1 through RemoveOutline() are the spans of row
      // UpdateCommand, and each gives a start x, a length and a third value that is passed on.
      for (int r = 1, cnt = nodePosition.RemoveOutline() + 1; r < cnt; r++)
      {
        DiskQueue h = nodePosition.rootQuery[r];
        currentSyncObject.ListControl(this.nodePosition.Bitmap, (array_y - this.nodePosition.Bounds.Y1) * this.nodePosition.Width + (h.nodePosition - this.nodePosition.Bounds.X1), h.childLog, nodePosition.activeTimer, nodePosition.timerMap, h.childMessage);
      }
    }

    internal override void BuildPlugin(int nodePosition, int childLog, int childMessage, int[] versionDisposed, int urlCount, byte[] currentSyncObject, int handlerDisposed)
    {
      //ARGB
      for (int i = 0; i < childMessage; i++)
      {
        byte ba = (byte)((versionDisposed[urlCount + i] & 0xff000000) >> 24);
        byte rb = (byte)((versionDisposed[urlCount + i] & 0xff0000) >> 16);
        byte gb = (byte)((versionDisposed[urlCount + i] & 0xff00) >> 8);
        byte bb = (byte)((versionDisposed[urlCount + i] & 0xff));

        this.childLog[2 * i]
          = (byte)((rb + gb + bb) / 3);
        this.childLog[2 * i + 1] = ba;
      }
      this.currentSyncObject.ListControl(this.nodePosition.Bitmap, (childLog - this.nodePosition.Bounds.Y1) * this.nodePosition.Width + (nodePosition - this.nodePosition.Bounds.X1), childMessage, this.childLog, 0, currentSyncObject, handlerDisposed);
    }

    internal override void OpenVector(PdfRenderingSurface nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount, int currentSyncObject, int handlerDisposed, IMaskRenderingSurface timerCache, int sessionAvailable)
    {
      byte[] am = (nodePosition as PdfByteRenderingSurface).Bitmap;

      int a = childLog;
      int cb = nodePosition.Width;
      byte[] mask;
      // When there is no mask, one row of 255s stands in, and the stride cb and start a are both
      // zeroed so every row reads that same row; the int parameter currentSyncObject is the
      // destination x and hides the inherited member, which is why the call uses this.
      if (timerCache == null)
      {
        sessionAvailable = 0;
        a = 0;
        cb = 0;
        mask = new byte[nodePosition.Width];
        for (int i = 0; i < nodePosition.Width; i++)
          mask[i] = 255;
      }
      else
        mask = (timerCache as PdfGray8RenderingSurface).Bitmap;
      for (int i = 0; i < urlCount; i++)
        this.currentSyncObject.ListControl(this.nodePosition.Bitmap, (i + handlerDisposed - this.nodePosition.Bounds.Y1) * this.nodePosition.Width + (currentSyncObject - this.nodePosition.Bounds.X1), versionDisposed, am, ((i + childMessage - nodePosition.Bounds.Y1) * nodePosition.Width + childLog) * 2, mask, i * cb + a);
    }

  }
}
