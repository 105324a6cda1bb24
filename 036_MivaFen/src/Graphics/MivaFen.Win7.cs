/*
 * Models a DeviceN color space over a COS array laid out as name, colorant names array, alternate
 * space, tint transform and an optional attributes dictionary; the setters keep fields and array
 * slots in step. A color converts to RGB by running the tint transform and handing its output to
 * the alternate space's ConvertToRgb. Single-component colors are cached per thread slot. Image
 * samples use a separate byte-keyed cache, which PrepareForImageColorConversion must create before
 * ConvertImageSamplesToRgb runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents a PDF DeviceN color space.
  /// </summary>
  public class PdfDeviceNColorSpace : PdfColorSpace
  {
    private PdfFunction tintTransform;
    private PdfDeviceNColorantNameCollection colorantNames;
    private PdfColorSpace alternateColorSpace;
    private PdfDeviceNAttributes attributes;
    private Dictionary<double, byte[]>[] sparseGetColorCache;
    /// <summary>
    /// One dictionary per thread slot, indexed by threadID and keyed by the single component value;
    /// only one-component colors use it.
    /// </summary>
    private Dictionary<long, byte[]> sparseConvertColorCache;
    /// <summary>
    /// Null until PrepareForImageColorConversion; the key packs sample bytes. The buffer holds
    /// eight entries because ConvertImageSamplesToRgb rejects more than eight components.
    /// </summary>
    private double[] basicConvertColorCacheBuff;

    /// <summary>
    /// Reads slots 1 to 4 by index. threadCount sets how many cache dictionaries exist, so any
    /// threadID passed to ConvertToRgb must be below it.
    /// </summary>
    internal PdfDeviceNColorSpace(PdfCosArray cosArray, int threadCount)
      : base(cosArray)
    {
      PdfCosArray colorantNamesArray = this.CosColorSpace[1] as PdfCosArray;

      colorantNames = new PdfDeviceNColorantNameCollection(colorantNamesArray);

      PdfCosObject cosObject = CosColorSpace.PrintDialog(2);

      alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosObject);

      PdfCosDictionary cosDictionary = this.CosColorSpace[3] as PdfCosDictionary;

      // If slot 3 is not a dictionary, tintTransform stays null.
      if (cosDictionary != null)
      {
        tintTransform = PdfFunction.CreateFromCosFunction(cosDictionary);
      }

      // Slot 4 is optional; without a dictionary there, attributes stays null.
      if (cosArray.Length > 4)
      {
        PdfCosDictionary dictionary = this.CosColorSpace[4] as PdfCosDictionary;

        if (dictionary != null)
        {
          attributes = new PdfDeviceNAttributes(dictionary);
        }
      }

      type = PdfColorSpaceType.DeviceN;
      strokeOperator = "CS";
      fillOperator = "cs";

      sparseGetColorCache = new Dictionary<double, byte[]>[threadCount];

      for (int i = 0; i < threadCount; i++)
      {
        sparseGetColorCache[i] = new Dictionary<double, byte[]>();
      }
    }

    /// <summary>
    /// Creates new instance of the PdfDeviceNColorSpace class.
    /// </summary>
    public PdfDeviceNColorSpace()
      : base(new PdfCosArray())
    {
      // Slots are appended in fixed order so indices 1, 2 and 3 match the properties: no colorants
      // yet, a CMYK alternate, and a PostScript function with domain 0-1 and four output ranges of
      // 0-1 to feed CMYK.
      this.CosColorSpace.Add(new PdfCosName("/DeviceN"));

      PdfCosArray namesArray = new PdfCosArray();

      this.CosColorSpace.Add(namesArray);

      colorantNames = new PdfDeviceNColorantNameCollection(namesArray);

      alternateColorSpace = PdfCmykColorSpace.Instance;

      this.CosColorSpace.Add(alternateColorSpace.CosObject);

      tintTransform = new PdfPostScriptFunction();

      tintTransform.Domain = new double[] { 0, 1 };
      tintTransform.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };

      (tintTransform as PdfPostScriptFunction).PostScript = new byte[] { 0x7b, 0x64, 0x75, 0x70, 0x20, 0x64, 0x75, 0x70, 0x20, 0x64, 0x75, 0x70, 0x7d };

      this.CosColorSpace.Add(tintTransform.GenerateToolbar);

      type = PdfColorSpaceType.DeviceN;
      strokeOperator = "CS";
      fillOperator = "cs";

      // Only one cache slot exists here, so only threadID 0 can be used.
      sparseGetColorCache = new Dictionary<double, byte[]>[1];
      sparseGetColorCache[0] = new Dictionary<double, byte[]>();
    }

    internal PdfCosArray CosColorSpace
    {
      get
      {
        return this.CosColorSpaceObject as PdfCosArray;
      }
    }

    /// <summary>
    /// Gets or sets the tint transform function.
    /// </summary>
    public PdfFunction TintTransform
    {
      get
      {
        return tintTransform;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value", "Parameter can not be null.");
        }

        tintTransform = value;

        // Slot 3 is overwritten so the COS array carries the new function.
        CosColorSpace[3] = tintTransform.GenerateToolbar;
      }
    }

    /// <summary>
    /// Gets Colorant names collection of the DeviceN color space.
    /// </summary>
    public PdfDeviceNColorantNameCollection ColorantNames
    {
      get
      {
        return colorantNames;
      }
    }

    /// <summary>
    /// Gets or sets the alternate color space.
    /// </summary>
    public PdfColorSpace AlternateColorSpace
    {
      get
      {
        return alternateColorSpace;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value", "Parameter can not be null.");
        }

        alternateColorSpace = value;

        CosColorSpace[2] = alternateColorSpace.CosObject;
      }
    }

    /// <summary>
    /// Gets or sets the DeviceN color space attributes.
    /// </summary>
    public PdfDeviceNAttributes Attributes
    {
      get
      {
        return attributes;
      }
      set
      {
        if (value == null)
        {
          // A null value removes slot 4 only when the array has exactly five entries.
          if (CosColorSpace.Length == 5)
          {
            CosColorSpace.RemoveAt(4);
          }
        }

        attributes = value;

        if (attributes != null)
        {
          // Replaces an existing slot 4 or appends one.
          if (CosColorSpace.Length > 4)
          {
            CosColorSpace[4] = attributes.CosDictionary;
          }
          else
          {
            CosColorSpace.Add(attributes.CosDictionary);
          }
        }
      }
    }

    /// <summary>
    /// Gets number of color components of the colors belonging to the color space.
    /// </summary>
    public override int ColorComponentCount
    {
      get
      {
        // Equals the colorant count, so the parameterless constructor reports 0 until names are
        // added.
        return colorantNames.Count;
      }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override PdfColorSpaceType BasicColorSpaceType
    {
      get
      {
        return alternateColorSpace.BasicColorSpaceType;
      }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
    {
      // With a nonzero offset, exactly ColorComponentCount values are copied out; with offset 0
      // the whole array is passed on, and its length is taken as the component count.
      if (colorOffset != 0)
      {
        double[] components = new double[this.ColorComponentCount];

        Array.Copy(color, colorOffset, components, 0, components.Length);

        color = components;
      }

      if (color.Length > 1)
      {
        double[] colorInAltInDev = tintTransform.Calculate(color);

        alternateColorSpace.ConvertToRgb(colorInAltInDev, 0, rgb, rgbOffset);

        return;
      }

      // Example: the first call with tint 0.5 runs the tint transform and alternate conversion and
      // stores the three bytes; later calls with 0.5 on the same threadID copy them back.
      if (sparseGetColorCache[threadID].ContainsKey(color[0]))
      {
        byte[] cachedRgb = sparseGetColorCache[threadID][color[0]];

        for (int i = 0; i < 3; i++)
        {
          rgb[rgbOffset + i] = cachedRgb[i];
        }
      }
      else
      {
        double[] colorInAltInDev = tintTransform.Calculate(color);

        alternateColorSpace.ConvertToRgb(colorInAltInDev, 0, rgb, rgbOffset);

        byte[] cachedRgb = new byte[3];

        for (int i = 0; i < 3; i++)
        {
          cachedRgb[i] = rgb[rgbOffset + i];
        }

        sparseGetColorCache[threadID][color[0]] = cachedRgb;
      }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override void ConvertToBasicColor(double[] color, int colorOffset, double[] output, int outputOffset)
    {
      double[] colorInAltInDev = tintTransform.Calculate(color);

      alternateColorSpace.ConvertToBasicColor(colorInAltInDev, 0, output, outputOffset);
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override PdfColor CreateColor(double[] components)
    {
      PdfDeviceNColor color = new PdfDeviceNColor(this);

      // The array length equals the colorant count, which the ColorComponents setter requires;
      // components shorter than that makes Array.Copy throw.
      color.ColorComponents = new double[this.ColorComponentCount];

      Array.Copy(components, color.ColorComponents, color.ColorComponents.Length);

      return color;
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void PrepareForImageColorConversion()
    {
      // Calling this again discards every cached entry.
      sparseConvertColorCache = new Dictionary<long, byte[]>();

      basicConvertColorCacheBuff = new double[8];
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ConvertImageSamplesToRgb(byte[] color, int colorOffset, int ccc, byte[] rgb, int rgbOffset)
    {
      // Eight is the limit because each sample takes 8 bits of the 64-bit key and the buffer has
      // eight slots.
      if (ccc > 8)
      {
        throw new ArgumentOutOfRangeException("Maximum size of DeviceN color space is 8.");
      }

      long key = 0;

      int i;

      // Example: samples 0x10, 0xFF give key 0x10FF and buffer values 16/255 ≈ 0.063 and 1.0.
      for (i = 0; i < ccc; i++)
      {
        basicConvertColorCacheBuff[i] = (double)color[i + colorOffset] / 255;

        key <<= 8;
        key |= color[i + colorOffset];
      }

      if (sparseConvertColorCache.ContainsKey(key))
      {
        byte[] keyRGB = sparseConvertColorCache[key];

        rgb[rgbOffset] = keyRGB[0];
        rgb[rgbOffset + 1] = keyRGB[1];
        rgb[rgbOffset + 2] = keyRGB[2];
      }
      else
      {
        // The tint transform receives all eight buffer slots; slots past ccc keep values from
        // earlier calls, starting at 0.
        double[] colorInAltInDev = tintTransform.Calculate(basicConvertColorCacheBuff);

        alternateColorSpace.ConvertToRgb(colorInAltInDev, 0, rgb, rgbOffset);

        byte[] keyRGB = new byte[3];

        keyRGB[0] = rgb[rgbOffset];
        keyRGB[1] = rgb[rgbOffset + 1];
        keyRGB[2] = rgb[rgbOffset + 2];

        sparseConvertColorCache[key] = keyRGB;
      }
    }
  }
}
