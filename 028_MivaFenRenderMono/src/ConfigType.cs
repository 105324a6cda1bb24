/*
 * Writes into a surface whose rows hold two bytes per pixel, gray then alpha, by handing spans to
 * urlSet.ListLine. Colors arrive as 32-bit ARGB, and gray is the plain average of red, green and
 * blue. Rows are indexed by subtracting Bounds.Y1, and byte offsets are (x - Bounds.X1) * 2.
 */
namespace MivaFen.Render.Mono {
  using MivaFen.Rendering.RenderingSurfaces;
  using MivaFen.Rendering.Wrappers;

internal class ConfigType : MenuToken {
  private PackageHelper surface;
  private byte[] rowBuffer;
  private const int MaxRowPixels = 65536;

  internal ConfigType(PackageHelper surface) {
      this.surface = surface;
      // The buffer holds two bytes for each of up to MaxRowPixels pixels, so DisconnectProcess
      // with a count above 65536 indexes past it and throws.
      rowBuffer = new byte[65536 * 2];
}

  internal override int PublishTemplate(int color) {
    byte PdfAlpha = (byte) ((color >> 24) & 0xFF);
    byte PdfRed = (byte) ((color >> 16) & 0xFF);
    byte PdfGreen = (byte) ((color >> 8) & 0xFF);
    byte PdfBlue = (byte) ((color >> 0) & 0xFF);
    // Example: 0xFF306090 gives red 48, green 96 and blue 144, so gray is 96 (0x60) and the result
    // is 0xFF60.
    byte PdfGray = (byte) ((PdfRed + PdfGreen + PdfBlue) / 3);
    return (PdfAlpha << 8) | PdfGray;
}

  internal override void SearchLine(MenuItemType line) {
    int x = line.BuildActivity;
    int l = line.TestControl();
    // Spans in nextUrl are read from index 1 up to TestControl's result inclusive, and x selects
    // the same target row for all of them.
    for (int i = 1; i <= l; i++) {
      var k = line.nextUrl[i];
      urlSet.ListLine(this.surface.Bitmap[x - this.surface.Bounds.Y1], (k.containerEnabled - this.surface.Bounds.X1) * 2, k.lockList, line.childCancel, line.sessionEnabled, k.activeUri);
    }
  }

  internal override void DisconnectProcess(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset) {
    byte red, green, blue, alpha;
    for (int i = 0; i < count; i++) {
      alpha = (byte) ((pixels[pixelOffset + i] >> 24) & 0xFF);
      red = (byte) ((pixels[pixelOffset + i] >> 16) & 0xFF);
      green = (byte) ((pixels[pixelOffset + i] >> 8) & 0xFF);
      blue = (byte) ((pixels[pixelOffset + i] >> 0) & 0xFF);
      this.rowBuffer[2 * i] /*gray*/ = (byte) ((red + green + blue) / 3);
      this.rowBuffer[2 * i + 1] /*alpha*/ = alpha;
  }
    var row = this.surface.Bitmap[y - this.surface.Bounds.Y1];
    this.urlSet.ListLine(row, (x - this.surface.Bounds.X1) * 2, count, this.rowBuffer, 0, mask, maskOffset);
}

  internal override void CopyPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface softMask, int maskOffset) {
    var BG = (source as PackageHelper).Bitmap;
    int keywords_len = sourceX;
    int SPLen = 0;
    byte[][] SP;
    // With a soft mask, SPLen 1 picks mask row y and the mask offset follows sourceX. Without one,
    // a single all-255 row of source.variableInitialized bytes is built, and because SPLen 0 makes
    // SP[y * SPLen] always SP[0], that row is reused for every row from offset 0.
    if (softMask != null) {
      SPLen = 1;
      SP = (softMask as PdfGray8StripRenderingSurface).Bitmap;
    } else {
      keywords_len = 0;
      SP = new byte[1][] {
        new byte[source.variableInitialized]
      };
      for (int i = 0; i < source.variableInitialized; i++) {
        SP[0][i] = 255;
    }
  }
    var FG = this.surface.Bitmap;
    for (int y = 0; y < height; y++) {
      this.urlSet.ListLine(FG[y + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 2, width, BG[y + sourceY - source.Bounds.Y1], sourceX * 2, SP[y * SPLen], keywords_len);
  }
}
}
}
