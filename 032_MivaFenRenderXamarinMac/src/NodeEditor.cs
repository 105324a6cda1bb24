/*
 * Paints PDF shadings into pixel buffers, with one set of routines for each surface kind: jagged
 * int rows, jagged byte rows, and a flat surface backed by either ints or bytes. The
 * function-based, axial and radial routines visit every pixel, map it back into shading space
 * through an inverted transform, and pick a colour. Axial and radial first sample the shading
 * function into a 256-entry table indexed by the parameter t. The mesh routines read vertices
 * through TemplateDictionary into ConnectionStack objects, group them into triangles and pass each
 * triangle to FillTriangle, which scan-converts it with IntersectEdge and blends colour linearly.
 * Int surfaces get alpha<<24|red<<16|green<<8|blue, byte surfaces get red, green, blue, alpha, and
 * nothing is kept between calls.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Has no instance state: every routine is static and builds its own tables and buffers per call,
  /// so calls on different surfaces do not interfere.
  /// </summary>
  internal class NodeEditor
  {
    /// <summary>
    /// Number of entries in the colour tables built by the axial and radial routines, and the
    /// exclusive upper bound that their computed indices are clamped against.
    /// </summary>
    internal const int CacheSize = 256;

    public NodeEditor()
    {
    }

    /// <summary>
    /// Builds one matrix that maps a device pixel back into the domain space of a function-based
    /// shading: the inverse of the rendering transform combined with the inverse of the shading's
    /// own Matrix entry. A single TransformPoint call per pixel then yields the function input.
    /// </summary>
    private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
    {
      PdfMatrix shadingMatrix = new PdfMatrix();

      // The Matrix entry is optional; when it is absent or not an array, the default-constructed
      // matrix from the line above is kept.
      PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
      if (matrixArray != null)
      {
        shadingMatrix = new PdfMatrix(
          matrixArray.GetElementAsNumber(0)
          , matrixArray.GetElementAsNumber(1)
          , matrixArray.GetElementAsNumber(2)
          , matrixArray.GetElementAsNumber(3)
          , matrixArray.GetElementAsNumber(4)
          , matrixArray.GetElementAsNumber(5)
          );
      }

      // Both operands are copied before Invert runs, so neither the caller's transform nor the
      // shading's matrix is changed in place.
      PdfMatrix inverse = new PdfMatrix(transform);
      inverse.Invert();
      PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
      shadingInverse.Invert();
      inverse.Multiply(shadingInverse, true);

      return inverse;
    }

    /// <summary>
    /// Finds where a triangle edge crosses the horizontal line at integer row y, writing the x
    /// coordinate into x. Example: edge (2,0) to (6,4) with y = 1 gives x = 2 + 4·1/4 = 3 and
    /// returns true. On false, x keeps its old value.
    /// </summary>
    private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
    {
      // Horizontal edges never produce a crossing, which also keeps the division further down from
      // using a zero denominator.
      if (y0 == y1)
        return false;

      // Both ends are inclusive, so a row passing exactly through a vertex matches both edges that
      // meet there.
      if (y0 < y1)
      {
        if (y < y0 || y > y1)
          return false;
      }
      else
      {
        if (y < y1 || y > y0)
          return false;
      }

      x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
      return true;
    }

    /// <summary>
    /// Renders a function-based shading onto a surface whose rows are separate int arrays. Each
    /// pixel is mapped into the shading domain and the 2-D function is evaluated directly; no table
    /// is built because the input has two dimensions.
    /// </summary>
    static internal void UnregisterConfig(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
      if (inverse == null)
        return;

      // Domain must hold xmin, xmax, ymin, ymax; with fewer than four numbers nothing is drawn.
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain == null || domain.Length < 4)
        return;

      double xMin = domain.GetElementAsNumber(0);
      double xMax = domain.GetElementAsNumber(1);
      double yMin = domain.GetElementAsNumber(2);
      double yMax = domain.GetElementAsNumber(3);

      int width = surface.Width;
      int height = surface.Height;
      double[] input = new double[2];
      double[] color = null;
      byte[] rgba = new byte[4];
      // Only the first three bytes are read back into the packed pixel, and the alpha argument is
      // shifted in directly.
      rgba[3] = (byte)alpha;
      int[][] bitmap = surface.Bitmap;
      for (int row = 0; row < height; row++)
      {
        for (int column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          // The pixel's integer column and row, not its centre, are what get mapped back through
          // the inverse matrix.
          inverse.TransformPoint(ref x, ref y);

          // Pixels that fall outside the domain rectangle are skipped, so whatever the surface
          // held there stays visible.
          if (x < xMin || x > xMax || y < yMin || y > yMax)
            continue;

          input[0] = x;
          input[1] = y;
          color = shading.CalculateColor(input);

          shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorMode);
          // Packs the result as one int, alpha in the top byte followed by red, green, blue; this
          // is the same layout the table-driven int routines produce byte by byte.
          bitmap[row][column] = alpha << 24 | rgba[0] << 16 | rgba[1] << 8 | rgba[2];
        }
      }
    }

    /// <summary>
    /// Same as the int overload, but each row is a byte array holding four bytes per pixel.
    /// </summary>
    static internal void UnregisterConfig(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
      if (inverse == null)
        return;

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain == null || domain.Length < 4)
        return;

      double xMin = domain.GetElementAsNumber(0);
      double xMax = domain.GetElementAsNumber(1);
      double yMin = domain.GetElementAsNumber(2);
      double yMax = domain.GetElementAsNumber(3);

      int width = surface.Width;
      int height = surface.Height;
      double[] input = new double[2];
      double[] color = null;
      byte[] rgba = new byte[4];
      rgba[3] = (byte)alpha;
      byte[][] bitmap = surface.Bitmap;
      for (int row = 0; row < height; row++)
      {
        for (int column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverse.TransformPoint(ref x, ref y);

          if (x < xMin || x > xMax || y < yMin || y > yMax)
            continue;

          input[0] = x;
          input[1] = y;
          color = shading.CalculateColor(input);

          shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorMode);
          // Copies red, green, blue and the preset alpha in that order to byte offset column*4 of
          // the row.
          Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
        }
      }
    }

    /// <summary>
    /// Renders an axial shading onto a jagged int surface. Each pixel is projected onto the line
    /// from (x0,y0) to (x1,y1), the projection is scaled to a 0..255 table index, and the index
    /// selects a precomputed colour; Extend decides what happens past either end.
    /// </summary>
    static internal void FreePane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
        return;

      double x0 = coords.GetElementAsNumber(0);
      double y0 = coords.GetElementAsNumber(1);
      double x1 = coords.GetElementAsNumber(2);
      double y1 = coords.GetElementAsNumber(3);

      // Without a usable Domain entry of at least two numbers, the parameter runs from 0 to 1.
      double t0 = 0, t1 = 1;
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          t0 = domain.GetElementAsNumber(0);
          t1 = domain.GetElementAsNumber(1);
        }
      }

      int width = surface.Width;
      int height = surface.Height;
      double dx = x1 - x0;
      double dy = y1 - y0;
      // Squared length of the axis, used to normalise the projection so that the start point gives
      // 0 and the end point gives 1.
      double lengthSquared = dx * dx + dy * dy;

      PdfMatrix inverse = new PdfMatrix(transform);
      inverse.Invert();

      int[][] bitmap = surface.Bitmap;

      // Bytes are laid down blue, green, red, alpha so that, on a little-endian machine, BlockCopy
      // into an int reads back as alpha<<24|red<<16|green<<8|blue, matching the packing used by
      // UnregisterConfig.
      const int AlphaOffset = 3;
      const int RedOffset = 2;
      const int GreenOffset = 1;
      const int BlueOffset = 0;

      double[] input = new double[1];
      double[] color = null;
      byte[] colorTable = new byte[256 * 4];
      byte[] rgb = new byte[3];
      // Samples the shading function once per table entry: entry i gets t0 + (t1−t0)·i/256. With
      // Domain [0, 1], entry 128 gets 0.5 and the last entry, 255, gets 0.99609375.
      for (int i = 0; i < CacheSize; i++)
      {
        input[0] = (t1 - t0) * i / 256d + t0;
        color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);

        colorTable[4 * i + AlphaOffset] = (byte)alpha;
        colorTable[4 * i + RedOffset] = rgb[0];
        colorTable[4 * i + GreenOffset] = rgb[1];
        colorTable[4 * i + BlueOffset] = rgb[2];
      }

      for (int row = 0; row < height; row++)
      {
        for (int column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverse.TransformPoint(ref x, ref y);

          // Projects the mapped point onto the axis. With Coords (0,0,100,0), a point at (50,20)
          // gives (50·100 + 20·0)/10000 = 0.5, then 0.5·255 = 127.5, and the cast truncates toward
          // zero to 127. A slightly negative value such as −0.003 also truncates to 0.
          int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

          // Before the start of the axis, the pixel is painted with the first entry only when
          // Extend[0] is set; otherwise it is left untouched. The end of the axis is handled the
          // same way with Extend[1] and the last entry.
          if (index < 0)
          {
            if (!shading.Extend[0])
              continue;

            index = 0;
          }
          else if (index >= CacheSize)
          {
            if (!shading.Extend[1])
              continue;

            index = CacheSize - 1;
          }

          // BlockCopy offsets are in bytes, so column*4 lands on the column-th int of the row.
          Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
        }
      }
    }

    /// <summary>
    /// Byte-row twin of the int axial routine; only the byte order in the table differs.
    /// </summary>
    static internal void FreePane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
        return;

      double x0 = coords.GetElementAsNumber(0);
      double y0 = coords.GetElementAsNumber(1);
      double x1 = coords.GetElementAsNumber(2);
      double y1 = coords.GetElementAsNumber(3);

      double t0 = 0, t1 = 1;
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          t0 = domain.GetElementAsNumber(0);
          t1 = domain.GetElementAsNumber(1);
        }
      }

      int width = surface.Width;
      int height = surface.Height;
      double dx = x1 - x0;
      double dy = y1 - y0;
      double lengthSquared = dx * dx + dy * dy;

      PdfMatrix inverse = new PdfMatrix(transform);
      inverse.Invert();

      // Byte surfaces store red, green, blue, alpha in memory order, so the table entries are
      // built in that order and copied to each pixel unchanged.
      const int RedOffset = 0;
      const int GreenOffset = 1;
      const int BlueOffset = 2;
      const int AlphaOffset = 3;

      byte[][] bitmap = surface.Bitmap;

      double[] input = new double[1];
      double[] color = null;
      byte[] colorTable = new byte[256 * 4];
      byte[] rgb = new byte[3];
      for (int i = 0; i < CacheSize; i++)
      {
        input[0] = (t1 - t0) * i / 256d + t0;
        color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);

        colorTable[4 * i + AlphaOffset] = (byte)alpha;
        colorTable[4 * i + RedOffset] = rgb[0];
        colorTable[4 * i + GreenOffset] = rgb[1];
        colorTable[4 * i + BlueOffset] = rgb[2];
      }

      for (int row = 0; row < height; row++)
      {
        for (int column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverse.TransformPoint(ref x, ref y);

          int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

          if (index < 0)
          {
            if (!shading.Extend[0])
              continue;

            index = 0;
          }
          else if (index >= CacheSize)
          {
            if (!shading.Extend[1])
              continue;

            index = CacheSize - 1;
          }

          Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
        }
      }
    }

    /// <summary>
    /// Renders a radial shading onto a jagged int surface. For each pixel it solves for the
    /// parameter t of the circle, interpolated between (x0,y0,r0) and (x1,y1,r1), that passes
    /// through the pixel, then turns t into a table index.
    /// </summary>
    static internal void DeleteNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
        return;

      double x0 = coords.GetElementAsNumber(0);
      double y0 = coords.GetElementAsNumber(1);
      double r0 = coords.GetElementAsNumber(2);
      double x1 = coords.GetElementAsNumber(3);
      double y1 = coords.GetElementAsNumber(4);
      double r1 = coords.GetElementAsNumber(5);

      double t0 = 0, t1 = 1;
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          t0 = domain.GetElementAsNumber(0);
          t1 = domain.GetElementAsNumber(1);
        }
      }

      // Quadratic coefficient obtained by expanding |p − c(t)|² = r(t)², with c(t) = c0 + t(c1 −
      // c0) and r(t) = r0 + t(r1 − r0). It depends only on the circles, so it is computed once;
      // quadB and quadC depend on the pixel.
      double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

      int width = surface.Width;
      int height = surface.Height;
      PdfMatrix inverse = new PdfMatrix(transform);
      inverse.Invert();

      // Set when the second circle lies inside the first: r0 > r1 and the centre distance,
      // truncated to an integer, is smaller than r0 − r1. In that case the smaller root is
      // preferred below.
      bool innerCircle = false;
      if (r0 > r1)
      {
        if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
          innerCircle = true;
      }

      // Blue, green, red, alpha byte order, giving ARGB integers on a little-endian machine, as in
      // the axial int routine.
      const int RedOffset = 2;
      const int GreenOffset = 1;
      const int BlueOffset = 0;
      const int AlphaOffset = 3;

      int[][] bitmap = surface.Bitmap;

      double[] input = new double[1];
      double[] color = null;
      byte[] colorTable = new byte[256 * 4];
      byte[] rgb = new byte[3];
      for (int i = 0; i < CacheSize; i++)
      {
        input[0] = (t1 - t0) * i / 256d + t0;
        color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);

        colorTable[4 * i + AlphaOffset] = (byte)alpha;
        colorTable[4 * i + RedOffset] = rgb[0];
        colorTable[4 * i + GreenOffset] = rgb[1];
        colorTable[4 * i + BlueOffset] = rgb[2];
      }

      double quadB = 0;
      for (int row = 0; row < height; row++)
      {
        for (int column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverse.TransformPoint(ref x, ref y);

          // Linear coefficient of the same expansion: −2((p − c0)·(c1 − c0) + r0(r1 − r0)).
          quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
          // Constant term |p − c0|² − r0², which is negative when the pixel lies inside the
          // starting circle.
          double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

          double t;
          int index;

          // When quadA is zero the equation is linear in t and has the single root −quadC/quadB.
          if (quadA == 0)
          {
            t = -quadC / quadB;
          }
          else
          {
            // A negative discriminant means no circle in the family passes through the pixel, so
            // the pixel is left unpainted.
            double discriminant = quadB * quadB - 4 * quadA * quadC;
            if (discriminant < 0)
              continue;

            double root = Math.Sqrt(discriminant);
            double tLow, tHigh;
            // Dividing by a negative 2·quadA reverses the order of the two roots, so they are
            // swapped here to keep tLow ≤ tHigh.
            if (quadA > 0)
            {
              tLow = (-quadB - root) / (2 * quadA);
              tHigh = (-quadB + root) / (2 * quadA);
            }
            else
            {
              tHigh = (-quadB - root) / (2 * quadA);
              tLow = (-quadB + root) / (2 * quadA);
            }

            // Chooses between the two circles through the pixel. Normally the larger t is used
            // unless it lies past 1 without Extend[1]; for a nested inner circle, the smaller t is
            // used unless it is below 0 without Extend[0].
            if (innerCircle)
            {
              if (tLow >= 0 || shading.Extend[0])
              {
                t = tLow;
              }
              else
              {
                t = tHigh;
              }
            }
            else
            {
              if (tHigh <= 1 || shading.Extend[1])
              {
                t = tHigh;
              }
              else
              {
                t = tLow;
              }
            }

            // A circle with negative radius at the chosen t does not count as covering the pixel.
            if (r0 + t * (r1 - r0) < 0)
              continue;
          }

          // Example: concentric circles at the origin with r0 = 0 and r1 = 100, and a pixel at
          // distance 50. Then quadA = −10000, quadB = 0 and quadC = 2500, so the root is 10000,
          // tHigh = 0.5 and tLow = −0.5. tHigh is chosen, and the index is (int)127.5 = 127.
          index = (int)(t * 255);
          if (index < 0)
          {
            if (!shading.Extend[0])
              continue;
            index = 0;
          }
          // This check is not chained with else, but a value clamped to 0 above can never also
          // reach CacheSize.
          if (index >= CacheSize)
          {
            if (!shading.Extend[1])
              continue;
            index = CacheSize - 1;
          }

          Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
        }
      }
    }

    /// <summary>
    /// Byte-row twin of the int radial routine; the table is built in red, green, blue, alpha
    /// order.
    /// </summary>
    static internal void DeleteNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
        return;

      double x0 = coords.GetElementAsNumber(0);
      double y0 = coords.GetElementAsNumber(1);
      double r0 = coords.GetElementAsNumber(2);
      double x1 = coords.GetElementAsNumber(3);
      double y1 = coords.GetElementAsNumber(4);
      double r1 = coords.GetElementAsNumber(5);

      double t0 = 0, t1 = 1;
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          t0 = domain.GetElementAsNumber(0);
          t1 = domain.GetElementAsNumber(1);
        }
      }

      double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

      int width = surface.Width;
      int height = surface.Height;
      PdfMatrix inverse = new PdfMatrix(transform);
      inverse.Invert();

      bool innerCircle = false;
      if (r0 > r1)
      {
        if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
          innerCircle = true;
      }

      const int RedOffset = 0;
      const int GreenOffset = 1;
      const int BlueOffset = 2;
      const int AlphaOffset = 3;

      byte[][] bitmap = surface.Bitmap;

      double[] input = new double[1];
      double[] color = null;
      byte[] colorTable = new byte[256 * 4];
      byte[] rgb = new byte[3];
      for (int i = 0; i < CacheSize; i++)
      {
        input[0] = (t1 - t0) * i / 256d + t0;
        color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);

        colorTable[4 * i + AlphaOffset] = (byte)alpha;
        colorTable[4 * i + RedOffset] = rgb[0];
        colorTable[4 * i + GreenOffset] = rgb[1];
        colorTable[4 * i + BlueOffset] = rgb[2];
      }

      double quadB = 0;
      for (int row = 0; row < height; row++)
      {
        for (int column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverse.TransformPoint(ref x, ref y);

          quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
          double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

          double t;
          int index;

          if (quadA == 0)
          {
            t = -quadC / quadB;
          }
          else
          {
            double discriminant = quadB * quadB - 4 * quadA * quadC;
            if (discriminant < 0)
              continue;

            double root = Math.Sqrt(discriminant);
            double tLow, tHigh;
            if (quadA > 0)
            {
              tLow = (-quadB - root) / (2 * quadA);
              tHigh = (-quadB + root) / (2 * quadA);
            }
            else
            {
              tHigh = (-quadB - root) / (2 * quadA);
              tLow = (-quadB + root) / (2 * quadA);
            }

            if (innerCircle)
            {
              if (tLow >= 0 || shading.Extend[0])
              {
                t = tLow;
              }
              else
              {
                t = tHigh;
              }
            }
            else
            {
              if (tHigh <= 1 || shading.Extend[1])
              {
                t = tHigh;
              }
              else
              {
                t = tLow;
              }
            }

            if (r0 + t * (r1 - r0) < 0)
              continue;
          }

          index = (int)(t * 255);
          if (index < 0)
          {
            if (!shading.Extend[0])
              continue;
            index = 0;
          }
          if (index >= CacheSize)
          {
            if (!shading.Extend[1])
              continue;
            index = CacheSize - 1;
          }

          Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
        }
      }
    }

    // Type: meshes
    static internal void ToggleBuilder(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      // OrderBuilder prepares the reader from the shading; if it returns false, nothing is drawn.
      TemplateDictionary reader = new TemplateDictionary();
      if (!reader.OrderBuilder(shading))
        return;

      // Holds the three vertices of the current triangle; the placeholders are replaced or
      // refilled before the first FillTriangle call.
      ConnectionStack[] triangle = { new ConnectionStack(), new ConnectionStack(), new ConnectionStack() };

      while (!reader.SplitVector)
      {
        ConnectionStack vertex = new ConnectionStack();
        // The returned flag says how the new vertex joins the previous triangle, and vertex
        // receives its data. Because transform and colorMode are passed here, FillTriangle uses
        // the stored coordinates without transforming them again.
        int flag = reader.ChangeDrive(vertex, transform, colorMode);

        // Flag 0 begins a new triangle: the vertex just read becomes the first corner, and the
        // next two are read into the existing triangle[1] and triangle[2] objects in place.
        if (flag == 0)
        {
          triangle[0] = vertex;

          for (int i = 1; i < 3; i++)
          {
            reader.ChangeDrive(triangle[i], transform, colorMode);
          }
        }
        else
        {
          // Flag 1 keeps the last two corners, giving (old1, old2, new); any other flag keeps the
          // first and last corners, giving (old0, old2, new).
          if (flag == 1)
            triangle[0] = triangle[1];
          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        // Each step draws exactly one triangle, and the loop ends once the reader reports
        // SplitVector.
        FillTriangle(surface, alpha, triangle);
      }
    }

    // Type: meshes
    static internal void ToggleBuilder(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      // Same free-form mesh walk as the int overload, drawing into byte rows through the byte
      // FillTriangle.
      TemplateDictionary reader = new TemplateDictionary();
      if (!reader.OrderBuilder(shading))
        return;

      ConnectionStack[] triangle = { new ConnectionStack(), new ConnectionStack(), new ConnectionStack() };

      while (!reader.SplitVector)
      {
        ConnectionStack vertex = new ConnectionStack();
        int flag = reader.ChangeDrive(vertex, transform, colorMode);

        if (flag == 0)
        {
          triangle[0] = vertex;

          for (int i = 1; i < 3; i++)
          {
            reader.ChangeDrive(triangle[i], transform, colorMode);
          }
        }
        else
        {
          if (flag == 1)
            triangle[0] = triangle[1];
          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        FillTriangle(surface, alpha, triangle);
      }
    }

    // Type: lattice
    static internal void InsertNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      // A lattice needs at least two vertices per row to form any cell; a missing VerticesPerRow
      // reads as 0 and draws nothing.
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2)
        return;

      TemplateDictionary reader = new TemplateDictionary();
      if (!reader.OrderBuilder(shading))
        return;

      // Room for exactly two rows, used alternately: one half holds the previous row while the
      // other is filled with the new one.
      ConnectionStack[] vertices = new ConnectionStack[verticesPerRow * 2];
      for (int i = 0; i < vertices.Length; i++)
        vertices[i] = new ConnectionStack();

      // Reads the first row into slots 0 to verticesPerRow−1; if it cannot be read, nothing is
      // drawn.
      if (!reader.ResolveMenu(vertices, 0, verticesPerRow, transform, colorMode))
        return;

      int currentRow = 0, previousStart;
      int currentStart;
      while (true)
      {
        // Swaps the two halves on each pass. With verticesPerRow = 3, the first pass reads into
        // slots 3–5 against 0–2, and the next pass overwrites 0–2 against 3–5.
        previousStart = currentRow * verticesPerRow;
        currentStart = (1 - currentRow) * verticesPerRow;

        // This is the only way out of the loop: it ends when no further row can be read.
        if (!reader.ResolveMenu(vertices, currentStart, verticesPerRow, transform, colorMode))
          return;

        ConnectionStack[] triangle = new ConnectionStack[3];
        // Each cell between columns i−1 and i is split along the diagonal from prev[i] to cur[i−1]
        // into two triangles. With 3 vertices per row that gives 2 cells and 4 triangles per pair
        // of rows.
        for (int i = 1; i < verticesPerRow; i++)
        {
          triangle[0] = vertices[previousStart + i];
          triangle[1] = vertices[currentStart + i - 1];
          triangle[2] = vertices[previousStart + i - 1];
          // FillTriangle only reads the array, so the same array is reused and just the third
          // corner is swapped for the second triangle.
          FillTriangle(surface, alpha, triangle);
          triangle[2] = vertices[currentStart + i];
          FillTriangle(surface, alpha, triangle);
        }

        currentRow = 1 - currentRow;
      }
    }

    // Type: lattice
    static internal void InsertNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
    {
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2)
        return;

      TemplateDictionary reader = new TemplateDictionary();
      if (!reader.OrderBuilder(shading))
        return;

      ConnectionStack[] vertices = new ConnectionStack[verticesPerRow * 2];
      for (int i = 0; i < vertices.Length; i++)
        vertices[i] = new ConnectionStack();

      if (!reader.ResolveMenu(vertices, 0, verticesPerRow, transform, colorMode))
        return;

      int currentRow = 0, previousStart;
      int currentStart;
      while (true)
      {
        previousStart = currentRow * verticesPerRow;
        currentStart = (1 - currentRow) * verticesPerRow;

        if (!reader.ResolveMenu(vertices, currentStart, verticesPerRow, transform, colorMode))
          return;

        ConnectionStack[] triangle = new ConnectionStack[3];
        for (int i = 1; i < verticesPerRow; i++)
        {
          triangle[0] = vertices[previousStart + i];
          triangle[1] = vertices[currentStart + i - 1];
          triangle[2] = vertices[previousStart + i - 1];
          FillTriangle(surface, alpha, triangle);
          triangle[2] = vertices[currentStart + i];
          FillTriangle(surface, alpha, triangle);
        }

        currentRow = 1 - currentRow;
      }
    }

    /// <summary>
    /// Scan-converts one triangle into int rows. The code uses firstValues as the vertex y,
    /// previousFilter as its x, and lockHandle, nextPath and childManager as red, green and blue in
    /// the 0..1 range. The colour is blended along the edges for each row, then across the row.
    /// </summary>
    static private void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ConnectionStack[] vertices)
    {
      double minY = vertices[0].firstValues, maxY = vertices[0].firstValues;

      for (int i = 1; i < 3; i++)
      {
        if (minY > vertices[i].firstValues)
          minY = vertices[i].firstValues;
        if (maxY < vertices[i].firstValues)
          maxY = vertices[i].firstValues;
      }

      // A triangle with no height covers no rows and is skipped.
      if (minY == maxY)
        return;

      // Rows run from floor(minY) to ceil(maxY), clamped to the surface. For example, y values
      // from 2.4 to 7.6 visit rows 2 to 8.
      int firstRow = (int)Math.Floor(minY);
      int lastRow = (int)Math.Ceiling(maxY);
      if (firstRow < 0)
        firstRow = 0;

      int width = surface.Width;
      int height = surface.Height;

      byte[] pixel = new byte[4];

      double[] edgeX = new double[3];
      double[] edgeRed = new double[3];
      double[] edgeGreen = new double[3];
      double[] edgeBlue = new double[3];

      double redStep, greenStep, blueStep;

      const int RedOffset = 2;
      const int GreenOffset = 1;
      const int BlueOffset = 0;
      const int AlphaOffset = 3;

      int[][] bitmap = surface.Bitmap;

      pixel[AlphaOffset] = (byte)alpha;

      // Clamping lastRow here means triangles below the surface make the loop run zero times.
      if (lastRow >= height)
        lastRow = height - 1;

      for (int row = firstRow; row <= lastRow; row++)
      {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
          ConnectionStack start = vertices[i], end = vertices[(i + 1) % 3];
          // Collects the crossings of this row with the three edges. A row exactly through a
          // vertex where two edges meet can give three crossings.
          if (IntersectEdge(row, start.previousFilter, start.firstValues, end.previousFilter, end.firstValues, ref edgeX[count]))
          {
            // The colour is blended along the edge in the same proportion as x. Halfway down an
            // edge from red 0.2 to red 0.8, the edge colour is 0.5.
            edgeRed[count] = start.lockHandle + (end.lockHandle - start.lockHandle) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            edgeGreen[count] = start.nextPath + (end.nextPath - start.nextPath) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            edgeBlue[count] = start.childManager + (end.childManager - start.childManager) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            count++;
          }
        }

        // Only rows with exactly two crossings are filled; rows with fewer or with three crossings
        // are left as they are.
        if (count == 2)
        {
          int left, right;
          int first, second;

          // Orders the two crossings left to right and records which one carries the left colour;
          // floor and ceil widen the span to whole pixels.
          if (edgeX[0] < edgeX[1])
          {
            left = (int)Math.Floor(edgeX[0]);
            right = (int)Math.Ceiling(edgeX[1]);
            first = 0;
            second = 1;
          }
          else
          {
            left = (int)Math.Floor(edgeX[1]);
            right = (int)Math.Ceiling(edgeX[0]);
            first = 1;
            second = 0;
          }

          int startColumn;
          int endColumn;

          startColumn = left;
          endColumn = right;

          // The span is clamped only against the left edge and the surface width.
          if (startColumn < 0)
            startColumn = 0;
          if (endColumn > width)
            endColumn = width;

          // Per-pixel colour change across the span. With the left crossing at 10.3 (red 0.2) and
          // the right at 19.6 (red 0.8), left = 10, right = 20 and redStep = 0.6/10 = 0.06.
          redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
          greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
          blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
          // When the span starts left of the surface, the starting colour is advanced by the
          // skipped columns. With left = −5 and redStep = 0.06, column 0 starts from 0.2 + 5·0.06
          // = 0.5.
          double red = edgeRed[first] + (startColumn - left) * redStep;
          double green = edgeGreen[first] + (startColumn - left) * greenStep;
          double blue = edgeBlue[first] + (startColumn - left) * blueStep;

          for (int column = startColumn; column < endColumn; column++)
          {
            red += redStep;
            green += greenStep;
            blue += blueStep;
            // The step is added before each write; the channel is then scaled to 0..255 and
            // rounded by adding 0.5 before the truncating cast, so 0.5 becomes 128.
            pixel[RedOffset] = (byte)(red * 255 + 0.5);
            pixel[GreenOffset] = (byte)(green * 255 + 0.5);
            pixel[BlueOffset] = (byte)(blue * 255 + 0.5);

            // Blue, green, red, alpha bytes land on the column-th int of the row, the same layout
            // as the int table routines.
            Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Byte-row twin of the int FillTriangle; only the byte order written for each pixel differs.
    /// </summary>
    static private void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ConnectionStack[] vertices)
    {
      double minY = vertices[0].firstValues, maxY = vertices[0].firstValues;

      for (int i = 1; i < 3; i++)
      {
        if (minY > vertices[i].firstValues)
          minY = vertices[i].firstValues;
        if (maxY < vertices[i].firstValues)
          maxY = vertices[i].firstValues;
      }

      if (minY == maxY)
        return;

      int firstRow = (int)Math.Floor(minY);
      int lastRow = (int)Math.Ceiling(maxY);
      if (firstRow < 0)
        firstRow = 0;

      int width = surface.Width;
      int height = surface.Height;

      byte[] pixel = new byte[4];

      double[] edgeX = new double[3];
      double[] edgeRed = new double[3];
      double[] edgeGreen = new double[3];
      double[] edgeBlue = new double[3];

      double redStep, greenStep, blueStep;

      // Red, green, blue, alpha is the memory order byte surfaces expect.
      const int RedOffset = 0;
      const int GreenOffset = 1;
      const int BlueOffset = 2;
      const int AlphaOffset = 3;

      byte[][] bitmap = surface.Bitmap;

      pixel[AlphaOffset] = (byte)alpha;

      if (lastRow >= height)
        lastRow = height - 1;

      for (int row = firstRow; row <= lastRow; row++)
      {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
          ConnectionStack start = vertices[i], end = vertices[(i + 1) % 3];
          if (IntersectEdge(row, start.previousFilter, start.firstValues, end.previousFilter, end.firstValues, ref edgeX[count]))
          {
            edgeRed[count] = start.lockHandle + (end.lockHandle - start.lockHandle) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            edgeGreen[count] = start.nextPath + (end.nextPath - start.nextPath) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            edgeBlue[count] = start.childManager + (end.childManager - start.childManager) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            count++;
          }
        }

        if (count == 2)
        {
          int left, right;
          int first, second;

          if (edgeX[0] < edgeX[1])
          {
            left = (int)Math.Floor(edgeX[0]);
            right = (int)Math.Ceiling(edgeX[1]);
            first = 0;
            second = 1;
          }
          else
          {
            left = (int)Math.Floor(edgeX[1]);
            right = (int)Math.Ceiling(edgeX[0]);
            first = 1;
            second = 0;
          }

          int startColumn;
          int endColumn;

          startColumn = left;
          endColumn = right;

          if (startColumn < 0)
            startColumn = 0;
          if (endColumn > width)
            endColumn = width;

          redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
          greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
          blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
          double red = edgeRed[first] + (startColumn - left) * redStep;
          double green = edgeGreen[first] + (startColumn - left) * greenStep;
          double blue = edgeBlue[first] + (startColumn - left) * blueStep;

          for (int column = startColumn; column < endColumn; column++)
          {
            red += redStep;
            green += greenStep;
            blue += blueStep;
            pixel[RedOffset] = (byte)(red * 255 + 0.5);
            pixel[GreenOffset] = (byte)(green * 255 + 0.5);
            pixel[BlueOffset] = (byte)(blue * 255 + 0.5);

            // Writes four bytes per pixel at byte offset column*4 of the row array.
            Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Function-based shading for a surface with one flat buffer. It picks the int or byte layout
    /// by type test; a surface that is neither receives nothing.
    /// </summary>
    static internal void UnregisterConfig(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
      if (inverse == null)
        return;

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain == null || domain.Length < 4)
        return;

      double xMin = domain.GetElementAsNumber(0);
      double xMax = domain.GetElementAsNumber(1);
      double yMin = domain.GetElementAsNumber(2);
      double yMax = domain.GetElementAsNumber(3);

      int width = surface.Width;
      int height = surface.Height;
      double[] input = new double[2];
      double[] color = null;
      byte[] rgba = new byte[4];
      rgba[3] = (byte)alpha;

      // In the flat int buffer, a pixel sits at index row*width + column.
      PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
      if (intSurface != null)
      {
        int[] bitmap = intSurface.Bitmap;

        for (int row = 0; row < height; row++)
        {
          for (int column = 0; column < width; column++)
          {
            double x = column;
            double y = row;
            inverse.TransformPoint(ref x, ref y);

            if (x < xMin || x > xMax || y < yMin || y > yMax)
              continue;

            input[0] = x;
            input[1] = y;
            color = shading.CalculateColor(input);

            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorMode);
            // Uses the same packed alpha, red, green, blue integer as the jagged int overload.
            bitmap[row * width + column] = alpha << 24 | rgba[0] << 16 | rgba[1] << 8 | rgba[2];
          }
        }

        return;
      }

      // Only reached when the surface is not int-backed.
      PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
      if (byteSurface != null)
      {
        byte[] bitmap = byteSurface.Bitmap;

        for (int row = 0; row < height; row++)
        {
          for (int column = 0; column < width; column++)
          {
            double x = column;
            double y = row;
            inverse.TransformPoint(ref x, ref y);

            if (x < xMin || x > xMax || y < yMin || y > yMax)
              continue;

            input[0] = x;
            input[1] = y;
            color = shading.CalculateColor(input);

            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorMode);
            // Byte offset (row*width + column)*4 addresses the pixel's four RGBA bytes in the flat
            // buffer.
            Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Axial shading for a flat-buffer surface. The byte offsets are chosen at run time from the
    /// surface type, and the pixel loop matches the jagged overloads apart from its addressing.
    /// </summary>
    static internal void FreePane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
        return;

      double x0 = coords.GetElementAsNumber(0);
      double y0 = coords.GetElementAsNumber(1);
      double x1 = coords.GetElementAsNumber(2);
      double y1 = coords.GetElementAsNumber(3);

      double t0 = 0, t1 = 1;
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          t0 = domain.GetElementAsNumber(0);
          t1 = domain.GetElementAsNumber(1);
        }
      }

      int width = surface.Width;
      int height = surface.Height;
      double dx = x1 - x0;
      double dy = y1 - y0;
      double lengthSquared = dx * dx + dy * dy;

      PdfMatrix inverse = new PdfMatrix(transform);
      inverse.Invert();

      // Typed as Array so that one BlockCopy call serves both int and byte buffers; the offsets
      // chosen below set the table's byte order for each.
      Array bitmap = null;
      int redOffset = 0;
      int greenOffset = 0;
      int blueOffset = 0;
      int alphaOffset = 0;

      PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
      if (intSurface != null)
      {
        bitmap = intSurface.Bitmap;
        alphaOffset = 3;
        redOffset = 2;
        greenOffset = 1;
        blueOffset = 0;
      }
      else
      {
        PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null)
        {
          redOffset = 0;
          greenOffset = 1;
          blueOffset = 2;
          alphaOffset = 3;

          bitmap = byteSurface.Bitmap;
        }
      }

      // A surface that is neither int- nor byte-backed leaves bitmap null and is not drawn.
      if (bitmap != null)
      {
        double[] input = new double[1];
        double[] color = null;
        byte[] colorTable = new byte[256 * 4];
        byte[] rgb = new byte[3];
        for (int i = 0; i < CacheSize; i++)
        {
          input[0] = (t1 - t0) * i / 256d + t0;
          color = shading.CalculateColor(input);
          shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);

          colorTable[4 * i + alphaOffset] = (byte)alpha;
          colorTable[4 * i + redOffset] = rgb[0];
          colorTable[4 * i + greenOffset] = rgb[1];
          colorTable[4 * i + blueOffset] = rgb[2];
        }

        for (int row = 0; row < height; row++)
        {
          for (int column = 0; column < width; column++)
          {
            double x = column;
            double y = row;
            inverse.TransformPoint(ref x, ref y);

            int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

            if (index < 0)
            {
              if (!shading.Extend[0])
                continue;

              index = 0;
            }
            else if (index >= CacheSize)
            {
              if (!shading.Extend[1])
                continue;

              index = CacheSize - 1;
            }

            // The byte offset (row*width + column)*4 is valid for both buffer kinds, because an
            // int pixel also spans four bytes.
            Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Radial shading for a flat-buffer surface. The root solving and Extend handling match the
    /// jagged overloads; only the buffer selection and addressing differ.
    /// </summary>
    static internal void DeleteNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
        return;

      double x0 = coords.GetElementAsNumber(0);
      double y0 = coords.GetElementAsNumber(1);
      double r0 = coords.GetElementAsNumber(2);
      double x1 = coords.GetElementAsNumber(3);
      double y1 = coords.GetElementAsNumber(4);
      double r1 = coords.GetElementAsNumber(5);

      double t0 = 0, t1 = 1;
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          t0 = domain.GetElementAsNumber(0);
          t1 = domain.GetElementAsNumber(1);
        }
      }

      double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

      int width = surface.Width;
      int height = surface.Height;
      PdfMatrix inverse = new PdfMatrix(transform);
      inverse.Invert();

      bool innerCircle = false;
      if (r0 > r1)
      {
        if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
          innerCircle = true;
      }

      // As in the flat axial routine, the buffer type determines the table byte order, and an
      // unsupported surface leaves bitmap null.
      Array bitmap = null;
      int redOffset = 0;
      int greenOffset = 0;
      int blueOffset = 0;
      int alphaOffset = 0;

      PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
      if (intSurface != null)
      {
        bitmap = intSurface.Bitmap;
        alphaOffset = 3;
        redOffset = 2;
        greenOffset = 1;
        blueOffset = 0;
      }
      else
      {
        PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null)
        {
          redOffset = 0;
          greenOffset = 1;
          blueOffset = 2;
          alphaOffset = 3;

          bitmap = byteSurface.Bitmap;
        }
      }

      if (bitmap != null)
      {
        double[] input = new double[1];
        double[] color = null;
        byte[] colorTable = new byte[256 * 4];
        byte[] rgb = new byte[3];
        for (int i = 0; i < CacheSize; i++)
        {
          input[0] = (t1 - t0) * i / 256d + t0;
          color = shading.CalculateColor(input);
          shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);

          colorTable[4 * i + alphaOffset] = (byte)alpha;
          colorTable[4 * i + redOffset] = rgb[0];
          colorTable[4 * i + greenOffset] = rgb[1];
          colorTable[4 * i + blueOffset] = rgb[2];
        }

        double quadB = 0;
        for (int row = 0; row < height; row++)
        {
          for (int column = 0; column < width; column++)
          {
            double x = column;
            double y = row;
            inverse.TransformPoint(ref x, ref y);

            quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
            double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

            double t;
            int index;

            if (quadA == 0)
            {
              t = -quadC / quadB;
            }
            else
            {
              double discriminant = quadB * quadB - 4 * quadA * quadC;
              if (discriminant < 0)
                continue;

              double root = Math.Sqrt(discriminant);
              double tLow, tHigh;
              if (quadA > 0)
              {
                tLow = (-quadB - root) / (2 * quadA);
                tHigh = (-quadB + root) / (2 * quadA);
              }
              else
              {
                tHigh = (-quadB - root) / (2 * quadA);
                tLow = (-quadB + root) / (2 * quadA);
              }

              if (innerCircle)
              {
                if (tLow >= 0 || shading.Extend[0])
                {
                  t = tLow;
                }
                else
                {
                  t = tHigh;
                }
              }
              else
              {
                if (tHigh <= 1 || shading.Extend[1])
                {
                  t = tHigh;
                }
                else
                {
                  t = tLow;
                }
              }

              if (r0 + t * (r1 - r0) < 0)
                continue;
            }

            index = (int)(t * 255);
            if (index < 0)
            {
              if (!shading.Extend[0])
                continue;
              index = 0;
            }
            if (index >= CacheSize)
            {
              if (!shading.Extend[1])
                continue;
              index = CacheSize - 1;
            }

            // Copies the selected table entry to the pixel's byte offset in the flat buffer.
            Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Free-form mesh walk for a flat-buffer surface; vertex grouping by flag matches the jagged
    /// overloads.
    /// </summary>
    static internal void ToggleBuilder(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
    {
      TemplateDictionary reader = new TemplateDictionary();
      if (!reader.OrderBuilder(shading))
        return;

      ConnectionStack[] triangle = { new ConnectionStack(), new ConnectionStack(), new ConnectionStack() };

      while (!reader.SplitVector)
      {
        ConnectionStack vertex = new ConnectionStack();
        int flag = reader.ChangeDrive(vertex, transform, colorMode);

        if (flag == 0)
        {
          triangle[0] = vertex;

          for (int i = 1; i < 3; i++)
          {
            reader.ChangeDrive(triangle[i], transform, colorMode);
          }
        }
        else
        {
          if (flag == 1)
            triangle[0] = triangle[1];
          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        FillTriangle(surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Lattice mesh walk for a flat-buffer surface, alternating between two rows of vertices
    /// exactly as the jagged overloads do.
    /// </summary>
    static internal void InsertNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
    {
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2)
        return;

      TemplateDictionary reader = new TemplateDictionary();
      if (!reader.OrderBuilder(shading))
        return;

      ConnectionStack[] vertices = new ConnectionStack[verticesPerRow * 2];
      for (int i = 0; i < vertices.Length; i++)
        vertices[i] = new ConnectionStack();

      if (!reader.ResolveMenu(vertices, 0, verticesPerRow, transform, colorMode))
        return;

      int currentRow = 0, previousStart;
      int currentStart;
      while (true)
      {
        previousStart = currentRow * verticesPerRow;
        currentStart = (1 - currentRow) * verticesPerRow;

        if (!reader.ResolveMenu(vertices, currentStart, verticesPerRow, transform, colorMode))
          return;

        ConnectionStack[] triangle = new ConnectionStack[3];
        for (int i = 1; i < verticesPerRow; i++)
        {
          triangle[0] = vertices[previousStart + i];
          triangle[1] = vertices[currentStart + i - 1];
          triangle[2] = vertices[previousStart + i - 1];
          FillTriangle(surface, alpha, triangle);
          triangle[2] = vertices[currentStart + i];
          FillTriangle(surface, alpha, triangle);
        }

        currentRow = 1 - currentRow;
      }
    }

    /// <summary>
    /// Flat-buffer version of the triangle scan conversion, choosing the pixel byte order from the
    /// surface type before any rows are drawn.
    /// </summary>
    static private void FillTriangle(PdfRenderingSurface surface, int alpha, ConnectionStack[] vertices)
    {
      double minY = vertices[0].firstValues, maxY = vertices[0].firstValues;

      for (int i = 1; i < 3; i++)
      {
        if (minY > vertices[i].firstValues)
          minY = vertices[i].firstValues;
        if (maxY < vertices[i].firstValues)
          maxY = vertices[i].firstValues;
      }

      if (minY == maxY)
        return;

      int firstRow = (int)Math.Floor(minY);
      int lastRow = (int)Math.Ceiling(maxY);
      if (firstRow < 0)
        firstRow = 0;

      int width = surface.Width;
      int height = surface.Height;

      byte[] pixel = new byte[4];

      double[] edgeX = new double[3];
      double[] edgeRed = new double[3];
      double[] edgeGreen = new double[3];
      double[] edgeBlue = new double[3];

      double redStep, greenStep, blueStep;

      // Offsets are set per surface type: blue, green, red, alpha for int buffers and red, green,
      // blue, alpha for byte buffers.
      Array bitmap = null;
      int redOffset = 0;
      int greenOffset = 0;
      int blueOffset = 0;
      int alphaOffset = 0;

      PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
      if (intSurface != null)
      {
        bitmap = intSurface.Bitmap;
        alphaOffset = 3;
        redOffset = 2;
        greenOffset = 1;
        blueOffset = 0;
      }
      else
      {
        PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null)
        {
          redOffset = 0;
          greenOffset = 1;
          blueOffset = 2;
          alphaOffset = 3;

          bitmap = byteSurface.Bitmap;
        }
      }

      // Alpha is written once, and only the colour bytes change per pixel.
      pixel[alphaOffset] = (byte)alpha;

      if (lastRow >= height)
        lastRow = height - 1;

      for (int row = firstRow; row <= lastRow; row++)
      {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
          ConnectionStack start = vertices[i], end = vertices[(i + 1) % 3];
          if (IntersectEdge(row, start.previousFilter, start.firstValues, end.previousFilter, end.firstValues, ref edgeX[count]))
          {
            edgeRed[count] = start.lockHandle + (end.lockHandle - start.lockHandle) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            edgeGreen[count] = start.nextPath + (end.nextPath - start.nextPath) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            edgeBlue[count] = start.childManager + (end.childManager - start.childManager) * (row - start.firstValues) / (end.firstValues - start.firstValues);
            count++;
          }
        }

        if (count == 2)
        {
          int left, right;
          int first, second;

          if (edgeX[0] < edgeX[1])
          {
            left = (int)Math.Floor(edgeX[0]);
            right = (int)Math.Ceiling(edgeX[1]);
            first = 0;
            second = 1;
          }
          else
          {
            left = (int)Math.Floor(edgeX[1]);
            right = (int)Math.Ceiling(edgeX[0]);
            first = 1;
            second = 0;
          }

          int startColumn;
          int endColumn;

          startColumn = left;
          endColumn = right;

          if (startColumn < 0)
            startColumn = 0;
          if (endColumn > width)
            endColumn = width;

          redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
          greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
          blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
          double red = edgeRed[first] + (startColumn - left) * redStep;
          double green = edgeGreen[first] + (startColumn - left) * greenStep;
          double blue = edgeBlue[first] + (startColumn - left) * blueStep;

          for (int column = startColumn; column < endColumn; column++)
          {
            red += redStep;
            green += greenStep;
            blue += blueStep;
            pixel[redOffset] = (byte)(red * 255 + 0.5);
            pixel[greenOffset] = (byte)(green * 255 + 0.5);
            pixel[blueOffset] = (byte)(blue * 255 + 0.5);

            // Byte offset (row*width + column)*4 places the pixel in either kind of flat buffer.
            Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
          }
        }
      }
    }
  }
}
