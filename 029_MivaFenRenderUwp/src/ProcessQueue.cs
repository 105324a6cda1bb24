/*
 * Writes spans into a one-byte-per-pixel mask strip and returns that same strip as the mask
 * surface. Row and column are rebased by the strip's Bounds origin.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
  internal class ProcessQueue : DomainContext
  {
    private PdfGray8StripRenderingSurface maskSurface;

    internal ProcessQueue(PdfGray8StripRenderingSurface surface)
    {
      maskSurface = surface;
    }

    internal override IMaskRenderingSurface RemoveImage()
    {
      return maskSurface;
    }

    internal override void JoinDomain(ClientLayout layout)
    {
      int row = layout.RegisterComponent;
      int max = layout.SelectFile();
      for (int i = 1; i <= max; i++)
      {
        SymbolDictionary command = layout.urlMap[i];
        // Each urlMap entry from index 1 to max copies firstCancel bytes of childName, starting at
        // childSession, straight into the mask row.
        System.Buffer.BlockCopy(layout.childName, command.childSession,
                                maskSurface.Bitmap[row - maskSurface.Bounds.Y1],
                                command.lockInstance - maskSurface.Bounds.X1, command.firstCancel);
      }
    }
  }
}
