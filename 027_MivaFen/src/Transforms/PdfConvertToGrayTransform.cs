/*
 * Rewrites a page's content stream so that its colors and images come out in gray.
 * TransformOperator sees each operator in turn and keeps a stroke and a fill color-space stack
 * that follow q/Q nesting, so later color operators can be read in the space that is current for
 * them. Color-space operators are replaced by DeviceGray ones, and color values are mapped to one
 * gray level with the weights 0.21, 0.72 and 0.07. Inline images and image XObjects go through
 * ConvertImageStreamToGray and ConvertImage. Resolved color spaces are cached per content-stream
 * container.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Transforms
{
  public class PdfConvertToGrayTransform : PdfPageTransform
  {
    /// <summary>
    /// Both stacks start with one DeviceGray entry, which is the default stroke and fill color
    /// space of a fresh graphics state.
    /// </summary>
    public PdfConvertToGrayTransform()
    {
      m_FillColorStack = new List<PdfColorSpace>();
      m_FillColorStack.Add(PdfGrayColorSpace.Instance);

      m_StrokeColorStack = new List<PdfColorSpace>();
      m_StrokeColorStack.Add(PdfGrayColorSpace.Instance);

      m_ColorSpacesCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();

      m_ColorComponents = new double[8];
    }

    /// <summary>
    /// Each input operator adds exactly one operator to output: either the original or its gray
    /// replacement. Color operators depend on the stack tops left by earlier color-space operators,
    /// so operators must arrive in content-stream order.
    /// </summary>
    protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
    {
      // On save, each stack gets a copy of its current top, so a color space set inside q...Q is
      // dropped again at the matching restore.
      if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
      {
        m_StrokeColorStack.Add(m_StrokeColorStack[m_StrokeColorStack.Count - 1]);
        m_FillColorStack.Add(m_FillColorStack[m_FillColorStack.Count - 1]);
      }
      else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
      {
        // A stack is never popped below one entry, so an unmatched Q still leaves a current color
        // space to read.
        if (m_StrokeColorStack.Count > 1)
        {
          m_StrokeColorStack.RemoveAt(m_StrokeColorStack.Count - 1);
        }
        if (m_FillColorStack.Count > 1)
        {
          m_FillColorStack.RemoveAt(m_FillColorStack.Count - 1);
        }
      }
      else if ((input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace) || (input.Type == PdfContentStreamOperatorType.SetFillColorSpace))
      {
        PdfColorSpace colorSpace = null;

        PdfCosName id = null;
        if (input is PdfSetStrokeColorSpaceOperator)
        {
          id = ((PdfSetStrokeColorSpaceOperator)input).ColorSpaceID;
        }
        else
        {
          id = ((PdfSetFillColorSpaceOperator)input).ColorSpaceID;
        }

        // The cache is keyed first by container and then by name, because the same resource name
        // can mean different color spaces in different resource dictionaries.
        if (!m_ColorSpacesCache.ContainsKey(Context))
        {
          m_ColorSpacesCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
        }

        var contextColorSpaceCache = m_ColorSpacesCache[Context];

        if (contextColorSpaceCache.ContainsKey(id))
        {
          colorSpace = contextColorSpaceCache[id];
        }
        else if (id.Value == PdfNames.DeviceRGB.Value ||
                 id.Value == PdfNames.DeviceGray.Value ||
                 id.Value == PdfNames.DeviceCMYK.Value)
        {
          colorSpace = PdfColorSpace.CreateFromCosColorSpace(id);
        }
        else if (id.Value == PdfNames.Pattern.Value)
        {
          colorSpace = new PdfPatternColorSpace(null);
        }
        else
        {
          // Any other name is looked up under Resources/ColorSpace of the current container. If it
          // is not found, colorSpace stays null, so the stack is left unchanged and the operator
          // is emitted as it came.
          var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
          if (resources != null)
          {
            var colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpaces != null)
            {
              var cs = colorSpaces[id];
              if (cs != null)
              {
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
              }
            }
          }
        }

        if (colorSpace != null)
        {
          // Indexed spaces get Init before they are used to read color values.
          if (colorSpace.Type == PdfColorSpaceType.Indexed)
          {
            colorSpace.Init();
          }

          if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
          {
            m_StrokeColorStack[m_StrokeColorStack.Count - 1] = colorSpace;

            // Pattern spaces stay as they are, so the later scn/SCN pattern operators still refer
            // to a pattern space. Every other space is swapped for DeviceGray, which is what lets
            // the single-value color operators below be valid.
            if (colorSpace.Type != PdfColorSpaceType.Pattern)
            {
              input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
            }
          }
          else
          {
            m_FillColorStack[m_FillColorStack.Count - 1] = colorSpace;

            if (colorSpace.Type != PdfColorSpaceType.Pattern)
            {
              input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
            }
          }

          contextColorSpaceCache[id] = colorSpace;
        }
      }
      else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
      {
        // The operands are read in the space on the stack top and pass through DisableDevice into
        // the shared m_ColorComponents buffer. They are then weighted according to FindPlugin. If
        // FindPlugin is none of Rgb, Cmyk or Gray, the gray value stays 0.
        var setStrokeColorOperator = input as PdfSetStrokeColorOperator;

        var colorSpace = m_StrokeColorStack[m_StrokeColorStack.Count - 1];
        colorSpace.DisableDevice(setStrokeColorOperator.ColorComponents, 0, m_ColorComponents, 0);

        var gray = new double[1];

        if (colorSpace.FindPlugin == PdfColorSpaceType.Rgb)
        {
          // Example: RGB (1, 0.5, 0) gives 0.21 + 0.36 + 0 = 0.57. The weights add up to 1, so
          // white stays 1.
          gray[0] = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
        }
        else if (colorSpace.FindPlugin == PdfColorSpaceType.Cmyk)
        {
          double red = 0, green = 0, blue = 0;

          PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref red, ref green, ref blue);

          gray[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
        }
        else if (colorSpace.FindPlugin == PdfColorSpaceType.Gray)
        {
          gray[0] = m_ColorComponents[0];
        }

        input = new PdfSetStrokeColorOperator(gray);
      }
      else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
      {
        // Same conversion as the stroke branch, applied to the fill stack and the fill operator.
        var setFillColorOperator = input as PdfSetFillColorOperator;

        var colorSpace = m_FillColorStack[m_FillColorStack.Count - 1];
        colorSpace.DisableDevice(setFillColorOperator.ColorComponents, 0, m_ColorComponents, 0);

        var gray = new double[1];

        if (colorSpace.FindPlugin == PdfColorSpaceType.Rgb)
        {
          gray[0] = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
        }
        else if (colorSpace.FindPlugin == PdfColorSpaceType.Cmyk)
        {
          double red = 0, green = 0, blue = 0;

          PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref red, ref green, ref blue);

          gray[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
        }
        else if (colorSpace.FindPlugin == PdfColorSpaceType.Gray)
        {
          gray[0] = m_ColorComponents[0];
        }

        input = new PdfSetFillColorOperator(gray);
      }
      else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
      {
        var setStrokeColorNOperator = input as PdfSetStrokeColorNOperator;

        var colorSpace = m_StrokeColorStack[m_StrokeColorStack.Count - 1];

        // Under a pattern space the SCN operands name a pattern, so the operator passes through
        // unchanged.
        if (colorSpace.Type != PdfColorSpaceType.Pattern)
        {
          colorSpace.DisableDevice(setStrokeColorNOperator.ColorComponents, 0, m_ColorComponents, 0);

          var gray = new double[1];

          if (colorSpace.FindPlugin == PdfColorSpaceType.Rgb)
          {
            gray[0] = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
          }
          else if (colorSpace.FindPlugin == PdfColorSpaceType.Cmyk)
          {
            double red = 0, green = 0, blue = 0;

            PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref red, ref green, ref blue);

            gray[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
          }
          else if (colorSpace.FindPlugin == PdfColorSpaceType.Gray)
          {
            gray[0] = m_ColorComponents[0];
          }

          input = new PdfSetStrokeColorOperator(gray);
        }
      }
      else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
      {
        // Same as the stroke SCN branch. Pattern fills are kept, and any other space becomes a
        // one-value fill color.
        var setFillColorNOperator = input as PdfSetFillColorNOperator;

        var colorSpace = m_FillColorStack[m_FillColorStack.Count - 1];

        if (colorSpace.Type != PdfColorSpaceType.Pattern)
        {
          colorSpace.DisableDevice(setFillColorNOperator.ColorComponents, 0, m_ColorComponents, 0);

          var gray = new double[1];

          if (colorSpace.FindPlugin == PdfColorSpaceType.Rgb)
          {
            gray[0] = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
          }
          else if (colorSpace.FindPlugin == PdfColorSpaceType.Cmyk)
          {
            double red = 0, green = 0, blue = 0;

            PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref red, ref green, ref blue);

            gray[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
          }
          else if (colorSpace.FindPlugin == PdfColorSpaceType.Gray)
          {
            gray[0] = m_ColorComponents[0];
          }

          input = new PdfSetFillColorOperator(gray);
        }
      }
      else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
      {
        var setCmykStrokeOperator = input as PdfSetCmykStrokeOperator;

        // k/K carry their four values directly. They are converted to RGB and then weighted, and
        // emitted as g/G, so they do not depend on the color-space stack.
        var cmyk = new double[] { setCmykStrokeOperator.C, setCmykStrokeOperator.M, setCmykStrokeOperator.Y, setCmykStrokeOperator.K };

        double red = 0, green = 0, blue = 0;

        PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);

        input = new PdfSetGrayStrokeOperator(0.21 * red + 0.72 * green + 0.07 * blue);
      }
      else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
      {
        var setCmykFillOperator = input as PdfSetCmykFillOperator;

        var cmyk = new double[] { setCmykFillOperator.C, setCmykFillOperator.M, setCmykFillOperator.Y, setCmykFillOperator.K };

        double red = 0, green = 0, blue = 0;

        PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);

        input = new PdfSetGrayFillOperator(0.21 * red + 0.72 * green + 0.07 * blue);
      }
      else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
      {
        var setRgbStrokeOperator = input as PdfSetRgbStrokeOperator;

        // Example: 1 0 0 RG becomes 0.21 G.
        input = new PdfSetGrayStrokeOperator(0.21 * setRgbStrokeOperator.R + 0.72 * setRgbStrokeOperator.G + 0.07 * setRgbStrokeOperator.B);
      }
      else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
      {
        var setRgbFillOperator = input as PdfSetRgbFillOperator;

        input = new PdfSetGrayFillOperator(0.21 * setRgbFillOperator.R + 0.72 * setRgbFillOperator.G + 0.07 * setRgbFillOperator.B);
      }
      else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
      {
        var beginImageDataOperator = input as PdfBeginImageDataOperator;

        // The color space comes from the inline image's own dictionary. Gray images, and images
        // whose space cannot be built, are left untouched.
        var cs = PdfColorSpace.CreateFromCosColorSpace(beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
        if (cs != null)
        {
          if (cs.Type != PdfColorSpaceType.Gray)
          {
            if (beginImageDataOperator.ImageData != null)
            {
              // The raw inline bytes are wrapped in a temporary stream so that the same conversion
              // used for XObjects can run. compress is false so the bytes put back stay
              // unfiltered.
              var imageStream = new PdfCosStream(beginImageDataOperator.ImageDictionary.UncheckDomain);
              imageStream.InternalStream = new PdfBlockStream();
              imageStream.InternalStream.Write(beginImageDataOperator.ImageData, 0, beginImageDataOperator.ImageData.Length);

              imageStream = ConvertImageStreamToGray(imageStream, cs, false);

              beginImageDataOperator.ImageData = (imageStream.DecodedStream as PdfBlockStream).ToArray();

              // The dictionary's ColorSpace is copied from the converted stream, so it matches the
              // replaced data.
              beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = imageStream[PdfNames.ColorSpace];
            }
          }
        }
      }
      else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
      {
        // Only image XObjects are handled. For any other XObject the as-cast yields null and the
        // operator passes through.
        var displayImageOperator = input as PdfDisplayImageXObjectOperator;
        if (displayImageOperator != null)
        {
          var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
          if (resources != null)
          {
            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
              var imageStream = xObjects[displayImageOperator.ImageID] as PdfCosStream;
              if (imageStream != null)
              {
                var cs = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);
                if (cs != null)
                {
                  if (cs.Type != PdfColorSpaceType.Gray)
                  {
                    var grayImageStream = ConvertImageStreamToGray(imageStream, cs, true);
                    // The converted stream replaces the entry in the XObject resource dictionary
                    // itself. Once an 8-bit image has been rebuilt, its ColorSpace is DeviceGray,
                    // so a later Do of the same ID skips conversion.
                    xObjects[displayImageOperator.ImageID] = grayImageStream;
                  }
                }
              }
            }
          }
        }
      }
      output.Add(input);
    }

    protected override void TransformShading(PdfShading shading)
    {
      // Shadings without a color space, or already in Gray or CalGray, are left as they are. Every
      // other shading is passed to ListPage.
      if (shading.ColorSpace != null)
      {
        if ((shading.ColorSpace.Type != PdfColorSpaceType.Gray) &&
            (shading.ColorSpace.Type != PdfColorSpaceType.CalGray))
        {
          shading.ListPage();
        }
      }
    }

    protected override void CleanUp()
    {
      var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
    }

    /// <summary>
    /// The input's SMask and Mask entries are read first and written back onto whatever stream is
    /// returned, because ConvertImage builds a new dictionary that does not carry them.
    /// </summary>
    private PdfCosStream ConvertImageStreamToGray(PdfCosStream cos, PdfColorSpace cs, bool compress)
    {
      var smask = cos[PdfNames.SMask];
      var mask = cos[PdfNames.Mask];

      if (cs.Type == PdfColorSpaceType.Indexed)
      {
        var indexed = cs as PdfIndexedColorSpace;
        // For an indexed image only the palette is rewritten; the index samples stay the same.
        // RgbColorTable holds three bytes per entry, so 768 bytes give 256 gray entries.
        if (indexed.BaseColorSpace.FindPlugin != PdfColorSpaceType.Gray)
        {
          indexed.Init();

          var rgbTable = indexed.RgbColorTable;

          var size = rgbTable.Length / 3;

          var grayTable = new byte[size];

          for (var i = 0; i < size; i++)
          {
            // Adding 0.5 before the byte cast rounds to nearest. Example: (255, 0, 0) gives 53.55
            // + 0.5, which becomes 54.
            grayTable[i] = (byte)(0.21 * rgbTable[i * 3] + 0.72 * rgbTable[i * 3 + 1] + 0.07 * rgbTable[i * 3 + 2] + 0.5);
          }

          // The color space object is changed in place and cos is returned as it came in.
          indexed.BaseColorSpace = PdfGrayColorSpace.Instance;
          indexed.ColorTable = grayTable;
        }
      }
      else
      {
        var pdfImage = PdfImageDecoder.BatchBuildTeltanex(cos);

        // Only 8-bit images are rebuilt as gray; other depths keep the original image.
        if (pdfImage.BitsPerComponent == 8)
          cos = ConvertImage(pdfImage, compress);
      }

      cos[PdfNames.SMask] = smask;
      cos[PdfNames.Mask] = mask;

      return cos;
    }

    /// <summary>
    /// Emits one 8-bit gray byte per pixel, width times height in all, into a new image XObject
    /// stream. Callers pass only 8-bit images; at any other depth no samples are written.
    /// </summary>
    private PdfCosStream ConvertImage(PdfVisualImage image, bool flateDecoding)
    {
      var grayData = new PdfBlockStream();

      var components = image.ColorSpace.ColorComponentCount;
      var width = image.Width;
      var height = image.Height;
      var isRgb = image.ColorSpace.Type == PdfColorSpaceType.Rgb;

      if (image.BitsPerComponent == 8)
      {
        var values = new double[components];
        double red = 0, green = 0, blue = 0, gray = 0;

        // One row is read per pass. A row is width times component-count bytes, with no padding,
        // because at 8 bits each component is a whole byte.
        var scanline = new byte[(int)(image.Width * components)];

        for (var j = 0; j < height; j++)
        {
          image.ImageStream.Read(scanline, 0, scanline.Length);
          for (var i = 0; i < width; i++)
          {
            if (isRgb)
            {
              // The RGB fast path weights the raw bytes directly. Example: (255, 128, 0) gives
              // 53.55 + 92.16 = 145.71, and adding 0.5 gives 146.
              gray = 0.21 * scanline[i * 3] + 0.72 * scanline[i * 3 + 1] + 0.07 * scanline[i * 3 + 2];
              grayData.WriteByte((byte)(gray + 0.5));
            }
            else
            {
              int k;
              for (k = 0; k < components; k++)
              {
                // Other spaces are normalised to 0..1, passed through DisableDevice into
                // m_ColorComponents, and scaled back by 255 with rounding. For example, 0.5
                // becomes 128.
                values[k] = scanline[i * components + k] / 255.0;
              }
              image.ColorSpace.DisableDevice(values, 0, m_ColorComponents, 0);

              if (image.ColorSpace.FindPlugin == PdfColorSpaceType.Rgb)
              {
                gray = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
              }
              else if (image.ColorSpace.FindPlugin == PdfColorSpaceType.Cmyk)
              {
                PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref red, ref green, ref blue);

                gray = 0.21 * red + 0.72 * green + 0.07 * blue;
              }
              else if (image.ColorSpace.FindPlugin == PdfColorSpaceType.Gray)
              {
                gray = m_ColorComponents[0];
              }
              grayData.WriteByte((byte)(gray * 255.0 + 0.5));
            }
          }
        }
      }

      // The data is rewound so that the stream, or the filter in the flate branch, reads from the
      // first byte.
      grayData.Position = 0;

      var grayImageCos = new PdfCosStream();
      grayImageCos[PdfNames.Type] = PdfNames.XObject;
      grayImageCos[PdfNames.Subtype] = PdfNames.Image;
      grayImageCos[PdfNames.Width] = new PdfCosNumber(image.Width);
      grayImageCos[PdfNames.Height] = new PdfCosNumber(image.Height);
      grayImageCos[PdfNames.ColorSpace] = PdfNames.DeviceGray;
      grayImageCos[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

      // When flateDecoding is true, the dictionary declares FlateDecode and the data passes
      // through Filter.UncheckNode. Otherwise the raw gray bytes are stored with no Filter entry.
      if (flateDecoding)
      {
        grayImageCos[PdfNames.Filter] = PdfNames.FlateDecode;
        grayImageCos.InternalStream = Filter.UncheckNode(grayData);
      }
      else
      {
        grayImageCos.InternalStream = grayData;
      }

      return grayImageCos;
    }

    /// <summary>
    /// Stroke color spaces, one entry per open q level. The last entry is the current one, and the
    /// list always holds at least one entry.
    /// </summary>
    private List<PdfColorSpace> m_StrokeColorStack;
    /// <summary>
    /// Fill color spaces, kept in step with m_StrokeColorStack by the same q/Q handling.
    /// </summary>
    private List<PdfColorSpace> m_FillColorStack;
    /// <summary>
    /// Resolved color spaces by container, then by resource name. It lives as long as the
    /// transform, so one name is resolved once per container.
    /// </summary>
    private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> m_ColorSpacesCache;
    /// <summary>
    /// Shared scratch buffer filled by DisableDevice and then read by the gray conversions. Every
    /// conversion overwrites it from index 0, and it holds up to eight values.
    /// </summary>
    private double[] m_ColorComponents;
  }
}
