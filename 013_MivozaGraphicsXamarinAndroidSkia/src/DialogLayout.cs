/*
 * Rasterizes shadings into pixel surfaces in five forms: function-based over a 2D Domain, axial,
 * radial, free-form triangle meshes and lattice meshes. Each form has overloads for int-row
 * surfaces, byte-row surfaces and generic surfaces that use one flat array. The function-based
 * path maps every pixel back through inverted matrices, evaluates CalculateColor and converts the
 * result with the shading's ColorSpace. The axial and radial paths first build a 256-entry color
 * table over the Domain, then index it by a per-pixel parameter t. The mesh paths read vertices
 * through a ProcessEventArgs reader, assemble triangles and pass each one to RemoveAssistant,
 * which fills it row by row using LoadCommand and interpolates colors along edges and spans.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia 
{
  /// <summary>
  /// Holds no instance state: every method is static and allocates its own lookup tables and
  /// scratch buffers on each call.
  /// </summary>
  internal class DialogLayout
  {
    /// <summary>
    /// Number of entries in each axial and radial color lookup table. Each entry takes four bytes,
    /// which is why those tables are 1024-byte arrays. A parameter t maps to entry (int)(t * 255),
    /// clamped to 0 or 255 only where an Extend flag allows.
    /// </summary>
    internal const int ColorTableSize = 256;

    #region Internal Static Methods

    /// <summary>
    /// Builds the device-to-shading transform for the function-based fills. It inverts both the
    /// drawing matrix and the shading's own Matrix entry and combines them. Transforming a pixel
    /// position then lands in the space where the Domain rectangle is checked.
    /// </summary>
    private static PdfMatrix ListDevice (GraphicShading shading, PdfMatrix matrix)
    {
      // Used when the shading dictionary has no Matrix array; it is inverted just like a matrix
      // read from the dictionary.
      PdfMatrix shadingMatrix = new PdfMatrix ();

      // The `as` cast yields null when the Matrix entry is absent or is not an array, and the
      // default above then stays.
      var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
      if (matrixArray != null) {
        // Elements 0 to 5 fill the six matrix values in array order.
        shadingMatrix = new PdfMatrix (matrixArray.GetElementAsNumber (0), matrixArray.GetElementAsNumber (1), matrixArray.GetElementAsNumber (2), matrixArray.GetElementAsNumber (3), matrixArray.GetElementAsNumber (4), matrixArray.GetElementAsNumber (5));
      }

      // Inverting the drawing matrix takes surface pixels back into the space the shading was
      // placed in.
      var inverseMatrix = new PdfMatrix (matrix);
      inverseMatrix.Invert ();
      var inverseShadingMatrix = new PdfMatrix (shadingMatrix);
      inverseShadingMatrix.Invert ();
      // After this call inverseMatrix carries both inversions, so callers need only one
      // TransformPoint per pixel.
      inverseMatrix.Multiply (inverseShadingMatrix, true);

      return inverseMatrix;
    }

    /// <summary>
    /// Finds where the edge from (x1, y1) to (x2, y2) meets scanline y. On a hit it writes that x
    /// through the ref parameter and returns true. On a miss it returns false and leaves x
    /// unchanged. RemoveAssistant uses it to find the ends of each span.
    /// </summary>
    private static bool LoadCommand (int y, double x1, double y1, double x2, double y2, ref double x)
    {
      // A horizontal edge never gives a single crossing point. Rejecting it also keeps the
      // division below from dividing by zero.
      if (y1 == y2)
        return false;

      // The row range is half-open: the lower endpoint's y is included and the upper one's
      // excluded, whichever endpoint comes first. This keeps a row through a vertex from producing
      // three crossings on a triangle. Example: edge (0, 0) to (10, 10) crosses y = 0 but not y =
      // 10.
      if (y1 < y2) {
        if (y < y1 || y >= y2)
          return false;
      } else {
        if (y < y2 || y >= y1)
          return false;
      }

      // Linear interpolation along the edge. Example: edge (2, 0) to (6, 8) at y = 2 gives x = 2 +
      // 4 * 2 / 8 = 3.
      x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);

      return true;
    }

    /// <summary>
    /// Fills an int-row surface with a function-based shading. Each pixel (j, i) goes through the
    /// combined inverse transform and is skipped if it falls outside the Domain rectangle.
    /// Otherwise it is evaluated on its two coordinates, converted to RGB with the given intent and
    /// stored as one packed ARGB int. Skipped pixels keep whatever the surface already held.
    /// </summary>
    internal static void RebuildConfig (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var transform = ListDevice (shading, matrix);
      if (transform == null)
        return;

      // Domain is read as xmin, xmax, ymin, ymax. When the entry is absent the unit square is
      // used, and an array shorter than four numbers draws nothing.
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);
      if (domain.Length < 4)
        return;

      double xMin = domain.GetElementAsNumber (0);
      double xMax = domain.GetElementAsNumber (1);
      double yMin = domain.GetElementAsNumber (2);
      double yMax = domain.GetElementAsNumber (3);

      int width = surface.Width;
      int height = surface.Height;

      double x = 0;
      double y = 0;

      // Scratch buffers are allocated once and reused for every pixel; input carries the two
      // shading-space coordinates to CalculateColor.
      double[] input = new double[2];
      double[] colorComponents;

      byte[] rgba = new byte[4];

      rgba[3] = (byte)alpha;

      int[][] bitmap = surface.Bitmap;

      // Every pixel is sampled at its integer coordinates (j, i), with no offset added.
      for (int i = 0; i < height; i++) {
        for (int j = 0; j < width; j++) {

          x = j;
          y = i;

          transform.TransformPoint (ref x, ref y);

          // The Domain test is inclusive on all four sides. A rejected pixel is left untouched
          // rather than cleared.
          if (x < xMin || x > xMax || y < yMin || y > yMax) continue;

          input[0] = x;
          input[1] = y;
          colorComponents = shading.CalculateColor (input);
          shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgba, 0, intent);
          // Packs alpha << 24 | red << 16 | green << 8 | blue. Example: alpha 255 with RGB (16,
          // 32, 64) gives 0xFF102040. An alpha above 127 makes the int negative but keeps the same
          // bits.
          bitmap[i][j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
        }
      }
    }

    /// <summary>
    /// Same function-based fill for surfaces whose rows are byte arrays with four bytes per pixel,
    /// written in red, green, blue, alpha order.
    /// </summary>
    internal static void RebuildConfig (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var transform = ListDevice (shading, matrix);
      if (transform == null)
        return;

      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);
      if (domain.Length < 4)
        return;

      double xMin = domain.GetElementAsNumber (0);
      double xMax = domain.GetElementAsNumber (1);
      double yMin = domain.GetElementAsNumber (2);
      double yMax = domain.GetElementAsNumber (3);

      int width = surface.Width;
      int height = surface.Height;

      double x = 0;
      double y = 0;

      double[] input = new double[2];
      double[] colorComponents;

      byte[] rgba = new byte[4];

      // Alpha is stored once before the loop and goes out with every pixel as the fourth byte of
      // the copied buffer.
      rgba[3] = (byte)alpha;

      byte[][] bitmap = surface.Bitmap;

      for (int i = 0; i < height; i++) {
        for (int j = 0; j < width; j++) {

          x = j;
          y = i;

          transform.TransformPoint (ref x, ref y);

          if (x < xMin || x > xMax || y < yMin || y > yMax) continue;

          input[0] = x;
          input[1] = y;
          colorComponents = shading.CalculateColor (input);
          shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgba, 0, intent);
          // Byte offset j * 4 is the first byte of pixel j in row i.
          System.Buffer.BlockCopy (rgba, 0, bitmap[i], j * 4, 4);
        }
      }
    }

    /// <summary>
    /// Draws an axial shading into an int-row surface. It first builds a 256-entry color table over
    /// the Domain. Each pixel is then taken to shading space with the inverted matrix and projected
    /// onto the axis from (x0, y0) to (x1, y1) to get t, and the matching entry is copied in.
    /// Pixels before the start or past the end get the first or last entry only when the matching
    /// Extend flag is set; otherwise they stay untouched.
    /// </summary>
    internal static void EditToolbox (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      // Coords must hold at least x0, y0, x1, y1; otherwise nothing is drawn.
      if (coords == null || coords.Length < 4)
        return;

      double x0 = coords.GetElementAsNumber (0);
      double y0 = coords.GetElementAsNumber (1);
      double x1 = coords.GetElementAsNumber (2);
      double y1 = coords.GetElementAsNumber (3);

      double t0 = 0.0;
      double t1 = 1.0;

      // Domain defaults to 0..1 and is read only when it has at least two numbers. It sets the
      // function input range the table covers, not a pixel range.
      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null) {
        if (domain.Length > 1) {
          t0 = domain.GetElementAsNumber (0);
          t1 = domain.GetElementAsNumber (1);
        }
      }

      int width = surface.Width;
      int height = surface.Height;

      var dx = x1 - x0;
      var dy = y1 - y0;
      // Squared axis length. It normalises the projection so that t is 0 at (x0, y0) and 1 at (x1,
      // y1).
      var lengthSquared = dx * dx + dy * dy;

      // This path inverts only the drawing matrix and does not read the shading's Matrix entry,
      // unlike the function-based fill.
      var inverseMatrix = new PdfMatrix (matrix);
      inverseMatrix.Invert ();

      int[][] bitmap = surface.Bitmap;

      // Each table entry is laid out blue, green, red, alpha. On little-endian hardware this is
      // the byte order of the packed ARGB ints the function-based int fill writes.
      var alphaIndex = 3;
      var redIndex = 2;
      var greenIndex = 1;
      var blueIndex = 0;

      double[] input = new double[1];
      double[] colorComponents;

      // ColorTableSize entries of four bytes each.
      byte[] colorTable = new byte[1024];

      byte[] rgb = new byte[3];

      for (int i = 0; i < ColorTableSize; i++) {
        // Entry i samples the function at t0 + (t1 - t0) * i / 256. Example: with Domain 0..1,
        // entry 128 uses 0.5 and entry 255 uses 255 / 256, about 0.996.
        input[0] = (t1 - t0) * i / 256.0 + t0;

        colorComponents = shading.CalculateColor (input);
        shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgb, 0, intent);

        colorTable[4 * i + alphaIndex] = (byte)alpha;
        colorTable[4 * i + redIndex] = rgb[0];
        colorTable[4 * i + greenIndex] = rgb[1];
        colorTable[4 * i + blueIndex] = rgb[2];
      }

      for (int i = 0; i < height; i++) {
        for (int j = 0; j < width; j++) {

          double x = j;
          double y = i;

          inverseMatrix.TransformPoint (ref x, ref y);

          // Scalar projection of the pixel onto the axis, divided by the squared length. Example:
          // axis (0, 0) to (100, 0) and pixel (50, 20) give t = 5000 / 10000 = 0.5.
          double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;

          // Scales t to a table index: t = 0.5 gives (int)127.5 = 127. The cast truncates toward
          // zero, so any t between -1/255 and 0 still yields index 0.
          int colorIndex = (int)(t * 255);

          // An out-of-range index is clamped to an end entry only if the matching Extend flag
          // allows it; otherwise the pixel is skipped.
          if (colorIndex < 0) {
            if (!shading.Extend[0])
              continue;

            colorIndex = 0;
          } else if (colorIndex >= ColorTableSize) {
            if (!shading.Extend[1])
              continue;

            colorIndex = 255;
          }

          // Buffer.BlockCopy counts in bytes, so byte offset j * 4 in an int row is element j, and
          // the four table bytes fill exactly one int.
          System.Buffer.BlockCopy (colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
        }
      }
    }

    /// <summary>
    /// Axial fill for byte-row surfaces. The steps match the int-row overload; only the table
    /// stores each entry as red, green, blue, alpha to suit byte rows.
    /// </summary>
    internal static void EditToolbox (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
        return;

      double x0 = coords.GetElementAsNumber (0);
      double y0 = coords.GetElementAsNumber (1);
      double x1 = coords.GetElementAsNumber (2);
      double y1 = coords.GetElementAsNumber (3);

      double t0 = 0.0;
      double t1 = 1.0;

      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null) {
        if (domain.Length > 1) {
          t0 = domain.GetElementAsNumber (0);
          t1 = domain.GetElementAsNumber (1);
        }
      }

      int width = surface.Width;
      int height = surface.Height;

      var dx = x1 - x0;
      var dy = y1 - y0;
      var lengthSquared = dx * dx + dy * dy;

      var inverseMatrix = new PdfMatrix (matrix);
      inverseMatrix.Invert ();

      var redIndex = 0;
      var greenIndex = 1;
      var blueIndex = 2;
      var alphaIndex = 3;

      byte[][] bitmap = surface.Bitmap;

      double[] input = new double[1];
      double[] colorComponents;

      byte[] colorTable = new byte[1024];

      byte[] rgb = new byte[3];

      for (int i = 0; i < ColorTableSize; i++) {
        input[0] = (t1 - t0) * i / 256.0 + t0;

        colorComponents = shading.CalculateColor (input);
        shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgb, 0, intent);

        colorTable[4 * i + alphaIndex] = (byte)alpha;
        colorTable[4 * i + redIndex] = rgb[0];
        colorTable[4 * i + greenIndex] = rgb[1];
        colorTable[4 * i + blueIndex] = rgb[2];
      }

      for (int i = 0; i < height; i++) {
        for (int j = 0; j < width; j++) {
          double x = j;
          double y = i;

          inverseMatrix.TransformPoint (ref x, ref y);

          double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;

          // Values of t up to 256/255 still map inside the table, to entry 255, without needing
          // Extend[1].
          int colorIndex = (int)(t * 255);

          if (colorIndex < 0) {
            if (!shading.Extend[0])
              continue;

            colorIndex = 0;
          } else if (colorIndex >= ColorTableSize) {
            if (!shading.Extend[1])
              continue;

            colorIndex = 255;
          }

          // Byte offset j * 4 in a byte row is the first byte of pixel j.
          System.Buffer.BlockCopy (colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
        }
      }
    }

    /// <summary>
    /// Draws a radial shading into an int-row surface. For each pixel it solves coefA * t^2 + coefB
    /// * t + coefC = 0 for the t whose circle passes through the pixel. That circle has center (x0,
    /// y0) + t * ((x1, y1) - (x0, y0)) and radius r0 + t * (r1 - r0). One root is picked by circle
    /// nesting and the Extend flags, a negative radius is rejected, and the table entry for t is
    /// copied in.
    /// </summary>
    internal static void DeleteOptions (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      // Coords must hold x0, y0, r0, x1, y1, r1; fewer than six numbers draws nothing.
      if (coords == null || coords.Length < 6)
        return;

      double x0 = coords.GetElementAsNumber (0);
      double y0 = coords.GetElementAsNumber (1);
      double r0 = coords.GetElementAsNumber (2);
      double x1 = coords.GetElementAsNumber (3);
      double y1 = coords.GetElementAsNumber (4);
      double r1 = coords.GetElementAsNumber (5);

      double t0 = 0.0;
      double t1 = 1.0;

      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1) {
        t0 = domain.GetElementAsNumber (0);
        t1 = domain.GetElementAsNumber (1);
      }

      // Quadratic coefficient: the squared center distance minus the squared radius difference. It
      // does not depend on the pixel, so it is computed once, and zero makes the equation linear.
      var coefA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

      int width = surface.Width;
      int height = surface.Height;

      var inverseMatrix = new PdfMatrix (matrix);
      inverseMatrix.Invert ();

      // Set when the end circle lies wholly inside the start circle; root selection then favours
      // the smaller root.
      bool startContainsEnd = false;

      if (r0 > r1) {
        // The center distance is truncated to an int before the comparison. Example: centers 4.9
        // apart with r0 = 10 and r1 = 4 give 4 < 6, so the flag is set.
        int centerDistance = (int)Math.Sqrt ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

        if (centerDistance < r0 - r1)
          startContainsEnd = true;
      }

      // Table entries are laid out blue, green, red, alpha for int rows, as in the axial int fill.
      var redIndex = 2;
      var greenIndex = 1;
      var blueIndex = 0;
      var alphaIndex = 3;

      int[][] bitmap = surface.Bitmap;

      double[] input = new double[1];
      double[] colorComponents;

      byte[] colorTable = new byte[1024];

      byte[] rgb = new byte[3];

      for (int i = 0; i < ColorTableSize; i++) {
        input[0] = (t1 - t0) * i / 256.0 + t0;

        colorComponents = shading.CalculateColor (input);
        shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgb, 0, intent);

        colorTable[4 * i + alphaIndex] = (byte)alpha;
        colorTable[4 * i + redIndex] = rgb[0];
        colorTable[4 * i + greenIndex] = rgb[1];
        colorTable[4 * i + blueIndex] = rgb[2];
      }

      for (int i = 0; i < height; i++) {
        for (int j = 0; j < width; j++) {
          double x = j;
          double y = i;

          inverseMatrix.TransformPoint (ref x, ref y);

          // Linear coefficient for this pixel, from expanding |p - c(t)|^2 = r(t)^2.
          var coefB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
          // Constant term: squared distance from the start center minus r0 squared. It is negative
          // when the pixel lies inside the start circle.
          var coefC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

          double t;
          int colorIndex;

          // With a zero quadratic term, the single solution is -coefC / coefB.
          if (coefA == 0.0) {
            t = -coefC / coefB;
          } else {
            // A negative discriminant means no circle of the family passes through the pixel, so
            // the pixel stays untouched.
            var discriminant = coefB * coefB - 4.0 * coefA * coefC;

            if (discriminant < 0.0)
              continue;

            var root = Math.Sqrt (discriminant);

            double tLow;
            double tHigh;

            // Orders the two roots so that tLow <= tHigh whatever the sign of coefA. Example:
            // concentric circles with r0 = 0 and r1 = 10, and a pixel 5 from the center, give
            // coefA = -100, coefB = 0, coefC = 25 and root = 100. That yields tLow = -0.5 and
            // tHigh = 0.5.
            if (coefA > 0.0) {
              tLow = (-coefB - root) / (2.0 * coefA);
              tHigh = (-coefB + root) / (2.0 * coefA);
            } else {
              tHigh = (-coefB - root) / (2.0 * coefA);
              tLow = (-coefB + root) / (2.0 * coefA);
            }

            // When the end circle is inside the start circle, the smaller root is used if it is
            // non-negative or the start is extended; otherwise the larger root is used.
            if (startContainsEnd) {
              if (tLow >= 0 || shading.Extend[0])
                t = tLow;
              else
                t = tHigh;
            } else {
              // Otherwise the larger root is used if it does not pass 1 or the end is extended. In
              // the concentric example tHigh = 0.5 <= 1, so t = 0.5 and the pixel gets table entry
              // 127.
              if (tHigh <= 1 || shading.Extend[1])
                t = tHigh;
              else
                t = tLow;
            }

            // At the chosen t the interpolated circle would have a negative radius, so the pixel
            // is skipped.
            if (r0 + t * (r1 - r0) < 0.0)
              continue;
          }

          colorIndex = (int)(t * 255);

          // Clamping works as in the axial fill: an out-of-range t is drawn with an end entry only
          // when the matching Extend flag is set.
          if (colorIndex < 0) {
            if (!shading.Extend[0])
              continue;

            colorIndex = 0;
          }

          if (colorIndex >= ColorTableSize) {
            if (!shading.Extend[1])
              continue;

            colorIndex = 255;
          }

          // Copies the four entry bytes into pixel j of row i.
          System.Buffer.BlockCopy (colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
        }
      }
    }

    /// <summary>
    /// Radial fill for byte-row surfaces. The math is identical to the int-row overload; only the
    /// table layout (red, green, blue, alpha) differs.
    /// </summary>
    internal static void DeleteOptions (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
        return;

      double x0 = coords.GetElementAsNumber (0);
      double y0 = coords.GetElementAsNumber (1);
      double r0 = coords.GetElementAsNumber (2);
      double x1 = coords.GetElementAsNumber (3);
      double y1 = coords.GetElementAsNumber (4);
      double r1 = coords.GetElementAsNumber (5);

      double t0 = 0.0;
      double t1 = 1.0;

      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null) {
        if (domain.Length > 1) {
          t0 = domain.GetElementAsNumber (0);
          t1 = domain.GetElementAsNumber (1);
        }
      }

      var coefA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

      int width = surface.Width;
      int height = surface.Height;

      var inverseMatrix = new PdfMatrix (matrix);
      inverseMatrix.Invert ();

      bool startContainsEnd = false;

      if (r0 > r1) {
        int centerDistance = (int)Math.Sqrt ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

        if (centerDistance < r0 - r1)
          startContainsEnd = true;
      }

      var redIndex = 0;
      var greenIndex = 1;
      var blueIndex = 2;
      var alphaIndex = 3;

      byte[][] bitmap = surface.Bitmap;

      double[] input = new double[1];
      double[] colorComponents;

      byte[] colorTable = new byte[1024];

      byte[] rgb = new byte[3];

      for (int i = 0; i < ColorTableSize; i++) {
        input[0] = (t1 - t0) * i / 256.0 + t0;

        colorComponents = shading.CalculateColor (input);
        shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgb, 0, intent);

        colorTable[4 * i + alphaIndex] = (byte)alpha;
        colorTable[4 * i + redIndex] = rgb[0];
        colorTable[4 * i + greenIndex] = rgb[1];
        colorTable[4 * i + blueIndex] = rgb[2];
      }

      for (int i = 0; i < height; i++) {
        for (int j = 0; j < width; j++) {
          double x = j;
          double y = i;

          inverseMatrix.TransformPoint (ref x, ref y);

          var coefB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
          var coefC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

          double t;
          int colorIndex;

          if (coefA == 0.0) {
            t = -coefC / coefB;
          } else {
            var discriminant = coefB * coefB - 4.0 * coefA * coefC;

            if (discriminant < 0.0)
              continue;

            var root = Math.Sqrt (discriminant);

            double tLow;
            double tHigh;

            if (coefA > 0.0) {
              tLow = (-coefB - root) / (2.0 * coefA);
              tHigh = (-coefB + root) / (2.0 * coefA);
            } else {
              tHigh = (-coefB - root) / (2.0 * coefA);
              tLow = (-coefB + root) / (2.0 * coefA);
            }

            if (startContainsEnd) {
              if (tLow >= 0 || shading.Extend[0])
                t = tLow;
              else
                t = tHigh;
            } else {
              if (tHigh <= 1 || shading.Extend[1])
                t = tHigh;
              else
                t = tLow;
            }

            // The radius check runs after root selection. A root whose circle would have a
            // negative radius drops the pixel instead of falling back to the other root.
            if (r0 + t * (r1 - r0) < 0.0)
              continue;
          }

          colorIndex = (int)(t * 255);

          if (colorIndex < 0) {
            if (!shading.Extend[0])
              continue;

            colorIndex = 0;
          }

          if (colorIndex >= ColorTableSize) {
            if (!shading.Extend[1])
              continue;

            colorIndex = 255;
          }

          System.Buffer.BlockCopy (colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
        }
      }
    }

    /// <summary>
    /// Draws a free-form triangle mesh into an int-row surface. RebuildActivator prepares
    /// meshReader from the shading. Each loop pass reads one vertex, whose returned edge flag
    /// decides whether it starts a new triangle or extends the previous one, and every resulting
    /// triangle is filled by RemoveAssistant. The loop runs until ClearSelection becomes true.
    /// </summary>
    internal static void DisableBitmap (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      ProcessEventArgs meshReader = new ProcessEventArgs ();

      // If RebuildActivator reports false, nothing is drawn.
      if (meshReader.RebuildActivator (shading) == false)
        return;

      // The slots start as fresh objects because a flag-0 vertex makes SaveTextFile fill
      // triangle[1] and triangle[2] in place.
      var triangle = new AspectEventArgs[3] {
        new AspectEventArgs (),
        new AspectEventArgs (),
        new AspectEventArgs ()
      };

      while (meshReader.ClearSelection == false) {
        var vertex = new AspectEventArgs ();
        // SaveTextFile fills vertex using the matrix and intent, and its return value is used as
        // the edge flag.
        int edgeFlag = meshReader.SaveTextFile (vertex, matrix, intent);

        // Flag 0 starts a new triangle: this vertex becomes the first corner, and two more
        // vertices are read straight into the other slots.
        if (edgeFlag == 0) {
          triangle[0] = vertex;

          for (int i = 1; i < 3; i++)
            meshReader.SaveTextFile (triangle[i], matrix, intent);
        } else {
          // Flag 1 builds the next triangle from the last two vertices plus the new one, sliding
          // the window forward by one.
          if (edgeFlag == 1)
            triangle[0] = triangle[1];

          // Any other non-zero flag keeps triangle[0] and replaces the older of the other two,
          // fanning around the first corner. Example: after triangle (A, B, C), flag 1 with D
          // gives (B, C, D) and flag 2 gives (A, C, D).
          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        // A triangle is drawn after every vertex read, so each vertex read after a new triangle
        // adds exactly one more triangle.
        RemoveAssistant (surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Free-form mesh fill for byte-row surfaces, stepping through vertices exactly as the int-row
    /// overload does.
    /// </summary>
    internal static void DisableBitmap (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      ProcessEventArgs meshReader = new ProcessEventArgs ();

      if (meshReader.RebuildActivator (shading) == false)
        return;

      var triangle = new AspectEventArgs[3] {
        new AspectEventArgs (),
        new AspectEventArgs (),
        new AspectEventArgs ()
      };

      while (meshReader.ClearSelection == false) {
        var vertex = new AspectEventArgs ();
        int edgeFlag = meshReader.SaveTextFile (vertex, matrix, intent);

        if (edgeFlag == 0) {
          triangle[0] = vertex;

          for (int i = 1; i < 3; i++)
            meshReader.SaveTextFile (triangle[i], matrix, intent);
        } else {
          if (edgeFlag == 1)
            triangle[0] = triangle[1];

          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        RemoveAssistant (surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Draws a lattice-form mesh into an int-row surface. Vertices arrive a row at a time,
    /// VerticesPerRow each, into a buffer that holds two rows. After each new row, every cell
    /// between it and the previous row is split into two triangles for RemoveAssistant, and the
    /// buffer halves swap roles. Drawing ends when a row can no longer be read.
    /// </summary>
    internal static void AllocateTemplate (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
    {
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);
      // A row needs at least two vertices to form a cell. A missing key reads as 0 and draws
      // nothing.
      if (verticesPerRow < 2)
        return;

      ProcessEventArgs meshReader = new ProcessEventArgs ();

      if (meshReader.RebuildActivator (shading) == false)
        return;

      // Two rows of vertex objects, refilled in place as the rows alternate.
      var vertices = new AspectEventArgs[verticesPerRow * 2];
      for (int i = 0; i < vertices.Length; i++)
        vertices[i] = new AspectEventArgs ();

      // Reads the first row into the lower half; if even that fails, nothing is drawn.
      if (meshReader.IncreaseConfig (vertices, 0, verticesPerRow, matrix, intent) == false)
        return;

      // Selects the half that holds the previous row: 0 means the lower half and 1 the upper.
      var rowSelector = 0;

      while (true) {
        // Example with VerticesPerRow = 3: the first pass reads into indices 3..5, with the
        // previous row at 0..2. The next pass reads into 0..2, overwriting the oldest row.
        int previousRow = rowSelector * verticesPerRow;
        var nextRow = (1 - rowSelector) * verticesPerRow;

        // This is the only way out of the loop: a failed row read ends the mesh.
        if (meshReader.IncreaseConfig (vertices, nextRow, verticesPerRow, matrix, intent) == false)
          return;

        AspectEventArgs[] triangle = new AspectEventArgs[3];

        // Cell i spans columns i - 1 and i of both rows. It is drawn as triangles (prev[i],
        // next[i-1], prev[i-1]) and (prev[i], next[i-1], next[i]), which share the diagonal from
        // prev[i] to next[i-1].
        for (int i = 1; i < verticesPerRow; i++) {
          triangle[0] = vertices[previousRow + i];
          triangle[1] = vertices[nextRow + i - 1];
          triangle[2] = vertices[previousRow + i - 1];

          RemoveAssistant (surface, alpha, triangle);

          // Only the third corner changes for the second triangle. RemoveAssistant only reads the
          // array, so the same array is reused.
          triangle[2] = vertices[nextRow + i];

          RemoveAssistant (surface, alpha, triangle);
        }

        // Swaps halves so the row just read becomes the previous row.
        rowSelector = 1 - rowSelector;
      }
    }

    /// <summary>
    /// Lattice mesh fill for byte-row surfaces, with the same two-row buffer and cell split as the
    /// int-row overload.
    /// </summary>
    internal static void AllocateTemplate (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
    {
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2)
        return;

      ProcessEventArgs meshReader = new ProcessEventArgs ();

      if (meshReader.RebuildActivator (shading) == false)
        return;

      var vertices = new AspectEventArgs[verticesPerRow * 2];
      for (int i = 0; i < vertices.Length; i++)
        vertices[i] = new AspectEventArgs ();

      if (meshReader.IncreaseConfig (vertices, 0, verticesPerRow, matrix, intent) == false)
        return;

      var rowSelector = 0;

      while (true) {
        int previousRow = rowSelector * verticesPerRow;
        var nextRow = (1 - rowSelector) * verticesPerRow;

        if (meshReader.IncreaseConfig (vertices, nextRow, verticesPerRow, matrix, intent) == false)
          return;

        AspectEventArgs[] triangle = new AspectEventArgs[3];

        for (int i = 1; i < verticesPerRow; i++) {
          triangle[0] = vertices[previousRow + i];
          triangle[1] = vertices[nextRow + i - 1];
          triangle[2] = vertices[previousRow + i - 1];

          RemoveAssistant (surface, alpha, triangle);

          triangle[2] = vertices[nextRow + i];

          RemoveAssistant (surface, alpha, triangle);
        }

        rowSelector = 1 - rowSelector;
      }
    }

    /// <summary>
    /// Fills one triangle on an int-row surface, row by row, with colors interpolated linearly
    /// between its corners. For each row in the clipped y range, LoadCommand finds where the three
    /// edges cross, and the three color channels are interpolated to those crossings. The span
    /// between them is then filled with per-column color steps. Vertex x and y come from
    /// keywordsInstance and valuesID; the channels come from userDataHandle, logInitialized and
    /// namesPosition and are scaled by 255 on output.
    /// </summary>
    private static void RemoveAssistant (PdfStripRenderingSurface<int> surface, int alpha, AspectEventArgs[] triangle)
    {
      double minY = triangle[0].valuesID;
      double maxY = triangle[0].valuesID;

      for (int i = 1; i < 3; i++) {
        if (minY > triangle[i].valuesID)
          minY = triangle[i].valuesID;

        if (maxY < triangle[i].valuesID)
          maxY = triangle[i].valuesID;
      }

      // A triangle with all corners at one y has no area and is skipped.
      if (minY == maxY)
        return;

      // Rows run from floor(minY) to ceil(maxY); they are clipped below to 0 here and above to
      // height - 1 further down.
      var startRow = (int)Math.Floor (minY);
      var endRow = (int)Math.Ceiling (maxY);

      if (startRow < 0)
        startRow = 0;

      int width = surface.Width;
      int height = surface.Height;

      byte[] pixel = new byte[4];
      // Three slots are needed, not two: the third edge is passed as ref edgeX[crossings] even
      // when two crossings are already stored, so index 2 must exist.
      double[] edgeX = new double[3];
      double[] edgeColor1 = new double[3];
      double[] edgeColor2 = new double[3];
      double[] edgeColor3 = new double[3];

      // Pixel bytes are blue, green, red, alpha, matching the packed ARGB int layout used for int
      // rows.
      int redIndex = 2;
      int greenIndex = 1;
      int blueIndex = 0;
      int alphaIndex = 3;

      int[][] bitmap = surface.Bitmap;

      pixel[alphaIndex] = (byte)alpha;

      if (endRow >= height)
        endRow = height - 1;

      // Example: corners at y 0.5, 2 and 4.2 give rows 0 to 5, clipped to the surface height.
      for (int i = startRow; i <= endRow; i++) {
        int crossings = 0;

        for (int j = 0; j < 3; j++) {
          var start = triangle[j];
          var end = triangle[(j + 1) % 3];

          bool crosses = LoadCommand (i, start.keywordsInstance, start.valuesID, end.keywordsInstance, end.valuesID, ref edgeX[crossings]);
          if (crosses) {
            // Each channel is interpolated along the edge with the same fraction LoadCommand used
            // for x, so the color matches the crossing point.
            edgeColor1[crossings] = start.userDataHandle + (end.userDataHandle - start.userDataHandle) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            edgeColor2[crossings] = start.logInitialized + (end.logInitialized - start.logInitialized) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            edgeColor3[crossings] = start.namesPosition + (end.namesPosition - start.namesPosition) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            crossings++;
          }
        }

        // Rows with fewer than two crossings are left unfilled, such as a row through only the top
        // vertex.
        if (crossings == 2) {
          int left;
          int right;
          int first;
          int second;

          // Orders the crossings left to right and records which edge sample belongs to each end,
          // so colors interpolate in the same direction as the columns.
          if (edgeX[0] < edgeX[1]) {
            left = (int)Math.Floor (edgeX[0]);
            right = (int)Math.Ceiling (edgeX[1]);
            first = 0;
            second = 1;
          } else {
            left = (int)Math.Floor (edgeX[1]);
            right = (int)Math.Ceiling (edgeX[0]);
            first = 1;
            second = 0;
          }

          // The span is widened outward to whole pixels with floor and ceiling, then clipped to
          // columns 0 up to width, with endColumn exclusive.
          int startColumn = left;
          int endColumn = right;

          if (startColumn < 0)
            startColumn = 0;

          if (endColumn > width)
            endColumn = width;

          // The per-column color change is taken over the unclipped span, so clipping does not
          // alter the gradient.
          double step1 = (edgeColor1[second] - edgeColor1[first]) / (right - left);
          double step2 = (edgeColor2[second] - edgeColor2[first]) / (right - left);
          double step3 = (edgeColor3[second] - edgeColor3[first]) / (right - left);

          // When the span was clipped on the left, the start color is advanced by the skipped
          // columns. Example: left = -3, step 0.1 and edge color 0.2 give 0.2 + 3 * 0.1 = 0.5
          // before the loop starts.
          double color1 = edgeColor1[first] + (startColumn - left) * step1;
          double color2 = edgeColor2[first] + (startColumn - left) * step2;
          double color3 = edgeColor3[first] + (startColumn - left) * step3;

          for (int j = startColumn; j < endColumn; j++) {
            color1 += step1;
            color2 += step2;
            color3 += step3;

            // Channels are treated as values from 0 to 1 and rounded to bytes: 0.5 gives
            // (byte)128.0 = 128.
            pixel[redIndex] = (byte)(color1 * 255 + 0.5);
            pixel[greenIndex] = (byte)(color2 * 255 + 0.5);
            pixel[blueIndex] = (byte)(color3 * 255 + 0.5);

            // Copies the four pixel bytes into one int of row i.
            System.Buffer.BlockCopy (pixel, 0, bitmap[i], j * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Triangle fill for byte-row surfaces, with the same row-by-row logic and pixel bytes in red,
    /// green, blue, alpha order.
    /// </summary>
    private static void RemoveAssistant (PdfStripRenderingSurface<byte> surface, int alpha, AspectEventArgs[] triangle)
    {
      double minY = triangle[0].valuesID;
      double maxY = triangle[0].valuesID;

      for (int i = 1; i < 3; i++) {
        if (minY > triangle[i].valuesID)
          minY = triangle[i].valuesID;

        if (maxY < triangle[i].valuesID)
          maxY = triangle[i].valuesID;
      }

      if (minY == maxY)
        return;

      var startRow = (int)Math.Floor (minY);
      var endRow = (int)Math.Ceiling (maxY);

      if (startRow < 0)
        startRow = 0;

      int width = surface.Width;
      int height = surface.Height;

      byte[] pixel = new byte[4];
      double[] edgeX = new double[3];
      double[] edgeColor1 = new double[3];
      double[] edgeColor2 = new double[3];
      double[] edgeColor3 = new double[3];

      int redIndex = 0;
      int greenIndex = 1;
      int blueIndex = 2;
      int alphaIndex = 3;

      byte[][] bitmap = surface.Bitmap;

      pixel[alphaIndex] = (byte)alpha;

      if (endRow >= height)
        endRow = height - 1;

      for (int i = startRow; i <= endRow; i++) {
        int crossings = 0;

        for (int j = 0; j < 3; j++) {
          var start = triangle[j];
          var end = triangle[(j + 1) % 3];

          bool crosses = LoadCommand (i, start.keywordsInstance, start.valuesID, end.keywordsInstance, end.valuesID, ref edgeX[crossings]);
          if (crosses) {
            edgeColor1[crossings] = start.userDataHandle + (end.userDataHandle - start.userDataHandle) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            edgeColor2[crossings] = start.logInitialized + (end.logInitialized - start.logInitialized) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            edgeColor3[crossings] = start.namesPosition + (end.namesPosition - start.namesPosition) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            crossings++;
          }
        }

        if (crossings == 2) {
          int left;
          int right;
          int first;
          int second;

          if (edgeX[0] < edgeX[1]) {
            left = (int)Math.Floor (edgeX[0]);
            right = (int)Math.Ceiling (edgeX[1]);
            first = 0;
            second = 1;
          } else {
            left = (int)Math.Floor (edgeX[1]);
            right = (int)Math.Ceiling (edgeX[0]);
            first = 1;
            second = 0;
          }

          int startColumn = left;
          int endColumn = right;

          if (startColumn < 0)
            startColumn = 0;

          if (endColumn > width)
            endColumn = width;

          double step1 = (edgeColor1[second] - edgeColor1[first]) / (right - left);
          double step2 = (edgeColor2[second] - edgeColor2[first]) / (right - left);
          double step3 = (edgeColor3[second] - edgeColor3[first]) / (right - left);

          double color1 = edgeColor1[first] + (startColumn - left) * step1;
          double color2 = edgeColor2[first] + (startColumn - left) * step2;
          double color3 = edgeColor3[first] + (startColumn - left) * step3;

          for (int j = startColumn; j < endColumn; j++) {
            color1 += step1;
            color2 += step2;
            color3 += step3;

            pixel[redIndex] = (byte)(color1 * 255 + 0.5);
            pixel[greenIndex] = (byte)(color2 * 255 + 0.5);
            pixel[blueIndex] = (byte)(color3 * 255 + 0.5);

            System.Buffer.BlockCopy (pixel, 0, bitmap[i], j * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Function-based fill for a surface given only as PdfRenderingSurface. An int surface stores
    /// one packed int per pixel and a byte surface four bytes per pixel, each in one flat array
    /// indexed row by row. A surface of neither kind is left unchanged.
    /// </summary>
    internal static void RebuildConfig (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      PdfMatrix transform = ListDevice (shading, matrix);
      if (transform == null)
        return;

      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);
      if (domain.Length < 4)
        return;

      double xMin = domain.GetElementAsNumber (0);
      double xMax = domain.GetElementAsNumber (1);
      double yMin = domain.GetElementAsNumber (2);
      double yMax = domain.GetElementAsNumber (3);

      int width = surface.Width;
      int height = surface.Height;

      double[] input = new double[2];
      double[] colorComponents;

      byte[] rgba = new byte[4];

      rgba[3] = (byte)alpha;

      var intSurface = surface as PdfIntRenderingSurface;
      if (intSurface != null) {
        var intBitmap = intSurface.Bitmap;

        for (int i = 0; i < height; i++) {
          for (int j = 0; j < width; j++) {
            double x = j;
            double y = i;

            transform.TransformPoint (ref x, ref y);

            if (x < xMin || x > xMax || y < yMin || y > yMax)
              continue;

            input[0] = x;
            input[1] = y;
            colorComponents = shading.CalculateColor (input);
            shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgba, 0, intent);

            // Flat index i * width + j: row i starts width ints per row into the array.
            intBitmap[i * width + j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
          }
        }

        return;
      }

      var byteSurface = surface as PdfByteRenderingSurface;
      if (byteSurface != null) {
        var byteBitmap = byteSurface.Bitmap;

        for (int i = 0; i < height; i++) {
          for (int j = 0; j < width; j++) {
            double x = j;
            double y = i;

            transform.TransformPoint (ref x, ref y);

            if (x < xMin || x > xMax || y < yMin || y > yMax)
              continue;

            input[0] = x;
            input[1] = y;
            colorComponents = shading.CalculateColor (input);
            shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgba, 0, intent);

            // Byte offset (i * width + j) * 4 is the start of pixel j in row i of the flat byte
            // array.
            System.Buffer.BlockCopy (rgba, 0, byteBitmap, (i * width + j) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Axial fill for a generic surface. The surface type only chooses the flat bitmap and the
    /// table's byte order. If the surface is neither an int nor a byte surface, bitmap stays null
    /// and nothing is drawn.
    /// </summary>
    internal static void EditToolbox (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
        return;

      double x0 = coords.GetElementAsNumber (0);
      double y0 = coords.GetElementAsNumber (1);
      double x1 = coords.GetElementAsNumber (2);
      double y1 = coords.GetElementAsNumber (3);

      double t0 = 0.0;
      double t1 = 1.0;

      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1) {
        t0 = domain.GetElementAsNumber (0);
        t1 = domain.GetElementAsNumber (1);
      }

      int width = surface.Width;
      int height = surface.Height;

      var dx = x1 - x0;
      var dy = y1 - y0;
      var lengthSquared = dx * dx + dy * dy;

      var inverseMatrix = new PdfMatrix (matrix);
      inverseMatrix.Invert ();

      // Held as System.Array so that one BlockCopy call serves both int[] and byte[] bitmaps.
      System.Array bitmap = null;

      var redIndex = 0;
      var greenIndex = 0;
      var blueIndex = 0;
      var alphaIndex = 0;

      var intSurface = surface as PdfIntRenderingSurface;
      if (intSurface != null) {
        bitmap = intSurface.Bitmap;

        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;

      } else {
        var byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null) {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;

          bitmap = byteSurface.Bitmap;
        }
      }

      if (bitmap != null) {
        double[] input = new double[1];
        double[] colorComponents;

        byte[] colorTable = new byte[1024];

        byte[] rgb = new byte[3];

        for (int i = 0; i < ColorTableSize; i++) {
          input[0] = (t1 - t0) * i / 256.0 + t0;

          colorComponents = shading.CalculateColor (input);
          shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgb, 0, intent);

          colorTable[4 * i + alphaIndex] = (byte)alpha;
          colorTable[4 * i + redIndex] = rgb[0];
          colorTable[4 * i + greenIndex] = rgb[1];
          colorTable[4 * i + blueIndex] = rgb[2];
        }

        for (int i = 0; i < height; i++) {
          for (int j = 0; j < width; j++) {
            double x = j;
            double y = i;

            inverseMatrix.TransformPoint (ref x, ref y);

            double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
            int colorIndex = (int)(t * 255);

            if (colorIndex < 0) {
              if (!shading.Extend[0])
                continue;

              colorIndex = 0;
            } else if (colorIndex >= ColorTableSize) {
              if (!shading.Extend[1])
                continue;

              colorIndex = 255;
            }

            // Offsets are in bytes for both array kinds, so (i * width + j) * 4 lands on pixel j
            // of row i whether the array holds ints or bytes.
            System.Buffer.BlockCopy (colorTable, colorIndex * 4, bitmap, (i * width + j) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Radial fill for a generic surface. It pairs the root solving of the typed radial overloads
    /// with the flat-bitmap selection of the generic axial fill.
    /// </summary>
    internal static void DeleteOptions (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
        return;

      double x0 = coords.GetElementAsNumber (0);
      double y0 = coords.GetElementAsNumber (1);
      double r0 = coords.GetElementAsNumber (2);
      double x1 = coords.GetElementAsNumber (3);
      double y1 = coords.GetElementAsNumber (4);
      double r1 = coords.GetElementAsNumber (5);

      double t0 = 0.0;
      double t1 = 1.0;

      var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null) {
        if (domain.Length > 1) {
          t0 = domain.GetElementAsNumber (0);
          t1 = domain.GetElementAsNumber (1);
        }
      }

      var coefA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

      int width = surface.Width;
      int height = surface.Height;

      var inverseMatrix = new PdfMatrix (matrix);
      inverseMatrix.Invert ();

      bool startContainsEnd = false;

      if (r0 > r1) {
        int centerDistance = (int)Math.Sqrt ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

        if (centerDistance < r0 - r1)
          startContainsEnd = true;
      }

      System.Array bitmap = null;

      var redIndex = 0;
      var greenIndex = 0;
      var blueIndex = 0;
      var alphaIndex = 0;

      var intSurface = surface as PdfIntRenderingSurface;
      if (intSurface != null) {
        bitmap = intSurface.Bitmap;

        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;

      } else {
        var byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null) {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;

          bitmap = byteSurface.Bitmap;
        }
      }

      // Everything below, including building the table, runs only once a bitmap is known, so an
      // unsupported surface costs no function evaluations.
      if (bitmap != null) {
        double[] input = new double[1];
        double[] colorComponents;

        byte[] colorTable = new byte[1024];

        byte[] rgb = new byte[3];

        for (int i = 0; i < ColorTableSize; i++) {
          input[0] = (t1 - t0) * i / 256.0 + t0;

          colorComponents = shading.CalculateColor (input);
          shading.ColorSpace.ConvertToRgb (colorComponents, 0, rgb, 0, intent);

          colorTable[4 * i + alphaIndex] = (byte)alpha;
          colorTable[4 * i + redIndex] = rgb[0];
          colorTable[4 * i + greenIndex] = rgb[1];
          colorTable[4 * i + blueIndex] = rgb[2];
        }

        for (int i = 0; i < height; i++) {
          for (int j = 0; j < width; j++) {
            double x = j;
            double y = i;

            inverseMatrix.TransformPoint (ref x, ref y);

            var coefB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
            var coefC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

            double t;
            int colorIndex;

            if (coefA == 0.0) {
              t = -coefC / coefB;
            } else {
              var discriminant = coefB * coefB - 4.0 * coefA * coefC;

              if (discriminant < 0.0)
                continue;

              var root = Math.Sqrt (discriminant);

              double tLow;
              double tHigh;

              if (coefA > 0.0) {
                tLow = (-coefB - root) / (2.0 * coefA);
                tHigh = (-coefB + root) / (2.0 * coefA);
              } else {
                tHigh = (-coefB - root) / (2.0 * coefA);
                tLow = (-coefB + root) / (2.0 * coefA);
              }

              if (startContainsEnd) {
                if (tLow >= 0 || shading.Extend[0])
                  t = tLow;
                else
                  t = tHigh;
              } else {
                if (tHigh <= 1 || shading.Extend[1])
                  t = tHigh;
                else
                  t = tLow;
              }

              if (r0 + t * (r1 - r0) < 0.0)
                continue;
            }

            colorIndex = (int)(t * 255);

            if (colorIndex < 0) {
              if (!shading.Extend[0])
                continue;

              colorIndex = 0;
            }

            if (colorIndex >= ColorTableSize) {
              if (!shading.Extend[1])
                continue;

              colorIndex = 255;
            }

            System.Buffer.BlockCopy (colorTable, colorIndex * 4, bitmap, (i * width + j) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Free-form mesh fill for a generic surface. Vertex reading and edge-flag handling match the
    /// typed overloads, and each triangle goes to the generic RemoveAssistant.
    /// </summary>
    internal static void DisableBitmap (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      ProcessEventArgs meshReader = new ProcessEventArgs ();

      if (meshReader.RebuildActivator (shading) == false)
        return;

      var triangle = new AspectEventArgs[3] {
        new AspectEventArgs (),
        new AspectEventArgs (),
        new AspectEventArgs ()
      };

      while (meshReader.ClearSelection == false) {
        var vertex = new AspectEventArgs ();
        int edgeFlag = meshReader.SaveTextFile (vertex, matrix, intent);

        if (edgeFlag == 0) {
          triangle[0] = vertex;

          for (int i = 1; i < 3; i++)
            meshReader.SaveTextFile (triangle[i], matrix, intent);
        } else {
          if (edgeFlag == 1)
            triangle[0] = triangle[1];

          triangle[1] = triangle[2];
          triangle[2] = vertex;
        }

        RemoveAssistant (surface, alpha, triangle);
      }
    }

    /// <summary>
    /// Lattice mesh fill for a generic surface, using the same two-row buffer and cell split as the
    /// typed overloads.
    /// </summary>
    internal static void AllocateTemplate (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
    {
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);
      if (verticesPerRow < 2)
        return;

      ProcessEventArgs meshReader = new ProcessEventArgs ();

      if (meshReader.RebuildActivator (shading) == false)
        return;

      var vertices = new AspectEventArgs[verticesPerRow * 2];
      for (int i = 0; i < vertices.Length; i++)
        vertices[i] = new AspectEventArgs ();

      if (meshReader.IncreaseConfig (vertices, 0, verticesPerRow, matrix, intent) == false)
        return;

      var rowSelector = 0;

      while (true) {
        int previousRow = rowSelector * verticesPerRow;
        var nextRow = (1 - rowSelector) * verticesPerRow;

        if (meshReader.IncreaseConfig (vertices, nextRow, verticesPerRow, matrix, intent) == false)
          return;

        AspectEventArgs[] triangle = new AspectEventArgs[3];

        for (int i = 1; i < verticesPerRow; i++) {
          triangle[0] = vertices[previousRow + i];
          triangle[1] = vertices[nextRow + i - 1];
          triangle[2] = vertices[previousRow + i - 1];

          RemoveAssistant (surface, alpha, triangle);

          triangle[2] = vertices[nextRow + i];

          RemoveAssistant (surface, alpha, triangle);
        }

        rowSelector = 1 - rowSelector;
      }
    }

    /// <summary>
    /// Triangle fill for a generic surface. It picks the flat int or byte bitmap and its channel
    /// order, then runs the same row-by-row interpolation as the typed overloads using flat
    /// offsets.
    /// </summary>
    private static void RemoveAssistant (PdfRenderingSurface surface, int alpha, AspectEventArgs[] triangle)
    {
      double minY = triangle[0].valuesID;
      double maxY = triangle[0].valuesID;

      for (int i = 1; i < 3; i++) {
        if (minY > triangle[i].valuesID)
          minY = triangle[i].valuesID;

        if (maxY < triangle[i].valuesID)
          maxY = triangle[i].valuesID;
      }

      if (minY == maxY)
        return;

      var startRow = (int)Math.Floor (minY);
      var endRow = (int)Math.Ceiling (maxY);

      if (startRow < 0)
        startRow = 0;

      int width = surface.Width;
      int height = surface.Height;

      byte[] pixel = new byte[4];
      double[] edgeX = new double[3];
      double[] edgeColor1 = new double[3];
      double[] edgeColor2 = new double[3];
      double[] edgeColor3 = new double[3];

      System.Array bitmap = null;

      int redIndex = 0;
      int greenIndex = 0;
      int blueIndex = 0;
      int alphaIndex = 0;

      var intSurface = surface as PdfIntRenderingSurface;
      if (intSurface != null) {
        bitmap = intSurface.Bitmap;

        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      } else {
        var byteSurface = surface as PdfByteRenderingSurface;
        if (byteSurface != null) {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;

          bitmap = byteSurface.Bitmap;
        }
      }

      // Alpha is fixed for the whole triangle and written once; the loop rewrites only the color
      // bytes.
      pixel[alphaIndex] = (byte)alpha;

      if (endRow >= height)
        endRow = height - 1;

      for (int i = startRow; i <= endRow; i++) {
        int crossings = 0;

        for (int j = 0; j < 3; j++) {
          var start = triangle[j];
          var end = triangle[(j + 1) % 3];

          bool crosses = LoadCommand (i, start.keywordsInstance, start.valuesID, end.keywordsInstance, end.valuesID, ref edgeX[crossings]);
          if (crosses) {
            edgeColor1[crossings] = start.userDataHandle + (end.userDataHandle - start.userDataHandle) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            edgeColor2[crossings] = start.logInitialized + (end.logInitialized - start.logInitialized) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            edgeColor3[crossings] = start.namesPosition + (end.namesPosition - start.namesPosition) * (i - start.valuesID) / (end.valuesID - start.valuesID);
            crossings++;
          }
        }

        if (crossings == 2) {
          int left;
          int right;
          int first;
          int second;

          if (edgeX[0] < edgeX[1]) {
            left = (int)Math.Floor (edgeX[0]);
            right = (int)Math.Ceiling (edgeX[1]);
            first = 0;
            second = 1;
          } else {
            left = (int)Math.Floor (edgeX[1]);
            right = (int)Math.Ceiling (edgeX[0]);
            first = 1;
            second = 0;
          }

          int startColumn = left;
          int endColumn = right;

          if (startColumn < 0)
            startColumn = 0;

          if (endColumn > width)
            endColumn = width;

          double step1 = (edgeColor1[second] - edgeColor1[first]) / (right - left);
          double step2 = (edgeColor2[second] - edgeColor2[first]) / (right - left);
          double step3 = (edgeColor3[second] - edgeColor3[first]) / (right - left);

          double color1 = edgeColor1[first] + (startColumn - left) * step1;
          double color2 = edgeColor2[first] + (startColumn - left) * step2;
          double color3 = edgeColor3[first] + (startColumn - left) * step3;

          for (int j = startColumn; j < endColumn; j++) {
            color1 += step1;
            color2 += step2;
            color3 += step3;

            pixel[redIndex] = (byte)(color1 * 255 + 0.5);
            pixel[greenIndex] = (byte)(color2 * 255 + 0.5);
            pixel[blueIndex] = (byte)(color3 * 255 + 0.5);

            // Flat byte offset of pixel j in row i, valid for both int and byte bitmaps.
            System.Buffer.BlockCopy (pixel, 0, bitmap, (i * width + j) * 4, 4);
          }
        }
      }
    }
    #endregion
  }
}
