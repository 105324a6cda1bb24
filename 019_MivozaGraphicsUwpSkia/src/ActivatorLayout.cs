/*
 * Converts the graphics library's paths, matrices and number arrays into SkiaSharp types, and
 * unpacks image strips into ARGB integer bitmaps. Each method stands alone and takes its input
 * from the arguments. The image decoders read only the first strip of the image stream. They read
 * bytes and palette entries through two bounds-checked helpers that return 0 when out of range, so
 * short or missing data comes out as zero pixels instead of an exception.
 */
using SkiaSharp;
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
  internal class ActivatorLayout
  {
    #region Methods

    /// <summary>
    /// Walks the operators from OperatorsStart for OperatorsCount entries, with one shared cursor
    /// that takes coordinates from Points starting at PointsStart. MoveTo and LineTo take two
    /// values, the first Bezier case takes six, and the other two Bezier cases take four. Operators
    /// that fall to the default case take none.
    /// </summary>
    internal static SKPath ExtractDirectory(GraphicPath path)
    {
      var skiaPath = new SKPath();

      // x1 and y1 track the current point, because the second-order case uses it as its first
      // control point.
      float x1 = 0;
      float y1 = 0;

      int ptIndex = path.PointsStart;

      for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
      {
        switch ((GraphicPathOperatorType)path.Operators[i])
        {
          case GraphicPathOperatorType.MoveTo:
            x1 = (float)path.Points[ptIndex++];
            y1 = (float)path.Points[ptIndex++];
            skiaPath.MoveTo(x1, y1);
            break;

          case GraphicPathOperatorType.LineTo:
            x1 = (float)path.Points[ptIndex++];
            y1 = (float)path.Points[ptIndex++];
            skiaPath.LineTo(x1, y1);
            break;

          case GraphicPathOperatorType.Bezier1stOrder:
            // These locals are declared in this switch section but are also assigned in the later
            // sections, because every section of a C# switch shares one scope.
            float x2 = (float)path.Points[ptIndex++];
            float y2 = (float)path.Points[ptIndex++];
            float x3 = (float)path.Points[ptIndex++];
            float y3 = (float)path.Points[ptIndex++];
            float x4 = (float)path.Points[ptIndex++];
            float y4 = (float)path.Points[ptIndex++];
            skiaPath.CubicTo(x2, y2, x3, y3, x4, y4);
            x1 = x4;
            y1 = y4;
            break;

          case GraphicPathOperatorType.Bezier2edOrder:
            x3 = (float)path.Points[ptIndex++];
            y3 = (float)path.Points[ptIndex++];
            x4 = (float)path.Points[ptIndex++];
            y4 = (float)path.Points[ptIndex++];
            // The curve has only one explicit control point, so the current point (x1, y1) stands
            // in for the first cubic control.
            skiaPath.CubicTo(x1, y1, x3, y3, x4, y4);
            x1 = x4;
            y1 = y4;
            break;

          case GraphicPathOperatorType.Bezier3rdOrder:
            x2 = (float)path.Points[ptIndex++];
            y2 = (float)path.Points[ptIndex++];
            x4 = (float)path.Points[ptIndex++];
            y4 = (float)path.Points[ptIndex++];
            // The end point is repeated as the second cubic control, so four values make a full
            // cubic segment.
            skiaPath.CubicTo(x2, y2, x4, y4, x4, y4);
            x1 = x4;
            y1 = y4;
            break;

          case GraphicPathOperatorType.ClosePath:
            // Closing does not update x1 and y1.
            skiaPath.Close();
            break;

          default:
            break;
        }
      }

      return skiaPath;
    }

    /// <summary>
    /// Puts M21 in the x row (SkewX) and M12 in the y row (SkewY), so x' = M11*x + M21*y + TX.
    /// </summary>
    internal static SKMatrix RegisterContext(PdfMatrix sourceMatrix)
    {
      var target = new SKMatrix
      {
        Persp2 = 1,
        ScaleX = (float)sourceMatrix.M11,
        SkewX = (float)sourceMatrix.M21,
        SkewY = (float)sourceMatrix.M12,
        ScaleY = (float)sourceMatrix.M22,
        TransX = (float)sourceMatrix.TX,
        TransY = (float)sourceMatrix.TY
      };

      return target;
    }

    /// <summary>
    /// Converts element by element to a float array of the same length. An empty input gives an
    /// empty array.
    /// </summary>
    internal static float[] UpdateImage(double[] sourceArray)
    {
      var targetArray = new float[sourceArray.Length];
      for (int i = 0; i < sourceArray.Length; i++)
      {
        targetArray[i] = (float)sourceArray[i];
      }
      return targetArray;
    }

    /// <summary>
    /// Turns a 1-bit mask into ARGB pixels. maskColor is read as R, G, B, A at indices 0 to 3.
    /// Every pixel gets the mask RGB, and its alpha is maskColor[3] where the bit is 1 and 0 where
    /// it is 0. For example, {255,0,0,255} gives 0xFFFF0000 for a set bit and 0x00FF0000 for a
    /// clear one.
    /// </summary>
    internal static PdfArgbRenderingSurface<int> BatchBuildIcon(GraphicImage image, byte[] maskColor)
    {
      ImageRenderingSurface imageRenderSurface = image.Image as ImageRenderingSurface;

      PdfImageStream imageStream = imageRenderSurface.VisualImage.ImageStream as PdfImageStream;
      int imageWidth = imageRenderSurface.Width; ;
      int imageHeith = imageRenderSurface.Height;

      int i, j, stride;
      int bits = 1;
      int k;
      int valToDraw;

      byte[] bitmapArrayType1 = imageStream.Strips[0];
      // Rows are padded to whole bytes. For width 10 that is (10+7)/8 = 2 bytes per row, and the
      // last 6 bits of each row are skipped.
      int substrateStride = (imageWidth + 7) / 8;

      PdfArgbRenderingSurface<int> renderingSurface = new PdfArgbRenderingSurface<int>(imageWidth, imageHeith);
      int[] bitmap = renderingSurface.Bitmap;
      for (i = 0; i < imageHeith; i++)
      {
        // start with new line
        // start processing line
        for (j = 0; j < imageWidth; j += 8)
        {
          stride = i * substrateStride + j / 8;
          bits = 8;
          // The last group in a row can be shorter than 8, so padding bits are never written into
          // the next row.
          bits = Math.Min(imageWidth - j, bits);
          for (k = 0; k < bits; k++)
          {
            // Precedence makes this (byte >> (7 - k)) & 1, so the most significant bit is the
            // leftmost pixel.
            valToDraw = GetStripByte(bitmapArrayType1, stride) >> 7 - k & 0x1;
            // If the alpha is 128 or more, shifting it by 24 sets the sign bit. The int wraps to a
            // negative value that has the right ARGB bit pattern.
            bitmap[i * imageWidth + j + k] = (maskColor[3] * valToDraw << 24) + ((maskColor[0] << 16) | (maskColor[1] << 8) | maskColor[2]);
          }
        }
      }

      return renderingSurface;
    }

    /// <summary>
    /// Expands palette-indexed pixels into ARGB using the image palette and BitsPerComponent. Only
    /// depths 8, 4, 2 and 1 are decoded. For any other depth the bitmap is returned as it was
    /// allocated.
    /// </summary>
    internal static PdfArgbIntRenderingSurface HideDockingPane(GraphicImage image)
    {
      ImageRenderingSurface imageRenderSurface = image.Image as ImageRenderingSurface;

      PdfImageStream imageStream = imageRenderSurface.VisualImage.ImageStream as PdfImageStream;
      int imageWidth = imageRenderSurface.Width; ;
      int imageHeith = imageRenderSurface.Height;
      byte[] palette = imageRenderSurface.VisualImage.Palette;

      int i, j, k, stride, substrateStride, count;

      PdfArgbIntRenderingSurface renderingSurface = new PdfArgbIntRenderingSurface(imageWidth, imageHeith);
      int[] bitmap = renderingSurface.Bitmap;
      byte[] bitmapArrayType1 = imageStream.Strips[0];

      int bits = imageRenderSurface.VisualImage.BitsPerComponent;

      switch (bits)
      {
        case 8:
          {
            int index;
            for (i = 0; i < imageHeith; i++)
            {
              for (j = 0; j < imageWidth; j++)
              {
                // At 8 bits each byte is one index, and rows have no padding.
                index = GetStripByte(bitmapArrayType1, i * imageWidth + j);
                bitmap[i * imageWidth + j] = GetPaletteColor(palette, index);
              }
            }
            break;
          }

        case 4:
          {
            // Two pixels per byte. An odd width still uses a whole byte: width 5 gives 3 bytes per
            // row.
            substrateStride = (imageWidth + 1) / 2;
            int strideNext = 0;
            // start with new line
            // start processing line
            for (i = 0; i < imageHeith; i++)
            {
              for (j = 0; j < imageWidth; j += 2)
              {
                stride = i * substrateStride + j / 2;
                count = Math.Min(imageWidth - j, 2);
                for (k = 0; k < count; k++)
                {
                  // The shift is 4 when k is 0 and 0 when k is 1, so the high nibble is the left
                  // pixel.
                  strideNext = (GetStripByte(bitmapArrayType1, stride) >> 4 * (1 - k)) & 0xf;
                  bitmap[i * imageWidth + j + k] = GetPaletteColor(palette, strideNext);
                }
              }
            }
            break;
          }

        case 2:
          {
            // Four pixels per byte, with rows rounded up: width 5 gives 2 bytes.
            substrateStride = (imageWidth + 3) / 4;
            int x = 0;

            // start with new line
            // start processing line
            for (i = 0; i < imageHeith; i++)
            {
              for (j = 0; j < imageWidth; j += 4)
              {
                stride = i * substrateStride + j / 4;
                count = Math.Min(imageWidth - j, 4);
                for (k = 0; k < count; k++)
                {
                  // The shift is 6, 4, 2, 0 for k = 0 to 3, so the top two bits come first.
                  x = (GetStripByte(bitmapArrayType1, stride) >> 2 * (3 - k)) & 0x3;
                  bitmap[i * imageWidth + j + k] = GetPaletteColor(palette, x);
                }
              }
            }
            break;
          }

        case 1:
          {
            substrateStride = (imageWidth + 7) / 8;
            int valToDraw = 0;

            // start with new line
            // start processing line
            for (i = 0; i < imageHeith; i++)
            {
              for (j = 0; j < imageWidth; j += 8)
              {
                stride = i * substrateStride + j / 8;
                // As in the 4-bit and 2-bit cases, the count clamps the last group so that padding
                // bits are ignored.
                count = Math.Min(imageWidth - j, 8);
                for (k = 0; k < count; k++)
                {
                  valToDraw = (GetStripByte(bitmapArrayType1, stride) >> 7 - k) & 0x1;
                  bitmap[i * imageWidth + j + k] = GetPaletteColor(palette, valToDraw);
                }
              }
            }
            break;
          }
      }

      return renderingSurface;
    }

    /// <summary>
    /// Returns 0 for a null strip or an offset outside the array, so truncated data decodes as
    /// index 0.
    /// </summary>
    private static int GetStripByte(byte[] strip, int offset)
    {
      return strip != null && offset >= 0 && offset < strip.Length ? strip[offset] : 0;
    }

    private static int GetPaletteColor(byte[] palette, int index)
    {
      // Palette entries are 4 bytes each, so index 2 starts at byte 8 and needs bytes 8 to 11.
      int offset = 4 * index;
      // An entry that does not fit entirely in the palette yields 0.
      if (palette == null || offset < 0 || offset + 3 >= palette.Length)
        return 0;
      // Each entry is stored as R, G, B, A and repacked as A in the top byte, then R, G, B. Bytes
      // 10, 20, 30, 255 give 0xFF0A141E.
      return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
    }
    #endregion
  }
}
