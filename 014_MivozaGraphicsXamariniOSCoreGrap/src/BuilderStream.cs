/*
 * Rasterizes PDF shadings pixel by pixel into 32-bit bitmaps: a function-sampled shading
 * (AttachServer), an axial blend (EnableToolbar), a radial blend between two circles
 * (DisposeDialog), and free-form and lattice triangle meshes (BatchBuildAction, LoadDialog). Each
 * has three overloads: one for strip surfaces whose rows are separate int arrays, one for strip
 * surfaces with byte rows, and one for a flat PdfRenderingSurface whose type is tested at run
 * time. Every pixel is mapped back through an inverted copy of the device transform into shading
 * space, so the caller's transform must be invertible. Axial and radial renderers build a
 * 256-entry colour table from the shading function before the pixel loop. Mesh renderers read
 * vertices from a SelectionDesigner and fill each triangle with linearly interpolated colour in
 * RenderTriangle. Int surfaces receive bytes in blue, green, red, alpha order and byte surfaces in
 * red, green, blue, alpha order.
 */
using System;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
  /// <summary>
  /// Holder of static rendering routines; the constructor does nothing and no method reads instance
  /// data.
  /// </summary>
  internal class BuilderStream
  {
    internal const int sessionCount = 256;

    #region Constructors

    public BuilderStream()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds the matrix that takes a device pixel back into the shading's own coordinate space.
    /// The device transform is copied and inverted, and the shading's optional Matrix entry is
    /// copied and inverted. The two inverses are then multiplied together. Copies are made so
    /// neither the caller's transform nor the default or parsed shading matrix is altered.
    /// </summary>
    static MivaFen.Graphics.PdfMatrix GetShadingTransform(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix transform)
    {
      PdfMatrix shadingMatrix = new PdfMatrix();

      // Matrix holds six numbers; when the entry is missing or not an array, the
      // default-constructed matrix is kept.
      PdfCosArray matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
      if (matrix != null)
      {
        shadingMatrix = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1),
                                  matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3),
                                  matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));
      }

      // Work on a copy because Invert changes the matrix in place.
      PdfMatrix inverseMatrix = new PdfMatrix(transform);
      inverseMatrix.Invert();

      PdfMatrix matrixCM = new PdfMatrix(shadingMatrix);
      matrixCM.Invert();

      inverseMatrix.Multiply(matrixCM, true);

      return inverseMatrix;
    }

    /// <summary>
    /// Finds where the horizontal scanline at integer y crosses the segment (x0,y0)-(x1,y1),
    /// writing the crossing into x only on success. Horizontal edges never intersect. The y range
    /// is half-open, with the lower end included and the upper end excluded. As a result, a row
    /// through a triangle's middle vertex is counted by exactly one of its two edges, a row through
    /// the top vertex by none, and a row through the bottom vertex by both. This keeps the count in
    /// RenderTriangle at zero or two.
    /// </summary>
    static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
    {
      if (y0 == y1)
      {
        return false;
      }

      if (y0 < y1)
      {
        if (y < y0 || y >= y1)
        {
          return false;
        }
      }
      else
      {
        if (y < y1 || y >= y0)
        {
          return false;
        }
      }

      // Linear interpolation along the edge; for example, edge (0,0)-(10,10) at y = 5 gives x = 0
      // + 10*5/10 = 5.
      x = x0 + ((x1 - x0) * (y - y0)) / (y1 - y0);
      return true;
    }

    /// <summary>
    /// Renders a function-sampled shading onto a strip surface of int rows. Each integer pixel
    /// coordinate is mapped into shading space by GetShadingTransform. If it lands inside the
    /// Domain rectangle, the shading function is evaluated there, converted to RGB and packed into
    /// one int, alpha to blue from high byte to low. Pixels outside the domain are left unchanged.
    /// </summary>
    internal static void AttachServer(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfMatrix matrix = GetShadingTransform(shading, transform);
      if (matrix == null)
      {
        return;
      }

      // Domain is xmin xmax ymin ymax; when absent, the unit square 0 1 0 1 is used, and an array
      // with fewer than four numbers aborts the whole draw.
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
      {
        return;
      }

      double xMin = domain.GetElementAsNumber(0);
      double xMax = domain.GetElementAsNumber(1);
      double yMin = domain.GetElementAsNumber(2);
      double yMax = domain.GetElementAsNumber(3);

      int width = surface.Width;
      int height = surface.Height;

      // Buffers are allocated once and reused for every pixel.
      double[] samplePoint = new double[2];
      double[] color;
      // The fourth byte carries the alpha; the conversion fills the colour bytes from offset 0.
      byte[] rgb = new byte[] { 0, 0, 0, (byte)alpha };

      int[][] bitmaps = surface.Bitmap;

      for (int y = 0; y < height; y++)
      {
        for (int x = 0; x < width; x++)
        {
          double fX = x;
          double fY = y;

          // TransformPoint rewrites fX and fY in place with the shading-space coordinates.
          matrix.TransformPoint(ref fX, ref fY);

          // Bounds are inclusive at both ends, so points exactly on the domain edge are drawn.
          if (fX >= xMin && fX <= xMax && fY >= yMin && fY <= yMax)
          {
            samplePoint[0] = fX;
            samplePoint[1] = fY;

            color = shading.CalculateColor(samplePoint);

            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

            // Example: alpha 255 and RGB (16, 32, 48) give 0xFF102030.
            bitmaps[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
          }
        }
      }
    }

    /// <summary>
    /// Same sampling as the int strip overload, but each pixel is four consecutive bytes in its row
    /// array at byte offset x*4, written as R, G, B, alpha straight from the rgb buffer.
    /// </summary>
    internal static void AttachServer(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfMatrix matrix = GetShadingTransform(shading, transform);
      if (matrix == null)
      {
        return;
      }

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
      {
        return;
      }

      double xMin = domain.GetElementAsNumber(0);
      double xMax = domain.GetElementAsNumber(1);
      double yMin = domain.GetElementAsNumber(2);
      double yMax = domain.GetElementAsNumber(3);

      int width = surface.Width;
      int height = surface.Height;

      double[] samplePoint = new double[2];
      double[] color;
      byte[] rgb = new byte[] { 0, 0, 0, (byte)alpha };

      byte[][] bitmaps = surface.Bitmap;

      for (int y = 0; y < height; y++)
      {
        for (int x = 0; x < width; x++)
        {
          double fX = x;
          double fY = y;

          matrix.TransformPoint(ref fX, ref fY);

          if (fX >= xMin && fX <= xMax && fY >= yMin && fY <= yMax)
          {
            samplePoint[0] = fX;
            samplePoint[1] = fY;

            color = shading.CalculateColor(samplePoint);

            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

            // Copies red, green, blue and the preset alpha byte in one call.
            Buffer.BlockCopy(rgb, 0, bitmaps[y], x * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Renders an axial shading. Coords gives the axis from (x1,y1) to (x2,y2), and each pixel's
    /// colour depends only on how far its shading-space position projects along that axis. Colours
    /// are looked up in a 256-entry table built once from the shading function, so the function
    /// runs 256 times rather than once per pixel.
    /// </summary>
    internal static void EnableToolbar(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      // With no Coords array, or fewer than four numbers, nothing is drawn.
      if (coords == null || coords.Length < 4)
      {
        return;
      }

      double x1 = coords.GetElementAsNumber(0);
      double y1 = coords.GetElementAsNumber(1);
      double x2 = coords.GetElementAsNumber(2);
      double y2 = coords.GetElementAsNumber(3);

      double tMin = 0.0;
      double tMax = 1.0;

      // Domain supplies the parameter range fed to the function; it defaults to 0..1 and needs at
      // least two numbers to override.
      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      int width = surface.Width;
      int height = surface.Height;

      double axisX = x2 - x1;
      double axisY = y2 - y1;
      // Squared axis length, used to normalise the projection so the start point maps to 0 and the
      // end point to 1.
      double dMax = (axisX * axisX) + (axisY * axisY);

      // The inverted copy maps device pixels back to the space Coords is expressed in.
      PdfMatrix matrix = new PdfMatrix(transform);
      matrix.Invert();

      int[][] bitmaps = surface.Bitmap;

      // Byte positions within each table entry for an int surface: blue first and alpha last. On a
      // little-endian platform the four bytes then read as the int 0xAARRGGBB, the same packing
      // AttachServer builds arithmetically.
      int alphaIndex = 3;
      int redIndex = 2;
      int greenIndex = 1;
      int blueIndex = 0;

      // There are 256 table entries; positions on the axis are scaled by 255, so parameter 0 maps
      // to entry 0 and parameter 1 to entry 255.
      int numberOfIntervals = 256;

      // One-element input because the function here takes the single parameter t.
      double[] sampleT = new double[1];

      double[] colorComponent;
      byte[] colorTable = new byte[numberOfIntervals * 4];
      byte[] rgb = new byte[3];

      #region Generate color table

      for (int i = 0; i < numberOfIntervals; i++)
      {
        // Entry i samples t = tMin + (tMax - tMin) * i / 256. With Domain 0..1, entry 128 samples
        // 0.5 and the last entry samples 255/256 rather than tMax.
        sampleT[0] = ((tMax - tMin) * i) / numberOfIntervals + tMin;

        colorComponent = shading.CalculateColor(sampleT);

        shading.ColorSpace.ConvertToRgb(colorComponent, 0, rgb, 0, conversionOptions);

        colorTable[alphaIndex +      4 * i] = (byte)alpha;
        colorTable[redIndex +        4 * i] = rgb[0];
        colorTable[greenIndex +      4 * i] = rgb[1];
        colorTable[blueIndex +       4 * i] = rgb[2];
      }

      #endregion

      #region Render Image

      for (int y = 0; y < height; y++)
      {
        for (int x = 0; x < width; x++)
        {
          double fX = x;
          double fY = y;

          matrix.TransformPoint(ref fX, ref fY);

          // Projects the pixel onto the axis, normalises it, scales it to 0..255 and truncates
          // toward zero. Example: with axis (0,0)-(100,0) and point (50,10), dot = 50*100 = 5000,
          // dMax = 10000, and 0.5*255 = 127.5 gives index 127. Values between -1 and 0 truncate to
          // 0 and are drawn as the first entry without needing Extend.
          int index = (int)((((fX - x1) * axisX) + ((fY - y1) * axisY)) / dMax * 255.0);

          // Before the start of the axis, the pixel is skipped unless Extend[0] asks for the first
          // colour to continue.
          if (index < 0)
          {
            if (shading.Extend[0] == false)
            {
              continue;
            }

            index = 0;
          }
          else if (index >= numberOfIntervals)
          {
            // Past the end of the axis, the pixel is skipped unless Extend[1] is set, and is then
            // clamped to the last entry.
            if (shading.Extend[1] == false)
            {
              continue;
            }

            index = 255;
          }

          // Copies one whole table entry; BlockCopy counts bytes even for int rows, so byte offset
          // x*4 is element x.
          Buffer.BlockCopy(colorTable, index * 4, bitmaps[y], x * 4, 4);
        }
      }

      #endregion
    }

    /// <summary>
    /// Byte-row version of the axial renderer. Only the table layout differs, with red at byte 0
    /// and alpha at byte 3 to match the R, G, B, A order of byte surfaces.
    /// </summary>
    internal static void EnableToolbar(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
      {
        return;
      }

      double x1 = coords.GetElementAsNumber(0);
      double y1 = coords.GetElementAsNumber(1);
      double x2 = coords.GetElementAsNumber(2);
      double y2 = coords.GetElementAsNumber(3);

      double tMin = 0.0;
      double tMax = 1.0;

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null && domain.Length > 1)
      {
        tMin = domain.GetElementAsNumber(0);
        tMax = domain.GetElementAsNumber(1);
      }

      int width = surface.Width;
      int height = surface.Height;

      double axisX = x2 - x1;
      double axisY = y2 - y1;
      double dMax = (axisX * axisX) + (axisY * axisY);

      PdfMatrix matrix = new PdfMatrix(transform);
      matrix.Invert();

      int redIndex = 0;
      int greenIndex = 1;
      int blueIndex = 2;
      int alphaIndex = 3;

      byte[][] bitmaps = surface.Bitmap;

      int numberOfIntervals = 256;

      double[] sampleT = new double[1];

      double[] colorComponent;
      byte[] colorTable = new byte[numberOfIntervals * 4];
      byte[] rgb = new byte[3];

      #region Generate color table

      for (int i = 0; i < numberOfIntervals; i++)
      {
        sampleT[0] = ((tMax - tMin) * i) / numberOfIntervals + tMin;

        colorComponent = shading.CalculateColor(sampleT);

        shading.ColorSpace.ConvertToRgb(colorComponent, 0, rgb, 0, conversionOptions);

        colorTable[alphaIndex +      4 * i] = (byte)alpha;
        colorTable[redIndex +        4 * i] = rgb[0];
        colorTable[greenIndex +      4 * i] = rgb[1];
        colorTable[blueIndex +       4 * i] = rgb[2];
      }

      #endregion

      #region Render Image

      for (int y = 0; y < height; y++)
      {
        for (int x = 0; x < width; x++)
        {
          double fX = x;
          double fY = y;

          matrix.TransformPoint(ref fX, ref fY);

          // Same normalised projection as the int overload; indices below 0, or at or above 256,
          // are governed by the Extend flags.
          int index = (int)((((fX - x1) * axisX) + ((fY - y1) * axisY)) / dMax * 255.0);

          if (index < 0)
          {
            if (shading.Extend[0] == false)
            {
              continue;
            }

            index = 0;
          }
          else if (index >= numberOfIntervals)
          {
            if (shading.Extend[1] == false)
            {
              continue;
            }

            index = 255;
          }

          Buffer.BlockCopy(colorTable, index * 4, bitmaps[y], x * 4, 4);
        }
      }

      #endregion
    }

    /// <summary>
    /// Renders a radial shading between a start circle (xCenter1, yCenter1, sRadius1) and an end
    /// circle (xCenter2, yCenter2, sRadius2). For each pixel it solves for the parameter s of the
    /// circle that passes through the pixel, where centre and radius are blended linearly between
    /// the two circles. It then picks the colour table entry for s. Pixels that lie on no valid
    /// circle are left unchanged.
    /// </summary>
    internal static void DisposeDialog(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      // Six coordinates are required; anything less draws nothing.
      if (coords == null || coords.Length < 6)
      {
        return;
      }

      double xCenter1 = coords.GetElementAsNumber(0);
      double yCenter1 = coords.GetElementAsNumber(1);
      double sRadius1 = coords.GetElementAsNumber(2);

      double xCenter2 = coords.GetElementAsNumber(3);
      double yCenter2 = coords.GetElementAsNumber(4);
      double sRadius2 = coords.GetElementAsNumber(5);

      double tMin = 0.0;
      double tMax = 1.0;

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      // Quadratic coefficient A of the per-pixel equation A*s^2 + B*s + C = 0: the squared centre
      // distance minus the squared radius difference. It is zero when one circle touches the other
      // internally, which makes the equation linear. It is negative when one circle lies strictly
      // inside the other.
      double distanceFactor = (xCenter1 - xCenter2) * (xCenter1 - xCenter2) + (yCenter1 - yCenter2) * (yCenter1 - yCenter2) - (sRadius1 - sRadius2) * (sRadius1 - sRadius2);

      int width = surface.Width;
      int height = surface.Height;

      PdfMatrix matrix = new PdfMatrix(transform);
      matrix.Invert();

      bool mayHaveCicle = false;

      // Set when the start circle is larger and the centre distance, truncated to an integer, is
      // below the radius difference. For example, a distance of 4.9 against a difference of 4.5
      // compares 4 < 4.5 and sets it. The flag changes which root is preferred below.
      if (sRadius1 > sRadius2)
      {
        if (((int)Math.Sqrt((xCenter1 - xCenter2) * (xCenter1 - xCenter2) + (yCenter1 - yCenter2) * (yCenter1 - yCenter2)) < (sRadius1 - sRadius2)))
        {
          mayHaveCicle = true;
        }
      }

      // Same blue, green, red, alpha byte order as the int axial renderer.
      int alphaIndex = 3;
      int redIndex = 2;
      int greenIndex = 1;
      int blueIndex = 0;

      int[][] bitmaps = surface.Bitmap;

      int numberOfIntervals = 256;

      double[] sampleT = new double[1];

      double[] colorComponent;
      byte[] colorTable = new byte[numberOfIntervals * 4];
      byte[] rgb = new byte[3];

      #region Generate color table

      for (int i = 0; i < numberOfIntervals; i++)
      {
        // Table sampling matches the axial renderer, so s in 0..1 indexes the Domain range
        // linearly.
        sampleT[0] = ((tMax - tMin) * i) / numberOfIntervals + tMin;

        colorComponent = shading.CalculateColor(sampleT);

        shading.ColorSpace.ConvertToRgb(colorComponent, 0, rgb, 0, conversionOptions);

        colorTable[alphaIndex +      4 * i] = (byte)alpha;
        colorTable[redIndex +        4 * i] = rgb[0];
        colorTable[greenIndex +      4 * i] = rgb[1];
        colorTable[blueIndex +       4 * i] = rgb[2];
      }

      #endregion

      #region Render Image

      for (int y = 0; y < height; y++)
      {
        for (int x = 0; x < width; x++)
        {
          double fX = x;
          double fY = y;

          matrix.TransformPoint(ref fX, ref fY);

          #region Find the s of the point

          // B and C come from requiring the pixel to lie on the circle at parameter s. Let q =
          // point - centre1, d = centre2 - centre1 and dr = radius2 - radius1. Then |q - s*d|^2 =
          // (radius1 + s*dr)^2 expands to A*s^2 - 2(q.d + radius1*dr)*s + (|q|^2 - radius1^2) = 0.
          double B = -2.0 * ((fX - xCenter1) * (xCenter2 - xCenter1) + (fY - yCenter1) * (yCenter2 - yCenter1) + sRadius1 * (sRadius2 - sRadius1));
          double C = (fX - xCenter1) * (fX - xCenter1) + (fY - yCenter1) * (fY - yCenter1) - sRadius1 * sRadius1;

          double s;

          // When A is zero the equation is linear and s = -C/B.
          if (distanceFactor == 0)
          {
            s = -C / B;
          }
          else
          {
            // A negative discriminant means no blended circle passes through the pixel, so it is
            // left unchanged.
            double discriminant = B * B - 4.0 * distanceFactor * C;

            if (discriminant < 0)
            {
              continue;
            }

            double discriminantSqrt = Math.Sqrt(discriminant);

            double s0;
            double sp;

            // Orders the roots so s0 is always the smaller and sp the larger; dividing by a
            // negative 2A reverses which sign of the square root gives the larger value.
            if (distanceFactor > 0)
            {
              s0 = (-B - discriminantSqrt) / (2.0 * distanceFactor);
              sp = (-B + discriminantSqrt) / (2.0 * distanceFactor);
            }
            else
            {
              sp = (-B - discriminantSqrt) / (2.0 * distanceFactor);
              s0 = (-B + discriminantSqrt) / (2.0 * distanceFactor);
            }

            // Select intervals
            if (mayHaveCicle)
            {
              // When the start circle encloses the end one, the smaller root is used if it is
              // non-negative or the start is extended; otherwise the larger root is used.
              if (s0 >= 0.0 || shading.Extend[0] == true)
              {
                s = s0;
              }
              else
              {
                s = sp;
              }
            }
            else
            {
              // Otherwise the larger root is used when it is at most 1 or the end is extended;
              // failing that, the smaller root is tried.
              if (sp <= 1.0 || shading.Extend[1] == true)
              {
                s = sp;
              }
              else
              {
                s = s0;
              }
            }

            // An s whose blended radius is negative is rejected, and the pixel stays unchanged.
            if (sRadius1 + s * (sRadius2 - sRadius1) < 0.0)
            {
              continue;
            }
          }

          // Worked example: both centres at (0,0), radii 0 and 10, pixel mapped to (5,0). Then A =
          // -100, B = 0, C = 25 and the discriminant is 10000, so sp = -100/-200 = 0.5 and s0 =
          // -0.5. Since mayHaveCicle is false and sp <= 1, s = 0.5, radius 5 is valid, and index =
          // 127.
          int index = (int)(s * 255.0);

          // Both bounds are checked independently; an out-of-range s is dropped unless the
          // matching Extend flag is set, and is then clamped to the first or last entry.
          if (index < 0)
          {
            if (shading.Extend[0] == false)
            {
              continue;
            }

            index = 0;
          }

          if (index >= numberOfIntervals)
          {
            if (shading.Extend[1] == false)
            {
              continue;
            }

            index = 255;
          }

          #endregion

          System.Buffer.BlockCopy(colorTable, index * 4, bitmaps[y], x * 4, 4);
        }
      }

      #endregion
    }

    /// <summary>
    /// Byte-row version of the radial renderer, identical in root solving and selection; only the
    /// table byte order, red first, differs.
    /// </summary>
    internal static void DisposeDialog(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
      {
        return;
      }

      double xCenter1 = coords.GetElementAsNumber(0);
      double yCenter1 = coords.GetElementAsNumber(1);
      double sRadius1 = coords.GetElementAsNumber(2);

      double xCenter2 = coords.GetElementAsNumber(3);
      double yCenter2 = coords.GetElementAsNumber(4);
      double sRadius2 = coords.GetElementAsNumber(5);

      double tMin = 0.0;
      double tMax = 1.0;

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      double distanceFactor = (xCenter1 - xCenter2) * (xCenter1 - xCenter2) + (yCenter1 - yCenter2) * (yCenter1 - yCenter2) - (sRadius1 - sRadius2) * (sRadius1 - sRadius2);

      int width = surface.Width;
      int height = surface.Height;

      PdfMatrix matrix = new PdfMatrix(transform);
      matrix.Invert();

      bool mayHaveCicle = false;

      if (sRadius1 > sRadius2)
      {
        if (((int)Math.Sqrt((xCenter1 - xCenter2) * (xCenter1 - xCenter2) + (yCenter1 - yCenter2) * (yCenter1 - yCenter2)) < (sRadius1 - sRadius2)))
        {
          mayHaveCicle = true;
        }
      }

      int redIndex = 0;
      int greenIndex = 1;
      int blueIndex = 2;
      int alphaIndex = 3;

      byte[][] bitmaps = surface.Bitmap;

      int numberOfIntervals = 256;

      double[] sampleT = new double[1];

      double[] colorComponent;
      byte[] colorTable = new byte[numberOfIntervals * 4];
      byte[] rgb = new byte[3];

      #region Generate color table

      for (int i = 0; i < numberOfIntervals; i++)
      {
        sampleT[0] = ((tMax - tMin) * i) / numberOfIntervals + tMin;

        colorComponent = shading.CalculateColor(sampleT);

        shading.ColorSpace.ConvertToRgb(colorComponent, 0, rgb, 0, conversionOptions);

        colorTable[alphaIndex +      4 * i] = (byte)alpha;
        colorTable[redIndex +        4 * i] = rgb[0];
        colorTable[greenIndex +      4 * i] = rgb[1];
        colorTable[blueIndex +       4 * i] = rgb[2];
      }

      #endregion

      #region Render Image

      for (int y = 0; y < height; y++)
      {
        for (int x = 0; x < width; x++)
        {
          double fX = x;
          double fY = y;

          matrix.TransformPoint(ref fX, ref fY);

          #region Find the s of the point

          // Per-pixel B and C are computed exactly as in the int overload.
          double B = -2.0 * ((fX - xCenter1) * (xCenter2 - xCenter1) + (fY - yCenter1) * (yCenter2 - yCenter1) + sRadius1 * (sRadius2 - sRadius1));
          double C = (fX - xCenter1) * (fX - xCenter1) + (fY - yCenter1) * (fY - yCenter1) - sRadius1 * sRadius1;

          double s;

          if (distanceFactor == 0)
          {
            s = -C / B;
          }
          else
          {
            double discriminant = B * B - 4.0 * distanceFactor * C;

            if (discriminant < 0)
            {
              continue;
            }

            double discriminantSqrt = Math.Sqrt(discriminant);

            double s0;
            double sp;

            if (distanceFactor > 0)
            {
              s0 = (-B - discriminantSqrt) / (2.0 * distanceFactor);
              sp = (-B + discriminantSqrt) / (2.0 * distanceFactor);
            }
            else
            {
              sp = (-B - discriminantSqrt) / (2.0 * distanceFactor);
              s0 = (-B + discriminantSqrt) / (2.0 * distanceFactor);
            }

            // Select intervals
            if (mayHaveCicle)
            {
              if (s0 >= 0.0 || shading.Extend[0] == true)
              {
                s = s0;
              }
              else
              {
                s = sp;
              }
            }
            else
            {
              if (sp <= 1.0 || shading.Extend[1] == true)
              {
                s = sp;
              }
              else
              {
                s = s0;
              }
            }

            if (sRadius1 + s * (sRadius2 - sRadius1) < 0.0)
            {
              continue;
            }
          }

          // s maps onto the 256-entry table by scaling by 255, so s = 1 lands on the last entry.
          int index = (int)(s * 255.0);

          if (index < 0)
          {
            if (shading.Extend[0] == false)
            {
              continue;
            }

            index = 0;
          }

          if (index >= numberOfIntervals)
          {
            if (shading.Extend[1] == false)
            {
              continue;
            }

            index = 255;
          }

          #endregion

          System.Buffer.BlockCopy(colorTable, index * 4, bitmaps[y], x * 4, 4);
        }
      }

      #endregion
    }

    /// <summary>
    /// Renders a free-form triangle mesh. A SelectionDesigner first binds to the shading through
    /// ResolveReference. Each EnableAction call then fills one vertex, receiving the transform and
    /// conversion options so RenderTriangle can use its coordinates directly as pixels.
    /// EnableAction returns a flag that decides how the vertex joins the previous triangle. The
    /// loop draws one triangle per vertex read until NavigateAction reports true.
    /// </summary>
    internal static void BatchBuildAction(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      SelectionDesigner vertexExtractor = new SelectionDesigner();
      if (vertexExtractor.ResolveReference(shading) == false)
      {
        return;
      }

      // Three starting vertices so every slot holds an object before the first flag is seen.
      PathTable[] myVertices = new PathTable[] { new PathTable(), new PathTable(), new PathTable() };

      while (vertexExtractor.NavigateAction == false)
      {
        // A fresh object each time, because the slots keep references to earlier vertices and
        // those must not be overwritten.
        PathTable mySimpleVertex = new PathTable();

        int simpleFlag = vertexExtractor.EnableAction(mySimpleVertex, transform, conversionOptions);

        // Flag 0 starts a new triangle from this vertex plus the next two read from the stream
        // into the existing slots.
        if (simpleFlag == 0)
        {
          myVertices[0] = mySimpleVertex;

          for (int i = 1; i < 3; i++)
          {
            vertexExtractor.EnableAction(myVertices[i], transform, conversionOptions);
          }
        }
        else
        {
          // Flag 1 reuses the previous triangle's second and third vertices; any other non-zero
          // flag keeps its first and third, and the new vertex always becomes the third. Example:
          // previous (a, b, c) and new d give (b, c, d) for flag 1 and (a, c, d) for flag 2.
          if (simpleFlag == 1)
          {
            myVertices[0] = myVertices[1];
          }
          myVertices[1] = myVertices[2];
          myVertices[2] = mySimpleVertex;
        }

        // Render this trilateral
        RenderTriangle(surface, alpha, myVertices);
      }
    }

    /// <summary>
    /// Byte-row version of the free-form mesh renderer; vertex handling is identical and only the
    /// byte order in RenderTriangle differs.
    /// </summary>
    internal static void BatchBuildAction(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      SelectionDesigner vertexExtractor = new SelectionDesigner();
      if (vertexExtractor.ResolveReference(shading) == false)
      {
        return;
      }

      PathTable[] myVertices = new PathTable[] { new PathTable(), new PathTable(), new PathTable() };

      while (vertexExtractor.NavigateAction == false)
      {
        PathTable mySimpleVertex = new PathTable();

        int simpleFlag = vertexExtractor.EnableAction(mySimpleVertex, transform, conversionOptions);

        if (simpleFlag == 0)
        {
          myVertices[0] = mySimpleVertex;

          for (int i = 1; i < 3; i++)
          {
            vertexExtractor.EnableAction(myVertices[i], transform, conversionOptions);
          }
        }
        else
        {
          if (simpleFlag == 1)
          {
            myVertices[0] = myVertices[1];
          }
          myVertices[1] = myVertices[2];
          myVertices[2] = mySimpleVertex;
        }

        // Render this trilateral
        RenderTriangle(surface, alpha, myVertices);
      }
    }

    /// <summary>
    /// Renders a lattice mesh. Vertices arrive row by row, VerticesPerRow at a time, and each pair
    /// of consecutive rows is split into two triangles per cell. Only two rows are held at once, in
    /// a buffer of 2*verticesPerRow entries whose halves alternate roles.
    /// </summary>
    internal static void LoadDialog(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      // Fewer than two vertices per row cannot form a cell, so nothing is drawn; a missing key
      // reads as 0.
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

      if (verticesPerRow < 2)
      {
        return;
      }

      SelectionDesigner vertexExtractor = new SelectionDesigner();
      if (vertexExtractor.ResolveReference(shading) == false)
      {
        return;
      }

      // These objects are reused for every row; EditVector is given the array, a start offset and
      // a count, and fills that slice.
      PathTable[] myVertices = new PathTable[verticesPerRow * 2];

      for (int i = 0; i < myVertices.Length; i++)
      {
        myVertices[i] = new PathTable();
      }

      // Reads the first row into the lower half; if even one row cannot be read, nothing is drawn.
      if (vertexExtractor.EditVector(myVertices, 0, verticesPerRow, transform, conversionOptions) == false)
      {
        return;
      }

      int index = 0;

      PathTable[] simpleVertices = new PathTable[3];

      while (true)
      {
        // firstIndex is the start of the older row and secondIndex is the half that receives the
        // next row. Example with 3 per row: the first pass reads into 3..5 and pairs it with 0..2.
        // The second pass reads into 0..2, overwriting the oldest row, and pairs it with 3..5.
        int firstIndex = index * verticesPerRow;
        int secondIndex = (1 - index) * verticesPerRow;

        // Failing to read a full row is the only way out of this loop.
        if (vertexExtractor.EditVector(myVertices, secondIndex, verticesPerRow, transform, conversionOptions) == false)
        {
          return;
        }

        for (int i = 1; i < verticesPerRow; i++)
        {
          // For the cell between columns i-1 and i, the first triangle uses the older row's
          // vertices i and i-1 and the newer row's vertex i-1.
          simpleVertices[0] = myVertices[firstIndex + i];
          simpleVertices[1] = myVertices[secondIndex + i - 1];
          simpleVertices[2] = myVertices[firstIndex + i - 1];

          RenderTriangle(surface, alpha, simpleVertices);

          // The second triangle keeps the first two vertices and swaps in the newer row's vertex
          // i, covering the rest of the quadrilateral.
          simpleVertices[2] = myVertices[secondIndex + i];

          RenderTriangle(surface, alpha, simpleVertices);
        }

        // The row just read becomes the older row for the next pass.
        index = 1 - index;
      }
    }

    /// <summary>
    /// Byte-row version of the lattice renderer with the same two-row buffering.
    /// </summary>
    internal static void LoadDialog(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

      if (verticesPerRow < 2)
      {
        return;
      }

      SelectionDesigner vertexExtractor = new SelectionDesigner();
      if (vertexExtractor.ResolveReference(shading) == false)
      {
        return;
      }

      PathTable[] myVertices = new PathTable[verticesPerRow * 2];

      for (int i = 0; i < myVertices.Length; i++)
      {
        myVertices[i] = new PathTable();
      }

      if (vertexExtractor.EditVector(myVertices, 0, verticesPerRow, transform, conversionOptions) == false)
      {
        return;
      }

      int index = 0;

      PathTable[] simpleVertices = new PathTable[3];

      while (true)
      {
        int firstIndex = index * verticesPerRow;
        int secondIndex = (1 - index) * verticesPerRow;

        if (vertexExtractor.EditVector(myVertices, secondIndex, verticesPerRow, transform, conversionOptions) == false)
        {
          return;
        }

        for (int i = 1; i < verticesPerRow; i++)
        {
          simpleVertices[0] = myVertices[firstIndex + i];
          simpleVertices[1] = myVertices[secondIndex + i - 1];
          simpleVertices[2] = myVertices[firstIndex + i - 1];

          RenderTriangle(surface, alpha, simpleVertices);

          simpleVertices[2] = myVertices[secondIndex + i];

          RenderTriangle(surface, alpha, simpleVertices);
        }

        index = 1 - index;
      }

    }

    /// <summary>
    /// Fills one triangle scanline by scanline with linearly interpolated colour. PathTable entries
    /// are read with sessionCount as x and activePath as y. filterInitialized, parentQuery and
    /// optionsCollection serve as red, green and blue fractions, scaled by 255 on output. For each
    /// integer row the three edges are tested with IntersectEdge. Rows crossed by exactly two edges
    /// get a horizontal span whose colour steps linearly between the two edge colours.
    /// </summary>
    static void RenderTriangle(PdfStripRenderingSurface<int> surface, int alpha, PathTable[] vertices)
    {
      double yMin = vertices[0].activePath;
      double yMax = vertices[0].activePath;

      for (int i = 1; i < 3; i++)
      {
        if (yMin > vertices[i].activePath)
        {
          yMin = vertices[i].activePath;
        }

        if (yMax < vertices[i].activePath)
        {
          yMax = vertices[i].activePath;
        }
      }

      // A triangle with all vertices at the same y has no rows to fill.
      if (yMin == yMax)
      {
        return;
      }

      // Rows run from the floor of the lowest y to the ceiling of the highest, then are clipped to
      // 0 and to height - 1.
      int yBegin = (int)Math.Floor(yMin);
      int yEnd = (int)Math.Ceiling(yMax);

      if (yBegin < 0)
      {
        yBegin = 0;
      }

      int width = surface.Width;

      int height = surface.Height;

      byte[] pixel = new byte[4];

      double[] xArray = new double[3];
      double[] redArray = new double[3];
      double[] greenArray = new double[3];
      double[] blueArray = new double[3];

      // Blue, green, red, alpha byte order, so the copied bytes form the int 0xAARRGGBB on a
      // little-endian platform.
      int redIndex = 2;
      int greenIndex = 1;
      int blueIndex = 0;
      int alphaIndex = 3;

      int[][] bitmaps = surface.Bitmap;

      // Alpha is constant for the whole triangle and is set once.
      pixel[alphaIndex] = (byte)alpha;

      if (yEnd >= height)
      {
        yEnd = height - 1;
      }

      for (int currentY = yBegin; currentY <= yEnd; currentY++)
      {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
          PathTable start = vertices[i];
          PathTable end = vertices[(i + 1) % 3];

          // count is the next free slot, so only crossing edges are stored; a triangle gives at
          // most three.
          if (IntersectEdge(currentY, start.sessionCount, start.activePath, end.sessionCount, end.activePath, ref xArray[count]))
          {
            // Each channel is interpolated along the edge by the same y fraction as x; for
            // example, halfway up an edge from red 0 to red 1 stores 0.5. The two activePath
            // values differ here because IntersectEdge returns false for horizontal edges.
            redArray[count] = start.filterInitialized + ((end.filterInitialized - start.filterInitialized) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            greenArray[count] = start.parentQuery + ((end.parentQuery - start.parentQuery) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            blueArray[count] = start.optionsCollection + ((end.optionsCollection - start.optionsCollection) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            count++;
          }
        }

        // Rows through only the top vertex give zero crossings; spans are drawn only for exactly
        // two.
        if (count == 2)
        {
          int xBegin;
          int xEnd;
          int firstIndex;
          int nextIndex;
          // Orders the two crossings left to right and remembers which colour belongs to which
          // end.
          if (xArray[0] < xArray[1])
          {
            xBegin = (int)Math.Floor(xArray[0]);
            xEnd = (int)Math.Ceiling(xArray[1]);
            firstIndex = 0;
            nextIndex = 1;
          }
          else
          {
            xBegin = (int)Math.Floor(xArray[1]);
            xEnd = (int)Math.Ceiling(xArray[0]);
            firstIndex = 1;
            nextIndex = 0;
          }

          // The span is clipped to the surface; x1 is exclusive.
          int x = xBegin;
          int x1 = xEnd;

          if (x < 0)
          {
            x = 0;
          }

          if (x1 > width)
          {
            x1 = width;
          }

          // Steps use the unclipped span width, so a span clipped on the left starts (x - xBegin)
          // steps in. xEnd equals xBegin only when both crossings are the same integer, and then
          // the column loop runs zero times.
          double redStep = (redArray[nextIndex] - redArray[firstIndex]) / (xEnd - xBegin);
          double greenStep = (greenArray[nextIndex] - greenArray[firstIndex]) / (xEnd - xBegin);
          double blueStep = (blueArray[nextIndex] - blueArray[firstIndex]) / (xEnd - xBegin);

          double currentRed = redArray[firstIndex] + (x - xBegin) * redStep;
          double currentGreen = greenArray[firstIndex] + (x - xBegin) * greenStep;
          double currentBlue = blueArray[firstIndex] + (x - xBegin) * blueStep;

          for (int column = x; column < x1; column++)
          {
            currentRed += redStep;
            currentGreen += greenStep;
            currentBlue += blueStep;

            // Scaling by 255 and adding 0.5 rounds to nearest; for example, 0.5 gives 127.5 + 0.5
            // = 128.
            pixel[redIndex] = (byte)(currentRed * 255.0 + 0.5);
            pixel[greenIndex] = (byte)(currentGreen * 255.0 + 0.5);
            pixel[blueIndex] = (byte)(currentBlue * 255.0 + 0.5);

            // Four bytes per pixel at byte offset column*4 of the row array.
            System.Buffer.BlockCopy(pixel, 0, bitmaps[currentY], column * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Byte-row version of RenderTriangle, with the same scan and interpolation; red is written
    /// first and alpha last.
    /// </summary>
    static void RenderTriangle(PdfStripRenderingSurface<byte> surface, int alpha, PathTable[] vertices)
    {
      double yMin = vertices[0].activePath;
      double yMax = vertices[0].activePath;

      for (int i = 1; i < 3; i++)
      {
        if (yMin > vertices[i].activePath)
        {
          yMin = vertices[i].activePath;
        }

        if (yMax < vertices[i].activePath)
        {
          yMax = vertices[i].activePath;
        }
      }

      if (yMin == yMax)
      {
        return;
      }

      int yBegin = (int)Math.Floor(yMin);
      int yEnd = (int)Math.Ceiling(yMax);

      if (yBegin < 0)
      {
        yBegin = 0;
      }

      int width = surface.Width;

      int height = surface.Height;

      byte[] pixel = new byte[4];

      double[] xArray = new double[3];
      double[] redArray = new double[3];
      double[] greenArray = new double[3];
      double[] blueArray = new double[3];

      int redIndex = 0;
      int greenIndex = 1;
      int blueIndex = 2;
      int alphaIndex = 3;

      byte[][] bitmaps = surface.Bitmap;

      pixel[alphaIndex] = (byte)alpha;

      if (yEnd >= height)
      {
        yEnd = height - 1;
      }

      for (int currentY = yBegin; currentY <= yEnd; currentY++)
      {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
          PathTable start = vertices[i];
          PathTable end = vertices[(i + 1) % 3];

          // Edge crossing and colour interpolation follow the int overload exactly.
          if (IntersectEdge(currentY, start.sessionCount, start.activePath, end.sessionCount, end.activePath, ref xArray[count]))
          {
            redArray[count] = start.filterInitialized + ((end.filterInitialized - start.filterInitialized) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            greenArray[count] = start.parentQuery + ((end.parentQuery - start.parentQuery) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            blueArray[count] = start.optionsCollection + ((end.optionsCollection - start.optionsCollection) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            count++;
          }
        }

        if (count == 2)
        {
          int xBegin;
          int xEnd;
          int firstIndex;
          int nextIndex;
          if (xArray[0] < xArray[1])
          {
            xBegin = (int)Math.Floor(xArray[0]);
            xEnd = (int)Math.Ceiling(xArray[1]);
            firstIndex = 0;
            nextIndex = 1;
          }
          else
          {
            xBegin = (int)Math.Floor(xArray[1]);
            xEnd = (int)Math.Ceiling(xArray[0]);
            firstIndex = 1;
            nextIndex = 0;
          }

          int x = xBegin;
          int x1 = xEnd;

          if (x < 0)
          {
            x = 0;
          }

          if (x1 > width)
          {
            x1 = width;
          }

          double redStep = (redArray[nextIndex] - redArray[firstIndex]) / (xEnd - xBegin);
          double greenStep = (greenArray[nextIndex] - greenArray[firstIndex]) / (xEnd - xBegin);
          double blueStep = (blueArray[nextIndex] - blueArray[firstIndex]) / (xEnd - xBegin);

          double currentRed = redArray[firstIndex] + (x - xBegin) * redStep;
          double currentGreen = greenArray[firstIndex] + (x - xBegin) * greenStep;
          double currentBlue = blueArray[firstIndex] + (x - xBegin) * blueStep;

          for (int column = x; column < x1; column++)
          {
            currentRed += redStep;
            currentGreen += greenStep;
            currentBlue += blueStep;

            pixel[redIndex] = (byte)(currentRed * 255.0 + 0.5);
            pixel[greenIndex] = (byte)(currentGreen * 255.0 + 0.5);
            pixel[blueIndex] = (byte)(currentBlue * 255.0 + 0.5);

            System.Buffer.BlockCopy(pixel, 0, bitmaps[currentY], column * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Flat-buffer version of the function-sampled renderer. The surface is tested for
    /// PdfIntRenderingSurface first and PdfByteRenderingSurface second, and pixels are addressed
    /// row-major at y * width + x in one array. A surface of neither type is left untouched.
    /// </summary>
    internal static void AttachServer(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfMatrix matrix = GetShadingTransform(shading, transform);
      if (matrix == null)
      {
        return;
      }

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
      if (domain.Length < 4)
      {
        return;
      }

      double xMin = domain.GetElementAsNumber(0);
      double xMax = domain.GetElementAsNumber(1);
      double yMin = domain.GetElementAsNumber(2);
      double yMax = domain.GetElementAsNumber(3);

      int width = surface.Width;
      int height = surface.Height;

      double[] samplePoint = new double[2];
      double[] color;
      byte[] rgb = new byte[] { 0, 0, 0, (byte)alpha };

      PdfIntRenderingSurface localIntSurface = surface as PdfIntRenderingSurface;
      if (localIntSurface != null)
      {
        // The int path packs alpha, red, green and blue arithmetically as in the strip overload.
        int[] bitmap = localIntSurface.Bitmap;

        for (int y = 0; y < height; y++)
        {
          for (int x = 0; x < width; x++)
          {
            double fX = x;
            double fY = y;

            matrix.TransformPoint(ref fX, ref fY);

            if (fX >= xMin && fX <= xMax && fY >= yMin && fY <= yMax)
            {
              samplePoint[0] = fX;
              samplePoint[1] = fY;

              color = shading.CalculateColor(samplePoint);

              shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

              bitmap[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
            }
          }
        }

        // Returns so the byte-surface test below never runs for an int surface.
        return;
      }

      PdfByteRenderingSurface localByteSurface = surface as PdfByteRenderingSurface;
      if (localByteSurface != null)
      {
        byte[] bitmap = localByteSurface.Bitmap;

        for (int y = 0; y < height; y++)
        {
          for (int x = 0; x < width; x++)
          {
            double fX = x;
            double fY = y;

            matrix.TransformPoint(ref fX, ref fY);

            if (fX >= xMin && fX <= xMax && fY >= yMin && fY <= yMax)
            {
              samplePoint[0] = fX;
              samplePoint[1] = fY;

              color = shading.CalculateColor(samplePoint);

              shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

              // Byte offset (y * width + x) * 4 places the R, G, B and alpha bytes of pixel (x,
              // y).
              System.Buffer.BlockCopy(rgb, 0, bitmap, (y * width + x) * 4, 4);
            }
          }
        }
      }
    }

    /// <summary>
    /// Flat-buffer version of the axial renderer. The table's byte order is chosen from the surface
    /// type before the table is built, so one table serves both int and byte buffers through
    /// BlockCopy.
    /// </summary>
    internal static void EnableToolbar(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 4)
      {
        return;
      }

      double x1 = coords.GetElementAsNumber(0);
      double y1 = coords.GetElementAsNumber(1);
      double x2 = coords.GetElementAsNumber(2);
      double y2 = coords.GetElementAsNumber(3);

      double tMin = 0.0;
      double tMax = 1.0;

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      int width = surface.Width;
      int height = surface.Height;

      double axisX = x2 - x1;
      double axisY = y2 - y1;
      double dMax = (axisX * axisX) + (axisY * axisY);

      PdfMatrix matrix = new PdfMatrix(transform);
      matrix.Invert();

      // Stays null for a surface of neither type, which skips all drawing below.
      Array localBitmap = null;

      int alphaIndex = 0;
      int redIndex = 0;
      int greenIndex = 0;
      int blueIndex = 0;

      PdfIntRenderingSurface localIntSurface = surface as PdfIntRenderingSurface;
      if (localIntSurface != null)
      {
        localBitmap = localIntSurface.Bitmap;

        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else
      {
        PdfByteRenderingSurface localByteSurface = surface as PdfByteRenderingSurface;
        if (localByteSurface != null)
        {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;

          localBitmap = localByteSurface.Bitmap;
        }
      }

      if (localBitmap != null)
      {
        int numberOfIntervals = 256;

        double[] sampleT = new double[1];

        double[] colorComponent;
        byte[] colorTable = new byte[numberOfIntervals * 4];
        byte[] rgb = new byte[3];

        #region Generate color table

        for (int i = 0; i < numberOfIntervals; i++)
        {
          sampleT[0] = ((tMax - tMin) * i) / numberOfIntervals + tMin;

          colorComponent = shading.CalculateColor(sampleT);

          shading.ColorSpace.ConvertToRgb(colorComponent, 0, rgb, 0, conversionOptions);

          colorTable[alphaIndex + 4 * i] = (byte)alpha;
          colorTable[redIndex + 4 * i] = rgb[0];
          colorTable[greenIndex + 4 * i] = rgb[1];
          colorTable[blueIndex + 4 * i] = rgb[2];
        }

        #endregion

        #region Render Image

        for (int y = 0; y < height; y++)
        {
          for (int x = 0; x < width; x++)
          {
            double fX = x;
            double fY = y;

            matrix.TransformPoint(ref fX, ref fY);

            int index = (int)((((fX - x1) * axisX) + ((fY - y1) * axisY)) / dMax * 255.0);

            if (index < 0)
            {
              if (shading.Extend[0] == false)
              {
                continue;
              }

              index = 0;
            }
            else if (index >= numberOfIntervals)
            {
              if (shading.Extend[1] == false)
              {
                continue;
              }

              index = 255;
            }

            // BlockCopy offsets are in bytes for both int and byte arrays, so (y * width + x) * 4
            // addresses pixel (x, y) either way.
            Buffer.BlockCopy(colorTable, index * 4, localBitmap, (y * width + x) * 4, 4);
          }
        }

        #endregion
      }
    }

    /// <summary>
    /// Flat-buffer version of the radial renderer. Root solving and selection match the strip
    /// overloads, and the table layout follows the surface type as in the flat axial renderer.
    /// </summary>
    internal static void DisposeDialog(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
      if (coords == null || coords.Length < 6)
      {
        return;
      }

      double xCenter1 = coords.GetElementAsNumber(0);
      double yCenter1 = coords.GetElementAsNumber(1);
      double sRadius1 = coords.GetElementAsNumber(2);

      double xCenter2 = coords.GetElementAsNumber(3);
      double yCenter2 = coords.GetElementAsNumber(4);
      double sRadius2 = coords.GetElementAsNumber(5);

      double tMin = 0.0;
      double tMax = 1.0;

      PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
      if (domain != null)
      {
        if (domain.Length > 1)
        {
          tMin = domain.GetElementAsNumber(0);
          tMax = domain.GetElementAsNumber(1);
        }
      }

      double distanceFactor = (xCenter1 - xCenter2) * (xCenter1 - xCenter2) + (yCenter1 - yCenter2) * (yCenter1 - yCenter2) - (sRadius1 - sRadius2) * (sRadius1 - sRadius2);

      int width = surface.Width;
      int height = surface.Height;

      PdfMatrix matrix = new PdfMatrix(transform);
      matrix.Invert();

      bool mayHaveCicle = false;

      if (sRadius1 > sRadius2)
      {
        if (((int)Math.Sqrt((xCenter1 - xCenter2) * (xCenter1 - xCenter2) + (yCenter1 - yCenter2) * (yCenter1 - yCenter2)) < (sRadius1 - sRadius2)))
        {
          mayHaveCicle = true;
        }
      }

      // Null when the surface is neither int nor byte, and then nothing is drawn.
      Array localBitmap = null;

      int redIndex = 0;
      int greenIndex = 0;
      int blueIndex = 0;
      int alphaIndex = 0;

      PdfIntRenderingSurface localIntSurface = surface as PdfIntRenderingSurface;
      if (localIntSurface != null)
      {
        localBitmap = localIntSurface.Bitmap;

        alphaIndex = 3;
        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else
      {
        PdfByteRenderingSurface localByteSurface = surface as PdfByteRenderingSurface;
        if (localByteSurface != null)
        {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;

          localBitmap = localByteSurface.Bitmap;
        }
      }

      if (localBitmap != null)
      {
        int numberOfIntervals = 256;

        double[] sampleT = new double[1];

        double[] colorComponent;
        byte[] colorTable = new byte[numberOfIntervals * 4];
        byte[] rgb = new byte[3];

        #region Generate color table

        for (int i = 0; i < numberOfIntervals; i++)
        {
          sampleT[0] = ((tMax - tMin) * i) / numberOfIntervals + tMin;

          colorComponent = shading.CalculateColor(sampleT);

          shading.ColorSpace.ConvertToRgb(colorComponent, 0, rgb, 0, conversionOptions);

          colorTable[alphaIndex + 4 * i] = (byte)alpha;
          colorTable[redIndex + 4 * i] = rgb[0];
          colorTable[greenIndex + 4 * i] = rgb[1];
          colorTable[blueIndex + 4 * i] = rgb[2];
        }

        #endregion

        #region Render Image

        for (int y = 0; y < height; y++)
        {
          for (int x = 0; x < width; x++)
          {
            double fX = x;
            double fY = y;

            matrix.TransformPoint(ref fX, ref fY);

            #region Find the s of the point

            // Coefficients of A*s^2 + B*s + C = 0, as derived in the int strip overload.
            double B = -2.0 * ((fX - xCenter1) * (xCenter2 - xCenter1) + (fY - yCenter1) * (yCenter2 - yCenter1) + sRadius1 * (sRadius2 - sRadius1));
            double C = (fX - xCenter1) * (fX - xCenter1) + (fY - yCenter1) * (fY - yCenter1) - sRadius1 * sRadius1;

            double s;

            if (distanceFactor == 0)
            {
              s = -C / B;
            }
            else
            {
              double discriminant = B * B - 4.0 * distanceFactor * C;

              if (discriminant < 0)
              {
                continue;
              }

              double discriminantSqrt = Math.Sqrt(discriminant);

              double s0;
              double sp;

              if (distanceFactor > 0)
              {
                s0 = (-B - discriminantSqrt) / (2.0 * distanceFactor);
                sp = (-B + discriminantSqrt) / (2.0 * distanceFactor);
              }
              else
              {
                sp = (-B - discriminantSqrt) / (2.0 * distanceFactor);
                s0 = (-B + discriminantSqrt) / (2.0 * distanceFactor);
              }

              // Select intervals
              if (mayHaveCicle)
              {
                if (s0 >= 0.0 || shading.Extend[0] == true)
                {
                  s = s0;
                }
                else
                {
                  s = sp;
                }
              }
              else
              {
                if (sp <= 1.0 || shading.Extend[1] == true)
                {
                  s = sp;
                }
                else
                {
                  s = s0;
                }
              }

              // A negative blended radius does not describe a circle, so the pixel is skipped.
              if (sRadius1 + s * (sRadius2 - sRadius1) < 0.0)
              {
                continue;
              }
            }

            int index = (int)(s * 255.0);

            if (index < 0)
            {
              if (shading.Extend[0] == false)
              {
                continue;
              }

              index = 0;
            }

            if (index >= numberOfIntervals)
            {
              if (shading.Extend[1] == false)
              {
                continue;
              }

              index = 255;
            }

            #endregion

            System.Buffer.BlockCopy(colorTable, index * 4, localBitmap, (y * width + x) * 4, 4);
          }
        }

        #endregion
      }
    }

    /// <summary>
    /// Flat-buffer version of the free-form mesh renderer; flag handling is the same and triangles
    /// go to the flat RenderTriangle.
    /// </summary>
    internal static void BatchBuildAction(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      SelectionDesigner vertexExtractor = new SelectionDesigner();
      if (vertexExtractor.ResolveReference(shading) == false)
      {
        return;
      }

      PathTable[] myVertices = new PathTable[] { new PathTable(), new PathTable(), new PathTable() };

      while (vertexExtractor.NavigateAction == false)
      {
        PathTable mySimpleVertex = new PathTable();

        // Flags as in the strip overloads: 0 starts a triangle, 1 keeps the last two vertices, and
        // other values keep the first and last.
        int simpleFlag = vertexExtractor.EnableAction(mySimpleVertex, transform, conversionOptions);

        if (simpleFlag == 0)
        {
          myVertices[0] = mySimpleVertex;

          for (int i = 1; i < 3; i++)
          {
            vertexExtractor.EnableAction(myVertices[i], transform, conversionOptions);
          }
        }
        else
        {
          if (simpleFlag == 1)
          {
            myVertices[0] = myVertices[1];
          }
          myVertices[1] = myVertices[2];
          myVertices[2] = mySimpleVertex;
        }

        // Render this trilateral
        RenderTriangle(surface, alpha, myVertices);
      }
    }

    /// <summary>
    /// Flat-buffer version of the lattice renderer, using the same alternating two-row buffer.
    /// </summary>
    internal static void LoadDialog(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOptions)
    {
      int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

      if (verticesPerRow < 2)
      {
        return;
      }

      SelectionDesigner vertexExtractor = new SelectionDesigner();
      if (vertexExtractor.ResolveReference(shading) == false)
      {
        return;
      }

      PathTable[] myVertices = new PathTable[verticesPerRow * 2];

      for (int i = 0; i < myVertices.Length; i++)
      {
        myVertices[i] = new PathTable();
      }

      if (vertexExtractor.EditVector(myVertices, 0, verticesPerRow, transform, conversionOptions) == false)
      {
        return;
      }

      int index = 0;

      PathTable[] simpleVertices = new PathTable[3];

      while (true)
      {
        int firstIndex = index * verticesPerRow;
        int secondIndex = (1 - index) * verticesPerRow;

        // Ends the loop once no full row remains.
        if (vertexExtractor.EditVector(myVertices, secondIndex, verticesPerRow, transform, conversionOptions) == false)
        {
          return;
        }

        for (int i = 1; i < verticesPerRow; i++)
        {
          simpleVertices[0] = myVertices[firstIndex + i];
          simpleVertices[1] = myVertices[secondIndex + i - 1];
          simpleVertices[2] = myVertices[firstIndex + i - 1];

          RenderTriangle(surface, alpha, simpleVertices);

          simpleVertices[2] = myVertices[secondIndex + i];

          RenderTriangle(surface, alpha, simpleVertices);
        }

        index = 1 - index;
      }
    }

    /// <summary>
    /// Flat-buffer scanline fill with identical edge and colour stepping. The byte order and target
    /// array are chosen from the surface type, and pixels are addressed at byte offset (currentY *
    /// width + column) * 4.
    /// </summary>
    static void RenderTriangle(PdfRenderingSurface surface, int alpha, PathTable[] vertices)
    {
      double yMin = vertices[0].activePath;
      double yMax = vertices[0].activePath;

      for (int i = 1; i < 3; i++)
      {
        if (yMin > vertices[i].activePath)
        {
          yMin = vertices[i].activePath;
        }

        if (yMax < vertices[i].activePath)
        {
          yMax = vertices[i].activePath;
        }
      }

      if (yMin == yMax)
      {
        return;
      }

      int yBegin = (int)Math.Floor(yMin);
      int yEnd = (int)Math.Ceiling(yMax);

      if (yBegin < 0)
      {
        yBegin = 0;
      }

      int width = surface.Width;

      int height = surface.Height;

      byte[] pixel = new byte[4];

      double[] xArray = new double[3];
      double[] redArray = new double[3];
      double[] greenArray = new double[3];
      double[] blueArray = new double[3];

      Array localBitmap = null;

      int redIndex = 0;
      int greenIndex = 0;
      int blueIndex = 0;
      int alphaIndex = 0;
      
      PdfIntRenderingSurface localIntSurface = surface as PdfIntRenderingSurface;
      if (localIntSurface != null)
      {
        localBitmap = localIntSurface.Bitmap;

        alphaIndex = 3;

        redIndex = 2;
        greenIndex = 1;
        blueIndex = 0;
      }
      else
      {
        PdfByteRenderingSurface localByteSurface = surface as PdfByteRenderingSurface;
        if (localByteSurface != null)
        {
          redIndex = 0;
          greenIndex = 1;
          blueIndex = 2;
          alphaIndex = 3;

          localBitmap = localByteSurface.Bitmap;
        }
      }

      // Alpha goes to byte 3 for both surface types.
      pixel[alphaIndex] = (byte)alpha;

      if (yEnd >= height)
      {
        yEnd = height - 1;
      }

      for (int currentY = yBegin; currentY <= yEnd; currentY++)
      {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
          PathTable start = vertices[i];
          PathTable end = vertices[(i + 1) % 3];

          // Same crossing rule as the strip overloads, giving zero or two crossings per row.
          if (IntersectEdge(currentY, start.sessionCount, start.activePath, end.sessionCount, end.activePath, ref xArray[count]))
          {
            redArray[count] = start.filterInitialized + ((end.filterInitialized - start.filterInitialized) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            greenArray[count] = start.parentQuery + ((end.parentQuery - start.parentQuery) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            blueArray[count] = start.optionsCollection + ((end.optionsCollection - start.optionsCollection) * (currentY - start.activePath)) / (end.activePath - start.activePath);
            count++;
          }
        }

        if (count == 2)
        {
          int xBegin;
          int xEnd;
          int firstIndex;
          int nextIndex;
          if (xArray[0] < xArray[1])
          {
            xBegin = (int)Math.Floor(xArray[0]);
            xEnd = (int)Math.Ceiling(xArray[1]);
            firstIndex = 0;
            nextIndex = 1;
          }
          else
          {
            xBegin = (int)Math.Floor(xArray[1]);
            xEnd = (int)Math.Ceiling(xArray[0]);
            firstIndex = 1;
            nextIndex = 0;
          }

          int x = xBegin;
          int x1 = xEnd;

          if (x < 0)
          {
            x = 0;
          }

          if (x1 > width)
          {
            x1 = width;
          }

          double redStep = (redArray[nextIndex] - redArray[firstIndex]) / (xEnd - xBegin);
          double greenStep = (greenArray[nextIndex] - greenArray[firstIndex]) / (xEnd - xBegin);
          double blueStep = (blueArray[nextIndex] - blueArray[firstIndex]) / (xEnd - xBegin);

          double currentRed = redArray[firstIndex] + (x - xBegin) * redStep;
          double currentGreen = greenArray[firstIndex] + (x - xBegin) * greenStep;
          double currentBlue = blueArray[firstIndex] + (x - xBegin) * blueStep;

          for (int column = x; column < x1; column++)
          {
            currentRed += redStep;
            currentGreen += greenStep;
            currentBlue += blueStep;

            pixel[redIndex] = (byte)(currentRed * 255.0 + 0.5);
            pixel[greenIndex] = (byte)(currentGreen * 255.0 + 0.5);
            pixel[blueIndex] = (byte)(currentBlue * 255.0 + 0.5);

            // Row-major byte offset into the single bitmap array.
            System.Buffer.BlockCopy(pixel, 0, localBitmap, (currentY * width + column) * 4, 4);
          }
        }
      }
    }
    #endregion
  }
}
