/*
 * Presents an image or an image mask as a rendering surface sized to the image in pixels, with a
 * channel count worked out from its colour space.
 */
using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ImageRenderingSurface : PdfRenderingSurface
  {
    #region Variables
    private bool isMask;
    private PdfVisualImage visualImage;
    private bool interpolate;
    #endregion

    #region Constructors

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ImageRenderingSurface(PdfVisualImage image, bool isMask)
    {
      this.isMask = isMask;
      this.visualImage = image;

      PdfColorSpace cs = image.ColorSpace;

      // For an ICC space, the alternate space supplies the component count.
      if (image.ColorSpace != null)
      {
        if (image.ColorSpace.Type == PdfColorSpaceType.Icc)
        {
          cs = (image.ColorSpace as PdfIccColorSpace).AlternateColorSpace;
        }
      }

      // A missing colour space counts as one channel, and an image that is not a mask gets one
      // more. So a three-component space gives 4, and a mask with no colour space gives 1.
      this.channelCount = cs == null ? 1 : cs.ColorComponentCount;

      if (!isMask)
      {
        this.channelCount++;
      }

      this.Bounds = new BoundingBox(0, 0, image.Width, image.Height);
      this.interpolate = image.Interpolate;
    }
    #endregion

    #region Properties

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsMask
    {
      get
      {
        return isMask;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfVisualImage VisualImage
    {
      get
      {
        return visualImage;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool Interpolate
    {
      get
      {
        return interpolate;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Writes the image's stream content to the target rather than converting pixels.
    /// </summary>
    internal override void UncheckGroup(Stream imageStream)
    {
      visualImage.ImageStream.WriteTo(imageStream);
    }

    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ImageRenderingSurface Copy()
    {
      return new ImageRenderingSurface(new PdfVisualImage(visualImage), isMask);
    }
  }
}
