/*
 * Holds one tile's rendered pixels for a DockingPane and the zoom they were drawn at, kept in
 * timerLength. The renderer fills the raw ARGB int buffer through IncreaseAspect. SplitTemplate
 * turns it into an Android Bitmap on first read, and PrintFile releases it.
 */
using Android.Graphics;
using Java.Lang;
using MivaFen;

namespace MivaFen.View.Xamarin.Android
{
  internal sealed class ImageTree
  {
    private bool swapRedBlue = false;
    private Bitmap bitmap = null;
    internal DockingPane variable;
    private int[] pixels;
    internal double timerLength;

    internal ImageTree(DockingPane pane)
    {
      variable = pane;
    }

    internal Bitmap SplitTemplate
    {
      get
      {
        if (bitmap == null)
        {
          var colors = pixels;
          if (swapRedBlue)
          {
            colors = new int[pixels.Length];
            for (var index = 0; index < pixels.Length; ++index)
              colors[index] = pixels[index] & -16711936 | pixels[index] >> 16 & byte.MaxValue | pixels[index] << 16 & 16711680;
          }
          var width = variable.propStoreDisposed - variable.messageEnabled;
          var height = variable.previousData - variable.propStoreHandle;
          bitmap = Bitmap.CreateBitmap(colors, width, height, Bitmap.Config.Argb8888);
          // The int buffer is dropped once converted, so IncreaseAspect returns null after the
          // first read of SplitTemplate.
          pixels = null;
        }
        return bitmap;
      }
    }

    internal void ExtractRegistry(object[] options)
    {
      // Only the first option is read; EditorOptions passes the renderer factory there, and any
      // non-null value enables the swap.
      swapRedBlue = options[0] != null;
    }

    /// <summary>
    /// Disposes the bitmap only if SplitTemplate has already built it.
    /// </summary>
    internal void PrintFile()
    {
      if (bitmap == null)
        return;
      bitmap.Dispose();
    }

    internal int[] IncreaseAspect
    {
      get => pixels;

      set => pixels = value;
    }
  }
}
