/*
 * Rasterizes PDF shadings straight into pixel buffers: function-driven fills, axial and radial
 * gradients, and triangle meshes in free-form and lattice form. Each kind has three overloads with
 * the same arithmetic. Two serve strip surfaces whose Bitmap holds one int or byte array per row,
 * and one serves a whole PdfRenderingSurface whose flat int or byte bitmap is picked at run time
 * by as-casts. The gradient fills map each device pixel back through an inverted matrix into
 * shading space and color it there, either by calling shading.CalculateColor and
 * ColorSpace.ConvertToRgb directly or through a 256-entry palette built once per call. The mesh
 * fills first prime a Bookmark with SearchPane, then pull vertices from it with NavigateLine or
 * ShowOutline, group them into triangles, and scan-convert each triangle in CleanDatabase, which
 * uses ReduceTeltanex for the edge crossings. Pixels are written as B,G,R,A bytes into int storage
 * and R,G,B,A into byte storage, and nothing is kept between calls.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
  /// <summary>
  /// Holds only static rasterizers; every method writes into the surface it is given and allocates
  /// its own scratch arrays on each call.
  /// </summary>
  class FormEditor
  {
    internal const int lockHeader = 256;

    /// <summary>
    /// Builds the transform that takes a device pixel back into the shading's own coordinates: the
    /// inverse of matrix combined with the inverse of the shading dictionary's optional Matrix
    /// entry. When the dictionary has no Matrix array, a default-constructed PdfMatrix stands in
    /// for that part. Invert is applied to new PdfMatrix instances built from the inputs, never to
    /// the matrix argument itself.
    /// </summary>
    private static PdfMatrix UnregisterIcon(GraphicShading shading, PdfMatrix matrix)
    {
      var shadingMatrix = new PdfMatrix();
      // The six numbers are read in array order as the matrix elements; an entry that is absent or
      // not an array leaves the default in place.
      var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
      if (matrixArray != null)
      {
        shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
          matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
      }
      var result = new PdfMatrix(matrix);
      result.Invert();
      var shadingInverse = new PdfMatrix(shadingMatrix);
      shadingInverse.Invert();
      // Joins both inverses into one transform, so ProcessToolbar needs only a single
      // TransformPoint per pixel.
      result.Multiply(shadingInverse, true);
      return result;
    }

    /// <summary>
    /// Finds where the horizontal scanline at row y crosses the edge from (startX,startY) to
    /// (endX,endY), stores that x in intersectX and returns true. Horizontal edges return false,
    /// since they have no single crossing and the formula would divide by zero. Rows outside the
    /// edge's y span also return false, and both endpoints count as inside. Example: the edge (0,0)
    /// to (10,20) at y = 5 gives 0 + 10*5/20 = 2.5. On false, intersectX keeps its old value.
    /// </summary>
    private static bool ReduceTeltanex(int y, double startX, double startY, double endX, double endY, ref double intersectX)
    {
      if (startY == endY)
      {
        return false;
      }
      // These two checks cover edges running up or down without swapping endpoints, so the
      // interpolation below always runs from start to end.
      if (startY < endY && (y < startY || y > endY))
      {
        return false;
      }
      if (startY > endY && (y < endY || y > startY))
      {
        return false;
      }

      intersectX = startX + (endX - startX) * (y - startY) / (endY - startY);
      return true;
    }

    /// <summary>
    /// Fills a strip with a function-driven shading. Each pixel is mapped into shading space and,
    /// if it lands inside the Domain rectangle, colored by evaluating the shading at that (x,y)
    /// point. Pixels outside the rectangle are not written, so the bitmap keeps whatever they held.
    /// Each pixel is packed into one int with alpha in the top byte, then red, green and blue.
    /// </summary>
    internal static void ProcessToolbar(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var inverse = UnregisterIcon(shading, matrix);
      if (inverse == null)
      {
        return;
      }

      // Domain is read as xMin xMax yMin yMax. When it is absent, the unit square [0,1]x[0,1] is
      // assumed, and an array shorter than four numbers aborts without drawing.
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
      {
        return;
      }

      var xMin = domain.GetElementAsNumber(0);
      var xMax = domain.GetElementAsNumber(1);
      var yMin = domain.GetElementAsNumber(2);
      var yMax = domain.GetElementAsNumber(3);
      var width = (int)surface.Width;
      var height = (int)surface.Height;
      var point = new double[2];
      // The fourth byte holds alpha. Red, green and blue are taken from indices 0 to 2 after each
      // ConvertToRgb call, and the one array is reused for every pixel.
      byte[] rgb = { 0, 0, 0, (byte)alpha };
      var bitmap = surface.Bitmap;

      for (var iy = 0; iy < height; iy++)
      {
        for (var ix = 0; ix < width; ix++)
        {
          double x = ix;
          double y = iy;
          // Integer pixel coordinates are mapped with no half-pixel offset, and the bounds test
          // treats the Domain edges as inside.
          inverse.TransformPoint(ref x, ref y);
          if (x < xMin || x > xMax || y < yMin || y > yMax)
          {
            continue;
          }

          point[0] = x;
          point[1] = y;
          var color = shading.CalculateColor(point);
          shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
          // Packs the pixel as 0xAARRGGBB; alpha 255 with rgb (255,128,0) gives 0xFFFF8000. With
          // alpha above 127 the shift sets the sign bit, which is how this packing stores such
          // alphas in an int.
          bitmap[iy][ix] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];

        }
      }
    }

    /// <summary>
    /// Uses the same mapping and Domain clipping as the int overload, but stores each pixel as four
    /// consecutive bytes R, G, B, A in the row array.
    /// </summary>
    internal static void ProcessToolbar(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var inverse = UnregisterIcon(shading, matrix);
      if (inverse == null)
      {
        return;
      }

      // Uses the same unit-square default and four-number requirement as the int overload.
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
      {
        return;
      }

      var xMin = domain.GetElementAsNumber(0);
      var xMax = domain.GetElementAsNumber(1);
      var yMin = domain.GetElementAsNumber(2);
      var yMax = domain.GetElementAsNumber(3);
      var width = (int)surface.Width;
      var height = (int)surface.Height;
      var point = new double[2];
      byte[] rgb = { 0, 0, 0, (byte)alpha };
      var bitmap = surface.Bitmap;

      for (var iy = 0; iy < height; iy++)
      {
        for (var ix = 0; ix < width; ix++)
        {
          double x = ix;
          double y = iy;
          inverse.TransformPoint(ref x, ref y);
          if (x < xMin || x > xMax || y < yMin || y > yMax)
          {
            continue;
          }

          point[0] = x;
          point[1] = y;
          var color = shading.CalculateColor(point);
          shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
          // Copies the whole rgb scratch array, including its preset alpha byte, so pixel ix fills
          // bytes 4*ix to 4*ix+3 of row iy.
          System.Buffer.BlockCopy(rgb, 0, bitmap[iy], ix * 4, 4);
        }
      }
    }

    /// <summary>
    /// Draws an axial gradient along the line from (x0,y0) to (x1,y1) given in Coords. A 256-color
    /// palette is sampled once across the Domain; then each pixel is projected onto the axis and
    /// painted with the palette entry for its parameter t. Pixels before the start or past the end
    /// get the end colors only when the matching Extend flag is set, and are skipped otherwise.
    /// Only matrix is inverted here; the shading dictionary's Matrix entry is not read.
    /// </summary>
    internal static void FreeToolbar(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      // With fewer than four coordinates there is no axis to project onto, so nothing is drawn.
      if (coords == null || coords.Length < 4)
      {
        return;
      }

      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var x1 = coords.GetElementAsNumber(2);
      var y1 = coords.GetElementAsNumber(3);
      var tMin = 0.0;
      var tMax = 1.0;
      // Domain gives the function input used at t = 0 and t = 1; a missing or one-element array
      // keeps the default range 0 to 1.
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      int width = (int)surface.Width;
      int height = (int)surface.Height;


      var dx = x1 - x0;
      var dy = y1 - y0;
      // The squared axis length normalizes the dot product below, so t is 0 at (x0,y0) and 1 at
      // (x1,y1) without taking a square root.
      var lengthSquared = dx * dx + dy * dy;
      var inverse = new PdfMatrix(matrix);
      inverse.Invert();
      var bitmap = surface.Bitmap;
      const int count = 0x100;
      // Each palette entry is laid out as B, G, R, A bytes. After BlockCopy into an int row on a
      // little-endian machine, the int then reads as 0xAARRGGBB, the same packing ProcessToolbar
      // writes.
      var alphaIndex = 3;
      var redIndex = 2;
      var greenIndex = 1;
      var blueIndex = 0;
      var input = new double[1];
      var palette = new byte[count * 4];
      var rgb = new byte[3];

      for (var i = 0; i < count; i++)
      {
        // Entry i samples the Domain at tMin + (tMax - tMin) * i / 256. With the default domain,
        // entry 0 is 0.0, entry 128 is 0.5 and entry 255 is about 0.996.
        input[0] = (tMax - tMin) * i / count + tMin;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
        palette[4 * i + alphaIndex] = (byte)alpha;
        palette[4 * i + redIndex] = rgb[0];
        palette[4 * i + greenIndex] = rgb[1];
        palette[4 * i + blueIndex] = rgb[2];
      }

      for (var y = 0; y < height; y++)
      {
        for (var x = 0; x < width; x++)
        {
          double px = x;
          double py = y;
          inverse.TransformPoint(ref px, ref py);
          // Takes the scalar projection of the shading-space point onto the axis. Example: for the
          // axis (0,0) to (100,0) and a pixel mapped to (25,40), t = (25*100 + 40*0) / 10000 =
          // 0.25, which gives index 63.
          var t = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;

          // The cast truncates toward zero, so any t strictly between -1/255 and 256/255 lands in
          // 0..255 without reaching the Extend checks.
          var index = (int)(t * 255);
          if (index < 0)
          {
            // Extend[0] controls the region before the start point; without it the pixel is left
            // unwritten.
            if (!shading.Extend[0])
            {
              continue;
            }

            index = 0;
          }
          else if (index >= count)
          {
            // Extend[1] does the same past the end point, clamping to the last palette entry.
            if (!shading.Extend[1])
            {
              continue;
            }

            index = 255;
          }

          // BlockCopy counts in bytes, so byte offset x*4 in the int row is element x, and the
          // four palette bytes become that one int.
          System.Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
        }
      }
    }

    /// <summary>
    /// Byte-surface twin of the axial fill above. Projection, palette sampling and Extend rules are
    /// identical; only the palette byte order differs, matching a row of raw R, G, B, A bytes.
    /// </summary>
    internal static void FreeToolbar(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
      {
        return;
      }

      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var x1 = coords.GetElementAsNumber(2);
      var y1 = coords.GetElementAsNumber(3);
      var tMin = 0.0;
      var tMax = 1.0;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      int width = (int)surface.Width;
      int height = (int)surface.Height;


      var dx = x1 - x0;
      var dy = y1 - y0;
      var lengthSquared = dx * dx + dy * dy;
      var inverse = new PdfMatrix(matrix);
      inverse.Invert();
      // Byte rows take R, G, B, A order, unlike the B, G, R, A order used for int rows.
      const int redIndex = 0;
      const int greenIndex = 1;
      const int blueIndex = 2;
      const int alphaIndex = 3;
      var bitmap = surface.Bitmap;
      const int count = 0x100;
      var input = new double[1];
      var palette = new byte[count * 4];
      var rgb = new byte[3];

      for (var i = 0; i < count; i++)
      {
        input[0] = (tMax - tMin) * i / count + tMin;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
        palette[4 * i + alphaIndex] = (byte)alpha;
        palette[4 * i + redIndex] = rgb[0];
        palette[4 * i + greenIndex] = rgb[1];
        palette[4 * i + blueIndex] = rgb[2];
      }

      for (var y = 0; y < height; y++)
      {
        for (var x = 0; x < width; x++)
        {
          double px = x;
          double py = y;
          inverse.TransformPoint(ref px, ref py);
          // Here px and py already hold the shading-space position, so this is the same normalized
          // projection as in the int overload.
          var t = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;

          var index = (int)(t * 255);
          if (index < 0)
          {
            if (!shading.Extend[0])
            {
              continue;
            }

            index = 0;
          }
          else if (index >= count)
          {
            if (!shading.Extend[1])
            {
              continue;
            }

            index = 255;
          }

          // Offset x*4 is the first byte of pixel x in this byte row.
          System.Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
        }
      }
    }

    /// <summary>
    /// Draws a radial gradient between the start circle (x0,y0,r0) and the end circle (x1,y1,r1)
    /// from Coords. For each pixel it solves for the t whose circle passes through the pixel; that
    /// circle has center c0 + t(c1 - c0) and radius r0 + t(r1 - r0). It picks one root by the
    /// Extend flags and how the circles nest, then paints the palette entry for that t. Pixels with
    /// no real solution, or whose chosen circle has a negative radius, are skipped.
    /// </summary>
    internal static void SelectDevice(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
      {
        return;
      }

      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var r0 = coords.GetElementAsNumber(2);
      var x1 = coords.GetElementAsNumber(3);
      var y1 = coords.GetElementAsNumber(4);
      var r1 = coords.GetElementAsNumber(5);
      var tMin = 0.0;
      var tMax = 1.0;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1)
      {
        tMin = domain.GetElementAsNumber(0);
        tMax = domain.GetElementAsNumber(1);
      }

      // Leading coefficient of the quadratic |p - c(t)|^2 = r(t)^2 expanded in t: the squared
      // center distance minus the squared radius change. It is the same for every pixel, so it is
      // computed once. It is zero when the radius difference equals the center distance, and the
      // equation then becomes linear.
      var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
      int width = (int)surface.Width;
      int height = (int)surface.Height;
      var inverse = new PdfMatrix(matrix);
      inverse.Invert();
      var innerCircle = false;
      // innerCircle is set when the smaller end circle lies wholly inside the start circle, that
      // is, when the center distance is below r0 - r1; the lower root is then preferred. The
      // distance is truncated to an int before the test, so 4.9 counts as 4.
      if (r0 > r1)
      {
        var centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
        if (centerDistance < r0 - r1)
        {
          innerCircle = true;
        }
      }

      // Uses B, G, R, A palette order for int rows, as in the axial fill.
      const int redIndex = 2;
      const int greenIndex = 1;
      const int blueIndex = 0;
      const int alphaIndex = 3;
      var bits = surface.Bitmap;
      const int count = 0x100;
      var input = new double[1];
      var palette = new byte[count * 4];
      var rgb = new byte[3];

      for (var i = 0; i < count; i++)
      {
        input[0] = (tMax - tMin) * i / count + tMin;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
        palette[4 * i + alphaIndex] = (byte)alpha;
        palette[4 * i + redIndex] = rgb[0];
        palette[4 * i + greenIndex] = rgb[1];
        palette[4 * i + blueIndex] = rgb[2];
      }

      for (var y = 0; y < height; y++)
      {
        for (var x = 0; x < width; x++)
        {
          double px = x;
          double py = y;
          inverse.TransformPoint(ref px, ref py);
          // Linear and constant terms for this pixel, with q = p - c0 and d = c1 - c0: quadB =
          // -2(q·d + r0(r1 - r0)) and quadC = q·q - r0^2.
          var quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
          var quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
          double t;
          // Linear case: the t^2 term vanishes and t = -quadC / quadB. The negative-radius test
          // further down does not run on this path.
          if (quadA == 0)
          {
            t = -quadC / quadB;
          }
          else
          {
            var discriminant = quadB * quadB - 4 * quadA * quadC;
            // A negative discriminant means no circle in the family passes through this pixel, so
            // it is left untouched.
            if (discriminant < 0)
            {
              continue;
            }

            var root = Math.Sqrt(discriminant);
            double tLow, tHigh;
            // Dividing by a negative quadA swaps the order of the roots, so the two branches
            // assign them so that tLow <= tHigh either way. Example: concentric circles at (0,0)
            // with r0 = 0 and r1 = 100 give quadA = -10000. A pixel at distance 50 has quadB = 0,
            // quadC = 2500 and root = 10000, so tHigh = 0.5 and tLow = -0.5.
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

            // For a nested end circle the lower t wins, unless it lies before the start and
            // Extend[0] is off. Otherwise the higher t wins, unless it lies past the end and
            // Extend[1] is off. In the concentric example, tHigh = 0.5 <= 1, so t = 0.5 and the
            // palette index is 127.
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
            else if (tHigh <= 1 || shading.Extend[1])
            {
              t = tHigh;
            }
            else
            {
              t = tLow;
            }

            // Rejects a t whose interpolated radius is negative, so pixels reachable only through
            // such circles are not painted.
            if (r0 + t * (r1 - r0) < 0)
            {
              continue;
            }
          }

          // Uses the same truncating palette lookup and Extend clamping as the axial fill.
          var index = (int)(t * 255);

          if (index < 0)
          {
            if (!shading.Extend[0])
            {
              continue;
            }

            index = 0;
          }
          else if (index >= count)
          {
            if (!shading.Extend[1])
            {
              continue;
            }

            index = 255;
          }

          // Row y is an int array, and byte offset x*4 lands on its element x.
          System.Buffer.BlockCopy(palette, index * 4, bits[y], x * 4, 4);

        }
      }
    }

    /// <summary>
    /// Byte-surface version of the radial fill, with identical root solving and selection. The
    /// palette bytes are in R, G, B, A order and each row is treated as a byte array.
    /// </summary>
    internal static void SelectDevice(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
      {
        return;
      }

      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var r0 = coords.GetElementAsNumber(2);
      var x1 = coords.GetElementAsNumber(3);
      var y1 = coords.GetElementAsNumber(4);
      var r1 = coords.GetElementAsNumber(5);
      var tMin = 0.0;
      var tMax = 1.0;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      int width = (int)surface.Width;
      int height = (int)surface.Height;
      var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

      var inverse = new PdfMatrix(matrix);
      inverse.Invert();
      var innerCircle = false;
      if (r0 > r1)
      {
        var centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
        if (centerDistance < r0 - r1)
        {
          innerCircle = true;
        }
      }

      // Uses R, G, B, A order for byte rows.
      const int redIndex = 0;
      const int greenIndex = 1;
      const int blueIndex = 2;
      const int alphaIndex = 3;
      var bitmap = surface.Bitmap;
      const int count = 0x100;
      var input = new double[1];
      var palette = new byte[count * 4];
      var rgb = new byte[3];

      for (var i = 0; i < count; i++)
      {
        input[0] = (tMax - tMin) * i / count + tMin;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
        palette[4 * i + alphaIndex] = (byte)alpha;
        palette[4 * i + redIndex] = rgb[0];
        palette[4 * i + greenIndex] = rgb[1];
        palette[4 * i + blueIndex] = rgb[2];
      }

      for (var iy = 0; iy < height; iy++)
      {
        for (var ix = 0; ix < width; ix++)
        {
          double x = ix;
          double y = iy;
          inverse.TransformPoint(ref x, ref y);
          // x and y hold the shading-space position at this point, so these are the same per-pixel
          // quadratic terms as in the int overload.
          var quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
          var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
          double t;
          if (quadA == 0)
          {
            t = -quadC / quadB;
          }
          else
          {
            var discriminant = quadB * quadB - 4 * quadA * quadC;
            if (discriminant < 0)
            {
              continue;
            }

            var root = Math.Sqrt(discriminant);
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

            // Same root choice as above: the nested case favors the lower t, and every other case
            // favors the higher t subject to the Extend flags.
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
            else if (tHigh <= 1 || shading.Extend[1])
            {
              t = tHigh;
            }
            else
            {
              t = tLow;
            }

            if (r0 + t * (r1 - r0) < 0)
            {
              continue;
            }
          }

          var index = (int)(t * 255);

          if (index < 0)
          {
            if (!shading.Extend[0])
            {
              continue;
            }

            index = 0;
          }
          else if (index >= count)
          {
            if (!shading.Extend[1])
            {
              continue;
            }

            index = 255;
          }

          // Byte offset ix*4 is the first of pixel ix's four bytes in row iy.
          System.Buffer.BlockCopy(palette, index * 4, bitmap[iy], ix * 4, 4);

        }
      }
    }

    /// <summary>
    /// Renders a free-form triangle mesh. After SearchPane primes a Bookmark, vertices are read one
    /// at a time with NavigateLine until its UncheckDevice property turns true. The flag returned
    /// with each vertex decides whether it starts a new triangle or extends the previous one across
    /// a shared edge, and each resulting triangle goes straight to CleanDatabase.
    /// </summary>
    internal static void DisconnectBookmark(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha,
      int intent)
    {
      var bookmark = new Bookmark();
      if (!bookmark.SearchPane(shading))
      {
        return;
      }

      // The three slots are shifted by reference, which is why each incoming vertex gets a fresh
      // MemoryTable instead of overwriting an object another slot still points to.
      var triangle = new[] { new MemoryTable(), new MemoryTable(), new MemoryTable() };
      while (!bookmark.UncheckDevice)
      {
        var vertex = new MemoryTable();
        var flag = bookmark.NavigateLine(vertex, matrix, intent);
        // Flag 0 starts a new triangle from this vertex plus the next two read from the stream;
        // the flags of those two are ignored.
        if (flag == 0)
        {
          triangle[0] = vertex;
          for (var i = 1; i < 3; i++)
          {
            bookmark.NavigateLine(triangle[i], matrix, intent);
          }
        }
        else
        {
          // Flag 1 keeps slots 1 and 2 as the shared edge, and any other nonzero flag keeps slots
          // 0 and 2. Example: after triangle (A,B,C), flag 1 with D gives (B,C,D) and flag 2 with
          // D gives (A,C,D).
          if (flag == 1)
          {
            triangle[0] = triangle[1];
          }

          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        // Each pass fills exactly one triangle, whether the vertex started a new one or extended
        // the last.
        CleanDatabase(surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Byte-surface counterpart of the free-form mesh loop. Stream reading and flag handling are
    /// identical; only the CleanDatabase overload differs.
    /// </summary>
    internal static void DisconnectBookmark(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha,
      int intent)
    {
      var bookmark = new Bookmark();
      if (!bookmark.SearchPane(shading))
      {
        return;
      }

      var triangle = new[] { new MemoryTable(), new MemoryTable(), new MemoryTable() };
      while (!bookmark.UncheckDevice)
      {
        var vertex = new MemoryTable();
        var flag = bookmark.NavigateLine(vertex, matrix, intent);
        if (flag == 0)
        {
          triangle[0] = vertex;
          for (var i = 1; i < 3; i++)
          {
            bookmark.NavigateLine(triangle[i], matrix, intent);
          }
        }
        else
        {
          if (flag == 1)
          {
            triangle[0] = triangle[1];
          }

          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        CleanDatabase(surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Renders a lattice mesh. ShowOutline reads VerticesPerRow vertices at a time into one half of
    /// a two-row buffer. Each pair of neighboring rows is split into quads of two triangles for
    /// CleanDatabase. The method returns as soon as ShowOutline reports false, and that is also the
    /// only way the loop ends.
    /// </summary>
    internal static void AddConfig(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      // A row needs at least two vertices to form a quad. The upper limit keeps verticesPerRow * 2
      // from overflowing int when the buffer is sized, and a missing key yields 0, so nothing is
      // drawn.
      if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
      {
        return;
      }

      var bookmark = new Bookmark();
      if (!bookmark.SearchPane(shading))
      {
        return;
      }

      // Holds two rows back to back, at indices 0..n-1 and n..2n-1. The halves trade roles as
      // current and next, so each row is read once and then reused as the top of the following
      // band.
      var rows = new MemoryTable[verticesPerRow * 2];
      for (var i = 0; i < rows.Length; i++)
      {
        rows[i] = new MemoryTable();
      }

      // The first row only primes the buffer; triangles appear once a second row has been read.
      if (!bookmark.ShowOutline(rows, 0, verticesPerRow, matrix, intent))
      {
        return;
      }

      var rowSelector = 0;
      while (true)
      {
        // rowSelector toggles between 0 and 1 to swap the halves. Example with 3 vertices per row:
        // the first band reads into 3..5 and uses 0..2 as current, and the next band reads into
        // 0..2 and uses 3..5.
        var currentOffset = rowSelector * verticesPerRow;
        var nextOffset = (1 - rowSelector) * verticesPerRow;

        if (!bookmark.ShowOutline(rows, nextOffset, verticesPerRow, matrix, intent))
        {
          return;
        }

        var triangle = new MemoryTable[3];
        // Columns i-1 and i of both rows form a quad, split along the diagonal from current i to
        // next i-1. With 3 per row and rowSelector 0, i = 1 gives triangles (r1, r3, r0) and (r1,
        // r3, r4).
        for (var i = 1; i < verticesPerRow; i++)
        {
          triangle[0] = rows[currentOffset + i];
          triangle[1] = rows[nextOffset + i - 1];
          triangle[2] = rows[currentOffset + i - 1];
          CleanDatabase(surface, alpha, triangle);
          triangle[2] = rows[nextOffset + i];
          CleanDatabase(surface, alpha, triangle);
        }

        // The freshly read row becomes current, and the old current half is overwritten by the
        // next ShowOutline call.
        rowSelector = 1 - rowSelector;
      }
    }

    /// <summary>
    /// Lattice mesh for byte strip surfaces, with the same buffer rotation and quad split as the
    /// int overload.
    /// </summary>
    internal static void AddConfig(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
      {
        return;
      }

      var bookmark = new Bookmark();
      if (!bookmark.SearchPane(shading))
      {
        return;
      }

      var rows = new MemoryTable[verticesPerRow * 2];
      for (var i = 0; i < rows.Length; i++)
      {
        rows[i] = new MemoryTable();
      }

      if (!bookmark.ShowOutline(rows, 0, verticesPerRow, matrix, intent))
      {
        return;
      }

      var rowSelector = 0;
      while (true)
      {
        var currentOffset = rowSelector * verticesPerRow;
        var nextOffset = (1 - rowSelector) * verticesPerRow;

        if (!bookmark.ShowOutline(rows, nextOffset, verticesPerRow, matrix, intent))
        {
          return;
        }

        var triangle = new MemoryTable[3];
        for (var i = 1; i < verticesPerRow; i++)
        {
          triangle[0] = rows[currentOffset + i];
          triangle[1] = rows[nextOffset + i - 1];
          triangle[2] = rows[currentOffset + i - 1];
          CleanDatabase(surface, alpha, triangle);
          triangle[2] = rows[nextOffset + i];
          CleanDatabase(surface, alpha, triangle);
        }

        rowSelector = 1 - rowSelector;
      }
    }

    /// <summary>
    /// Scan-converts one Gouraud-shaded triangle into an int strip surface. Each vertex's
    /// lockHeader and lastVariable serve as pixel x and y, and activeSession, session and
    /// containerDisposed as red, green and blue in the 0..1 range. For each covered row it finds
    /// where the edges cross and interpolates their colors along the edges. It then fills the span
    /// between the two crossings, interpolating colors linearly in x.
    /// </summary>
    private static void CleanDatabase(PdfStripRenderingSurface<int> surface, int alpha, MemoryTable[] vertices)
    {
      var minY = vertices[0].lastVariable;
      var maxY = vertices[0].lastVariable;
      for (var i = 1; i < 3; i++)
      {
        if (minY > vertices[i].lastVariable)
        {
          minY = vertices[i].lastVariable;
        }

        if (maxY < vertices[i].lastVariable)
        {
          maxY = vertices[i].lastVariable;
        }
      }

      // If all three vertices share one y, the triangle has zero height and no row to fill.
      if (minY == maxY)
      {
        return;
      }

      // Rows run from floor(minY) to ceil(maxY), clipped to 0..height-1. Example: y values 2.3,
      // 7.8 and 5.0 on a 6-row surface give rows 2 through 5.
      var startRow = (int)Math.Floor(minY);
      var endRow = (int)Math.Ceiling(maxY);
      if (startRow < 0)
      {
        startRow = 0;
      }

      var width = surface.Width;
      var height = surface.Height;
      var pixel = new byte[4];
      // The arrays have three slots although a filled row uses two, so a row that meets all three
      // edges is counted without running past the end.
      var edgeX = new double[3];
      var edgeRed = new double[3];
      var edgeGreen = new double[3];
      var edgeBlue = new double[3];
      const int redIndex = 2;
      const int greenIndex = 1;
      const int blueIndex = 0;
      const int alphaIndex = 3;
      var bits = surface.Bitmap;
      pixel[alphaIndex] = (byte)alpha;

      if (endRow >= height)
      {
        endRow = height - 1;
      }

      for (var iy = startRow; iy <= endRow; iy++)
      {
        var edgeCount = 0;
        for (var i = 0; i < 3; i++)
        {
          var start = vertices[i];
          var end = vertices[(i + 1) % 3];

          // Endpoints count as on the edge, so a row passing through a vertex can register more
          // than two crossings.
          var found = ReduceTeltanex(iy, start.lockHeader, start.lastVariable, end.lockHeader, end.lastVariable, ref edgeX[edgeCount]);
          if (!found)
          {
            continue;
          }

          // Colors use the same fraction (iy - startY)/(endY - startY) as the x crossing. The
          // denominator is nonzero because ReduceTeltanex already rejected horizontal edges.
          edgeRed[edgeCount] = start.activeSession + (end.activeSession - start.activeSession) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeGreen[edgeCount] = start.session + (end.session - start.session) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeBlue[edgeCount] = start.containerDisposed + (end.containerDisposed - start.containerDisposed) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeCount++;
        }

        // A span needs exactly one left and one right end, so rows with any other crossing count
        // are skipped.
        if (edgeCount != 2)
        {
          continue;
        }

        int left, right, leftIndex, rightIndex;
        // Orders the crossings so the span runs left to right. Floor and ceil widen it to whole
        // pixels, and leftIndex and rightIndex keep each crossing's colors paired with its x.
        if (edgeX[0] < edgeX[1])
        {
          left = (int)Math.Floor(edgeX[0]);
          right = (int)Math.Ceiling(edgeX[1]);
          leftIndex = 0;
          rightIndex = 1;
        }
        else
        {
          left = (int)Math.Floor(edgeX[1]);
          right = (int)Math.Ceiling(edgeX[0]);
          leftIndex = 1;
          rightIndex = 0;
        }

        var startX = left;
        var endX = right;
        if (startX < 0)
        {
          startX = 0;
        }

        if (endX > width)
        {
          endX = width;
        }

        // Steps are taken over the unclipped span width, and the start color is advanced by
        // (startX - left) steps, so clipping at the left edge does not shift the gradient.
        // Example: red 0.2 at left = -2 and 0.6 at right = 6 gives a step of 0.05, and red 0.3 at
        // startX = 0.
        var redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
        var greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
        var blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
        double red = edgeRed[leftIndex] + (startX - left) * redStep;
        double green = edgeGreen[leftIndex] + (startX - left) * greenStep;
        double blue = edgeBlue[leftIndex] + (startX - left) * blueStep;
        for (var ix = startX; ix < endX; ix++)
        {
          red += redStep;
          green += greenStep;
          blue += blueStep;
          // Scales 0..1 to 0..255 with rounding, so 0.5 becomes 128.
          pixel[redIndex] = (byte)(red * 255 + 0.5);
          pixel[greenIndex] = (byte)(green * 255 + 0.5);
          pixel[blueIndex] = (byte)(blue * 255 + 0.5);
          // pixel holds B, G, R, A for int rows, and byte offset ix*4 fills int element ix of row
          // iy.
          System.Buffer.BlockCopy(pixel, 0, bits[iy], ix * 4, 4);
        }
      }
    }

    /// <summary>
    /// Triangle scan conversion for byte strip surfaces, using the same edge and span interpolation
    /// with pixels written in R, G, B, A byte order.
    /// </summary>
    private static void CleanDatabase(PdfStripRenderingSurface<byte> surface, int alpha, MemoryTable[] vertices)
    {
      var minY = vertices[0].lastVariable;
      var maxY = vertices[0].lastVariable;
      for (var i = 1; i < 3; i++)
      {
        if (minY > vertices[i].lastVariable)
        {
          minY = vertices[i].lastVariable;
        }

        if (maxY < vertices[i].lastVariable)
        {
          maxY = vertices[i].lastVariable;
        }
      }

      if (minY == maxY)
      {
        return;
      }

      var startRow = (int)Math.Floor(minY);
      var endRow = (int)Math.Ceiling(maxY);
      if (startRow < 0)
      {
        startRow = 0;
      }

      var width = surface.Width;
      var height = surface.Height;
      var pixel = new byte[4];
      var edgeX = new double[3];
      var edgeRed = new double[3];
      var edgeGreen = new double[3];
      var edgeBlue = new double[3];
      const int redIndex = 0;
      const int greenIndex = 1;
      const int blueIndex = 2;
      const int alphaIndex = 3;
      var bitmap = surface.Bitmap;
      pixel[alphaIndex] = (byte)alpha;

      if (endRow >= height)
      {
        endRow = height - 1;
      }

      for (var iy = startRow; iy <= endRow; iy++)
      {
        var edgeCount = 0;
        for (var i = 0; i < 3; i++)
        {
          var start = vertices[i];
          var end = vertices[(i + 1) % 3];

          var found = ReduceTeltanex(iy, start.lockHeader, start.lastVariable, end.lockHeader, end.lastVariable, ref edgeX[edgeCount]);
          if (!found)
          {
            continue;
          }

          edgeRed[edgeCount] = start.activeSession + (end.activeSession - start.activeSession) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeGreen[edgeCount] = start.session + (end.session - start.session) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeBlue[edgeCount] = start.containerDisposed + (end.containerDisposed - start.containerDisposed) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeCount++;
        }

        if (edgeCount != 2)
        {
          continue;
        }

        int left, right, leftIndex, rightIndex;
        if (edgeX[0] < edgeX[1])
        {
          left = (int)Math.Floor(edgeX[0]);
          right = (int)Math.Ceiling(edgeX[1]);
          leftIndex = 0;
          rightIndex = 1;
        }
        else
        {
          left = (int)Math.Floor(edgeX[1]);
          right = (int)Math.Ceiling(edgeX[0]);
          leftIndex = 1;
          rightIndex = 0;
        }

        var startX = left;
        var endX = right;
        if (startX < 0)
        {
          startX = 0;
        }

        if (endX > width)
        {
          endX = width;
        }

        var redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
        var greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
        var blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
        double red = edgeRed[leftIndex] + (startX - left) * redStep;
        double green = edgeGreen[leftIndex] + (startX - left) * greenStep;
        double blue = edgeBlue[leftIndex] + (startX - left) * blueStep;
        for (var ix = startX; ix < endX; ix++)
        {
          red += redStep;
          green += greenStep;
          blue += blueStep;
          pixel[redIndex] = (byte)(red * 255 + 0.5);
          pixel[greenIndex] = (byte)(green * 255 + 0.5);
          pixel[blueIndex] = (byte)(blue * 255 + 0.5);
          System.Buffer.BlockCopy(pixel, 0, bitmap[iy], ix * 4, 4);
        }
      }
    }

    /// <summary>
    /// Function-driven fill for a whole surface with one flat bitmap. The surface is tried first as
    /// PdfIntRenderingSurface and then as PdfByteRenderingSurface, and any other type draws
    /// nothing. Pixel (ix, iy) sits at flat index iy * width + ix.
    /// </summary>
    internal static void ProcessToolbar(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      var inverse = UnregisterIcon(shading, matrix);
      if (inverse == null)
      {
        return;
      }

      // Domain is read as x0 x1 y0 y1 here, with the same unit-square default as the strip
      // overloads.
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
      {
        return;
      }

      var x0 = domain.GetElementAsNumber(0);
      var x1 = domain.GetElementAsNumber(1);
      var y0 = domain.GetElementAsNumber(2);
      var y1 = domain.GetElementAsNumber(3);
      var width = (int)surface.Width;
      var height = (int)surface.Height;
      var point = new double[2];
      byte[] rgb = { 0, 0, 0, (byte)alpha };
      var intSurface = surface as PdfIntRenderingSurface;

      if (intSurface != null)
      {
        var intBitmap = intSurface.Bitmap;
        for (var iy = 0; iy < height; iy++)
        {
          for (var ix = 0; ix < width; ix++)
          {
            double x = ix;
            double y = iy;
            inverse.TransformPoint(ref x, ref y);
            if (x < x0 || x > x1 || y < y0 || y > y1)
            {
              continue;
            }

            point[0] = x;
            point[1] = y;
            var color = shading.CalculateColor(point);
            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
            // Flat int index: on a 100-wide surface, pixel (3, 2) is element 203.
            intBitmap[iy * width + ix] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
          }
        }
      }
      else
      {
        var byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface == null)
        {
          return;
        }

        var byteBitmap = byteSurface.Bitmap;
        for (var iy = 0; iy < height; iy++)
        {
          for (var ix = 0; ix < width; ix++)
          {
            double x = ix;
            double y = iy;
            inverse.TransformPoint(ref x, ref y);
            if (x < x0 || x > x1 || y < y0 || y > y1)
            {
              continue;
            }

            point[0] = x;
            point[1] = y;
            var color = shading.CalculateColor(point);
            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
            // The byte offset is four times the flat pixel index, and R, G, B, A are placed there.
            System.Buffer.BlockCopy(rgb, 0, byteBitmap, (iy * width + ix) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Axial fill for a flat-bitmap surface. The palette byte order is chosen from the concrete
    /// surface type before the palette is built, so one BlockCopy through an Array reference then
    /// serves both int and byte bitmaps.
    /// </summary>
    internal static void FreeToolbar(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
      {
        return;
      }

      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var x1 = coords.GetElementAsNumber(2);
      var y1 = coords.GetElementAsNumber(3);
      var tMin = 0.0;
      var tMax = 1.0;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      int width = (int)surface.Width;
      int height = (int)surface.Height;


      var dx = x1 - x0;
      var dy = y1 - y0;
      var lengthSquared = dx * dx + dy * dy;
      var inverse = new PdfMatrix(matrix);
      inverse.Invert();
      // Typed as Array so a single BlockCopy can target either an int[] or a byte[]. It stays null
      // when the surface is neither, and the method then returns before building the palette.
      Array bits = null;
      var redIndex = 0;
      var greenIndex = 0;
      var blueIndex = 0;
      var alphaIndex = 0;
      var intSurface = surface as PdfIntRenderingSurface;

      if (intSurface != null)
      {
        bits = intSurface.Bitmap;
        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else
      {
        var byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null)
        {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;
          bits = byteSurface.Bitmap;
        }
      }

      if (bits == null)
      {
        return;
      }

      const int count = 0x100;
      var input = new double[1];
      var palette = new byte[count * 4];
      var rgb = new byte[3];

      for (var i = 0; i < count; i++)
      {
        input[0] = (tMax - tMin) * i / count + tMin;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
        palette[4 * i + alphaIndex] = (byte)alpha;
        palette[4 * i + redIndex] = rgb[0];
        palette[4 * i + greenIndex] = rgb[1];
        palette[4 * i + blueIndex] = rgb[2];
      }

      for (var iy = 0; iy < height; iy++)
      {
        for (var ix = 0; ix < width; ix++)
        {
          double x = ix;
          double y = iy;
          inverse.TransformPoint(ref x, ref y);
          // Same normalized projection as in the strip overloads, with x and y now in shading
          // space.
          var t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;

          var i = (int)(t * 255);
          if (i < 0)
          {
            if (!shading.Extend[0])
            {
              continue;
            }

            i = 0;
          }
          else if (i >= count)
          {
            if (!shading.Extend[1])
            {
              continue;
            }

            i = 0xff;
          }

          // For an int bitmap, byte offset (iy*width + ix)*4 is element iy*width + ix; for a byte
          // bitmap, it is the first of that pixel's four bytes.
          System.Buffer.BlockCopy(palette, i * 4, bits, (iy * width + ix) * 4, 4);
        }
      }
    }

    /// <summary>
    /// Radial fill for flat-bitmap surfaces. It combines the root solving of the strip versions
    /// with the run-time choice between int and byte bitmaps and their palette orders.
    /// </summary>
    internal static void SelectDevice(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
      {
        return;
      }

      var x0 = coords.GetElementAsNumber(0);
      var y0 = coords.GetElementAsNumber(1);
      var r0 = coords.GetElementAsNumber(2);
      var x1 = coords.GetElementAsNumber(3);
      var y1 = coords.GetElementAsNumber(4);
      var r1 = coords.GetElementAsNumber(5);
      var tMin = 0.0;
      var tMax = 1.0;
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1)
      {
        tMin = domain.GetElementAsNumber(0);
        tMax = domain.GetElementAsNumber(1);
      }

      var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
      int width = (int)surface.Width;
      int height = (int)surface.Height;
      var inverse = new PdfMatrix(matrix);
      inverse.Invert();
      var innerCircle = false;
      if (r0 > r1)
      {
        var centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
        if (centerDistance < r0 - r1)
        {
          innerCircle = true;
        }
      }

      // Chosen as in the axial fill: B, G, R, A for int bitmaps, R, G, B, A for byte bitmaps, and
      // nothing drawn for other surface types.
      Array bits = null;
      var redIndex = 0;
      var greenIndex = 0;
      var blueIndex = 0;
      var alphaIndex = 0;
      var intSurface = surface as PdfIntRenderingSurface;

      if (intSurface != null)
      {
        bits = intSurface.Bitmap;
        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else
      {
        var byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null)
        {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;
          bits = byteSurface.Bitmap;
        }
      }

      if (bits == null)
      {
        return;
      }

      const int count = 0x100;
      var input = new double[1];
      var palette = new byte[count * 4];
      var rgb = new byte[3];

      for (var i = 0; i < count; i++)
      {
        input[0] = (tMax - tMin) * i / count + tMin;
        var color = shading.CalculateColor(input);
        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
        palette[4 * i + alphaIndex] = (byte)alpha;
        palette[4 * i + redIndex] = rgb[0];
        palette[4 * i + greenIndex] = rgb[1];
        palette[4 * i + blueIndex] = rgb[2];
      }

      for (var y = 0; y < height; y++)
      {
        for (var x = 0; x < width; x++)
        {
          double px = x;
          double py = y;
          inverse.TransformPoint(ref px, ref py);
          var quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
          var quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
          double t;
          if (quadA == 0)
          {
            t = -quadC / quadB;
          }
          else
          {
            var discriminant = quadB * quadB - 4 * quadA * quadC;
            if (discriminant < 0)
            {
              continue;
            }

            var root = Math.Sqrt(discriminant);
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

            // Uses the same root choice rules as the strip overloads.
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
            else if (tHigh <= 1 || shading.Extend[1])
            {
              t = tHigh;
            }
            else
            {
              t = tLow;
            }

            if (r0 + t * (r1 - r0) < 0)
            {
              continue;
            }
          }

          var i = (int)(t * 255);

          if (i < 0)
          {
            if (!shading.Extend[0])
            {
              continue;
            }

            i = 0;
          }
          else if (i >= count)
          {
            if (!shading.Extend[1])
            {
              continue;
            }

            i = 255;
          }

          // Uses the same flat byte addressing as the axial fill above.
          System.Buffer.BlockCopy(palette, i * 4, bits, (y * width + x) * 4, 4);
        }
      }
    }

    /// <summary>
    /// Free-form mesh for flat-bitmap surfaces. The flag handling matches the strip overloads, and
    /// each triangle goes to the PdfRenderingSurface overload of CleanDatabase.
    /// </summary>
    internal static void DisconnectBookmark(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      var bookmark = new Bookmark();
      if (!bookmark.SearchPane(shading))
      {
        return;
      }

      var triangle = new[] { new MemoryTable(), new MemoryTable(), new MemoryTable() };
      while (!bookmark.UncheckDevice)
      {
        var vertex = new MemoryTable();

        var flag = bookmark.NavigateLine(vertex, matrix, intent);
        if (flag == 0)
        {
          triangle[0] = vertex;
          for (var i = 1; i < 3; i++)
          {
            bookmark.NavigateLine(triangle[i], matrix, intent);
          }
        }
        else
        {
          if (flag == 1)
          {
            triangle[0] = triangle[1];
          }

          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        CleanDatabase(surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Lattice mesh for flat-bitmap surfaces, using the same two-row buffer and quad splitting as
    /// the strip overloads.
    /// </summary>
    internal static void AddConfig(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
      {
        return;
      }

      var bookmark = new Bookmark();
      if (!bookmark.SearchPane(shading))
      {
        return;
      }

      var rows = new MemoryTable[verticesPerRow * 2];
      for (var i = 0; i < rows.Length; i++)
      {
        rows[i] = new MemoryTable();
      }

      if (!bookmark.ShowOutline(rows, 0, verticesPerRow, matrix, intent))
      {
        return;
      }

      var rowSelector = 0;
      while (true)
      {
        var currentOffset = rowSelector * verticesPerRow;
        var nextOffset = (1 - rowSelector) * verticesPerRow;

        if (!bookmark.ShowOutline(rows, nextOffset, verticesPerRow, matrix, intent))
        {
          return;
        }

        var triangle = new MemoryTable[3];
        for (var i = 1; i < verticesPerRow; i++)
        {
          triangle[0] = rows[currentOffset + i];
          triangle[1] = rows[nextOffset + i - 1];
          triangle[2] = rows[currentOffset + i - 1];
          CleanDatabase(surface, alpha, triangle);
          triangle[2] = rows[nextOffset + i];
          CleanDatabase(surface, alpha, triangle);
        }

        rowSelector = 1 - rowSelector;
      }
    }

    /// <summary>
    /// Triangle scan conversion for a flat-bitmap surface. It picks the int or byte bitmap and the
    /// matching byte order as the gradient fills do, then writes pixel (ix, iy) at byte offset (iy
    /// * width + ix) * 4.
    /// </summary>
    private static void CleanDatabase(PdfRenderingSurface surface, int alpha, MemoryTable[] vertices)
    {
      var minY = vertices[0].lastVariable;
      var maxY = vertices[0].lastVariable;
      for (var i = 1; i < 3; i++)
      {
        if (minY > vertices[i].lastVariable)
        {
          minY = vertices[i].lastVariable;
        }

        if (maxY < vertices[i].lastVariable)
        {
          maxY = vertices[i].lastVariable;
        }
      }

      if (minY == maxY)
      {
        return;
      }

      var startRow = (int)Math.Floor(minY);
      var endRow = (int)Math.Ceiling(maxY);
      if (startRow < 0)
      {
        startRow = 0;
      }

      var width = surface.Width;
      var height = surface.Height;
      var pixel = new byte[4];
      var edgeX = new double[3];
      var edgeRed = new double[3];
      var edgeGreen = new double[3];
      var edgeBlue = new double[3];
      Array bits = null;
      var redIndex = 0;
      var greenIndex = 0;
      var blueIndex = 0;
      var alphaIndex = 0;
      var intSurface = surface as PdfIntRenderingSurface;

      if (intSurface != null)
      {
        bits = intSurface.Bitmap;
        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else
      {
        var byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null)
        {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;
          bits = byteSurface.Bitmap;
        }
      }

      // Alpha is constant across the triangle, so it is set once and only the three color bytes
      // change per pixel.
      pixel[alphaIndex] = (byte)alpha;

      if (endRow >= height)
      {
        endRow = height - 1;
      }

      for (var iy = startRow; iy <= endRow; iy++)
      {
        var edgeCount = 0;
        for (var i = 0; i < 3; i++)
        {
          var start = vertices[i];
          var end = vertices[(i + 1) % 3];

          var found = ReduceTeltanex(iy, start.lockHeader, start.lastVariable, end.lockHeader, end.lastVariable, ref edgeX[edgeCount]);
          if (!found)
          {
            continue;
          }

          edgeRed[edgeCount] = start.activeSession + (end.activeSession - start.activeSession) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeGreen[edgeCount] = start.session + (end.session - start.session) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeBlue[edgeCount] = start.containerDisposed + (end.containerDisposed - start.containerDisposed) * (iy - start.lastVariable) / (end.lastVariable - start.lastVariable);
          edgeCount++;
        }

        if (edgeCount != 2)
        {
          continue;
        }

        int left, right, leftIndex, rightIndex;
        if (edgeX[0] < edgeX[1])
        {
          left = (int)Math.Floor(edgeX[0]);
          right = (int)Math.Ceiling(edgeX[1]);
          leftIndex = 0;
          rightIndex = 1;
        }
        else
        {
          left = (int)Math.Floor(edgeX[1]);
          right = (int)Math.Ceiling(edgeX[0]);
          leftIndex = 1;
          rightIndex = 0;
        }

        var startX = left;
        var endX = right;
        if (startX < 0)
        {
          startX = 0;
        }

        if (endX > width)
        {
          endX = width;
        }

        // As in the strip overloads, steps span the unclipped width, so colors stay aligned when
        // the span is cut at x = 0.
        var redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
        var greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
        var blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
        double red = edgeRed[leftIndex] + (startX - left) * redStep;
        double green = edgeGreen[leftIndex] + (startX - left) * greenStep;
        double blue = edgeBlue[leftIndex] + (startX - left) * blueStep;
        for (var ix = startX; ix < endX; ix++)
        {
          red += redStep;
          green += greenStep;
          blue += blueStep;
          pixel[redIndex] = (byte)(red * 255 + 0.5);
          pixel[greenIndex] = (byte)(green * 255 + 0.5);
          pixel[blueIndex] = (byte)(blue * 255 + 0.5);
          System.Buffer.BlockCopy(pixel, 0, bits, (iy * width + ix) * 4, 4);
        }
      }
    }
  }
}
