/*
 * Writes pixel spans into a strip surface whose rows are separate byte arrays, with four bytes per
 * pixel in R, G, B, A order. DisconnectForm passes each span of one row to the inherited
 * currentSyncObject. BuildPlugin first unpacks ARGB ints into that byte order, and OpenVector
 * copies rows from another strip surface through an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class MethodConverter
    : DomainSerializer
  {
    private PdfStripRenderingSurface<byte> nodePosition;
    private byte[] childLog;
    private const int childMessage = 65536;

    internal MethodConverter(PdfStripRenderingSurface<byte> nodePosition)
    {
      this.nodePosition = nodePosition;
      // Four bytes for each of up to 65536 pixels; a longer span in BuildPlugin runs past the end
      // of this buffer.
      childLog = new byte[262144];
    }

    internal override void DisconnectForm(FileOptions nodePosition)
    {
      int array_y = nodePosition.UpdateCommand;
      for (int r = 1, cnt = nodePosition.RemoveOutline() + 1; r < cnt; r++)
      {
        DiskQueue h = nodePosition.rootQuery[r];
        // The x offset is multiplied by 4 because each pixel takes four bytes of the row.
        currentSyncObject.AttachStore(this.nodePosition.Bitmap[array_y - this.nodePosition.Bounds.Y1], (h.nodePosition - this.nodePosition.Bounds.X1) * 4, h.childLog, nodePosition.activeTimer, nodePosition.timerMap, h.childMessage);
      }
    }

    internal override void BuildPlugin(int nodePosition, int childLog, int childMessage, int[] versionDisposed, int urlCount, byte[] currentSyncObject, int handlerDisposed)
    {
      for (int i = 0; i < childMessage; i++)
      {
        // Alpha goes to the last byte and R, G, B go to the first three, so 0x80102030 becomes the
        // bytes 0x10, 0x20, 0x30, 0x80.
        this.childLog[4 * i + 3] = (byte)((versionDisposed[urlCount + i] & 0xff000000) >> 24);
        this.childLog[4 * i] = (byte)((versionDisposed[urlCount + i] & 0xff0000) >> 16);
        this.childLog[4 * i + 1] = (byte)((versionDisposed[urlCount + i] & 0xff00) >> 8);
        this.childLog[4 * i + 2] = (byte)((versionDisposed[urlCount + i] & 0xff));
      }
      this.currentSyncObject.AttachStore(this.nodePosition.Bitmap[childLog - this.nodePosition.Bounds.Y1], (nodePosition - this.nodePosition.Bounds.X1) * 4, childMessage, this.childLog, urlCount * 4, currentSyncObject, handlerDisposed);
    }

    internal override void OpenVector(PdfRenderingSurface nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount, int currentSyncObject, int handlerDisposed, IMaskRenderingSurface timerCache, int sessionAvailable)
    {
      byte[][] bk = (nodePosition as PdfStripRenderingSurface<byte>).Bitmap;

      int a = childLog;
      int ca = 0;
      byte[][] am;
      // With no mask, a single row of 255s stands in and ca stays 0, so am[i * ca] is that row for
      // every i; with a mask, ca is 1 and row i is used.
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

      for (int i = 0; i < urlCount; i++)
        this.currentSyncObject.AttachStore(this.nodePosition.Bitmap[i + handlerDisposed - this.nodePosition.Bounds.Y1], (currentSyncObject - this.nodePosition.Bounds.X1) * 4, versionDisposed, bk[i + childMessage - nodePosition.Bounds.Y1], childLog * 4, am[i * ca], a);
    }

  }
}
