using CoreGraphics;
using System;
using System.Linq;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
  /// <summary>
  /// Class to help conversion to CoreGraphics structures.
  /// </summary>
  class CoreGraphicsConverter
  {
    /// <summary>
    /// Converts GraphicPath to CGPath.
    /// </summary>
    /// <param name="path">Path to convert.</param>
    internal static CGPath ToCGPath(GraphicPath path)
    {
      // Operators and points are consumed in step: each operator advances pointIndex by its own
      // count of coordinates (moveto and lineto 2, curveto 6, the two short curvetos 4, closepath
      // 0), so a miscount shifts every later point.
      CGPath cgPath = new CGPath();
      // x and y track the current point, which operator 3 needs as its first control point;
      // closepath leaves them unchanged.
      float x = 0;
      float y = 0;
      int pointIndex = path.PointsStart;
      for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
      {
        switch (path.Operators[operatorIndex])
        {
          case 0: // moveto
          {
            x = (float)path.Points[pointIndex++];
            y = (float)path.Points[pointIndex++];
            cgPath.MoveToPoint(x, y);
            break;
          }
          case 1: // lineto
          {
            x = (float)path.Points[pointIndex++];
            y = (float)path.Points[pointIndex++];
            cgPath.AddLineToPoint(x, y);
            break;
          }
          case 2: // curveto
          {
            float x1 = (float)path.Points[pointIndex++];
            float y1 = (float)path.Points[pointIndex++];

            float x2 = (float)path.Points[pointIndex++];
            float y2 = (float)path.Points[pointIndex++];

            float x3 = (float)path.Points[pointIndex++];
            float y3 = (float)path.Points[pointIndex++];

            cgPath.AddCurveToPoint(x1, y1,
              x2, y2, x3, y3);

            x = x3;
            y = y3;
            break;
          }
          case 3: // curveto, first control point is the current point
          {
            float x2 = (float)path.Points[pointIndex++];
            float y2 = (float)path.Points[pointIndex++];

            float x3 = (float)path.Points[pointIndex++];
            float y3 = (float)path.Points[pointIndex++];

            cgPath.AddCurveToPoint(x, y, x2, y2, x3, y3);

            x = x3;
            y = y3;
            break;
          }
          case 4: // curveto, second control point is the end point
          {
            float x1 = (float)path.Points[pointIndex++];
            float y1 = (float)path.Points[pointIndex++];

            float x3 = (float)path.Points[pointIndex++];
            float y3 = (float)path.Points[pointIndex++];

            // The end point is passed twice because the second control point coincides with the
            // end point for this operator.
            cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

            x = x3;
            y = y3;
            break;
          }
          case 5: // closepath
          {
            cgPath.CloseSubpath();
            break;
          }
        }
      }
      return cgPath;
    }

    /// <summary>
    /// Converts PdfMatrix to CGAffineTransform
    /// </summary>
    /// <param name="matrix">Matrix to convert</param>
    internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
    {
      // PdfMatrix maps onto CGAffineTransform field for field: M11, M12, M21, M22 become A, B, C,
      // D and TX, TY become the translation.
      CGAffineTransform transform = new CGAffineTransform();
      transform.A = (float)matrix.M11;
      transform.B = (float)matrix.M12;
      transform.C = (float)matrix.M21;
      transform.D = (float)matrix.M22;
      transform.Tx = (float)matrix.TX;
      transform.Ty = (float)matrix.TY;

      return transform;
    }

    /// <summary>
    /// Fills a buffer with a value.
    /// </summary>
    /// <param name="buffer">Buffer to fill.</param>
    /// <param name="value">Value to fill the buffer with.</param>
    internal static void FillBuffer(byte[] buffer, byte value)
    {
      int blockSize = 32;
      int index = 0;
      //This will initially fill the 32byte wide buffer, but it may be smaller than that.
      //It is being copied from start into itself, but it's not overwriting the portions that are being read from, because the write index
      //is always after the read index.
      int length = blockSize < buffer.Length ? blockSize : buffer.Length;
      while (index < length)
      {
        buffer[index++] = value;
      }
      length = buffer.Length;
      //This will copy the previously initialized buffer over the entirety of the destination,
      //doubling the amount of bytes copied with each step.
      //When the source buffer reaches the end of the destination array it is truncated to only copy what's needed.
      while (index < length)
      {
        // Each pass copies from the already filled start of the buffer, so the filled prefix
        // doubles: for 100 bytes the copies are 32 bytes at 32, then the remaining 36 at 64.
        Buffer.BlockCopy(buffer, 0, buffer, index, System.Math.Min(blockSize, length - index));
        index += blockSize;
        blockSize *= 2;
      }
    }

    /// <summary>
    /// Converts double[] to nfloat[].
    /// </summary>
    /// <param name="values">Values to convert.</param>
    internal static nfloat[] ToNFloatArray(double[] values)
    {
      nfloat[] result = new nfloat[values.Length];
      for (int i = 0; i < values.Length; i++) 
      { 
        result[i] = (nfloat)values[i]; 
      }
      return result;
    }

    /// <summary>
    /// Tiles the pattern surface over the destination surface.
    /// </summary>
    internal static void TileSurface(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface pattern)
    { 
      byte[] destinationBitmap = destination.Bitmap;
      int destinationWidth = destination.Width;
      int destinationHeight = destination.Height;

      byte[] patternBitmap = pattern.Bitmap;
      int patternWidth = pattern.Width;
      int patternHeight = pattern.Height;

      // Both surfaces hold 4 bytes per pixel with rows packed with no padding, so a row starts at
      // row * width * 4.
      for (int row = 0; row < destinationHeight; row++)
      {
        // Each copy writes a whole pattern row, except the last copy of a row, which is clipped
        // at the destination row end so it never runs into the next row or past the buffer end.
        for (int column = 0; column < destinationWidth; column += patternWidth)
        {
          // row % patternHeight repeats the pattern vertically; for a 3-row pattern, destination
          // row 7 takes pattern row 1.
          System.Buffer.BlockCopy(patternBitmap, (row % patternHeight) *patternWidth * 4, destinationBitmap, (row * destinationWidth + column) * 4, System.Math.Min(patternWidth, destinationWidth - column) * 4);
        }
      }
    }

    /// <summary>
    /// Converts PdfBlendMode to CGBlendMode.
    /// </summary>
    /// <param name="blendMode">Blend mode to convert.</param>
    internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
    {
      // Modes with no case here, including Normal, map to CGBlendMode.Normal.
      CGBlendMode result = global::CoreGraphics.CGBlendMode.Normal;

      switch (blendMode)
      {
        case PdfBlendMode.Multiply:
          {
            result = global::CoreGraphics.CGBlendMode.Multiply;
            break;
          }
        case PdfBlendMode.Screen:
          {
            result = global::CoreGraphics.CGBlendMode.Screen;
            break;
          }
        case PdfBlendMode.Overlay:
          {
            result = global::CoreGraphics.CGBlendMode.Overlay;
            break;
          }
        case PdfBlendMode.Darken:
          {
            result = global::CoreGraphics.CGBlendMode.Darken;
            break;
          }
        case PdfBlendMode.Lighten:
          {
            result = global::CoreGraphics.CGBlendMode.Lighten;
            break;
          }
        case PdfBlendMode.ColorDodge:
          {
            result = global::CoreGraphics.CGBlendMode.ColorDodge;
            break;
          }
        case PdfBlendMode.ColorBurn:
          {
            result = global::CoreGraphics.CGBlendMode.ColorBurn;
            break;
          }
        case PdfBlendMode.HardLight:
          {
            result = global::CoreGraphics.CGBlendMode.HardLight;
            break;
          }
        case PdfBlendMode.SoftLight:
          {
            result = global::CoreGraphics.CGBlendMode.SoftLight;
            break;
          }
        case PdfBlendMode.Difference:
          {
            result = global::CoreGraphics.CGBlendMode.Difference;
            break;
          }
        case PdfBlendMode.Exclusion:
          {
            result = global::CoreGraphics.CGBlendMode.Exclusion;
            break;
          }
        case PdfBlendMode.Hue:
          {
            result = global::CoreGraphics.CGBlendMode.Hue;
            break;
          }
        case PdfBlendMode.Saturation:
          {
            result = global::CoreGraphics.CGBlendMode.Saturation;
            break;
          }
        case PdfBlendMode.Color:
          {
            result = global::CoreGraphics.CGBlendMode.Color;
            break;
          }
        case PdfBlendMode.Luminosity:
          {
            result = global::CoreGraphics.CGBlendMode.Luminosity;
            break;
          }
      }

      return result;
    }
  }
}
