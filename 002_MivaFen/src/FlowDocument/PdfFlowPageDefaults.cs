/*
 * Holds the page size, rotation and margins used as defaults for new pages. The parameterless
 * constructor uses 612 by 792, and the sized constructors start with rotation 0 and margins built
 * from 36. The copy constructor makes a new margins object from the source's rather than sharing
 * it. Width and height are stored unchecked.
 */
using System;

namespace MivaFen.FlowDocument
{
  public class PdfFlowPageDefaults
  {
    private double width;
    private double height;
    private int rotation;
    private PdfFlowContentMargins margins;

    public PdfFlowPageDefaults()
      : this(612, 792)
    {
    }

    public PdfFlowPageDefaults(double width, double height)
      : base()
    {
      this.width = width;
      this.height = height;
      this.rotation = 0;
      this.margins = new PdfFlowContentMargins(36);
    }

    public PdfFlowPageDefaults(PdfFlowPageDefaults source)
      : base()
    {
      this.width = source.width;
      this.height = source.height;
      this.rotation = source.rotation;
      this.margins = new PdfFlowContentMargins(source.margins);
    }

    public double Width
    {
      get
      {
        return width;
      }
      set
      {
        width = value;
      }
    }

    public double Height
    {
      get
      {
        return height;
      }
      set
      {
        height = value;
      }
    }

    public int Rotation
    {
      get
      {
        return rotation;
      }
      set
      {
        // Only 0, 90, 180 and 270 are accepted; any other value throws and leaves the rotation
        // unchanged.
        switch (value)
        {
          case 0:
          case 90:
          case 180:
          case 270:
            break;
          default:
            throw new ArgumentOutOfRangeException("Rotation");
        }

        rotation = value;
      }
    }

    public PdfFlowContentMargins Margins
    {
      get
      {
        return margins;
      }
    }
  }
}
