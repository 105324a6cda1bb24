/*
 * Base color space that wraps a Cos object, and a static factory that picks the matching subclass
 * from a Cos name or array. The base class stands for one component and reports Gray as its
 * internal type. Its RGB and component conversions do nothing, and CreateColor returns null, so
 * each subclass overrides the members it supports. ConvertToRgbColor sends every RGB conversion
 * through the virtual ConvertToRgb, so a subclass only has to fill three bytes.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Graphics
{
  /// <summary>Represents a color space instance.</summary>
  public class PdfColorSpace
  {
    /// <summary>
    /// Reused on every ConvertToRgbColor call; only bytes 0 to 2 are read back.
    /// </summary>
    protected byte[] workBuffer;
    protected string strokeOperator;
    protected string fillOperator;
    private PdfCosObject cosObject;
    protected string name;
    protected PdfColorSpaceType type;

    internal PdfColorSpace(PdfCosObject cosObject)
    {
      this.cosObject = cosObject;
      type = PdfColorSpaceType.Unknown;
      // Each instance gets its own name: "/CS_" plus a new GUID in "N" format (32 hex digits, no
      // hyphens), upper-cased. Subclasses such as the CMYK space override Name with a fixed value
      // instead.
      name = "/CS_" + Guid.NewGuid().ToString("N").ToUpper();
      // SC and sc are the PDF operators that set stroke and fill color; the fields are protected
      // so subclasses can replace them.
      strokeOperator = "SC";
      fillOperator = "sc";
      workBuffer = new byte[8];
    }
    internal string StrokeOperator
    {
      get
      {
        return strokeOperator;
      }
    }
    internal string FillOperator
    {
      get
      {
        return fillOperator;
      }
    }
    /// <summary>
    /// The setter swaps the wrapped object for internal code; the public CosObject returns the same
    /// field read-only.
    /// </summary>
    internal PdfCosObject InternalCosObject
    {
      get
      {
        return cosObject;
      }
      set
      {
        cosObject = value;
      }
    }
    public PdfCosObject CosObject
    {
      get
      {
        return cosObject;
      }
    }
    internal virtual string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }
    /// <summary>Gets type of the color space.</summary>
    public PdfColorSpaceType Type
    {
      get
      {
        return type;
      }
    }
    /// <summary>
    /// Gets the count of color components.
    /// </summary>
    public virtual int ColorComponentCount
    {
      get
      {
        // PdfColor.Components sizes its array from this count, so the base gives a one-element
        // array.
        return 1;
      }
    }
    internal virtual PdfColorSpaceType InternalType
    {
      get
      {
        return PdfColorSpaceType.Gray;
      }
    }
    internal virtual PdfRgbColor ConvertToRgbColor(double[] values)
    {
      // Values are read from index 0. For the base class nothing is written, so the buffer keeps
      // whatever it last held; on a fresh instance it is all zeros, giving black.
      ConvertToRgb(values, 0, workBuffer, 0);
      return new PdfRgbColor(workBuffer[0], workBuffer[1], workBuffer[2]);
    }

    /// <summary>
    /// Convert to RGB.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
    {
    }

    /// <summary>
    /// Convert to RGB; the conversion does not depend on the thread, so threadID is not used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
    {
        // threadID is dropped and the four-argument overload does the work.
        ConvertToRgb(color, colorOffset, rgb, rgbOffset);
    }

    internal virtual void ConvertComponents(double[] source, int sourceOffset, double[] destination, int destinationOffset)
    {
    }

    /// <summary>
    /// Init.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void Init()
    {
    }

    internal virtual PdfColor CreateColor(double[] values)
    {
      // Plain and unknown color spaces cannot build colors, so callers get null here.
      return null;
    }

    /// <summary>
    /// As the one-argument form; the color spaces made here keep one work buffer each and are
    /// not made per thread, so threadCount is not used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace, int threadCount)
    {
        return CreateFromCosColorSpace(cosColorSpace);
    }

    /// <summary>
    /// Create a PdfColorSpace from a cos color space object.
    /// </summary>
    /// <param name="cosColorSpace">Cos color space object.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace)
    {
      // Stays null when the input is neither a name nor a non-empty array, or when a name is not
      // one of those listed below.
      PdfColorSpace result = null;
      PdfCosName pdfCosName = cosColorSpace as PdfCosName;
      if (pdfCosName != null)
      {
        // Names are compared with their leading slash. The short forms /RGB, /CMYK and /G map to
        // the same device spaces as the full names; for example "/G" yields a PdfGrayColorSpace.
        if (!(pdfCosName.Value == "/DeviceRGB") && !(pdfCosName.Value == "/RGB"))
        {
          if (!(pdfCosName.Value == "/DeviceCMYK") && !(pdfCosName.Value == "/CMYK"))
          {
            if (!(pdfCosName.Value == "/DeviceGray") && !(pdfCosName.Value == "/G"))
            {
              if (pdfCosName.Value == "/Pattern")
              {
                // A bare /Pattern name gives a pattern space with no pattern attached.
                result = new PdfPatternColorSpace((PdfPattern)null);
              }
            }
            else
            {
              result = new PdfGrayColorSpace();
            }
          }
          else
          {
            result = new PdfCmykColorSpace();
          }
        }
        else
        {
          result = new PdfRgbColorSpace();
        }
      }
      else
      {
        // For arrays, only the first element chooses the class, and /I is the only short form
        // accepted. Device names here create new device spaces and ignore any further elements. An
        // unrecognized first element gives a plain PdfColorSpace wrapping the array.
        PdfCosArray pdfCosArray = cosColorSpace as PdfCosArray;
        if (pdfCosArray != null && pdfCosArray.Length > 0)
        {
          string elementAsString = pdfCosArray.GetElementAsString(0);
          if (elementAsString == "/DeviceRGB")
          {
            result = new PdfRgbColorSpace();
          }
          else if (elementAsString == "/DeviceCMYK")
          {
            result = new PdfCmykColorSpace();
          }
          else if (elementAsString == "/DeviceGray")
          {
            result = new PdfGrayColorSpace();
          }
          else if (elementAsString == "/ICCBased")
          {
            // The parameterized spaces receive the whole array and read their own parameters from
            // it.
            result = new PdfIccColorSpace(pdfCosArray);
          }
          else if (elementAsString == "/Indexed" || elementAsString == "/I")
          {
            result = new PdfIndexedColorSpace(pdfCosArray);
          }
          else if (elementAsString == "/Separation")
          {
            result = new PdfSeparationColorSpace(pdfCosArray);
          }
          else if (elementAsString == "/Lab")
          {
            result = new PdfLabColorSpace(pdfCosArray);
          }
          else if (elementAsString == "/CalGray")
          {
            result = new PdfCalGrayColorSpace(pdfCosArray);
          }
          else if (elementAsString == "/CalRGB")
          {
            result = new PdfCalRgbColorSpace(pdfCosArray);
          }
          else if (elementAsString == "/DeviceN")
          {
            result = new PdfDeviceNColorSpace(pdfCosArray);
          }
          else if (elementAsString == "/Pattern")
          {
            result = new PdfPatternColorSpace(pdfCosArray);
          }
          else
          {
            result = new PdfColorSpace(pdfCosArray);
          }
        }
      }
      return result;
    }
  }
}
