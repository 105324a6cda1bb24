/*
 * Models a PDF color space and builds one from its parsed COS form. CreateFromCosColorSpace
 * dispatches on either a name object or an array whose first element names the family. Device
 * families return shared instances; ICC, Indexed and Separation arrays go to their factories with
 * a per-call cache; the other families are constructed directly. Each instance carries the
 * content-stream operators for selecting the space, a generated resource name, and conversion
 * hooks for subclasses.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.ContentStream;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents PDF colors space.
  /// </summary>
  public class PdfColorSpace
  {


    /// <summary>
    /// Scratch output for ComponentsToRgb, reused by every conversion on this instance rather than
    /// allocated per call.
    /// </summary>
    protected byte[] workBuffer;

    protected string strokeOperator;

    protected string fillOperator;

    private MivaFen.Core.Cos.PdfCosObject cosObject;

    protected string name;

    protected PdfColorSpaceType type;



    internal PdfColorSpace(MivaFen.Core.Cos.PdfCosObject cosObject)
    {
      this.cosObject = cosObject;

      type = PdfColorSpaceType.Unknown;

      // Guid "N" format gives 32 hex digits, uppercased here, so each instance gets its own CS_
      // name.
      name = "CS_" + Guid.NewGuid().ToString("N").ToUpper();

      // CS and cs are the PDF operators that set the stroking and non-stroking color space.
      strokeOperator = "CS";

      fillOperator = "cs";

      workBuffer = new byte[8];
    }



    internal string StrokeOperator
    {
      get { return strokeOperator; }
    }

    internal string FillOperator
    {
      get { return fillOperator; }
    }

    internal MivaFen.Core.Cos.PdfCosObject InternalCosObject
    {
      get { return cosObject; }
      set { cosObject = value; }
    }

    public MivaFen.Core.Cos.PdfCosObject CosObject
    {
      get { return cosObject; }
    }

    internal virtual string Name
    {
      get { return name; }
      set { name = value; }
    }

    public PdfColorSpaceType Type
    {
      get { return type; }
    }

    /// <summary>
    /// PdfColor.ColorComponents sizes its array by this count.
    /// </summary>
    public virtual int ColorComponentCount
    {
      get { return 1; }
    }

    internal virtual PdfColorSpaceType DefaultColorType
    {
      get { return PdfColorSpaceType.Gray; }
    }

    /// <summary>
    /// Converts through ConvertToRgb with thread ID 0, then copies bytes 0, 1 and 2 of the shared
    /// buffer into a new PdfRgbColor.
    /// </summary>
    internal virtual PdfRgbColor ComponentsToRgb(double[] colorComponents)
    {

      ConvertToRgb(colorComponents, 0, workBuffer, 0);

      return new PdfRgbColor(workBuffer[0], workBuffer[1], workBuffer[2]);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
    {
      ConvertToRgb(color, colorOffset, rgb, rgbOffset, 0);
    }

    /// <summary>
    /// Empty in the base class, so a plain PdfColorSpace leaves rgb unchanged.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
    {

    }

    internal virtual void ConvertComponents(double[] source, int sourceOffset, double[] destination, int destinationOffset)
    {

    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual void Init() { }

    internal virtual PdfColor CreateColor(double[] colorComponents)
    {
      return null;
    }



    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static PdfColorSpace CreateFromCosColorSpace(MivaFen.Core.Cos.PdfCosObject cosColorSpace)
    {
      return CreateFromCosColorSpace(cosColorSpace, 1);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static PdfColorSpace CreateFromCosColorSpace(MivaFen.Core.Cos.PdfCosObject cosColorSpace, int threadCount)
    {
      // The cache lives only for this top-level call. It is passed down so nested factories share
      // one dictionary for the whole conversion, and it is cleared before returning.
      Dictionary<MivaFen.Core.Cos.PdfCosObject, PdfColorSpace> cache = new Dictionary<MivaFen.Core.Cos.PdfCosObject, PdfColorSpace>();

      PdfColorSpace result = CreateFromCosColorSpaceRecursive(cosColorSpace, threadCount, cache);

      cache.Clear();

      return result;
    }

    /// <summary>
    /// Returns null when the input is neither a name nor a non-empty array, or when a name matches
    /// no device or pattern constant. Each device check accepts both the full name and its short
    /// constant.
    /// </summary>
    protected static PdfColorSpace CreateFromCosColorSpaceRecursive(MivaFen.Core.Cos.PdfCosObject cosColorSpace, int threadCount, Dictionary<MivaFen.Core.Cos.PdfCosObject, PdfColorSpace> cache)
    {
      PdfColorSpace cs = null;

      var deviceName = cosColorSpace as MivaFen.Core.Cos.PdfCosName;

      if (deviceName != null)
      {
        if (deviceName.Value == PdfConstants.PdfDeviceRgbName || deviceName.Value == PdfConstants.RgbName)
        {
          cs = PdfRgbColorSpace.Instance;
        }
        else if (deviceName.Value == PdfConstants.PdfDeviceCmykName || deviceName.Value == PdfConstants.CmykName)
        {
          cs = PdfCmykColorSpace.Instance;
        }
        else if (deviceName.Value == PdfConstants.PdfDeviceGrayName || deviceName.Value == PdfConstants.GName)
        {
          cs = PdfGrayColorSpace.Instance;
        }
        else if (deviceName.Value == PdfConstants.PatternName)
        {
          // A bare Pattern name has no array to read, so the space is built with a null pattern.
          cs = new PdfPatternColorSpace((PdfPattern)null);
        }
      }
      else
      {
        var cosArray = cosColorSpace as MivaFen.Core.Cos.PdfCosArray;

        if (cosArray != null)
        {
          if (cosArray.Length > 0)
          {
            string type = cosArray.GetElementAsString(0);

            switch (type)
            {
              case PdfConstants.PdfDeviceRgbName:
                {
                  cs = PdfRgbColorSpace.Instance;
                  break;
                }
              case PdfConstants.PdfDeviceCmykName:
                {
                  cs = PdfCmykColorSpace.Instance;
                  break;
                }
              case PdfConstants.PdfDeviceGrayName:
                {
                  cs = PdfGrayColorSpace.Instance;
                  break;
                }
              case PdfConstants.IccBasedName:
                {
                  cs = PdfIccColorSpace.HideTextFile(cosArray, threadCount, cache);
                  break;
                }
              // The full and the short Indexed constants both select the indexed factory.
              case PdfConstants.IndexedName:
              case PdfConstants.IName:
                {
                  cs = PdfIndexedColorSpace.HideTextFile(cosArray, threadCount, cache);
                  break;
                }
              case PdfConstants.SeparationName:
                {
                  cs = PdfSeparationColorSpace.HideTextFile(cosArray, threadCount, cache);
                  break;
                }
              case PdfConstants.Lab:
                {
                  cs = new PdfLabColorSpace(cosArray);
                  break;
                }
              case PdfConstants.CalGray:
                {
                  cs = new PdfCalGrayColorSpace(cosArray);
                  break;
                }
              case PdfConstants.CalRgb:
                {
                  cs = new PdfCalRgbColorSpace(cosArray);
                  break;
                }
              case PdfConstants.DeviceNName:
                {
                  cs = new PdfDeviceNColorSpace(cosArray, threadCount);
                  break;
                }
              case PdfConstants.PatternName:
                {
                  cs = new PdfPatternColorSpace(cosArray);
                  break;
                }
              // An unrecognized family still yields a generic PdfColorSpace holding the array,
              // with Type left Unknown by the constructor.
              default:
                {
                  cs = new PdfColorSpace(cosArray);
                  break;
                }
            }
          }
        }
      }


      return cs;
    }
  }
}
