/*
 * Writes pixel spans into a strip surface whose rows are int arrays holding one packed ARGB value
 * per pixel, so offsets are plain pixel counts with no byte scaling. DisconnectForm and OpenVector
 * work like the byte versions. BuildPlugin hands the caller's int array and start index straight
 * to the inherited currentSyncObject, with no scratch buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class StreamOptions
    : DomainSerializer
  {
    /// <summary>
    /// This is the target surface; the int[] parameter of BuildPlugin has the same name, which is
    /// why the call there uses this.
    /// </summary>
    private PdfStripRenderingSurface<int> versionDisposed;

    internal StreamOptions(PdfStripRenderingSurface<int> nodePosition)
    {
      this.versionDisposed = nodePosition;
    }
    internal override void DisconnectForm(FileOptions nodePosition)
    {
      int array_y = nodePosition.UpdateCommand;

      for (int r = 1, cnt = nodePosition.RemoveOutline() + 1; r < cnt; r++)
      {
        DiskQueue h = nodePosition.rootQuery[r];
        currentSyncObject.AttachStore(this.versionDisposed.Bitmap[array_y - this.versionDisposed.Bounds.Y1], h.nodePosition - this.versionDisposed.Bounds.X1, h.childLog, nodePosition.activeTimer, nodePosition.timerMap, h.childMessage);

      }
    }

    /// <summary>
    /// No conversion or copy happens here, since both the source and the target hold ints.
    /// </summary>
    internal override void BuildPlugin(int nodePosition, int childLog, int childMessage, int[] versionDisposed, int urlCount, byte[] currentSyncObject, int handlerDisposed)
    {
      this.currentSyncObject.AttachStore(this.versionDisposed.Bitmap[childLog - this.versionDisposed.Bounds.Y1], nodePosition - this.versionDisposed.Bounds.X1, childMessage, versionDisposed, urlCount, currentSyncObject, handlerDisposed);
    }

    internal override void OpenVector(PdfRenderingSurface nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount, int currentSyncObject, int handlerDisposed, IMaskRenderingSurface timerCache, int sessionAvailable)
    {
      int[][] bk = (nodePosition as PdfStripRenderingSurface<int>).Bitmap;

      int a = childLog;
      int ca = 0;
      byte[][] am;
      // A missing mask becomes one shared row of 255s, with ca and a set to 0 so that am[i * ca]
      // and the offset a stay on that row.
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
        this.currentSyncObject.AttachStore(this.versionDisposed.Bitmap[i + handlerDisposed - this.versionDisposed.Bounds.Y1], currentSyncObject - this.versionDisposed.Bounds.X1, versionDisposed, bk[i + childMessage - nodePosition.Bounds.Y1], childLog, am[i * ca], a);
    }
  }
}
