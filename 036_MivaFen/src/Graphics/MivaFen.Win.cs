using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents base class for representing color spaces in PDF.
  /// </summary>
  public class PdfColorSpace
  {
    /// <summary>
    /// Represents a work buffer used for color conversions.
    /// </summary>
    protected byte[] workBuffer;
    /// <summary>
    /// Represents the nondefault color space to use for stroking operations.
    /// </summary>
    protected string strokeOperator;
    /// <summary>
    /// Represents the nondefault color space to use for nonstroking operations.
    /// </summary>
    protected string fillOperator;
    private PdfCosObject cosColorSpace;
    /// <summary>
    /// Represents the name of the color space.
    /// </summary>
    protected string name;
    /// <summary>
    /// Represents the type of the color space.
    /// </summary>
    protected PdfColorSpaceType type;

    /// <summary>
    /// Base constructor. Each space gets a unique generated resource name, so two spaces put in one
    /// resource dictionary never share a name. Subclasses then overwrite the type and the
    /// operators.
    /// </summary>
    internal PdfColorSpace(PdfCosObject cosColorSpace)
    {
      this.cosColorSpace = cosColorSpace;
      type = PdfColorSpaceType.Unknown;
      // Format "N" gives 32 hex digits with no dashes, upper-cased, so the name is
      // "MivozaColorSpace" followed by 32 characters.
      name = "MivozaColorSpace" + System.Guid.NewGuid().ToString("N").ToUpper();
      strokeOperator = "CS";
      fillOperator = "cs";
      // Eight bytes of scratch space, of which ToRgbColor reads only the first three.
      workBuffer = new byte[8];
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal string StrokeOperator
    {
      get
      {
        return strokeOperator;
      }
    }
    /// <summary>
    /// For internal use only.
    /// </summary>
    internal string FillOperator
    {
      get
      {
        return fillOperator;
      }
    }
    /// <summary>
    /// For internal use only.
    /// </summary>
    internal PdfCosObject CosColorSpaceObject
    {
      get
      {
        return cosColorSpace;
      }
      set
      {
        cosColorSpace = value;
      }
    }

    /// <summary>
    /// Gets the underlying PdfCosObject.
    /// </summary>
    public PdfCosObject CosObject
    {
      get
      {
        return cosColorSpace;
      }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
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

    /// <summary>
    /// Gets type of the color space.
    /// </summary>
    public PdfColorSpaceType Type
    {
      get
      {
        return type;
      }
    }

    /// <summary>
    /// Gets number of color components of the colors belonging to the color space.
    /// </summary>
    public virtual int ColorComponentCount
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal virtual PdfColorSpaceType BasicColorSpaceType
    {
      get
      {
        return PdfColorSpaceType.Gray;
      }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal virtual PdfRgbColor ToRgbColor(double[] color)
    {
      // The result goes through the shared work buffer, so the bytes are valid only until the next
      // call on this same instance.
      this.ConvertToRgb(color, 0, workBuffer, 0);
      return new PdfRgbColor((byte)(workBuffer[0]), (byte)(workBuffer[1]), (byte)(workBuffer[2]));
    }

    /// <summary>
    /// Converts the specified tristimulus into pixel values in the device space.
    /// </summary>
    /// <param name="color">An array of numeric values that specifies the tristimulus.</param>
    /// <param name="colorOffset">An offset into color array at which to start reading tristimulus values.</param>
    /// <param name="rgb">An array of byte values that specifies the RGB values.</param>
    /// <param name="rgbOffset">An offset into rgb array at which to start reading rgb values.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
    {
      // Uses thread slot 0. Per-thread caches in subclasses always have at least that slot.
      this.ConvertToRgb(color, colorOffset, rgb, rgbOffset, 0);
    }

    /// <summary>
    /// Converts the specified tristimulus into pixel values in the device space.
    /// </summary>
    /// <param name="color">An array of numeric values that specifies the tristimulus.</param>
    /// <param name="colorOffset">An offset into color array at which to start reading tristimulus values.</param>
    /// <param name="rgb">An array of byte values that specifies the RGB values.</param>
    /// <param name="rgbOffset">An offset into rgb array at which to start reading rgb values.</param>
    /// <param name="threadID">A thread identifier which allows to attribute color space conversion to particular thread.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
    {
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal virtual void ConvertToBasicColor(double[] color, int colorOffset, double[] output, int outputOffset)
    {
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void Init()
    {
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal virtual PdfColor CreateColor(double[] color)
    {
      return null;
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace)
    {
      // A single thread slot is enough for callers that do not convert in parallel.
      return PdfColorSpace.CreateFromCosColorSpace(cosColorSpace, 1);
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace, int threadCount)
    {
      // The cache lives for one top-level call only. Parts of one definition may share results,
      // but separate calls never do.
      Dictionary<PdfCosObject, PdfColorSpace> cache = new Dictionary<PdfCosObject,PdfColorSpace>();

      PdfColorSpace colorSpace = CreateFromCosColorSpaceRecursive(cosColorSpace, threadCount, cache);

      // Clearing drops the cache's references once the tree is built. The returned space does not
      // depend on it.
      cache.Clear();

      return colorSpace;
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    protected static PdfColorSpace CreateFromCosColorSpaceRecursive(PdfCosObject cosColorSpace, int threadCount, Dictionary<PdfCosObject, PdfColorSpace> cache)
    {
      PdfColorSpace colorSpace = null;

      PdfCosName cosName = cosColorSpace as PdfCosName;

      // Both full names and their abbreviated forms are accepted. Any other name leaves the result
      // null.
      if (cosName != null)
      {
        if (cosName.Value == "/DeviceRGB" || cosName.Value == "/RGB")
        {
          colorSpace = PdfRgbColorSpace.Instance;
        }
        else if (cosName.Value == "/DeviceCMYK" || cosName.Value == "/CMYK")
        {
          colorSpace = PdfCmykColorSpace.Instance;
        }
        else if (cosName.Value == "/DeviceGray" || cosName.Value == "/G")
        {
          colorSpace = PdfGrayColorSpace.Instance;
        }
        else if (cosName.Value == "/Pattern")
        {
          // A pattern space with no pattern attached. The cast picks the constructor overload for
          // a null argument.
          colorSpace = new PdfPatternColorSpace((PdfPattern)null);
        }
      }
      else
      {
        PdfCosArray cosArray = cosColorSpace as PdfCosArray;

        if (cosArray != null)
        {
          // An empty array yields null.
          if (cosArray.Length > 0)
          {
            // The first element selects the family. Among abbreviations, only /I is accepted in
            // array form.
            string text = cosArray.GetElementAsString(0);

            if (text != null)
            {
              switch (text)
              {
                case "/DeviceRGB":
                  {
                    colorSpace = PdfRgbColorSpace.Instance;
                    break;
                  }
                case "/DeviceCMYK":
                  {
                    colorSpace = PdfCmykColorSpace.Instance;
                    break;
                  }
                case "/DeviceGray":
                  {
                    colorSpace = PdfGrayColorSpace.Instance;
                    break;
                  }
                case "/ICCBased":
                  {
                    colorSpace = PdfIccColorSpace.SortControl(cosArray, threadCount, cache);
                    break;
                  }
                case "/Indexed":
                case "/I":
                  {
                    colorSpace = PdfIndexedColorSpace.SortControl(cosArray, threadCount, cache);
                    break;
                  }
                case "/Separation":
                  {
                    colorSpace = PdfSeparationColorSpace.SortControl(cosArray, threadCount, cache);
                    break;
                  }
                case "/Lab":
                  {
                    colorSpace = new PdfLabColorSpace(cosArray);
                    break;
                  }
                case "/CalGray":
                  {
                    colorSpace = new PdfCalGrayColorSpace(cosArray);
                    break;
                  }
                case "/CalRGB":
                  {
                    colorSpace = new PdfCalRgbColorSpace(cosArray);
                    break;
                  }
                case "/DeviceN":
                  {
                    colorSpace = new PdfDeviceNColorSpace(cosArray, threadCount);
                    break;
                  }
                case "/Pattern":
                  {
                    colorSpace = new PdfPatternColorSpace(cosArray);
                    break;
                  }
                // An unrecognised family becomes a generic space of Unknown type, whose base
                // ConvertToRgb writes nothing.
                default:
                  {
                    colorSpace = new PdfColorSpace(cosArray);
                    break;
                  }
              }
            }
            else
            {
              // A first element that is not a string also gives a generic space.
              colorSpace = new PdfColorSpace(cosArray);
            }
          }
        }
      }

      // Null when the input is neither a name nor an array, or is a name not listed above.
      return colorSpace;
    }
  }
}
