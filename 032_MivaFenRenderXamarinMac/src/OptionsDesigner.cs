/*
 * Uses the same four-byte R, G, B, A pixel writing as the strip version, but the target
 * PdfByteRenderingSurface keeps all rows in one flat byte array. Every offset is therefore the
 * row-major pixel index ((y - Bounds.Y1) * Width + (x - Bounds.X1)) times 4. This holds for the
 * spans in DisconnectForm, for the packed ARGB in BuildPlugin and for the row copies in
 * OpenVector.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class OptionsDesigner
    : DomainSerializer
  {
    private PdfByteRenderingSurface nodePosition;
    private byte[] childLog;
    private const int childMessage = 32768;

    internal OptionsDesigner(PdfByteRenderingSurface nodePosition)
    {
      this.nodePosition = nodePosition;
      // Four bytes for each of up to 32768 pixels, which is the span limit for BuildPlugin.
      childLog = new byte[131072];
    }

    internal override void DisconnectForm(FileOptions nodePosition)
    {
      int array_y = nodePosition.UpdateCommand;
      for (int r = 1, cnt = nodePosition.RemoveOutline() + 1; r < cnt; r++)
      {
        DiskQueue h = nodePosition.rootQuery[r];
        // Example: with Bounds at (10, 20), Width 100, row 22 and a span starting at x 15, the
        // byte offset is (2 * 100 + 5) * 4 = 820.
        currentSyncObject.AttachStore(this.nodePosition.Bitmap, ((array_y - this.nodePosition.Bounds.Y1) * this.nodePosition.Width + (h.nodePosition - this.nodePosition.Bounds.X1)) * 4, h.childLog, nodePosition.activeTimer, nodePosition.timerMap, h.childMessage);
      }
    }

    internal override void BuildPlugin(int nodePosition, int childLog, int childMessage, int[] versionDisposed, int urlCount, byte[] currentSyncObject, int handlerDisposed)
    {
      for (int i = 0; i < childMessage; i++)
      {
        // Uses the same R, G, B, A byte order as the strip version.
        this.childLog[4 * i + 3] = (byte)((versionDisposed[urlCount + i] & 0xff000000) >> 24);
        this.childLog[4 * i] = (byte)((versionDisposed[urlCount + i] & 0xff0000) >> 16);
        this.childLog[4 * i + 1] = (byte)((versionDisposed[urlCount + i] & 0xff00) >> 8);
        this.childLog[4 * i + 2] = (byte)((versionDisposed[urlCount + i] & 0xff));
      }
      // The scratch buffer is filled from index 0, so the source offset passed here is 0.
      this.currentSyncObject.AttachStore(this.nodePosition.Bitmap, ((childLog - this.nodePosition.Bounds.Y1) * this.nodePosition.Width + (nodePosition - this.nodePosition.Bounds.X1)) * 4, childMessage, this.childLog, 0, currentSyncObject, handlerDisposed);
    }

    internal override void OpenVector(PdfRenderingSurface nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount, int currentSyncObject, int handlerDisposed, IMaskRenderingSurface timerCache, int sessionAvailable)
    {
      byte[] am = (nodePosition as PdfByteRenderingSurface).Bitmap;

      int a = childLog;
      int cb = nodePosition.Width;
      byte[] mask;
      // Without a mask, a single row of 255s is used and cb and a are set to 0, so the mask offset
      // i * cb + a stays 0; with a mask, the offset is i * Width + childLog.
      if (timerCache == null)
      {
        sessionAvailable = 0;
        a = 0;
        cb = 0;
        mask = new byte[nodePosition.Width];
        for (int i = 0; i < mask.Length; i++)
          mask[i] = 255;
      }
      else
        mask = (timerCache as PdfGray8RenderingSurface).Bitmap;
      for (int i = 0; i < urlCount; i++)
        this.currentSyncObject.AttachStore(this.nodePosition.Bitmap, ((i + handlerDisposed - this.nodePosition.Bounds.Y1) * this.nodePosition.Width + (currentSyncObject - this.nodePosition.Bounds.X1)) * 4, versionDisposed, am, ((i + childMessage - nodePosition.Bounds.Y1) * nodePosition.Width + childLog) * 4, mask, i * cb + a);
    }

  }
}
