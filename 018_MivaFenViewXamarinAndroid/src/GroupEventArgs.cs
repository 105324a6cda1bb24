/*
 * Holds one tile's rendered pixels and the scale they were drawn at (pathCount). A render job
 * writes into the OpenImage buffer, and RemoveVector turns that buffer into an Android bitmap on
 * first request, swapping red and blue if asked to.
 */
namespace MivaFen.View.Xamarin.Android
{
  using System;
  using AG = global::Android.Graphics;

  internal class GroupEventArgs
  {

    bool swapRedBlue;
    AG.Bitmap bitmap;
    internal GroupScope previousReason;
    int[] pixelData = null;
    internal double pathCount = 0;

    internal GroupEventArgs(GroupScope tile)
    {
      this.previousReason = tile;
    }

    /// <summary>
    /// The bitmap is built once. Its size comes from the tile's pixel bounds, so the buffer must
    /// hold width times height ints before the first read.
    /// </summary>
    internal AG.Bitmap RemoveVector
    {
      get
      {
        if(bitmap == null)
        {
          int[] pixels = pixelData;
          if(this.swapRedBlue)
          {
            pixels = new int[pixelData.Length];
            for(int i = 0; i < pixelData.Length; i++)
            {
              // Keeps alpha and green and trades the low and high colour bytes, so 0xFF112233
              // becomes 0xFF332211.
              pixels[i] = (int)((pixelData[i] & (uint)0xFF00FF00) | ((pixelData[i] >> 16) & 0xFF) | ((pixelData[i] << 16) & (uint)0xFF0000));
            }
          }
          int width = previousReason.filterToken - previousReason.keywordsSet;
          int height = previousReason.childReason - previousReason.dataList;
          bitmap = AG.Bitmap.CreateBitmap(pixels, width, height, AG.Bitmap.Config.Argb8888);
          // After this, OpenImage returns null, so the bitmap cannot be rebuilt from the pixels.
          pixelData = null;
        }

        return bitmap;
      }
    }

    internal void ViewServer(Object[] context)
    {
      // Swapping is on whenever the first context element is non-null.
      this.swapRedBlue = context[0] != null;
    }

    internal void SearchImage()
    {
      if(bitmap != null)
        bitmap.Dispose();
    }

    internal int[] OpenImage
    {
      get { return pixelData; }
      set { pixelData = value; }
    }
  }
}
