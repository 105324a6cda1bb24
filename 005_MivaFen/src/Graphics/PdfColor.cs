/*
 * Base for colors tied to a color space. The constructor rejects a null space. ColorComponents
 * allocates an array sized by the space's component count and lets WriteColorComponents fill it.
 * ToRgbColor passes that array to the space's ComponentsToRgb.
 */
namespace MivaFen.Graphics
{
  using System;
  using MivaFen.Core.ContentStream;

  public abstract class PdfColor
  {


    private PdfColorSpace		colorSpace;

    public PdfColor(PdfColorSpace colorSpace)
    {
      if (colorSpace == null)
      {
        throw new ArgumentNullException("colorSpace", "Parameter colorSpace can not be null.");
      }

      this.colorSpace = colorSpace;
    }


    public PdfColorSpace ColorSpace
    {
      get { return colorSpace; }
    }

    internal double[] ColorComponents
    {
      get
      {
        // A new array is allocated on each read, sized by the color space rather than by the color
        // itself.
        double[] colorComponents = new double[colorSpace.ColorComponentCount];

        int offset = WriteColorComponents(colorComponents, 0);

        return colorComponents;
      }
    }



    public override bool Equals(object obj)
    {
      return false;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    internal virtual int WriteColorComponents(double[] colorComponents, int offset)
    {
      return 0;
    }

    internal bool SetColorComponents(double[] colorComponents)
    {
      return false;
    }

    public virtual PdfRgbColor ToRgbColor()
    {
      return colorSpace.ComponentsToRgb(ColorComponents);
    }

    public virtual PdfColor Copy()
    {
      return null;
    }

  }
}
