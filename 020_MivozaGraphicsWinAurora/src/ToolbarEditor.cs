/*
 * Paints PDF shadings pixel by pixel into 32-bit bitmaps. Function-based shadings evaluate the
 * color at every pixel. Axial and radial shadings look up a 256-entry color table indexed by the
 * parameter t. Free-form and lattice triangle meshes are scanline-filled with colors interpolated
 * between vertices. Each shading kind has three overloads that differ only in where pixels go: a
 * strip surface of int rows, a strip surface of byte rows, or a whole-surface PdfRenderingSurface
 * tested at run time for an int or byte backing array. Every path maps device pixels back through
 * the inverted matrix, and pixels outside the shading's domain or extent are left as the surface
 * already held them.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace Mivoza.Graphics.Win.Aurora
{
  /// <summary>
  /// Holds no state; the constructor is empty and all drawing methods are static, allocating their
  /// scratch buffers per call.
  /// </summary>
  internal class ToolbarEditor
  {
    /// <summary>
    /// Number of entries in each axial and radial color table. Each entry is 4 bytes, which is why
    /// colorTable is 1024 bytes. A table index at or past this count means t lies beyond the end of
    /// the shading.
    /// </summary>
    internal const int outputAvailable = 256;

    public ToolbarEditor()
    {

    }

    /// <summary>
    /// Builds the matrix that takes a device pixel back into the shading's own coordinate space,
    /// where its Domain applies.
    /// </summary>
    private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
    {
      // Stays the parameterless PdfMatrix when the shading dictionary has no Matrix entry. An
      // entry that is not an array is treated the same way because of the as cast.
      var shadingMatrix = new PdfMatrix();
      var matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
      if (matrix != null)
      {
        // Reads elements 0 to 5 as the six matrix numbers in PDF order.
        shadingMatrix = new PdfMatrix(matrix.GetElementAsNumber(0), 
          matrix.GetElementAsNumber(1), 
          matrix.GetElementAsNumber(2), 
          matrix.GetElementAsNumber(3), 
          matrix.GetElementAsNumber(4), 
          matrix.GetElementAsNumber(5));
      }

      // Inverts a copy so the caller's matrix is left unchanged. Inverting the page transform
      // takes a device pixel back into the space the shading is placed in.
      var copy = new PdfMatrix(transform);
      copy.Invert();

      // The shading Matrix maps the Domain space into that placement space, so its inverse
      // completes the path from device pixel to shading coordinates.
      var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
      inverseShadingMatrix.Invert();

      // Combines both inverses into one matrix, so each pixel needs a single TransformPoint call.
      copy.Multiply(inverseShadingMatrix, true);

      return copy;
    }

    /// <summary>
    /// Finds where the horizontal line y = scanline crosses the edge from (startX, startY) to
    /// (endX, endY). On a hit it writes x into intersectionX and returns true; otherwise it returns
    /// false and leaves intersectionX untouched. The y range is half-open, lower end included and
    /// upper excluded, so a row passing exactly through a vertex shared by two edges counts for
    /// only one of them. For start (0, 0), end (10, 10) and scanline 5, intersectionX = 0 + 10 * 5
    /// / 10 = 5, while scanline 10 returns false.
    /// </summary>
    private static bool IntersectScanline(int scanline, double startX, double startY, double endX, double endY, ref double intersectionX)
    {
      // A horizontal edge never crosses a row at a single point. Rejecting it here also keeps the
      // division below from dividing by zero.
      if (startY == endY)
        return false;

      // Both branches test the same half-open range whichever direction the edge points.
      if (startY < endY)
      {
        if (scanline < startY || scanline >= endY)
          return false;
      }
      else
      {
        if (scanline < endY || scanline >= startY)
          return false;
      }

      // Linear interpolation of x by the fraction of the vertical distance covered.
      intersectionX = startX + (endX - startX) * (scanline - startY) / (endY - startY);

      return true;
    }

    /// <summary>
    /// Draws a function-based shading into a strip surface whose Bitmap is indexed by row, then
    /// column, with one packed int per pixel. Each pixel is mapped into shading coordinates and
    /// skipped when the point lies outside Domain. Otherwise the shading is evaluated at that
    /// two-number input and converted to RGB. This costs one color evaluation per covered pixel,
    /// with no table.
    /// </summary>
    internal static void SplitRegistry(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var inverseMatrix = GetInverseShadingMatrix(shading, matrix);
      if (inverseMatrix == null)
        return;
      // A missing or non-array Domain falls back to [0 1 0 1], the unit square. An array with
      // fewer than four numbers stops the drawing instead.
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
        return;
      var xMin = domain.GetElementAsNumber(0);
      var xMax = domain.GetElementAsNumber(1);
      var yMin = domain.GetElementAsNumber(2);
      var yMax = domain.GetElementAsNumber(3);
      var width = surface.Width;
      var height = surface.Height;
      // Reused for every pixel: input holds the (x, y) point passed to CalculateColor, and the
      // code reads the converted color from rgb[0..2].
      var input = new double[2];
      var rgb = new byte[4];
      // The int path ignores rgb[3] and takes alpha straight from the parameter when packing.
      rgb[3] = (byte)alpha;
      var bitmap = surface.Bitmap;
      for (var row = 0; row < height; row++)
      {
        for (var column = 0; column < width; column++)
        {
          // Pixel positions are taken at their integer corners, not their centers, before being
          // mapped back.
          double x = column;
          double y = row;
          inverseMatrix.TransformPoint(ref x, ref y);
          // The negated comparisons make the test inclusive at every bound, so a point exactly on
          // xMin or xMax is drawn.
          if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
          {
            input[0] = x;
            input[1] = y;
            var color = shading.CalculateColor(input);
            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
            // Packs the pixel as 0xAARRGGBB. With alpha 255 and color (16, 32, 48) the value is
            // 0xFF102030, which is negative as an int but carries the intended bits.
            bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
          }
        }
      }
    }

    /// <summary>
    /// Same as the int strip overload, except each row is a byte array holding four bytes per
    /// pixel.
    /// </summary>
    internal static void SplitRegistry(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var inverseMatrix = GetInverseShadingMatrix(shading, matrix);
      if (inverseMatrix == null)
        return;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
        return;
      var xMin = domain.GetElementAsNumber(0);
      var xMax = domain.GetElementAsNumber(1);
      var yMin = domain.GetElementAsNumber(2);
      var yMax = domain.GetElementAsNumber(3);
      var width = surface.Width;
      var height = surface.Height;
      var input = new double[2];
      var rgb = new byte[4];
      rgb[3] = (byte)alpha;
      var bitmap = surface.Bitmap;
      for (var row = 0; row < height; row++)
      {
        for (var column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverseMatrix.TransformPoint(ref x, ref y);
          if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
          {
            input[0] = x;
            input[1] = y;
            var color = shading.CalculateColor(input);
            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
            // Copies all four bytes of rgb, in R, G, B, A order, to byte offset column * 4 of the
            // row. This is why rgb[3] was set to alpha before the loop.
            Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Draws an axial shading. Each pixel is projected onto the line from Coords elements (0, 1) to
    /// (2, 3), giving t, where 0 is the start point and 1 is the end point. t selects one of 256
    /// precomputed colors, so the table is built once per call and the shading function runs 256
    /// times however large the surface is. Pixels before the start or past the end are skipped
    /// unless the matching Extend flag is set, in which case they take the first or last color.
    /// </summary>
    internal static void SearchAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      // With no Coords array, or fewer than four coordinates, the surface is left unchanged.
      if (coords == null || coords.Length < 4)
        return;
      var left = coords.GetElementAsNumber(0);
      var top = coords.GetElementAsNumber(1);
      var right = coords.GetElementAsNumber(2);
      var bottom = coords.GetElementAsNumber(3);
      // Domain defaults to [0 1]. Only its first two numbers are read, and an array shorter than
      // two keeps the default.
      double domainStart = 0;
      double domainEnd = 1;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1)
      {
        domainStart = domain.GetElementAsNumber(0);
        domainEnd = domain.GetElementAsNumber(1);
      }
      var width = surface.Width;
      var height = surface.Height;
      var dx = right - left;
      var dy = bottom - top;
      // Squared axis length: dividing the dot product by it yields t directly, without a square
      // root.
      var lengthSquared = dx * dx + dy * dy;
      // Pixels are mapped back only through the inverted caller matrix, so Coords are compared in
      // the coordinate space that matrix maps from.
      var inverseMatrix = new PdfMatrix(matrix);
      inverseMatrix.Invert();
      var bitmap = surface.Bitmap;
      // Byte slots within a table entry for an int surface are B, G, R, A. On a little-endian
      // machine these bytes read back as the int 0xAARRGGBB, matching the packing SplitRegistry
      // uses.
      var alphaIndex = 3;
      var redIndex = 2;
      var greenIndex = 1;
      var blueIndex = 0;
      var input = new double[1];
      // Holds 256 entries of 4 bytes each, so one BlockCopy moves an entry into a pixel.
      var colorTable = new byte[1024];
      var rgb = new byte[3];
      for (var index = 0; index < outputAvailable; index++)
      {
        // Entry i is sampled at domainStart + (domainEnd - domainStart) * i / 256. With Domain [0
        // 1], entry 128 uses 0.5 and entry 255 uses 0.99609375.
        input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
        colorTable[4 * index + alphaIndex] = (byte)alpha;
        colorTable[4 * index + redIndex] = rgb[0];
        colorTable[4 * index + greenIndex] = rgb[1];
        colorTable[4 * index + blueIndex] = rgb[2];
      }
      for (var row = 0; row < height; row++)
      {
        for (var column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverseMatrix.TransformPoint(ref x, ref y);
          // Scales t to 0..255. With Coords [0 0 100 0] and a mapped point at x = 50, t = 50 * 100
          // / 10000 = 0.5 and the index is (int)127.5 = 127. The cast truncates toward zero, so t
          // slightly below 0 (down to about -0.0039) still gives index 0 without Extend, and t up
          // to 256/255 still gives 255.
          var tableIndex = (int)(((x - left) * dx + (y - top) * dy) / lengthSquared * 255);
          // Before the start point the pixel is skipped unless Extend[0] is set; then it is
          // clamped to the first color.
          if (tableIndex < 0)
          {
            if (!shading.Extend[0])
              continue;
            tableIndex = 0;
          }
          else if (tableIndex >= outputAvailable)
          {
            // Past the end the pixel is skipped unless Extend[1] is set; then it is clamped to the
            // last color.
            if (!shading.Extend[1])
              continue;
            tableIndex = 255;
          }
          // BlockCopy counts offsets in bytes, so byte offset column * 4 lands on element column
          // of the int row.
          Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
        }
      }
    }

    /// <summary>
    /// Same axial drawing as the int strip overload, but table entries are stored R, G, B, A to
    /// match a byte row of four bytes per pixel.
    /// </summary>
    internal static void SearchAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
        return;
      var left = coords.GetElementAsNumber(0);
      var top = coords.GetElementAsNumber(1);
      var right = coords.GetElementAsNumber(2);
      var bottom = coords.GetElementAsNumber(3);
      double domainStart = 0;
      double domainEnd = 1;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1)
      {
        domainStart = domain.GetElementAsNumber(0);
        domainEnd = domain.GetElementAsNumber(1);
      }
      var width = surface.Width;
      var height = surface.Height;
      var dx = right - left;
      var dy = bottom - top;
      var lengthSquared = dx * dx + dy * dy;
      var inverseMatrix = new PdfMatrix(matrix);
      inverseMatrix.Invert();
      var redIndex = 0;
      var greenIndex = 1;
      var blueIndex = 2;
      var alphaIndex = 3;
      var bitmap = surface.Bitmap;
      var input = new double[1];
      var colorTable = new byte[1024];
      var rgb = new byte[3];
      for (var index = 0; index < outputAvailable; index++)
      {
        input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
        colorTable[4 * index + alphaIndex] = (byte)alpha;
        colorTable[4 * index + redIndex] = rgb[0];
        colorTable[4 * index + greenIndex] = rgb[1];
        colorTable[4 * index + blueIndex] = rgb[2];
      }
      for (var row = 0; row < height; row++)
      {
        for (var column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverseMatrix.TransformPoint(ref x, ref y);
          var tableIndex = (int)(((x - left) * dx + (y - top) * dy) / lengthSquared * 255);
          if (tableIndex < 0)
          {
            if (!shading.Extend[0])
              continue;
            tableIndex = 0;
          }
          else if (tableIndex >= outputAvailable)
          {
            if (!shading.Extend[1])
              continue;
            tableIndex = 255;
          }
          // In a byte row, column * 4 is the pixel's first byte.
          Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
        }
      }
    }

    /// <summary>
    /// Draws a radial shading between the start circle (x0, y0, r0) and the end circle (x1, y1, r1)
    /// from Coords. For each pixel it solves a t^2 + b t + c = 0 for the t at which the circle with
    /// center and radius interpolated by t passes through the pixel. It then picks one root and
    /// looks t up in a 256-entry color table, as the axial path does. Pixels are left unchanged
    /// when there is no real root, when the interpolated radius is negative, or when t lies outside
    /// [0, 1] without the matching Extend flag.
    /// </summary>
    internal static void HideSymbol(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      // Six numbers are required: two centers and two radii.
      if (coords == null || coords.Length < 6)
        return;
      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var r0 = coords.GetElementAsNumber(2);
      var x1 = coords.GetElementAsNumber(3);
      var y1 = coords.GetElementAsNumber(4);
      var r1 = coords.GetElementAsNumber(5);
      double domainStart = 0;
      double domainEnd = 1;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1)
      {
        domainStart = domain.GetElementAsNumber(0);
        domainEnd = domain.GetElementAsNumber(1);
      }
      // a = |c1 - c0|^2 - (r1 - r0)^2 does not depend on the pixel, so it is computed once. It is
      // zero when the center distance equals the change in radius, and then the equation becomes
      // linear.
      var coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
      var width = surface.Width;
      var height = surface.Height;
      var inverseMatrix = new PdfMatrix(matrix);
      inverseMatrix.Invert();
      var endCircleInside = false;
      // Marks the case where the end circle lies wholly inside the start circle, which makes the
      // root choice below favour the smaller t. The distance is truncated to int before comparing:
      // a center distance of 2.9 with r0 - r1 = 2.5 compares 2 < 2.5 and counts as inside.
      if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
        endCircleInside = true;
      var redIndex = 2;
      var greenIndex = 1;
      var blueIndex = 0;
      var alphaIndex = 3;
      var bitmap = surface.Bitmap;
      var input = new double[1];
      var colorTable = new byte[1024];
      var rgb = new byte[3];
      for (var index = 0; index < outputAvailable; index++)
      {
        input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
        colorTable[4 * index + alphaIndex] = (byte)alpha;
        colorTable[4 * index + redIndex] = rgb[0];
        colorTable[4 * index + greenIndex] = rgb[1];
        colorTable[4 * index + blueIndex] = rgb[2];
      }
      for (var row = 0; row < height; row++)
      {
        for (var column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverseMatrix.TransformPoint(ref x, ref y);
          // Computes b and c for this pixel by expanding |p - c(t)|^2 = r(t)^2 with c(t) = c0 + t
          // (c1 - c0) and r(t) = r0 + t (r1 - r0).
          var coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
          var coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
          double t;
          // Linear case: t = -c / b. This branch does not apply the negative-radius test used for
          // the quadratic roots.
          if (coefficientA == 0)
          {
            t = -coefficientC / coefficientB;
          }
          else
          {
            var discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
            // No real root means no circle of the family passes through the pixel, so it is left
            // unchanged.
            if (discriminant < 0)
              continue;
            var root = Math.Sqrt(discriminant);
            double lower;
            double upper;
            // Dividing by a negative a reverses the order of the two roots, so the assignments
            // swap to keep lower <= upper.
            if (coefficientA > 0)
            {
              lower = (-coefficientB - root) / (2 * coefficientA);
              upper = (-coefficientB + root) / (2 * coefficientA);
            }
            else
            {
              upper = (-coefficientB - root) / (2 * coefficientA);
              lower = (-coefficientB + root) / (2 * coefficientA);
            }
            // When the end circle is inside the start circle, the smaller t is used if it is not
            // before the start or Extend[0] is set; otherwise the larger t is used.
            if (endCircleInside)
            {
              if (lower >= 0 || shading.Extend[0])
              {
                t = lower;
              }
              else
              {
                t = upper;
              }
            }
            else if (upper <= 1 || shading.Extend[1])
            {
              // Otherwise the larger t is used when it is within the end or Extend[1] allows going
              // past it, since circles with larger t are painted over earlier ones. Failing that,
              // the smaller root is used.
              t = upper;
            }
            else
            {
              t = lower;
            }

            // A negative interpolated radius is not a real circle, so the pixel is skipped. Worked
            // case: c0 = c1 = (0, 0), r0 = 0, r1 = 100, pixel at (50, 0). This gives a = -10000, b
            // = 0, c = 2500 and root = 10000, so upper = 0.5 and lower = -0.5. t = 0.5 gives
            // radius 50 and table index 127.
            if (r0 + t * (r1 - r0) < 0)
              continue;
          }
          // Uses the same truncating scale and Extend clamping as the axial path. Once t is
          // clamped to 0, the second test cannot fire.
          var tableIndex = (int)(t * 255);
          if (tableIndex < 0)
          {
            if (!shading.Extend[0])
              continue;
            tableIndex = 0;
          }
          if (tableIndex >= outputAvailable)
          {
            if (!shading.Extend[1])
              continue;
            tableIndex = 255;
          }
          Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
        }
      }
    }

    /// <summary>
    /// Same radial drawing as the int strip overload, with table entries in R, G, B, A order for
    /// byte rows.
    /// </summary>
    internal static void HideSymbol(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
        return;
      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var r0 = coords.GetElementAsNumber(2);
      var x1 = coords.GetElementAsNumber(3);
      var y1 = coords.GetElementAsNumber(4);
      var r1 = coords.GetElementAsNumber(5);
      double domainStart = 0;
      double domainEnd = 1;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1)
      {
        domainStart = domain.GetElementAsNumber(0);
        domainEnd = domain.GetElementAsNumber(1);
      }
      var coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
      var width = surface.Width;
      var height = surface.Height;
      var inverseMatrix = new PdfMatrix(matrix);
      inverseMatrix.Invert();
      var endCircleInside = false;
      if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
        endCircleInside = true;
      var redIndex = 0;
      var greenIndex = 1;
      var blueIndex = 2;
      var alphaIndex = 3;
      var bitmap = surface.Bitmap;
      var input = new double[1];
      var colorTable = new byte[1024];
      var rgb = new byte[3];
      for (var index = 0; index < outputAvailable; index++)
      {
        input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
        colorTable[4 * index + alphaIndex] = (byte)alpha;
        colorTable[4 * index + redIndex] = rgb[0];
        colorTable[4 * index + greenIndex] = rgb[1];
        colorTable[4 * index + blueIndex] = rgb[2];
      }
      for (var row = 0; row < height; row++)
      {
        for (var column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverseMatrix.TransformPoint(ref x, ref y);
          var coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
          var coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
          double t;
          if (coefficientA == 0)
          {
            t = -coefficientC / coefficientB;
          }
          else
          {
            var discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
            if (discriminant < 0)
              continue;
            var root = Math.Sqrt(discriminant);
            double lower;
            double upper;
            if (coefficientA > 0)
            {
              lower = (-coefficientB - root) / (2 * coefficientA);
              upper = (-coefficientB + root) / (2 * coefficientA);
            }
            else
            {
              upper = (-coefficientB - root) / (2 * coefficientA);
              lower = (-coefficientB + root) / (2 * coefficientA);
            }
            if (endCircleInside)
            {
              if (lower >= 0 || shading.Extend[0])
              {
                t = lower;
              }
              else
              {
                t = upper;
              }
            }
            else if (upper <= 1 || shading.Extend[1])
            {
              t = upper;
            }
            else
            {
              t = lower;
            }

            if (r0 + t * (r1 - r0) < 0)
              continue;
          }
          var tableIndex = (int)(t * 255);
          if (tableIndex < 0)
          {
            if (!shading.Extend[0])
              continue;
            tableIndex = 0;
          }
          if (tableIndex >= outputAvailable)
          {
            if (!shading.Extend[1])
              continue;
            tableIndex = 255;
          }
          Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
        }
      }
    }

    /// <summary>
    /// Draws a free-form triangle mesh. Vertices are read one at a time together with an edge flag.
    /// Flag 0 starts a new triangle and pulls in two more vertices. Flag 1 reuses the previous
    /// triangle's second and third vertices, and any other flag reuses its first and third. Each
    /// triangle is filled as soon as it is formed, so later triangles paint over earlier ones.
    /// </summary>
    internal static void DetachProcess(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var reader = new ConditionQueue();
      // If the reader cannot be set up from the shading, nothing is drawn.
      if (!reader.ExitProject(shading))
        return;
      var triangle = new[] { new DeviceToken(), new DeviceToken(), new DeviceToken() };
      // ResolveNode is tested before each new leading vertex, and the loop ends once it turns
      // true.
      while (!reader.ResolveNode)
      {
        // Allocates a fresh object each time because triangle still holds references to earlier
        // vertices; refilling a shared object would alter them too.
        var vertex = new DeviceToken();
        var edgeFlag = reader.SelectAction(vertex, matrix, colorOptions);
        if (edgeFlag == 0)
        {
          triangle[0] = vertex;
          for (var i = 1; i < 3; i++)
          {
            // The edge flags returned for the two completing vertices are not used. Their data
            // goes into the objects already at triangle[1] and triangle[2].
            reader.SelectAction(triangle[i], matrix, colorOptions);
          }
        }
        else
        {
          // Flag 1 drops vertex a, so (a, b, c) becomes (b, c, new). Any other nonzero flag keeps
          // a and gives (a, c, new).
          if (edgeFlag == 1)
          {
            triangle[0] = triangle[1];
          }
          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        // FillTriangle only reads the three vertices, so the same triangle array is reused across
        // iterations.
        FillTriangle(surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Same mesh walk as the int strip overload; only the FillTriangle overload chosen for the byte
    /// strip surface differs.
    /// </summary>
    internal static void DetachProcess(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var reader = new ConditionQueue();
      if (!reader.ExitProject(shading))
        return;
      var triangle = new[] { new DeviceToken(), new DeviceToken(), new DeviceToken() };
      while (!reader.ResolveNode)
      {
        var vertex = new DeviceToken();
        var edgeFlag = reader.SelectAction(vertex, matrix, colorOptions);
        if (edgeFlag == 0)
        {
          triangle[0] = vertex;

          for (var i = 1; i < 3; i++)
          {
            reader.SelectAction(triangle[i], matrix, colorOptions);
          }
        }
        else
        {
          if (edgeFlag == 1)
          {
            triangle[0] = triangle[1];
          }
          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        FillTriangle(surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Draws a lattice-form mesh. Vertices arrive row by row, verticesPerRow at a time, and each
    /// pair of neighbouring rows is cut into two triangles per cell. Only two rows are kept, in the
    /// two halves of one array that take turns as current row and next row. Drawing stops at the
    /// first row the reader cannot supply.
    /// </summary>
    internal static void ViewImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      // A missing VerticesPerRow reads as 0. With fewer than two vertices per row no cell can
      // form, so nothing is drawn.
      var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2)
        return;
      var reader = new ConditionQueue();
      if (!reader.ExitProject(shading))
        return;
      // The first half starts at offset 0 and the second at offset verticesPerRow.
      var vertices = new DeviceToken[verticesPerRow * 2];
      for (var i = 0; i < vertices.Length; i++)
      {
        vertices[i] = new DeviceToken();
      }
      // The array elements are never replaced, so each row's values come from RegisterBookmark
      // filling these same objects. If the first row cannot be read, the method ends.
      if (!reader.RegisterBookmark(vertices, 0, verticesPerRow, matrix, colorOptions))
        return;
      var currentRow = 0;
      while (true)
      {
        var currentOffset = currentRow * verticesPerRow;
        // This is the other half: offset verticesPerRow when currentRow is 0, offset 0 when it is
        // 1. It holds the row before the current one and is overwritten by the next row.
        var nextOffset = (1 - currentRow) * verticesPerRow;
        if (!reader.RegisterBookmark(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
          break;
        var triangle = new DeviceToken[3];
        // Each cell between columns j - 1 and j becomes two triangles sharing the diagonal from
        // current[j] to next[j - 1]. With verticesPerRow 3 and currentRow 0, j = 1 gives (v1, v3,
        // v0) and (v1, v3, v4), and j = 2 gives (v2, v4, v1) and (v2, v4, v5).
        for (var j = 1; j < verticesPerRow; j++)
        {
          triangle[0] = vertices[currentOffset + j];
          triangle[1] = vertices[nextOffset + j - 1];
          triangle[2] = vertices[currentOffset + j - 1];
          FillTriangle(surface, alpha, triangle);
          triangle[2] = vertices[nextOffset + j];
          FillTriangle(surface, alpha, triangle);
        }
        // The row just read becomes the current row for the next pass.
        currentRow = 1 - currentRow;
      }
    }

    /// <summary>
    /// Same lattice walk as the int strip overload, filling through the byte strip FillTriangle.
    /// </summary>
    internal static void ViewImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2)
        return;
      var reader = new ConditionQueue();
      if (!reader.ExitProject(shading))
        return;
      var vertices = new DeviceToken[verticesPerRow * 2];
      for (var i = 0; i < vertices.Length; i++)
      {
        vertices[i] = new DeviceToken();
      }
      if (!reader.RegisterBookmark(vertices, 0, verticesPerRow, matrix, colorOptions))
        return;
      var currentRow = 0;
      while (true)
      {
        var currentOffset = currentRow * verticesPerRow;
        var nextOffset = (1 - currentRow) * verticesPerRow;
        if (!reader.RegisterBookmark(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
          break;
        var triangle = new DeviceToken[3];
        for (var j = 1; j < verticesPerRow; j++)
        {
          triangle[0] = vertices[currentOffset + j];
          triangle[1] = vertices[nextOffset + j - 1];
          triangle[2] = vertices[currentOffset + j - 1];
          FillTriangle(surface, alpha, triangle);
          triangle[2] = vertices[nextOffset + j];
          FillTriangle(surface, alpha, triangle);
        }
        currentRow = 1 - currentRow;
      }
    }

    /// <summary>
    /// Scanline-fills one triangle with Gouraud shading. For each pixel row it finds the two edges
    /// crossed, interpolates x and color along each, then walks the span, stepping the color
    /// linearly. Each vertex's outputAvailable field serves as x, lastId as y, and lastFilter,
    /// handlerSet and previousFilter as red, green and blue fractions that are scaled by 255 at the
    /// end.
    /// </summary>
    private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DeviceToken[] vertices)
    {
      var minY = vertices[0].lastId;
      var maxY = vertices[0].lastId;
      for (var i = 1; i < 3; i++)
      {
        if (minY > vertices[i].lastId)
          minY = vertices[i].lastId;
        if (maxY < vertices[i].lastId)
          maxY = vertices[i].lastId;
      }
      // A triangle with all three vertices at one y has no height and draws nothing.
      if (minY == maxY)
        return;
      // Rows run from the floor of the lowest y to the ceiling of the highest, clipped to 0 here
      // and to height - 1 further down. A triangle wholly above or below the surface gives
      // firstRow > lastRow, so the row loop does not run.
      var firstRow = (int)Math.Floor(minY);
      var lastRow = (int)Math.Ceiling(maxY);
      if (firstRow < 0)
        firstRow = 0;
      var width = surface.Width;
      var height = surface.Height;
      var pixel = new byte[4];
      var edgeX = new double[3];
      var edgeRed = new double[3];
      var edgeGreen = new double[3];
      var edgeBlue = new double[3];
      // Int pixels take their bytes in B, G, R, A order.
      var redIndex = 2;
      var greenIndex = 1;
      var blueIndex = 0;
      var alphaIndex = 3;
      var bitmap = surface.Bitmap;
      // Alpha is the same for every pixel of the triangle, so it is set once.
      pixel[alphaIndex] = (byte)alpha;
      if (lastRow >= height)
        lastRow = height - 1;
      for (var row = firstRow; row <= lastRow; row++)
      {
        // count is the number of edges this row crosses and also the next free slot in the edge
        // arrays.
        var count = 0;
        for (var edge = 0; edge < 3; edge++)
        {
          var start = vertices[edge];
          var end = vertices[(edge + 1) % 3];
          if (IntersectScanline(row, start.outputAvailable, start.lastId, end.outputAvailable, end.lastId, ref edgeX[count]))
          {
            // Each color is interpolated by the same vertical fraction as x. The edge's y
            // difference is nonzero here because IntersectScanline rejected horizontal edges.
            edgeRed[count] = start.lastFilter + (end.lastFilter - start.lastFilter) * (row - start.lastId) / (end.lastId - start.lastId);
            edgeGreen[count] = start.handlerSet + (end.handlerSet - start.handlerSet) * (row - start.lastId) / (end.lastId - start.lastId);
            edgeBlue[count] = start.previousFilter + (end.previousFilter - start.previousFilter) * (row - start.lastId) / (end.lastId - start.lastId);
            count++;
          }
        }
        // Rows that do not cross exactly two edges are skipped. With the half-open y ranges this
        // happens on a row equal to an integer maximum y, where every edge ends: for maxY = 10,
        // row 10 finds no crossing and draws nothing.
        if (count == 2)
        {
          int spanStart;
          int spanEnd;
          int first;
          int second;
          // Orders the two crossings left to right; first and second record which edge's colors
          // belong to each end.
          if (edgeX[0] < edgeX[1])
          {
            // The span is widened outward to whole pixels: crossings at 2.3 and 7.6 cover columns
            // 2 up to, but not including, 8.
            spanStart = (int)Math.Floor(edgeX[0]);
            spanEnd = (int)Math.Ceiling(edgeX[1]);
            first = 0;
            second = 1;
          }
          else
          {
            spanStart = (int)Math.Floor(edgeX[1]);
            spanEnd = (int)Math.Ceiling(edgeX[0]);
            first = 1;
            second = 0;
          }
          // Clipping works on copies so the color steps below stay those of the full span.
          var startColumn = spanStart;
          var endColumn = spanEnd;
          if (startColumn < 0)
            startColumn = 0;
          if (endColumn > width)
            endColumn = width;
          // Per-column color change across the unclipped span.
          var redStep = (edgeRed[second] - edgeRed[first]) / (spanEnd - spanStart);
          var greenStep = (edgeGreen[second] - edgeGreen[first]) / (spanEnd - spanStart);
          var blueStep = (edgeBlue[second] - edgeBlue[first]) / (spanEnd - spanStart);
          // Moves the starting color forward by the number of columns clipped off the left.
          var red = edgeRed[first] + (startColumn - spanStart) * redStep;
          var green = edgeGreen[first] + (startColumn - spanStart) * greenStep;
          var blue = edgeBlue[first] + (startColumn - spanStart) * blueStep;
          for (var column = startColumn; column < endColumn; column++)
          {
            // The step is added before writing, so column c receives the left color plus (c -
            // spanStart + 1) steps. The last column of the span therefore gets exactly the right
            // edge's color.
            red += redStep;
            green += greenStep;
            blue += blueStep;
            // Scales a fraction to a byte with rounding: 0.5 gives 0.5 * 255 + 0.5 = 128.0, so
            // byte 128.
            pixel[redIndex] = (byte)(red * 255 + 0.5);
            pixel[greenIndex] = (byte)(green * 255 + 0.5);
            pixel[blueIndex] = (byte)(blue * 255 + 0.5);
            // Byte offset column * 4 into the int row is that row's element column.
            Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Same scanline fill as the int strip overload, writing R, G, B, A bytes into a byte row.
    /// </summary>
    private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DeviceToken[] vertices)
    {
      var minY = vertices[0].lastId;
      var maxY = vertices[0].lastId;
      for (var i = 1; i < 3; i++)
      {
        if (minY > vertices[i].lastId)
          minY = vertices[i].lastId;
        if (maxY < vertices[i].lastId)
          maxY = vertices[i].lastId;
      }
      if (minY == maxY)
        return;
      var firstRow = (int)Math.Floor(minY);
      var lastRow = (int)Math.Ceiling(maxY);
      if (firstRow < 0)
        firstRow = 0;
      var width = surface.Width;
      var height = surface.Height;
      var pixel = new byte[4];
      var edgeX = new double[3];
      var edgeRed = new double[3];
      var edgeGreen = new double[3];
      var edgeBlue = new double[3];
      var redIndex = 0;
      var greenIndex = 1;
      var blueIndex = 2;
      var alphaIndex = 3;
      var bitmap = surface.Bitmap;
      pixel[alphaIndex] = (byte)alpha;
      if (lastRow >= height)
        lastRow = height - 1;
      for (var row = firstRow; row <= lastRow; row++)
      {
        var count = 0;
        for (var edge = 0; edge < 3; edge++)
        {
          var start = vertices[edge];
          var end = vertices[(edge + 1) % 3];
          if (IntersectScanline(row, start.outputAvailable, start.lastId, end.outputAvailable, end.lastId, ref edgeX[count]))
          {
            edgeRed[count] = start.lastFilter + (end.lastFilter - start.lastFilter) * (row - start.lastId) / (end.lastId - start.lastId);
            edgeGreen[count] = start.handlerSet + (end.handlerSet - start.handlerSet) * (row - start.lastId) / (end.lastId - start.lastId);
            edgeBlue[count] = start.previousFilter + (end.previousFilter - start.previousFilter) * (row - start.lastId) / (end.lastId - start.lastId);
            count++;
          }
        }
        if (count == 2)
        {
          int spanStart;
          int spanEnd;
          int first;
          int second;
          if (edgeX[0] < edgeX[1])
          {
            spanStart = (int)Math.Floor(edgeX[0]);
            spanEnd = (int)Math.Ceiling(edgeX[1]);
            first = 0;
            second = 1;
          }
          else
          {
            spanStart = (int)Math.Floor(edgeX[1]);
            spanEnd = (int)Math.Ceiling(edgeX[0]);
            first = 1;
            second = 0;
          }
          var startColumn = spanStart;
          var endColumn = spanEnd;
          if (startColumn < 0)
            startColumn = 0;
          if (endColumn > width)
            endColumn = width;
          var redStep = (edgeRed[second] - edgeRed[first]) / (spanEnd - spanStart);
          var greenStep = (edgeGreen[second] - edgeGreen[first]) / (spanEnd - spanStart);
          var blueStep = (edgeBlue[second] - edgeBlue[first]) / (spanEnd - spanStart);
          var red = edgeRed[first] + (startColumn - spanStart) * redStep;
          var green = edgeGreen[first] + (startColumn - spanStart) * greenStep;
          var blue = edgeBlue[first] + (startColumn - spanStart) * blueStep;
          for (var column = startColumn; column < endColumn; column++)
          {
            red += redStep;
            green += greenStep;
            blue += blueStep;
            pixel[redIndex] = (byte)(red * 255 + 0.5);
            pixel[greenIndex] = (byte)(green * 255 + 0.5);
            pixel[blueIndex] = (byte)(blue * 255 + 0.5);
            // With four bytes per pixel, column * 4 is the pixel's first byte.
            Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Draws a function-based shading into a whole-surface PdfRenderingSurface whose Bitmap is one
    /// flat row-major array, so the pixel at (row, column) is element row * width + column. The
    /// surface is tested for its int or byte form, and a surface of any other type is left
    /// unchanged.
    /// </summary>
    internal static void SplitRegistry(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var inverseMatrix = GetInverseShadingMatrix(shading, matrix);
      if (inverseMatrix == null)
        return;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
        return;
      var xMin = domain.GetElementAsNumber(0);
      var xMax = domain.GetElementAsNumber(1);
      var yMin = domain.GetElementAsNumber(2);
      var yMax = domain.GetElementAsNumber(3);
      var width = surface.Width;
      var height = surface.Height;
      var input = new double[2];
      var rgb = new byte[4];
      rgb[3] = (byte)alpha;
      // Int form: one packed 0xAARRGGBB value per element.
      if (surface is PdfIntRenderingSurface)
      {
        var bitmap = (surface as PdfIntRenderingSurface).Bitmap;
        for (var row = 0; row < height; row++)
        {
          for (var column = 0; column < width; column++)
          {
            double x = column;
            double y = row;
            inverseMatrix.TransformPoint(ref x, ref y);
            if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
            {
              input[0] = x;
              input[1] = y;
              var color = shading.CalculateColor(input);
              shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
              bitmap[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
            }
          }
        }
        // Returns here so the byte test below is not reached for an int surface.
        return;
      }
      if (surface is PdfByteRenderingSurface)
      {
        var bitmap = (surface as PdfByteRenderingSurface).Bitmap;
        for (var row = 0; row < height; row++)
        {
          for (var column = 0; column < width; column++)
          {
            double x = column;
            double y = row;
            inverseMatrix.TransformPoint(ref x, ref y);
            if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
            {
              input[0] = x;
              input[1] = y;
              var color = shading.CalculateColor(input);
              shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
              // With four bytes per pixel, the flat byte offset is the pixel index times 4.
              Buffer.BlockCopy(rgb, 0, bitmap, (row * width + column) * 4, 4);
            }
          }
        }
      }
    }

    /// <summary>
    /// Axial shading for a whole-surface PdfRenderingSurface. The byte order is chosen from the
    /// surface type at run time, and pixels are addressed in the flat row-major Bitmap.
    /// </summary>
    internal static void SearchAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
        return;
      var left = coords.GetElementAsNumber(0);
      var top = coords.GetElementAsNumber(1);
      var right = coords.GetElementAsNumber(2);
      var bottom = coords.GetElementAsNumber(3);
      double domainStart = 0;
      double domainEnd = 1;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          domainStart = domain.GetElementAsNumber(0);
          domainEnd = domain.GetElementAsNumber(1);
        }
      }
      var width = surface.Width;
      var height = surface.Height;
      var dx = right - left;
      var dy = bottom - top;
      var lengthSquared = dx * dx + dy * dy;
      var inverseMatrix = new PdfMatrix(matrix);
      inverseMatrix.Invert();
      // Held as System.Array so that one BlockCopy call below serves both the int and the byte
      // backing array.
      System.Array bitmap = null;
      var redIndex = 0;
      var greenIndex = 0;
      var blueIndex = 0;
      var alphaIndex = 0;
      if (surface is PdfIntRenderingSurface)
      {
        bitmap = (surface as PdfIntRenderingSurface).Bitmap;
        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else if (surface is PdfByteRenderingSurface)
      {
        redIndex = 0;
        greenIndex = 1;
        blueIndex = 2;
        alphaIndex = 3;
        bitmap = (surface as PdfByteRenderingSurface).Bitmap;
      }
      // A surface that is neither the int nor the byte form is left unchanged.
      if (bitmap == null)
        return;
      var input = new double[1];
      var colorTable = new byte[1024];
      var rgb = new byte[3];
      for (var index = 0; index < outputAvailable; index++)
      {
        input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
        colorTable[4 * index + alphaIndex] = (byte)alpha;
        colorTable[4 * index + redIndex] = rgb[0];
        colorTable[4 * index + greenIndex] = rgb[1];
        colorTable[4 * index + blueIndex] = rgb[2];
      }
      for (var row = 0; row < height; row++)
      {
        for (var column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverseMatrix.TransformPoint(ref x, ref y);
          var tableIndex = (int)(((x - left) * dx + (y - top) * dy) / lengthSquared * 255);
          if (tableIndex < 0)
          {
            if (!shading.Extend[0])
              continue;
            tableIndex = 0;
          }
          else if (tableIndex >= outputAvailable)
          {
            if (!shading.Extend[1])
              continue;
            tableIndex = 255;
          }
          // (row * width + column) * 4 is a byte offset that works for both forms: element row *
          // width + column of an int array, or that pixel's first byte of a byte array.
          Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);
        }
      }
    }

    /// <summary>
    /// Radial shading for a whole-surface PdfRenderingSurface. Root solving matches the strip
    /// overloads; the output byte order and array come from the surface's runtime type.
    /// </summary>
    internal static void HideSymbol(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
        return;
      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var r0 = coords.GetElementAsNumber(2);
      var x1 = coords.GetElementAsNumber(3);
      var y1 = coords.GetElementAsNumber(4);
      var r1 = coords.GetElementAsNumber(5);
      double domainStart = 0;
      double domainEnd = 1;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          domainStart = domain.GetElementAsNumber(0);
          domainEnd = domain.GetElementAsNumber(1);
        }
      }
      var coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
      var width = surface.Width;
      var height = surface.Height;
      var inverseMatrix = new PdfMatrix(matrix);
      inverseMatrix.Invert();
      var endCircleInside = false;
      if (r0 > r1)
      {
        if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
          endCircleInside = true;
      }
      System.Array bitmap = null;
      var redIndex = 0;
      var greenIndex = 0;
      var blueIndex = 0;
      var alphaIndex = 0;
      if (surface is PdfIntRenderingSurface)
      {
        bitmap = (surface as PdfIntRenderingSurface).Bitmap;
        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else if (surface is PdfByteRenderingSurface)
      {
        redIndex = 0;
        greenIndex = 1;
        blueIndex = 2;
        alphaIndex = 3;
        bitmap = (surface as PdfByteRenderingSurface).Bitmap;
      }
      // Stops before building the color table when the surface is neither the int nor the byte
      // form.
      if (bitmap == null)
        return;
      var input = new double[1];
      var colorTable = new byte[1024];
      var rgb = new byte[3];
      for (var index = 0; index < outputAvailable; index++)
      {
        input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
        colorTable[4 * index + alphaIndex] = (byte)alpha;
        colorTable[4 * index + redIndex] = rgb[0];
        colorTable[4 * index + greenIndex] = rgb[1];
        colorTable[4 * index + blueIndex] = rgb[2];
      }
      for (var row = 0; row < height; row++)
      {
        for (var column = 0; column < width; column++)
        {
          double x = column;
          double y = row;
          inverseMatrix.TransformPoint(ref x, ref y);
          var coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
          var coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
          double t;
          if (coefficientA == 0)
          {
            t = -coefficientC / coefficientB;
          }
          else
          {
            var discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
            if (discriminant < 0)
              continue;
            var root = Math.Sqrt(discriminant);
            double lower;
            double upper;
            if (coefficientA > 0)
            {
              lower = (-coefficientB - root) / (2 * coefficientA);
              upper = (-coefficientB + root) / (2 * coefficientA);
            }
            else
            {
              upper = (-coefficientB - root) / (2 * coefficientA);
              lower = (-coefficientB + root) / (2 * coefficientA);
            }
            if (endCircleInside)
            {
              if (lower >= 0 || shading.Extend[0])
              {
                t = lower;
              }
              else
              {
                t = upper;
              }
            }
            else if (upper <= 1 || shading.Extend[1])
            {
              t = upper;
            }
            else
            {
              t = lower;
            }

            if (r0 + t * (r1 - r0) < 0)
              continue;
          }
          var tableIndex = (int)(t * 255);
          if (tableIndex < 0)
          {
            if (!shading.Extend[0])
              continue;
            tableIndex = 0;
          }
          if (tableIndex >= outputAvailable)
          {
            if (!shading.Extend[1])
              continue;
            tableIndex = 255;
          }
          // Uses the same flat byte offset as the axial whole-surface path.
          Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);
        }
      }
    }

    /// <summary>
    /// Free-form mesh walk for a whole-surface PdfRenderingSurface, calling the FillTriangle
    /// overload that tests the surface type.
    /// </summary>
    internal static void DetachProcess(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var reader = new ConditionQueue();
      if (!reader.ExitProject(shading))
        return;
      var triangle = new[] { new DeviceToken(), new DeviceToken(), new DeviceToken() };
      while (!reader.ResolveNode)
      {
        var vertex = new DeviceToken();
        var edgeFlag = reader.SelectAction(vertex, matrix, colorOptions);
        if (edgeFlag == 0)
        {
          triangle[0] = vertex;
          for (var i = 1; i < 3; i++)
          {
            reader.SelectAction(triangle[i], matrix, colorOptions);
          }
        }
        else
        {
          if (edgeFlag == 1)
          {
            triangle[0] = triangle[1];
          }
          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        FillTriangle(surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Lattice mesh walk for a whole-surface PdfRenderingSurface, with the same two-row alternation
    /// as the strip overloads.
    /// </summary>
    internal static void ViewImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
    {
      var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2)
        return;
      var reader = new ConditionQueue();
      if (!reader.ExitProject(shading))
        return;
      var vertices = new DeviceToken[verticesPerRow * 2];
      for (var i = 0; i < vertices.Length; i++)
      {
        vertices[i] = new DeviceToken();
      }
      if (!reader.RegisterBookmark(vertices, 0, verticesPerRow, matrix, colorOptions))
        return;
      var currentRow = 0;
      while (true)
      {
        var currentOffset = currentRow * verticesPerRow;
        var nextOffset = (1 - currentRow) * verticesPerRow;
        if (!reader.RegisterBookmark(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
          break;
        var triangle = new DeviceToken[3];
        for (var j = 1; j < verticesPerRow; j++)
        {
          triangle[0] = vertices[currentOffset + j];
          triangle[1] = vertices[nextOffset + j - 1];
          triangle[2] = vertices[currentOffset + j - 1];
          FillTriangle(surface, alpha, triangle);
          triangle[2] = vertices[nextOffset + j];
          FillTriangle(surface, alpha, triangle);
        }
        currentRow = 1 - currentRow;
      }
    }

    /// <summary>
    /// Scanline triangle fill for a whole-surface PdfRenderingSurface. Byte order and backing array
    /// follow the surface's runtime type, and pixels are addressed by flat row-major offset.
    /// </summary>
    private static void FillTriangle(PdfRenderingSurface surface, int alpha, DeviceToken[] vertices)
    {
      var minY = vertices[0].lastId;
      var maxY = vertices[0].lastId;
      for (var i = 1; i < 3; i++)
      {
        if (minY > vertices[i].lastId)
          minY = vertices[i].lastId;
        if (maxY < vertices[i].lastId)
          maxY = vertices[i].lastId;
      }
      if (minY == maxY)
        return;
      var firstRow = (int)Math.Floor(minY);
      var lastRow = (int)Math.Ceiling(maxY);
      if (firstRow < 0)
        firstRow = 0;
      var width = surface.Width;
      var height = surface.Height;
      var pixel = new byte[4];
      var edgeX = new double[3];
      var edgeRed = new double[3];
      var edgeGreen = new double[3];
      var edgeBlue = new double[3];
      // System.Array lets the single BlockCopy call in the span loop write to either an int or a
      // byte backing array.
      System.Array bitmap = null;
      var redIndex = 0;
      var greenIndex = 0;
      var blueIndex = 0;
      var alphaIndex = 0;
      if (surface is PdfIntRenderingSurface)
      {
        bitmap = (surface as PdfIntRenderingSurface).Bitmap;
        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else if (surface is PdfByteRenderingSurface)
      {
        redIndex = 0;
        greenIndex = 1;
        blueIndex = 2;
        alphaIndex = 3;
        bitmap = (surface as PdfByteRenderingSurface).Bitmap;
      }
      // Set after the surface test, because the alpha slot depends on the byte order chosen there.
      pixel[alphaIndex] = (byte)alpha;
      if (lastRow >= height)
        lastRow = height - 1;
      for (var row = firstRow; row <= lastRow; row++)
      {
        var count = 0;
        for (var edge = 0; edge < 3; edge++)
        {
          var start = vertices[edge];
          var end = vertices[(edge + 1) % 3];
          if (IntersectScanline(row, start.outputAvailable, start.lastId, end.outputAvailable, end.lastId, ref edgeX[count]))
          {
            edgeRed[count] = start.lastFilter + (end.lastFilter - start.lastFilter) * (row - start.lastId) / (end.lastId - start.lastId);
            edgeGreen[count] = start.handlerSet + (end.handlerSet - start.handlerSet) * (row - start.lastId) / (end.lastId - start.lastId);
            edgeBlue[count] = start.previousFilter + (end.previousFilter - start.previousFilter) * (row - start.lastId) / (end.lastId - start.lastId);
            count++;
          }
        }
        if (count == 2)
        {
          int spanStart;
          int spanEnd;
          int first;
          int second;
          if (edgeX[0] < edgeX[1])
          {
            spanStart = (int)Math.Floor(edgeX[0]);
            spanEnd = (int)Math.Ceiling(edgeX[1]);
            first = 0;
            second = 1;
          }
          else
          {
            spanStart = (int)Math.Floor(edgeX[1]);
            spanEnd = (int)Math.Ceiling(edgeX[0]);
            first = 1;
            second = 0;
          }
          var startColumn = spanStart;
          var endColumn = spanEnd;
          if (startColumn < 0)
            startColumn = 0;
          if (endColumn > width)
            endColumn = width;
          var redStep = (edgeRed[second] - edgeRed[first]) / (spanEnd - spanStart);
          var greenStep = (edgeGreen[second] - edgeGreen[first]) / (spanEnd - spanStart);
          var blueStep = (edgeBlue[second] - edgeBlue[first]) / (spanEnd - spanStart);
          var red = edgeRed[first] + (startColumn - spanStart) * redStep;
          var green = edgeGreen[first] + (startColumn - spanStart) * greenStep;
          var blue = edgeBlue[first] + (startColumn - spanStart) * blueStep;
          for (var column = startColumn; column < endColumn; column++)
          {
            red += redStep;
            green += greenStep;
            blue += blueStep;
            pixel[redIndex] = (byte)(red * 255 + 0.5);
            pixel[greenIndex] = (byte)(green * 255 + 0.5);
            pixel[blueIndex] = (byte)(blue * 255 + 0.5);
            // Byte offset of the pixel in the flat array, valid for both backing types.
            Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
          }
        }
      }
    }
  }
}
