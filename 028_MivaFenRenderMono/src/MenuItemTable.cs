/*
 * Copies spans of line.sessionEnabled bytes straight into the rows of an 8-bit gray mask surface,
 * which QuoteSymbol returns.
 */
namespace MivaFen.Render.Mono {
  using MivaFen.Rendering.RenderingSurfaces;
  using MivaFen.Rendering.Wrappers;

internal class MenuItemTable : MenuToken {
  private PdfGray8StripRenderingSurface maskSurface;

  internal MenuItemTable(PdfGray8StripRenderingSurface surface) {
      maskSurface = surface;
  }

  internal override IMaskRenderingSurface QuoteSymbol() {
      return maskSurface;
  }

  internal override void SearchLine(MenuItemType line) {
    int x = line.BuildActivity;
    int l = line.TestControl();
    for (int i = 1; i <= l; i++) {
      var k = line.nextUrl[i];
      // Each pixel takes one byte here, so the column offset is not doubled as in the gray-alpha
      // writer, and lockList is the byte count.
      System.Buffer.BlockCopy(line.sessionEnabled, k.activeUri, maskSurface.Bitmap[x - maskSurface.Bounds.Y1], k.containerEnabled - maskSurface.Bounds.X1, k.lockList);
    }
  }
}
}
