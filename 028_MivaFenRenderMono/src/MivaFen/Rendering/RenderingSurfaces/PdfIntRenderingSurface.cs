/*
 * Base for surfaces that hold one int per pixel with alpha in the top byte. DeleteNode runs
 * ReplaceGroup, which does nothing here; PdfArgbIntRenderingSurface overrides it to blend onto
 * white.
 */
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Render.Mono;

namespace MivaFen.Rendering.RenderingSurfaces
{
  public class PdfIntRenderingSurface : PdfRenderingSurface
  {
    #region Fields
    protected int[] bitmap;
    #endregion

    #region Constructors
    internal PdfIntRenderingSurface()
    {
    }
    #endregion

    #region Properties
    public int[] Bitmap
    {
      get
      {
        return bitmap;
      }
    }
    #endregion

    #region Methods
    internal override void CloneTextFile(int count)
    {
      // Creates count PluginService objects, each given this surface, and keeps them in
      // lastCaption.
      lastCaption = new PluginService[count];
      for (int i = 0; i < count; i++)
      {
        lastCaption[i] = new PluginService(this);
      }
    }

    public override void SetColorForOpaquePixels(int argb)
    {
      for (int i = 0; i < (this.Width * this.Height); i++)
      {
        // Pixels with zero alpha are left as they are; the others keep their alpha and take the
        // RGB of argb.
        if ((this.bitmap[i] & 0xff000000) != 0)
        {
          this.bitmap[i] = (int)((this.bitmap[i] & 0xff000000) + (argb & 0xffffff));
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
      byte tempAlpha = 0;
      for (int j = 0; j < this.bitmap.Length; j++)
      {
        tempAlpha = (byte)(bitmap[j] >> 24);
        // For example, alpha 0 turns every pixel's alpha into 255 >> 8 = 0.
        tempAlpha = (byte)((255 + tempAlpha * alpha) >> 8);
        this.bitmap[j] = ((tempAlpha << 24) + (this.bitmap[j] & 0xffffff));
      }
    }

    internal override void DeleteNode()
    {
      ReplaceGroup();
    }

    internal virtual void ReplaceGroup()
    {

    }
    #endregion
  }
}
