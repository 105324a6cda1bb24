/*
 * Streams the bytes of the surface's Bitmap through Read, advancing activeUri until handlerToken
 * bytes have been served. Read returns 0 once everything is served or when the total is 0.
 */
namespace MivaFen.Render.Mono {
  using System;
  using MivaFen.Rendering;
  using MivaFen.Rendering.RenderingSurfaces;

internal class AspectOptions : IconQueue {
  internal AspectOptions(PdfBlackWhiteRenderingSurface surface)
    : base(surface) {
      // (variableInitialized + 7) / 8 rounds up to whole bytes, so 10 gives 2, and the result is
      // multiplied by userDataInstance.
      handlerToken = ((surface.variableInitialized + 7) / 8) * surface.userDataInstance;
  }

  public override int Read(byte[] buffer, int offset, int count) {
    if (handlerToken == 0 || activeUri == handlerToken) {
      return 0;
  }

    int num1 = (int) Math.Min(handlerToken - activeUri, (long) count);
Array.Copy((lastWindow as PdfBlackWhiteRenderingSurface).Bitmap, (int) activeUri, buffer, offset, num1);
    activeUri += num1;
        return num1;
}
}
}
