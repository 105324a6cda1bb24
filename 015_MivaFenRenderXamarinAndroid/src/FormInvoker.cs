/*
 * Rasterizes PDF shading dictionaries into bitmaps with four bytes per pixel. There is one
 * overload per kind of target: strip surfaces whose Bitmap is an array of int rows or of byte
 * rows, and flat surfaces whose Bitmap is a single int[] or byte[]. Function-sampled shadings,
 * two-point gradients (Coords of four numbers), two-circle gradients (Coords of six numbers),
 * free-form triangle meshes and row-lattice triangle meshes each have an entry point. Every path
 * maps each pixel back through the inverse of the supplied matrix into shading space before
 * sampling, and the two gradient kinds first fill a 256-entry color table that each pixel then
 * indexes. Triangle shadings read vertices through FormContext and pass each triangle of three
 * EditorSite values to NavigateRegistry, which fills it scan line by scan line using
 * NavigateMenuItem for the edge crossings.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
  /// <summary>
  /// Every member is static, and each call allocates its own tables and buffers, so calls share
  /// nothing except the surface they write to.
  /// </summary>
  internal class FormInvoker
  {
    /// <summary>
    /// Number of entries in the color lookup tables built by the gradient methods. A computed index
    /// at or above this value counts as past the end, so the pixel is either skipped or clamped to
    /// entry 255.
    /// </summary>
    internal const int versionCache = 256;

    /// <summary>
    /// Builds the matrix that carries a device pixel into the space where the shading's Domain
    /// bounds are tested. It multiplies the inverse of the given matrix by the inverse of the
    /// shading's own Matrix entry. When the shading has no Matrix array, a default-constructed
    /// PdfMatrix is used in its place.
    /// </summary>
    private static PdfMatrix OpenNode(GraphicShading versionCache, PdfMatrix rootContainer)
    {
      PdfMatrix versionFilters = new PdfMatrix();

      // The six numbers of the shading's Matrix array become the matrix coefficients in array
      // order.
      PdfCosArray inactiveHasConstraints = versionCache.CosShading[PdfNames.Matrix] as PdfCosArray;
      if (inactiveHasConstraints != null)
      {
        versionFilters = new PdfMatrix(inactiveHasConstraints.GetElementAsNumber(0), inactiveHasConstraints.GetElementAsNumber(1), inactiveHasConstraints.GetElementAsNumber(2), inactiveHasConstraints.GetElementAsNumber(3), inactiveHasConstraints.GetElementAsNumber(4), inactiveHasConstraints.GetElementAsNumber(5));
      }

      // The caller's matrix is inverted because the pixel loops run from device pixels back toward
      // shading space, not forward.
      PdfMatrix quoteSolution = new PdfMatrix(rootContainer);
      quoteSolution.Invert();

      PdfMatrix jwIssuer = new PdfMatrix(versionFilters);
      jwIssuer.Invert();

      quoteSolution.Multiply(jwIssuer, true);

      return quoteSolution;
    }

    /// <summary>
    /// Finds where the horizontal line y = versionCache crosses the edge from (rootContainer,
    /// containerCache) to (cancelEnabled, outputList), and writes the crossing x into activeCancel.
    /// It returns false, leaving activeCancel unchanged, for a horizontal edge or when the row lies
    /// outside the edge's vertical span; both ends of the span count as inside. Example: row 5 on
    /// the edge from (10,0) to (30,10) gives 10 + 20 * 5 / 10 = 20.
    /// </summary>
    private static bool NavigateMenuItem(int versionCache, double rootContainer, double containerCache, double cancelEnabled, double outputList, ref double activeCancel)
    {
      // A horizontal edge has no single crossing point with a row, and rejecting it here also
      // keeps the division below from having a zero divisor.
      if (containerCache == outputList)
      {
        return false;
      }

      // The span test is written for both edge directions, so an edge's endpoints may arrive in
      // either order.
      if (containerCache < outputList)
      {
        if (versionCache < containerCache || versionCache > outputList)
        {
          return false;
        }
      }
      else
      {
        if (versionCache < outputList || versionCache > containerCache)
        {
          return false;
        }
      }

      // Linear interpolation of x by the fraction of the way the row lies from the first
      // endpoint's y to the second's.
      activeCancel = rootContainer + (cancelEnabled - rootContainer) * (versionCache - containerCache) / (outputList - containerCache);

      return true;
    }

    /// <summary>
    /// Renders a shading that is sampled directly per pixel onto a strip surface whose rows are int
    /// arrays. Each pixel is mapped into domain space, and points outside the rectangle given by
    /// Domain are skipped. Points inside are colored by calling CalculateColor with the two
    /// coordinates and then ConvertToRgb. No lookup table is used here, so every covered pixel
    /// costs one CalculateColor call.
    /// </summary>
    internal static void OrderMenuItem(GraphicShading versionCache, PdfStripRenderingSurface<int> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfMatrix activeParam = OpenNode(versionCache, containerCache);
      // OpenNode as shown always returns a matrix; this check only stops the method if that ever
      // changes.
      if (activeParam == null)
      {
        return;
      }

      // Domain supplies the x range (elements 0 and 1) and the y range (elements 2 and 3) used for
      // clipping. A missing array, or one with fewer than four elements, draws nothing.
      PdfCosArray envelopeData = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (envelopeData == null || envelopeData.Length < 4)
      {
        return;
      }

      double vortexDomain = envelopeData.GetElementAsNumber(0);
      double filterDebug = envelopeData.GetElementAsNumber(1);
      double chordPrev = envelopeData.GetElementAsNumber(2);
      double graphRuntime = envelopeData.GetElementAsNumber(3);

      int loopTimeline = rootContainer.Width;
      int mirrorLog = rootContainer.Height;

      // Reused for every pixel so the loop allocates nothing per sample; CalculateColor receives
      // the same array each time with new contents.
      double[] seriesNormalized = new double[2];
      double[] gridView;

      byte[] clusterFooter = new byte[4];
      // Byte 3 carries cancelEnabled and is set once, before the loop, rather than for every
      // pixel.
      clusterFooter[3] = (byte)cancelEnabled;
      int[][] entryAdmin = rootContainer.Bitmap;
      for (int mapCategoryItem = 0; mapCategoryItem < mirrorLog; mapCategoryItem++)
      {
        for (int adapterForm = 0; adapterForm < loopTimeline; adapterForm++)
        {
          // The integer pixel position itself is the sample point, with no half-pixel offset,
          // before it is mapped into domain space.
          double treeGrudge = adapterForm;
          double userFeed = mapCategoryItem;
          activeParam.TransformPoint(ref treeGrudge, ref userFeed);

          // The bounds are inclusive, so a point lying exactly on a Domain edge is still drawn.
          if ((treeGrudge < vortexDomain) || (treeGrudge > filterDebug) || (userFeed < chordPrev) || (userFeed > graphRuntime))
          {
            continue;
          }

          seriesNormalized[0] = treeGrudge;
          seriesNormalized[1] = userFeed;

          // CalculateColor is given the mapped (x, y) point; its result is converted straight into
          // the four-byte buffer, with outputList passed through to ConvertToRgb.
          gridView = versionCache.CalculateColor(seriesNormalized);

          versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterFooter, 0, outputList);

          // Packs cancelEnabled into the top byte and the three converted bytes below it in order.
          // Example: cancelEnabled 255 with bytes 10, 20, 30 gives 0xFF0A141E.
          entryAdmin[mapCategoryItem][adapterForm] = (cancelEnabled << 24) + (clusterFooter[0] << 16) + (clusterFooter[1] << 8) + clusterFooter[2];
        }
      }
    }

    /// <summary>
    /// Same sampling as the int-row overload, but each row is a byte array with four bytes per
    /// pixel. Each pixel is written in buffer order: the three converted bytes followed by
    /// cancelEnabled.
    /// </summary>
    internal static void OrderMenuItem(GraphicShading versionCache, PdfStripRenderingSurface<byte> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfMatrix activeParam = OpenNode(versionCache, containerCache);
      if (activeParam == null)
      {
        return;
      }

      // The same four-number Domain rectangle as in the int-row overload; a missing or short array
      // draws nothing.
      PdfCosArray envelopeData = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (envelopeData == null || envelopeData.Length < 4)
      {
        return;
      }

      double vortexDomain = envelopeData.GetElementAsNumber(0);
      double filterDebug = envelopeData.GetElementAsNumber(1);
      double chordPrev = envelopeData.GetElementAsNumber(2);
      double graphRuntime = envelopeData.GetElementAsNumber(3);

      int loopTimeline = rootContainer.Width;
      int mirrorLog = rootContainer.Height;

      double[] seriesNormalized = new double[2];
      double[] gridView;
      byte[] clusterFooter = new byte[4];
      clusterFooter[3] = (byte)cancelEnabled;

      byte[][] entryAdmin = rootContainer.Bitmap;
      for (int mapCategoryItem = 0; mapCategoryItem < mirrorLog; mapCategoryItem++)
      {
        for (int adapterForm = 0; adapterForm < loopTimeline; adapterForm++)
        {
          double treeGrudge = adapterForm;
          double userFeed = mapCategoryItem;

          // The combined inverse matrix from OpenNode is applied in place, so treeGrudge and
          // userFeed now hold the point in domain space.
          activeParam.TransformPoint(ref treeGrudge, ref userFeed);

          if ((treeGrudge < vortexDomain) || (treeGrudge > filterDebug) || (userFeed < chordPrev) || (userFeed > graphRuntime))
          {
            continue;
          }

          seriesNormalized[0] = treeGrudge;
          seriesNormalized[1] = userFeed;

          gridView = versionCache.CalculateColor(seriesNormalized);

          versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterFooter, 0, outputList);

          // Pixel x occupies bytes 4x to 4x+3 of its row; for example, x = 10 writes bytes 40 to
          // 43.
          Buffer.BlockCopy(clusterFooter, 0, entryAdmin[mapCategoryItem], adapterForm * 4, 4);
        }
      }
    }

    /// <summary>
    /// Renders a gradient along the segment from (Coords0, Coords1) to (Coords2, Coords3) onto an
    /// int-row strip surface. A 256-entry color table is built over the Domain range first, and
    /// then each pixel is projected onto the segment and copies one table entry. A pixel whose
    /// projection falls before the start or past the end is drawn with the end color only when the
    /// matching Extend flag is set; otherwise it is left unchanged.
    /// </summary>
    internal static void QuoteSolution(GraphicShading versionCache, PdfStripRenderingSurface<int> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfCosArray contextBackend = versionCache.CosShading[PdfNames.Coords] as PdfCosArray;
      // Four coordinates are needed; a missing or shorter Coords array draws nothing.
      if (contextBackend == null || contextBackend.Length < 4)
      {
        return;
      }

      double trialDeactivate = contextBackend.GetElementAsNumber(0);
      double gridPopulate = contextBackend.GetElementAsNumber(1);
      double surfaceMarginBottom = contextBackend.GetElementAsNumber(2);
      double configLoadIndex = contextBackend.GetElementAsNumber(3);

      // The parameter range defaults to 0..1 when Domain is absent or has fewer than two elements;
      // only its first two numbers are read.
      double menuConsole = 0;
      double toggleArgs = 1;
      PdfCosArray fileToolbar = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (fileToolbar != null)
      {
        if (fileToolbar.Length > 1)
        {
          menuConsole = fileToolbar.GetElementAsNumber(0);
          toggleArgs = fileToolbar.GetElementAsNumber(1);
        }
      }

      int configListener = rootContainer.Width;
      int formTimeout = rootContainer.Height;

      // Segment direction and its squared length. Dividing the dot product by the squared length
      // gives 0 at the first point and 1 at the second.
      double versionBase = surfaceMarginBottom - trialDeactivate;
      double consoleRouter = configLoadIndex - gridPopulate;
      double filterBase = versionBase * versionBase + consoleRouter * consoleRouter;

      // Only the caller's matrix is inverted here; unlike OrderMenuItem, these methods never read
      // a shading Matrix entry.
      PdfMatrix menuConverter = new PdfMatrix(containerCache);
      menuConverter.Invert();
      int[][] activeReset = rootContainer.Bitmap;

      // Byte positions within one table entry for the int layout. The first converted byte goes to
      // 2, the second to 1, the third to 0 and cancelEnabled to 3. On a little-endian platform,
      // copying these four bytes into an int gives the same packing as OrderMenuItem.
      int quoteDebug = 3;
      int surfaceTemplate = 2;
      int contextLoadData = 1;
      int optionsLimit = 0;

      double[] envelopeSuccess = new double[1];
      double[] gridView;
      // Four bytes per table entry, laid out exactly like a destination pixel, so a single
      // BlockCopy moves a finished pixel.
      byte[] exportEditor = new byte[4 * FormInvoker.versionCache];
      byte[] clusterWait = new byte[3];

      for (int validateUrl = 0; validateUrl < FormInvoker.versionCache; validateUrl++)
      {
        // Entry i samples t = t0 + (t1 - t0) * i / 256. With Domain 0..1, entry 128 samples 0.5
        // and entry 255 samples about 0.996.
        envelopeSuccess[0] = (toggleArgs - menuConsole) * validateUrl / 256.0 + menuConsole;
        gridView = versionCache.CalculateColor(envelopeSuccess);

        versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterWait, 0, outputList);

        exportEditor[4 * validateUrl + quoteDebug] = (byte)cancelEnabled;

        exportEditor[4 * validateUrl + surfaceTemplate] = clusterWait[0];
        exportEditor[4 * validateUrl + contextLoadData] = clusterWait[1];
        exportEditor[4 * validateUrl + optionsLimit] = clusterWait[2];
      }

      for (int configSearch = 0; configSearch < formTimeout; configSearch++)
      {
        for (int inactiveGenerate = 0; inactiveGenerate < configListener; inactiveGenerate++)
        {
          double syncContainer = inactiveGenerate;
          double tokenDebug = configSearch;
          // The inverse matrix maps the integer pixel position into the shading's coordinate
          // space, where Coords are given.
          menuConverter.TransformPoint(ref syncContainer, ref tokenDebug);

          // Projection parameter along the segment. With Coords (0,0,100,0), a pixel mapped to x =
          // 50 gives 0.5 whatever its y.
          double vortexCommit = ((syncContainer - trialDeactivate) * versionBase + (tokenDebug - gridPopulate) * consoleRouter) / filterBase;

          // Scales by 255 and truncates toward zero. For example, 0.5 gives index 127, and any
          // value between -1/255 and 0 truncates to 0 rather than counting as before the start.
          int jwIssuer = (int)(vortexCommit * 255);

          // Before the start: the pixel is skipped unless Extend[0] asks for the first color to
          // continue.
          if (jwIssuer < 0)
          {
            if (versionCache.Extend[0] == false)
            {
              continue;
            }

            jwIssuer = 0;
          }
          else if (jwIssuer >= FormInvoker.versionCache)
          {
            if (versionCache.Extend[1] == false)
            {
              continue;
            }

            jwIssuer = 255;
          }

          // Buffer.BlockCopy counts in bytes even when the destination is an int[], so offset x *
          // 4 addresses pixel x of the row.
          Buffer.BlockCopy(exportEditor, jwIssuer * 4, activeReset[configSearch], inactiveGenerate * 4, 4);
        }
      }
    }

    /// <summary>
    /// Same segment gradient as the int-row overload, but the table is laid out for byte rows:
    /// converted bytes at positions 0, 1 and 2 in order, and cancelEnabled at 3.
    /// </summary>
    internal static void QuoteSolution(GraphicShading versionCache, PdfStripRenderingSurface<byte> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfCosArray contextBackend = versionCache.CosShading[PdfNames.Coords] as PdfCosArray;
      if (contextBackend == null || contextBackend.Length < 4)
      {
        return;
      }

      double trialDeactivate = contextBackend.GetElementAsNumber(0);
      double gridPopulate = contextBackend.GetElementAsNumber(1);
      double surfaceMarginBottom = contextBackend.GetElementAsNumber(2);
      double configLoadIndex = contextBackend.GetElementAsNumber(3);

      double menuConsole = 0;
      double toggleArgs = 1;
      PdfCosArray fileToolbar = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (fileToolbar != null)
      {
        if (fileToolbar.Length > 1)
        {
          menuConsole = fileToolbar.GetElementAsNumber(0);
          toggleArgs = fileToolbar.GetElementAsNumber(1);
        }
      }

      int configListener = rootContainer.Width;
      int formTimeout = rootContainer.Height;

      // The segment vector and its squared length are the same for every pixel, so they are
      // computed once outside the loops.
      double versionBase = surfaceMarginBottom - trialDeactivate;
      double consoleRouter = configLoadIndex - gridPopulate;
      double filterBase = versionBase * versionBase + consoleRouter * consoleRouter;

      PdfMatrix menuConverter = new PdfMatrix(containerCache);
      menuConverter.Invert();
      // Byte layout: the converted bytes keep their order at positions 0 to 2, and cancelEnabled
      // is stored last.
      int contextLoadData = 0;
      int optionsLimit = 1;
      int quoteDebug = 2;
      int surfaceTemplate = 3;
      byte[][] activeReset = rootContainer.Bitmap;

      double[] envelopeSuccess = new double[1];
      double[] gridView;
      byte[] exportEditor = new byte[4 * FormInvoker.versionCache];
      byte[] clusterWait = new byte[3];

      for (int validateUrl = 0; validateUrl < FormInvoker.versionCache; validateUrl++)
      {
        // The same sampling of the Domain range as the int-row table: t0 plus (t1 - t0) * i / 256
        // for entry i.
        envelopeSuccess[0] = (toggleArgs - menuConsole) * validateUrl / 256.0 + menuConsole;
        gridView = versionCache.CalculateColor(envelopeSuccess);

        versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterWait, 0, outputList);

        exportEditor[4 * validateUrl + surfaceTemplate] = (byte)cancelEnabled;

        exportEditor[4 * validateUrl + contextLoadData] = clusterWait[0];
        exportEditor[4 * validateUrl + optionsLimit] = clusterWait[1];
        exportEditor[4 * validateUrl + quoteDebug] = clusterWait[2];
      }

      for (int configSearch = 0; configSearch < formTimeout; configSearch++)
      {
        for (int inactiveGenerate = 0; inactiveGenerate < configListener; inactiveGenerate++)
        {
          double syncContainer = inactiveGenerate;
          double tokenDebug = configSearch;
          menuConverter.TransformPoint(ref syncContainer, ref tokenDebug);

          double vortexCommit = ((syncContainer - trialDeactivate) * versionBase + (tokenDebug - gridPopulate) * consoleRouter) / filterBase;

          // Same truncating index as the int-row overload; 1.0 gives 255, and only values of about
          // 1.0039 and above reach 256.
          int jwIssuer = (int)(vortexCommit * 255);

          if (jwIssuer < 0)
          {
            if (versionCache.Extend[0] == false)
            {
              continue;
            }

            jwIssuer = 0;
          }
          else if (jwIssuer >= FormInvoker.versionCache)
          {
            if (versionCache.Extend[1] == false)
            {
              continue;
            }

            jwIssuer = 255;
          }

          // Each row is a byte array holding four bytes per pixel, so the destination offset is
          // numerically the same as in the int-row case.
          Buffer.BlockCopy(exportEditor, jwIssuer * 4, activeReset[configSearch], inactiveGenerate * 4, 4);
        }
      }
    }

    /// <summary>
    /// Renders a gradient between two circles onto an int-row strip surface. The start circle has
    /// center (Coords0, Coords1) and radius Coords2; the end circle has center (Coords3, Coords4)
    /// and radius Coords5. For each pixel it solves a s^2 + b s + c = 0 for the parameter s at
    /// which the interpolated circle passes through the pixel. That circle has center c0 + s(c1 -
    /// c0) and radius r0 + s(r1 - r0). The result then indexes a 256-entry table as in the segment
    /// gradient. Pixels with no real solution, or whose chosen circle has a negative radius, are
    /// left untouched.
    /// </summary>
    internal static void ExtractDisk(GraphicShading versionCache, PdfStripRenderingSurface<int> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfCosArray contextBackend = versionCache.CosShading[PdfNames.Coords] as PdfCosArray;
      // Six numbers are needed for two centers and two radii; a shorter or missing Coords array
      // draws nothing.
      if (contextBackend == null || contextBackend.Length < 6)
      {
        return;
      }

      double trialDeactivate = contextBackend.GetElementAsNumber(0);
      double gridPopulate = contextBackend.GetElementAsNumber(1);
      double menuConsole = contextBackend.GetElementAsNumber(2);
      double surfaceMarginBottom = contextBackend.GetElementAsNumber(3);
      double configLoadIndex = contextBackend.GetElementAsNumber(4);
      double toggleArgs = contextBackend.GetElementAsNumber(5);

      // The parameter range defaults to 0..1, as in QuoteSolution, unless Domain has at least two
      // elements.
      double filterBase = 0;
      double consoleRouter = 1;

      PdfCosArray versionBase = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (versionBase != null)
      {
        if (versionBase.Length > 1)
        {
          filterBase = versionBase.GetElementAsNumber(0);
          consoleRouter = versionBase.GetElementAsNumber(1);
        }
      }

      // Quadratic coefficient a: the squared distance between the centers minus the squared
      // difference of the radii. It is the same for every pixel, so it is computed once; zero
      // means the equation becomes linear.
      double testSuite = (trialDeactivate - surfaceMarginBottom) * (trialDeactivate - surfaceMarginBottom) + (gridPopulate - configLoadIndex) * (gridPopulate - configLoadIndex) - (menuConsole - toggleArgs) * (menuConsole - toggleArgs);

      int configListener = rootContainer.Width;
      int formTimeout = rootContainer.Height;

      PdfMatrix menuConverter = new PdfMatrix(containerCache);
      menuConverter.Invert();

      // Set when the start circle is larger and the end center lies closer to the start center
      // than r0 - r1, using the distance truncated to an integer. It decides below whether the
      // smaller or the larger root is preferred.
      bool prevValidate = false;

      if (menuConsole > toggleArgs)
      {
        int envelopeThrow = (int)Math.Sqrt((trialDeactivate - surfaceMarginBottom) * (trialDeactivate - surfaceMarginBottom) + (gridPopulate - configLoadIndex) * (gridPopulate - configLoadIndex));

        if (envelopeThrow < menuConsole - toggleArgs)
        {
          prevValidate = true;
        }
      }

      // Same int layout as the segment gradient tables: first converted byte at 2, second at 1,
      // third at 0, and cancelEnabled at 3.
      int quoteDebug = 2;
      int contextLoadData = 1;
      int optionsLimit = 0;
      int surfaceTemplate = 3;
      int[][] configStep = rootContainer.Bitmap;

      double[] envelopeSuccess = new double[1];
      double[] gridView;
      byte[] exportEditor = new byte[4 * FormInvoker.versionCache];
      byte[] clusterWait = new byte[3];

      for (int validateUrl = 0; validateUrl < FormInvoker.versionCache; validateUrl++)
      {
        // Entry i samples the Domain range at fraction i / 256, the same spacing as QuoteSolution.
        envelopeSuccess[0] = (consoleRouter - filterBase) * validateUrl / 256.0 + filterBase;
        gridView = versionCache.CalculateColor(envelopeSuccess);

        versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterWait, 0, outputList);

        exportEditor[4 * validateUrl + surfaceTemplate] = (byte)cancelEnabled;

        exportEditor[4 * validateUrl + quoteDebug] = clusterWait[0];
        exportEditor[4 * validateUrl + contextLoadData] = clusterWait[1];
        exportEditor[4 * validateUrl + optionsLimit] = clusterWait[2];
      }

      for (int configSearch = 0; configSearch < formTimeout; configSearch++)
      {
        for (int inactiveGenerate = 0; inactiveGenerate < configListener; inactiveGenerate++)
        {
          double syncContainer = inactiveGenerate;
          double tokenDebug = configSearch;
          menuConverter.TransformPoint(ref syncContainer, ref tokenDebug);
          // Coefficient b for this pixel, built from the pixel's offset from the start center and
          // the change in center and radius.
          double vortexCommit = -2 * ((syncContainer - trialDeactivate) * (surfaceMarginBottom - trialDeactivate) + (tokenDebug - gridPopulate) * (configLoadIndex - gridPopulate) + menuConsole * (toggleArgs - menuConsole));

          // Coefficient c: the squared distance from the start center minus r0 squared. It is zero
          // when the pixel lies on the start circle, which makes s = 0 a root.
          double jwIssuer = (syncContainer - trialDeactivate) * (syncContainer - trialDeactivate) + (tokenDebug - gridPopulate) * (tokenDebug - gridPopulate) - menuConsole * menuConsole;

          double userFeed;

          // Linear case: a = 0 leaves b s + c = 0. Example: start circle at (0,0) with radius 0
          // and end circle at (10,0) with radius 10 give a = 100 - 100 = 0. A pixel at (5,0) then
          // gives b = -100 and c = 25, so s = 0.25, whose circle centered at (2.5,0) with radius
          // 2.5 passes through the pixel. The negative-radius test further down is applied only in
          // the quadratic branch.
          if (testSuite == 0)
          {
            userFeed = -jwIssuer / vortexCommit;
          }
          else
          {
            double inactiveHasConstraints = vortexCommit * vortexCommit - 4 * testSuite * jwIssuer;

            // A negative discriminant means no interpolated circle passes through the pixel, so
            // the pixel stays unpainted.
            if (inactiveHasConstraints < 0)
            {
              continue;
            }

            double versionFilters = Math.Sqrt(inactiveHasConstraints);

            double quoteSolution;
            double jwIssuerActive;

            // Both branches order the roots so that quoteSolution is always the smaller and
            // jwIssuerActive the larger; dividing by a negative 2a would otherwise reverse them.
            if (testSuite > 0)
            {
              quoteSolution = (-vortexCommit - versionFilters) / (2 * testSuite);
              jwIssuerActive = (-vortexCommit + versionFilters) / (2 * testSuite);
            }
            else
            {
              jwIssuerActive = (-vortexCommit - versionFilters) / (2 * testSuite);
              quoteSolution = (-vortexCommit + versionFilters) / (2 * testSuite);
            }

            // When the flag is set, the smaller root wins if it is not before the start or if
            // Extend[0] allows extending backwards. When the flag is clear, the larger root wins
            // if it is not past the end or if Extend[1] allows extending forwards. In each case
            // the other root is the fallback.
            if (prevValidate)
            {
              if (quoteSolution >= 0 || versionCache.Extend[0])
              {
                userFeed = quoteSolution;
              }
              else
              {
                userFeed = jwIssuerActive;
              }
            }
            else
            {
              if (jwIssuerActive <= 1 || versionCache.Extend[1])
              {
                userFeed = jwIssuerActive;
              }
              else
              {
                userFeed = quoteSolution;
              }
            }

            // Rejects a chosen s whose interpolated radius r0 + s(r1 - r0) is negative, since no
            // such circle exists.
            if (menuConsole + userFeed * (toggleArgs - menuConsole) < 0)
            {
              continue;
            }
          }

          // Same index mapping and Extend handling as QuoteSolution. Once a negative index has
          // been clamped to 0, the second range check cannot fire.
          int ajServer = (int)(userFeed * 255);

          if (ajServer < 0)
          {
            if (versionCache.Extend[0] == false)
            {
              continue;
            }

            ajServer = 0;
          }

          if (ajServer >= FormInvoker.versionCache)
          {
            if (versionCache.Extend[1] == false)
            {
              continue;
            }

            ajServer = 255;
          }

          // Copies one finished four-byte table entry to pixel inactiveGenerate of row
          // configSearch.
          Buffer.BlockCopy(exportEditor, ajServer * 4, configStep[configSearch], inactiveGenerate * 4, 4);
        }
      }
    }

    /// <summary>
    /// Two-circle gradient for byte-row strip surfaces. The solving and root choice match the
    /// int-row overload; only the table layout differs, with converted bytes at positions 0, 1 and
    /// 2 and cancelEnabled at 3.
    /// </summary>
    internal static void ExtractDisk(GraphicShading versionCache, PdfStripRenderingSurface<byte> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfCosArray contextBackend = versionCache.CosShading[PdfNames.Coords] as PdfCosArray;
      if (contextBackend == null || contextBackend.Length < 6)
      {
        return;
      }

      double trialDeactivate = contextBackend.GetElementAsNumber(0);
      double gridPopulate = contextBackend.GetElementAsNumber(1);
      double menuConsole = contextBackend.GetElementAsNumber(2);
      double surfaceMarginBottom = contextBackend.GetElementAsNumber(3);
      double configLoadIndex = contextBackend.GetElementAsNumber(4);
      double toggleArgs = contextBackend.GetElementAsNumber(5);

      double filterBase = 0;
      double consoleRouter = 1;

      PdfCosArray versionBase = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (versionBase != null)
      {
        if (versionBase.Length > 1)
        {
          filterBase = versionBase.GetElementAsNumber(0);
          consoleRouter = versionBase.GetElementAsNumber(1);
        }
      }

      // Depends only on the two circles, so it is computed once; its sign decides both whether the
      // equation is quadratic and how the roots are ordered.
      double testSuite = (trialDeactivate - surfaceMarginBottom) * (trialDeactivate - surfaceMarginBottom) + (gridPopulate - configLoadIndex) * (gridPopulate - configLoadIndex) - (menuConsole - toggleArgs) * (menuConsole - toggleArgs);

      int configListener = rootContainer.Width;
      int formTimeout = rootContainer.Height;

      PdfMatrix menuConverter = new PdfMatrix(containerCache);
      menuConverter.Invert();

      bool prevValidate = false;

      // Only a larger start circle can make the smaller root preferred; otherwise the larger root
      // is preferred.
      if (menuConsole > toggleArgs)
      {
        int envelopeThrow = (int)Math.Sqrt((trialDeactivate - surfaceMarginBottom) * (trialDeactivate - surfaceMarginBottom) + (gridPopulate - configLoadIndex) * (gridPopulate - configLoadIndex));

        if (envelopeThrow < menuConsole - toggleArgs)
        {
          prevValidate = true;
        }
      }

      int contextLoadData = 0;
      int optionsLimit = 1;
      int quoteDebug = 2;
      int surfaceTemplate = 3;
      byte[][] configStep = rootContainer.Bitmap;

      double[] envelopeSuccess = new double[1];
      double[] gridView;
      byte[] exportEditor = new byte[4 * FormInvoker.versionCache];
      byte[] clusterWait = new byte[3];

      for (int validateUrl = 0; validateUrl < FormInvoker.versionCache; validateUrl++)
      {
        // Table entries sample the Domain range at i / 256, as in the other gradient tables.
        envelopeSuccess[0] = (consoleRouter - filterBase) * validateUrl / 256.0 + filterBase;
        gridView = versionCache.CalculateColor(envelopeSuccess);

        versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterWait, 0, outputList);

        exportEditor[4 * validateUrl + surfaceTemplate] = (byte)cancelEnabled;

        exportEditor[4 * validateUrl + contextLoadData] = clusterWait[0];
        exportEditor[4 * validateUrl + optionsLimit] = clusterWait[1];
        exportEditor[4 * validateUrl + quoteDebug] = clusterWait[2];
      }

      for (int configSearch = 0; configSearch < formTimeout; configSearch++)
      {
        for (int inactiveGenerate = 0; inactiveGenerate < configListener; inactiveGenerate++)
        {
          double syncContainer = inactiveGenerate;
          double tokenDebug = configSearch;
          menuConverter.TransformPoint(ref syncContainer, ref tokenDebug);
          double vortexCommit = -2 * ((syncContainer - trialDeactivate) * (surfaceMarginBottom - trialDeactivate) + (tokenDebug - gridPopulate) * (configLoadIndex - gridPopulate) + menuConsole * (toggleArgs - menuConsole));

          double jwIssuer = (syncContainer - trialDeactivate) * (syncContainer - trialDeactivate) + (tokenDebug - gridPopulate) * (tokenDebug - gridPopulate) - menuConsole * menuConsole;

          double userFeed;

          // Exact zero test: a tiny but nonzero a still takes the quadratic branch.
          if (testSuite == 0)
          {
            userFeed = -jwIssuer / vortexCommit;
          }
          else
          {
            // Discriminant b^2 - 4ac; when it is negative, no real root exists.
            double inactiveHasConstraints = vortexCommit * vortexCommit - 4 * testSuite * jwIssuer;

            if (inactiveHasConstraints < 0)
            {
              continue;
            }

            double versionFilters = Math.Sqrt(inactiveHasConstraints);

            double quoteSolution;
            double jwIssuerActive;

            if (testSuite > 0)
            {
              quoteSolution = (-vortexCommit - versionFilters) / (2 * testSuite);
              jwIssuerActive = (-vortexCommit + versionFilters) / (2 * testSuite);
            }
            else
            {
              jwIssuerActive = (-vortexCommit - versionFilters) / (2 * testSuite);
              quoteSolution = (-vortexCommit + versionFilters) / (2 * testSuite);
            }

            // Root choice as in the int-row overload: prefer the smaller root when the flag is
            // set, and the larger root otherwise, subject to the Extend flags.
            if (prevValidate)
            {
              if (quoteSolution >= 0 || versionCache.Extend[0])
              {
                userFeed = quoteSolution;
              }
              else
              {
                userFeed = jwIssuerActive;
              }
            }
            else
            {
              if (jwIssuerActive <= 1 || versionCache.Extend[1])
              {
                userFeed = jwIssuerActive;
              }
              else
              {
                userFeed = quoteSolution;
              }
            }

            // A negative radius at the chosen s means the pixel is not covered.
            if (menuConsole + userFeed * (toggleArgs - menuConsole) < 0)
            {
              continue;
            }
          }

          // Example: s = 0.25 gives index 63, because 63.75 is truncated.
          int ajServer = (int)(userFeed * 255);

          if (ajServer < 0)
          {
            if (versionCache.Extend[0] == false)
            {
              continue;
            }

            ajServer = 0;
          }

          if (ajServer >= FormInvoker.versionCache)
          {
            if (versionCache.Extend[1] == false)
            {
              continue;
            }

            ajServer = 255;
          }

          // Four bytes per pixel in each byte row, copied straight from the table entry.
          Buffer.BlockCopy(exportEditor, ajServer * 4, configStep[configSearch], inactiveGenerate * 4, 4);
        }
      }
    }

    /// <summary>
    /// Draws a shading made of free-form triangles onto an int-row strip surface. SearchView primes
    /// FormContext with the shading, and nothing is drawn if it returns false. SortCommand then
    /// reads one vertex at a time into an EditorSite, is passed the matrix and outputList, and
    /// returns a flag; the loop runs until SortContext becomes true. A triangle is drawn with
    /// NavigateRegistry after every vertex read in the loop.
    /// </summary>
    internal static void EnableMenu(GraphicShading versionCache, PdfStripRenderingSurface<int> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      FormContext mapServices = new FormContext();

      if (mapServices.SearchView(versionCache) == false)
      {
        return;
      }

      // The current triangle; its slots are replaced or shifted as each vertex arrives.
      EditorSite[] fileDeprecated = new EditorSite[] { new EditorSite(), new EditorSite(), new EditorSite() };

      while (mapServices.SortContext == false)
      {
        EditorSite sandboxReport = new EditorSite();

        int commandHelper = mapServices.SortCommand(sandboxReport, containerCache, outputList);
        // Flag 0 starts a new triangle: the vertex just read becomes slot 0, and two more vertices
        // are read straight into slots 1 and 2.
        if (commandHelper == 0)
        {
          fileDeprecated[0] = sandboxReport;

          for (int quoteAdapter = 1; quoteAdapter < 3; quoteAdapter++)
          {
            commandHelper = mapServices.SortCommand(fileDeprecated[quoteAdapter], containerCache, outputList);
          }
        }
        else
        {
          // Any other flag builds on the previous triangle. Flag 1 keeps slots 1 and 2, any other
          // non-zero flag keeps slots 0 and 2, and the new vertex always becomes slot 2. Example:
          // triangle (A, B, C) with new vertex D becomes (B, C, D) for flag 1 and (A, C, D) for
          // flag 2.
          if (commandHelper == 1)
          {
            fileDeprecated[0] = fileDeprecated[1];
          }

          fileDeprecated[1] = fileDeprecated[2];
          fileDeprecated[2] = sandboxReport;
        }

        // Drawing happens after every step, so each vertex that extends a strip adds one more
        // triangle.
        NavigateRegistry(rootContainer, cancelEnabled, fileDeprecated);
      }
    }

    /// <summary>
    /// Byte-row counterpart of the free-form triangle renderer above; vertex handling is identical,
    /// and only the NavigateRegistry overload it calls differs.
    /// </summary>
    internal static void EnableMenu(GraphicShading versionCache, PdfStripRenderingSurface<byte> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      FormContext mapServices = new FormContext();

      if (mapServices.SearchView(versionCache) == false)
      {
        return;
      }

      EditorSite[] fileDeprecated = new EditorSite[] { new EditorSite(), new EditorSite(), new EditorSite() };

      while (mapServices.SortContext == false)
      {
        EditorSite sandboxReport = new EditorSite();

        // A new EditorSite is created for every vertex, because the array slots keep references to
        // earlier vertices.
        int commandHelper = mapServices.SortCommand(sandboxReport, containerCache, outputList);
        if (commandHelper == 0)
        {
          fileDeprecated[0] = sandboxReport;

          for (int quoteAdapter = 1; quoteAdapter < 3; quoteAdapter++)
          {
            commandHelper = mapServices.SortCommand(fileDeprecated[quoteAdapter], containerCache, outputList);
          }
        }
        else
        {
          if (commandHelper == 1)
          {
            // Shifts left so that the two vertices kept for flag 1 sit in slots 0 and 1 before the
            // new vertex goes into slot 2.
            fileDeprecated[0] = fileDeprecated[1];
          }

          fileDeprecated[1] = fileDeprecated[2];
          fileDeprecated[2] = sandboxReport;
        }

        NavigateRegistry(rootContainer, cancelEnabled, fileDeprecated);
      }
    }

    /// <summary>
    /// Draws a shading whose vertices form a lattice of rows, VerticesPerRow vertices each, onto an
    /// int-row strip surface. Two row buffers sit side by side in one array of 2n EditorSite
    /// values. Each pass fills one half with the next row through EditFunction, draws two triangles
    /// per cell between that half and the other one, and then swaps the halves' roles. Drawing
    /// stops when EditFunction reports it could not supply a row.
    /// </summary>
    internal static void RebuildToolbar(GraphicShading versionCache, PdfStripRenderingSurface<int> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      // VerticesPerRow defaults to 0 when absent, which fails the check. Fewer than two vertices
      // per row form no cell, and the upper limit keeps formReport * 2 from overflowing int.
      int formReport = (int)versionCache.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (formReport < 2 || formReport > int.MaxValue / 2)
      {
        return;
      }

      FormContext mapServices = new FormContext();

      if (mapServices.SearchView(versionCache) == false)
      {
        return;
      }

      EditorSite[] requireGrid = new EditorSite[formReport * 2];
      for (int quoteAdapter = 0; quoteAdapter < requireGrid.Length; quoteAdapter++)
      {
        requireGrid[quoteAdapter] = new EditorSite();
      }

      // The initial read fills all 2n slots; if it fails, nothing is drawn.
      if (mapServices.EditFunction(requireGrid, 0, requireGrid.Length, containerCache, outputList) == false)
      {
        return;
      }

      int reloadNamespace = 0;

      while (true)
      {
        // Offsets of the two halves. With reloadNamespace 0, the half at 0 is paired with a fresh
        // row read at n; with 1, the roles swap. Example with n = 3: the first pass reads slots 3
        // to 5 and pairs them with slots 0 to 2.
        int jwIssuer = reloadNamespace * formReport;
        int vortexCommit = (1 - reloadNamespace) * formReport;

        if (mapServices.EditFunction(requireGrid, vortexCommit, formReport, containerCache, outputList) == false)
        {
          break;
        }

        // Reused for every triangle. NavigateRegistry only reads the three entries during the
        // call, so slot 2 can be replaced between the two calls.
        EditorSite[] filterBase = new EditorSite[3];

        for (int consoleRouter = 1; consoleRouter < formReport; consoleRouter++)
        {
          // Cell between columns consoleRouter - 1 and consoleRouter. Both triangles share the
          // diagonal from column consoleRouter of the other half to column consoleRouter - 1 of
          // the freshly read half.
          filterBase[0] = requireGrid[jwIssuer + consoleRouter];
          filterBase[1] = requireGrid[vortexCommit + consoleRouter - 1];

          filterBase[2] = requireGrid[jwIssuer + consoleRouter - 1];
          NavigateRegistry(rootContainer, cancelEnabled, filterBase);

          filterBase[2] = requireGrid[vortexCommit + consoleRouter];
          NavigateRegistry(rootContainer, cancelEnabled, filterBase);
        }

        // Swaps the halves so that the row just read becomes the one the next row is paired with.
        reloadNamespace = 1 - reloadNamespace;
      }
    }

    /// <summary>
    /// Byte-row counterpart of the lattice renderer; the row buffering and cell traversal are
    /// identical.
    /// </summary>
    internal static void RebuildToolbar(GraphicShading versionCache, PdfStripRenderingSurface<byte> rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      int formReport = (int)versionCache.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      if (formReport < 2 || formReport > int.MaxValue / 2)
      {
        return;
      }

      FormContext mapServices = new FormContext();

      if (mapServices.SearchView(versionCache) == false)
      {
        return;
      }

      // Holds two rows of n vertices; each is a distinct EditorSite so EditFunction can fill the
      // slots in place.
      EditorSite[] requireGrid = new EditorSite[formReport * 2];
      for (int quoteAdapter = 0; quoteAdapter < requireGrid.Length; quoteAdapter++)
      {
        requireGrid[quoteAdapter] = new EditorSite();
      }

      if (mapServices.EditFunction(requireGrid, 0, requireGrid.Length, containerCache, outputList) == false)
      {
        return;
      }

      int reloadNamespace = 0;

      while (true)
      {
        int jwIssuer = reloadNamespace * formReport;
        int vortexCommit = (1 - reloadNamespace) * formReport;

        // The next row always overwrites the half at vortexCommit, leaving the half at jwIssuer
        // intact for pairing.
        if (mapServices.EditFunction(requireGrid, vortexCommit, formReport, containerCache, outputList) == false)
        {
          break;
        }

        EditorSite[] filterBase = new EditorSite[3];

        for (int consoleRouter = 1; consoleRouter < formReport; consoleRouter++)
        {
          filterBase[0] = requireGrid[jwIssuer + consoleRouter];
          filterBase[1] = requireGrid[vortexCommit + consoleRouter - 1];

          filterBase[2] = requireGrid[jwIssuer + consoleRouter - 1];
          NavigateRegistry(rootContainer, cancelEnabled, filterBase);

          filterBase[2] = requireGrid[vortexCommit + consoleRouter];
          NavigateRegistry(rootContainer, cancelEnabled, filterBase);
        }

        reloadNamespace = 1 - reloadNamespace;
      }
    }

    /// <summary>
    /// Scan-line fill of one triangle into an int-row strip surface. In each EditorSite, the field
    /// versionCache serves as x and rootContainer as y. The fields containerCache, cancelEnabled
    /// and outputList are interpolated across the triangle and scaled by 255 into three color
    /// bytes, while the int argument rootContainer fills the top byte. Rows run from the floor of
    /// the lowest y to the ceiling of the highest, clamped to the surface.
    /// </summary>
    private static void NavigateRegistry(PdfStripRenderingSurface<int> versionCache, int rootContainer, EditorSite[] containerCache)
    {
      double validateName = containerCache[0].rootContainer;
      double origValue = containerCache[0].rootContainer;

      // Finds the triangle's lowest and highest y over the three vertices.
      for (int sessionTable = 1; sessionTable < 3; sessionTable++)
      {
        if (validateName > containerCache[sessionTable].rootContainer)
        {
          validateName = containerCache[sessionTable].rootContainer;
        }

        if (origValue < containerCache[sessionTable].rootContainer)
        {
          origValue = containerCache[sessionTable].rootContainer;
        }
      }

      // A triangle with no height covers no row, so nothing is drawn; this also covers three
      // identical vertices.
      if (validateName == origValue)
      {
        return;
      }

      int renameNamespace = (int)Math.Floor(validateName);
      int databaseClient = (int)Math.Ceiling(origValue);

      // Rows above the surface are skipped by starting at row 0.
      if (renameNamespace < 0)
      {
        renameNamespace = 0;
      }

      int definitionPage = versionCache.Width;
      int exportNamespace = versionCache.Height;

      byte[] gathererAccessor = new byte[4];

      double[] gridHolder = new double[3];
      double[] sandboxAccessor = new double[3];
      double[] exportContext = new double[3];
      double[] modelOffset = new double[3];

      // Byte positions for the int layout: the first interpolated value goes to byte 2, the second
      // to 1, the third to 0, and the int argument to byte 3, matching the int gradient tables.
      int cmsDate = 2;
      int mergeMessage = 1;
      int formFlag = 0;
      int dataProc = 3;

      int[][] queryStrategy = versionCache.Bitmap;

      gathererAccessor[dataProc] = (byte)rootContainer;

      // Clamps the last row to Height - 1, because the row loop below includes its upper bound.
      if (databaseClient >= exportNamespace)
      {
        databaseClient = exportNamespace - 1;
      }

      for (int modalTable = renameNamespace; modalTable <= databaseClient; modalTable++)
      {
        // Counts the edges this row crosses and doubles as the next free slot in the four
        // per-crossing arrays.
        int configHolder = 0;

        // Tests the three edges 0-1, 1-2 and 2-0 against the row. Each edge the row crosses
        // contributes its crossing x and the three values interpolated to that row.
        for (int gridCopy = 0; gridCopy < 3; gridCopy++)
        {
          EditorSite connectMock = containerCache[gridCopy];
          EditorSite columnInvoker = containerCache[(gridCopy + 1) % 3];

          bool gradientLookup = NavigateMenuItem(modalTable, connectMock.versionCache, connectMock.rootContainer, columnInvoker.versionCache, columnInvoker.rootContainer, ref gridHolder[configHolder]);

          if (gradientLookup)
          {
            // Uses the same fraction as the x crossing: the row lies (row - y1) / (y2 - y1) of the
            // way along the edge. NavigateMenuItem has already rejected horizontal edges, so the
            // divisor is not zero here.
            sandboxAccessor[configHolder] = connectMock.containerCache + (columnInvoker.containerCache - connectMock.containerCache) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            exportContext[configHolder] = connectMock.cancelEnabled + (columnInvoker.cancelEnabled - connectMock.cancelEnabled) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            modelOffset[configHolder] = connectMock.outputList + (columnInvoker.outputList - connectMock.outputList) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            configHolder++;
          }
        }

        // Only rows where exactly two edges report a crossing are filled.
        if (configHolder == 2)
        {
          int syncClient;
          int collectionClient;
          int globalSearch;
          int keyContainer;

          // Orders the two crossings so the span runs left to right, and widens it outward to
          // whole pixels with floor and ceiling.
          if (gridHolder[0] < gridHolder[1])
          {
            syncClient = (int)Math.Floor(gridHolder[0]);
            collectionClient = (int)Math.Ceiling(gridHolder[1]);

            globalSearch = 0;
            keyContainer = 1;
          }
          else
          {
            syncClient = (int)Math.Floor(gridHolder[1]);
            collectionClient = (int)Math.Ceiling(gridHolder[0]);

            globalSearch = 1;
            keyContainer = 0;
          }

          int sanitizeVertex = syncClient;
          int quoteSandbox = collectionClient;

          // The fill range is clamped to [0, Width). The values at the clamped start are advanced
          // from the unclamped start, so colors still line up with the edges.
          if (sanitizeVertex < 0)
          {
            sanitizeVertex = 0;
          }

          if (quoteSandbox > definitionPage)
          {
            quoteSandbox = definitionPage;
          }

          // Per-pixel increments over the widened span. Example: values 0.2 and 0.6 across a span
          // from 10 to 14 step by 0.1 per pixel.
          double exportManager = (sandboxAccessor[keyContainer] - sandboxAccessor[globalSearch]) / (collectionClient - syncClient);
          double gatewayQuote = (exportContext[keyContainer] - exportContext[globalSearch]) / (collectionClient - syncClient);
          double buildReload = (modelOffset[keyContainer] - modelOffset[globalSearch]) / (collectionClient - syncClient);

          double loaderSchema = sandboxAccessor[globalSearch] + (sanitizeVertex - syncClient) * exportManager;
          double providerRouter = exportContext[globalSearch] + (sanitizeVertex - syncClient) * gatewayQuote;
          double versionDataset = modelOffset[globalSearch] + (sanitizeVertex - syncClient) * buildReload;

          // Values are advanced before each write, so pixel sanitizeVertex receives the start
          // value plus one step. In the example above, pixel 10 gets 0.3 and pixel 13 gets 0.6.
          for (int systemOrigin = sanitizeVertex; systemOrigin < quoteSandbox; systemOrigin++)
          {
            loaderSchema += exportManager;
            providerRouter += gatewayQuote;
            versionDataset += buildReload;

            // Scales to 0..255 with rounding; for example, 0.5 becomes 128 (127.5 + 0.5).
            gathererAccessor[cmsDate] = (byte)(loaderSchema * 255 + 0.5);
            gathererAccessor[mergeMessage] = (byte)(providerRouter * 255 + 0.5);
            gathererAccessor[formFlag] = (byte)(versionDataset * 255 + 0.5);

            // Offsets are in bytes, so systemOrigin * 4 is pixel systemOrigin of the int row.
            Buffer.BlockCopy(gathererAccessor, 0, queryStrategy[modalTable], systemOrigin * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Byte-row version of the triangle fill. The traversal is the same, with the three
    /// interpolated values stored at bytes 0, 1 and 2 and the int argument at byte 3.
    /// </summary>
    private static void NavigateRegistry(PdfStripRenderingSurface<byte> versionCache, int rootContainer, EditorSite[] containerCache)
    {
      double validateName = containerCache[0].rootContainer;
      double origValue = containerCache[0].rootContainer;

      for (int sessionTable = 1; sessionTable < 3; sessionTable++)
      {
        if (validateName > containerCache[sessionTable].rootContainer)
        {
          validateName = containerCache[sessionTable].rootContainer;
        }

        if (origValue < containerCache[sessionTable].rootContainer)
        {
          origValue = containerCache[sessionTable].rootContainer;
        }
      }

      // When the highest and lowest y are equal, no row can have two crossings, so the method
      // returns early.
      if (validateName == origValue)
      {
        return;
      }

      int renameNamespace = (int)Math.Floor(validateName);
      int databaseClient = (int)Math.Ceiling(origValue);

      if (renameNamespace < 0)
      {
        renameNamespace = 0;
      }

      int definitionPage = versionCache.Width;
      int exportNamespace = versionCache.Height;

      byte[] gathererAccessor = new byte[4];

      double[] gridHolder = new double[3];
      double[] sandboxAccessor = new double[3];
      double[] exportContext = new double[3];
      double[] modelOffset = new double[3];

      int cmsDate = 0;
      int mergeMessage = 1;
      int formFlag = 2;
      int dataProc = 3;

      byte[][] queryStrategy = versionCache.Bitmap;

      gathererAccessor[dataProc] = (byte)rootContainer;

      // The row loop is inclusive, so the last row index is Height - 1.
      if (databaseClient >= exportNamespace)
      {
        databaseClient = exportNamespace - 1;
      }

      for (int modalTable = renameNamespace; modalTable <= databaseClient; modalTable++)
      {
        int configHolder = 0;

        for (int gridCopy = 0; gridCopy < 3; gridCopy++)
        {
          EditorSite connectMock = containerCache[gridCopy];
          EditorSite columnInvoker = containerCache[(gridCopy + 1) % 3];

          // gridHolder receives the crossing x only when the edge spans the row; otherwise the
          // slot is left for the next edge.
          bool gradientLookup = NavigateMenuItem(modalTable, connectMock.versionCache, connectMock.rootContainer, columnInvoker.versionCache, columnInvoker.rootContainer, ref gridHolder[configHolder]);

          if (gradientLookup)
          {
            sandboxAccessor[configHolder] = connectMock.containerCache + (columnInvoker.containerCache - connectMock.containerCache) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            exportContext[configHolder] = connectMock.cancelEnabled + (columnInvoker.cancelEnabled - connectMock.cancelEnabled) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            modelOffset[configHolder] = connectMock.outputList + (columnInvoker.outputList - connectMock.outputList) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            configHolder++;
          }
        }

        // Needs exactly one left crossing and one right crossing to form a span.
        if (configHolder == 2)
        {
          int syncClient;
          int collectionClient;
          int globalSearch;
          int keyContainer;

          if (gridHolder[0] < gridHolder[1])
          {
            syncClient = (int)Math.Floor(gridHolder[0]);
            collectionClient = (int)Math.Ceiling(gridHolder[1]);

            globalSearch = 0;
            keyContainer = 1;
          }
          else
          {
            syncClient = (int)Math.Floor(gridHolder[1]);
            collectionClient = (int)Math.Ceiling(gridHolder[0]);

            globalSearch = 1;
            keyContainer = 0;
          }

          int sanitizeVertex = syncClient;
          int quoteSandbox = collectionClient;

          if (sanitizeVertex < 0)
          {
            sanitizeVertex = 0;
          }

          // The span end is exclusive in the loop below, so clamping it to Width keeps the last
          // write at column Width - 1.
          if (quoteSandbox > definitionPage)
          {
            quoteSandbox = definitionPage;
          }

          double exportManager = (sandboxAccessor[keyContainer] - sandboxAccessor[globalSearch]) / (collectionClient - syncClient);
          double gatewayQuote = (exportContext[keyContainer] - exportContext[globalSearch]) / (collectionClient - syncClient);
          double buildReload = (modelOffset[keyContainer] - modelOffset[globalSearch]) / (collectionClient - syncClient);

          double loaderSchema = sandboxAccessor[globalSearch] + (sanitizeVertex - syncClient) * exportManager;
          double providerRouter = exportContext[globalSearch] + (sanitizeVertex - syncClient) * gatewayQuote;
          double versionDataset = modelOffset[globalSearch] + (sanitizeVertex - syncClient) * buildReload;

          for (int systemOrigin = sanitizeVertex; systemOrigin < quoteSandbox; systemOrigin++)
          {
            loaderSchema += exportManager;
            providerRouter += gatewayQuote;
            versionDataset += buildReload;

            // Byte layout keeps the interpolated values in order at bytes 0 to 2; byte 3 was set
            // once before the row loop.
            gathererAccessor[cmsDate] = (byte)(loaderSchema * 255 + 0.5);
            gathererAccessor[mergeMessage] = (byte)(providerRouter * 255 + 0.5);
            gathererAccessor[formFlag] = (byte)(versionDataset * 255 + 0.5);

            // Writes four bytes at byte offset 4 * column within the row's byte array.
            Buffer.BlockCopy(gathererAccessor, 0, queryStrategy[modalTable], systemOrigin * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Overload for surfaces whose Bitmap is one flat array. The target is tested as
    /// PdfIntRenderingSurface first and then as PdfByteRenderingSurface; a surface of any other
    /// type gets nothing drawn. Sampling is as in the strip overloads; only the pixel address
    /// changes, to row * Width + column.
    /// </summary>
    internal static void OrderMenuItem(GraphicShading versionCache, PdfRenderingSurface rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfMatrix activeParam = OpenNode(versionCache, containerCache);
      if (activeParam == null)
      {
        return;
      }

      // The same clip rectangle from Domain; a missing array or one with fewer than four elements
      // draws nothing.
      PdfCosArray envelopeData = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (envelopeData == null || envelopeData.Length < 4)
      {
        return;
      }

      double vortexDomain = envelopeData.GetElementAsNumber(0);
      double filterDebug = envelopeData.GetElementAsNumber(1);
      double chordPrev = envelopeData.GetElementAsNumber(2);
      double graphRuntime = envelopeData.GetElementAsNumber(3);

      int loopTimeline = rootContainer.Width;
      int mirrorLog = rootContainer.Height;

      double[] seriesNormalized = new double[2];
      double[] gridView;

      byte[] clusterFooter = new byte[4];
      // Byte 3 holds cancelEnabled for the byte branch; the int branch packs cancelEnabled from
      // the argument directly.
      clusterFooter[3] = (byte)cancelEnabled;

      PdfIntRenderingSurface sidebarFocus = rootContainer as PdfIntRenderingSurface;
      if (sidebarFocus != null)
      {
        int[] reportNotation = sidebarFocus.Bitmap;
        for (int mapCategoryItem = 0; mapCategoryItem < mirrorLog; mapCategoryItem++)
        {
          for (int adapterForm = 0; adapterForm < loopTimeline; adapterForm++)
          {
            double treeGrudge = adapterForm;
            double userFeed = mapCategoryItem;
            activeParam.TransformPoint(ref treeGrudge, ref userFeed);

            if ((treeGrudge < vortexDomain) || (treeGrudge > filterDebug) || (userFeed < chordPrev) || (userFeed > graphRuntime))
            {
              continue;
            }

            seriesNormalized[0] = treeGrudge;
            seriesNormalized[1] = userFeed;

            gridView = versionCache.CalculateColor(seriesNormalized);

            versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterFooter, 0, outputList);

            // Example: with Width 100, the pixel at column 3, row 2 is element 2 * 100 + 3 = 203.
            reportNotation[mapCategoryItem * loopTimeline + adapterForm] = (cancelEnabled << 24) + (clusterFooter[0] << 16) + (clusterFooter[1] << 8) + clusterFooter[2];
          }
        }

        // Returns so that the byte branch below is not also tried.
        return;
      }

      PdfByteRenderingSurface descriptorToken = rootContainer as PdfByteRenderingSurface;
      if (descriptorToken != null)
      {
        byte[] branchDescriptor = descriptorToken.Bitmap;
        for (int mapCategoryItem = 0; mapCategoryItem < mirrorLog; mapCategoryItem++)
        {
          for (int adapterForm = 0; adapterForm < loopTimeline; adapterForm++)
          {
            double treeGrudge = adapterForm;
            double userFeed = mapCategoryItem;

            activeParam.TransformPoint(ref treeGrudge, ref userFeed);

            if ((treeGrudge < vortexDomain) || (treeGrudge > filterDebug) || (userFeed < chordPrev) || (userFeed > graphRuntime))
            {
              continue;
            }

            seriesNormalized[0] = treeGrudge;
            seriesNormalized[1] = userFeed;

            gridView = versionCache.CalculateColor(seriesNormalized);

            versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterFooter, 0, outputList);

            // Byte offsets are four times the pixel index, and the buffer order is the converted
            // bytes followed by cancelEnabled.
            Buffer.BlockCopy(clusterFooter, 0, branchDescriptor, (mapCategoryItem * loopTimeline + adapterForm) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Segment gradient for flat surfaces. The destination is held as System.Array together with
    /// four byte positions chosen by surface type, so one table build and one BlockCopy loop serve
    /// both int[] and byte[]. If the surface is neither type, nothing is drawn.
    /// </summary>
    internal static void QuoteSolution(GraphicShading versionCache, PdfRenderingSurface rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfCosArray contextBackend = versionCache.CosShading[PdfNames.Coords] as PdfCosArray;
      if (contextBackend == null || contextBackend.Length < 4)
      {
        return;
      }

      double trialDeactivate = contextBackend.GetElementAsNumber(0);
      double gridPopulate = contextBackend.GetElementAsNumber(1);
      double surfaceMarginBottom = contextBackend.GetElementAsNumber(2);
      double configLoadIndex = contextBackend.GetElementAsNumber(3);

      double menuConsole = 0;
      double toggleArgs = 1;
      PdfCosArray fileToolbar = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (fileToolbar != null)
      {
        if (fileToolbar.Length > 1)
        {
          menuConsole = fileToolbar.GetElementAsNumber(0);
          toggleArgs = fileToolbar.GetElementAsNumber(1);
        }
      }

      int configListener = rootContainer.Width;
      int formTimeout = rootContainer.Height;

      // As in the strip overloads, the dot product with this vector, divided by its squared
      // length, gives the position along the segment.
      double versionBase = surfaceMarginBottom - trialDeactivate;
      double consoleRouter = configLoadIndex - gridPopulate;
      double filterBase = versionBase * versionBase + consoleRouter * consoleRouter;

      PdfMatrix menuConverter = new PdfMatrix(containerCache);
      menuConverter.Invert();

      // Stays null, with all positions 0, when the surface is neither an int surface nor a byte
      // surface, which skips all drawing below.
      Array onValidate = null;
      int validateLocation = 0;
      int validateName = 0;
      int validateIndex = 0;
      int activeLocation = 0;

      // The int layout puts the first converted byte at 2, the second at 1, the third at 0 and
      // cancelEnabled at 3; the byte layout uses 0, 1, 2 and 3.
      PdfIntRenderingSurface syncSchema = rootContainer as PdfIntRenderingSurface;
      if (syncSchema != null)
      {
        onValidate = syncSchema.Bitmap;
        activeLocation = 3;
        validateLocation = 2;
        validateName = 1;
        validateIndex = 0;
      }
      else
      {
        PdfByteRenderingSurface gatewayToken = rootContainer as PdfByteRenderingSurface;
        if (gatewayToken != null)
        {
          validateLocation = 0;
          validateName = 1;
          validateIndex = 2;
          activeLocation = 3;
          onValidate = gatewayToken.Bitmap;
        }
      }

      if (onValidate != null)
      {
        double[] indexResult = new double[1];
        double[] gridView;
        byte[] buildName = new byte[4 * FormInvoker.versionCache];
        byte[] clusterWait = new byte[3];

        for (int validateUrl = 0; validateUrl < FormInvoker.versionCache; validateUrl++)
        {
          // The table spans the Domain range at steps of (t1 - t0) / 256.
          indexResult[0] = (toggleArgs - menuConsole) * validateUrl / 256.0 + menuConsole;
          gridView = versionCache.CalculateColor(indexResult);

          versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterWait, 0, outputList);

          buildName[4 * validateUrl + activeLocation] = (byte)cancelEnabled;

          buildName[4 * validateUrl + validateLocation] = clusterWait[0];
          buildName[4 * validateUrl + validateName] = clusterWait[1];
          buildName[4 * validateUrl + validateIndex] = clusterWait[2];
        }

        for (int configSearch = 0; configSearch < formTimeout; configSearch++)
        {
          for (int inactiveGenerate = 0; inactiveGenerate < configListener; inactiveGenerate++)
          {
            double syncContainer = inactiveGenerate;
            double tokenDebug = configSearch;
            menuConverter.TransformPoint(ref syncContainer, ref tokenDebug);

            double vortexCommit = ((syncContainer - trialDeactivate) * versionBase + (tokenDebug - gridPopulate) * consoleRouter) / filterBase;

            // Truncating toward zero; for example, a parameter of 0.25 gives index 63.
            int jwIssuer = (int)(vortexCommit * 255);

            // Outside the table the Extend flags decide: skip the pixel, or clamp it to entry 0 or
            // 255.
            if (jwIssuer < 0)
            {
              if (versionCache.Extend[0] == false)
              {
                continue;
              }

              jwIssuer = 0;
            }
            else if (jwIssuer >= FormInvoker.versionCache)
            {
              if (versionCache.Extend[1] == false)
              {
                continue;
              }

              jwIssuer = 255;
            }

            // Buffer.BlockCopy accepts any primitive array and uses byte offsets, so (row * Width
            // + column) * 4 addresses the same pixel in int[] and byte[].
            Buffer.BlockCopy(buildName, jwIssuer * 4, onValidate, (configSearch * configListener + inactiveGenerate) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Two-circle gradient for flat surfaces. The equation, root choice and Extend handling are
    /// those of the strip overloads, and the destination array and byte positions are chosen by
    /// surface type as in the flat segment gradient.
    /// </summary>
    internal static void ExtractDisk(GraphicShading versionCache, PdfRenderingSurface rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      PdfCosArray contextBackend = versionCache.CosShading[PdfNames.Coords] as PdfCosArray;
      if (contextBackend == null || contextBackend.Length < 6)
      {
        return;
      }

      double trialDeactivate = contextBackend.GetElementAsNumber(0);
      double gridPopulate = contextBackend.GetElementAsNumber(1);
      double menuConsole = contextBackend.GetElementAsNumber(2);
      double surfaceMarginBottom = contextBackend.GetElementAsNumber(3);
      double configLoadIndex = contextBackend.GetElementAsNumber(4);
      double toggleArgs = contextBackend.GetElementAsNumber(5);

      double filterBase = 0;
      double consoleRouter = 1;

      PdfCosArray versionBase = versionCache.CosShading[PdfNames.Domain] as PdfCosArray;
      if (versionBase != null)
      {
        if (versionBase.Length > 1)
        {
          filterBase = versionBase.GetElementAsNumber(0);
          consoleRouter = versionBase.GetElementAsNumber(1);
        }
      }

      // Quadratic coefficient shared by all pixels; when it is zero, the per-pixel equation is
      // solved as a linear one.
      double testSuite = (trialDeactivate - surfaceMarginBottom) * (trialDeactivate - surfaceMarginBottom) + (gridPopulate - configLoadIndex) * (gridPopulate - configLoadIndex) - (menuConsole - toggleArgs) * (menuConsole - toggleArgs);

      int configListener = rootContainer.Width;
      int formTimeout = rootContainer.Height;

      PdfMatrix menuConverter = new PdfMatrix(containerCache);
      menuConverter.Invert();

      // Selects the smaller root as preferred when the start circle is larger and the end center
      // lies close enough inside it, as in the strip overloads.
      bool prevValidate = false;

      if (menuConsole > toggleArgs)
      {
        int envelopeThrow = (int)Math.Sqrt((trialDeactivate - surfaceMarginBottom) * (trialDeactivate - surfaceMarginBottom) + (gridPopulate - configLoadIndex) * (gridPopulate - configLoadIndex));

        if (envelopeThrow < menuConsole - toggleArgs)
        {
          prevValidate = true;
        }
      }

      Array supportFlag = null;
      int timezoneFormat = 0;
      int formOffset = 0;
      int optionsLimit = 0;
      int validateRouter = 0;

      // The int layout stores converted bytes at 2, 1 and 0 and cancelEnabled at 3; the byte
      // layout, chosen next, stores them at 0, 1, 2 and 3.
      PdfIntRenderingSurface variableInstance = rootContainer as PdfIntRenderingSurface;
      if (variableInstance != null)
      {
        supportFlag = variableInstance.Bitmap;

        validateRouter = 3;
        timezoneFormat = 2;
        formOffset = 1;
        optionsLimit = 0;
      }
      else
      {
        PdfByteRenderingSurface loggerService = rootContainer as PdfByteRenderingSurface;
        if (loggerService != null)
        {
          timezoneFormat = 0;
          formOffset = 1;
          optionsLimit = 2;
          validateRouter = 3;

          supportFlag = loggerService.Bitmap;
        }
      }

      // Nothing is drawn when the surface matched neither flat type.
      if (supportFlag != null)
      {
        double[] indexResult = new double[1];
        double[] gridView;
        byte[] buildName = new byte[4 * FormInvoker.versionCache];
        byte[] clusterWait = new byte[3];

        for (int validateUrl = 0; validateUrl < FormInvoker.versionCache; validateUrl++)
        {
          indexResult[0] = (consoleRouter - filterBase) * validateUrl / 256.0 + filterBase;
          gridView = versionCache.CalculateColor(indexResult);

          versionCache.ColorSpace.ConvertToRgb(gridView, 0, clusterWait, 0, outputList);

          buildName[4 * validateUrl + validateRouter] = (byte)cancelEnabled;

          buildName[4 * validateUrl + timezoneFormat] = clusterWait[0];
          buildName[4 * validateUrl + formOffset] = clusterWait[1];
          buildName[4 * validateUrl + optionsLimit] = clusterWait[2];
        }

        for (int configSearch = 0; configSearch < formTimeout; configSearch++)
        {
          for (int inactiveGenerate = 0; inactiveGenerate < configListener; inactiveGenerate++)
          {
            double syncContainer = inactiveGenerate;
            double tokenDebug = configSearch;
            menuConverter.TransformPoint(ref syncContainer, ref tokenDebug);
            // Coefficients b and c depend on the pixel's position relative to the start circle; a
            // is fixed for the whole shading.
            double vortexCommit = -2 * ((syncContainer - trialDeactivate) * (surfaceMarginBottom - trialDeactivate) + (tokenDebug - gridPopulate) * (configLoadIndex - gridPopulate) + menuConsole * (toggleArgs - menuConsole));

            double jwIssuer = (syncContainer - trialDeactivate) * (syncContainer - trialDeactivate) + (tokenDebug - gridPopulate) * (tokenDebug - gridPopulate) - menuConsole * menuConsole;

            double userFeed;

            // Linear case s = -c / b, with no discriminant or radius test.
            if (testSuite == 0)
            {
              userFeed = -jwIssuer / vortexCommit;
            }
            else
            {
              // A negative discriminant means no circle passes through the pixel, so it is
              // skipped.
              double inactiveHasConstraints = vortexCommit * vortexCommit - 4 * testSuite * jwIssuer;

              if (inactiveHasConstraints < 0)
              {
                continue;
              }

              double versionFilters = Math.Sqrt(inactiveHasConstraints);

              double quoteSolution;
              double jwIssuerActive;

              // Orders the roots so that quoteSolution is the smaller whatever the sign of a.
              if (testSuite > 0)
              {
                quoteSolution = (-vortexCommit - versionFilters) / (2 * testSuite);
                jwIssuerActive = (-vortexCommit + versionFilters) / (2 * testSuite);
              }
              else
              {
                jwIssuerActive = (-vortexCommit - versionFilters) / (2 * testSuite);
                quoteSolution = (-vortexCommit + versionFilters) / (2 * testSuite);
              }

              // Chooses a root using the flag computed above and the Extend flags, falling back to
              // the other root.
              if (prevValidate)
              {
                if (quoteSolution >= 0 || versionCache.Extend[0])
                {
                  userFeed = quoteSolution;
                }
                else
                {
                  userFeed = jwIssuerActive;
                }
              }
              else
              {
                if (jwIssuerActive <= 1 || versionCache.Extend[1])
                {
                  userFeed = jwIssuerActive;
                }
                else
                {
                  userFeed = quoteSolution;
                }
              }

              // Skips the pixel when the interpolated radius at the chosen s is negative.
              if (menuConsole + userFeed * (toggleArgs - menuConsole) < 0)
              {
                continue;
              }
            }

            // Maps s in 0..1 to table indices 0..255; values outside that range are clamped or
            // skipped according to Extend.
            int ajServer = (int)(userFeed * 255);

            if (ajServer < 0)
            {
              if (versionCache.Extend[0] == false)
              {
                continue;
              }

              ajServer = 0;
            }

            if (ajServer >= FormInvoker.versionCache)
            {
              if (versionCache.Extend[1] == false)
              {
                continue;
              }

              ajServer = 255;
            }

            // Copies the table entry to byte offset (row * Width + column) * 4 of the flat array,
            // whatever its element type.
            Buffer.BlockCopy(buildName, ajServer * 4, supportFlag, (configSearch * configListener + inactiveGenerate) * 4, 4);
          }
        }
      }
    }

    /// <summary>
    /// Free-form triangle reading as in the strip overloads, drawing each triangle through the
    /// flat-surface NavigateRegistry.
    /// </summary>
    internal static void EnableMenu(GraphicShading versionCache, PdfRenderingSurface rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      FormContext mapServices = new FormContext();

      if (mapServices.SearchView(versionCache) == false)
      {
        return;
      }

      EditorSite[] fileDeprecated = new EditorSite[] { new EditorSite(), new EditorSite(), new EditorSite() };

      while (mapServices.SortContext == false)
      {
        EditorSite sandboxReport = new EditorSite();

        // The matrix and outputList are passed on to SortCommand, and the returned flag decides
        // which earlier vertices stay in the triangle.
        int commandHelper = mapServices.SortCommand(sandboxReport, containerCache, outputList);
        if (commandHelper == 0)
        {
          fileDeprecated[0] = sandboxReport;

          for (int quoteAdapter = 1; quoteAdapter < 3; quoteAdapter++)
          {
            commandHelper = mapServices.SortCommand(fileDeprecated[quoteAdapter], containerCache, outputList);
          }
        }
        else
        {
          // Non-zero flags keep two earlier vertices and put the new one in slot 2; flag 1 drops
          // the old slot 0.
          if (commandHelper == 1)
          {
            fileDeprecated[0] = fileDeprecated[1];
          }

          fileDeprecated[1] = fileDeprecated[2];
          fileDeprecated[2] = sandboxReport;
        }

        NavigateRegistry(rootContainer, cancelEnabled, fileDeprecated);
      }
    }

    /// <summary>
    /// Lattice rendering as in the strip overloads, drawing each cell's two triangles through the
    /// flat-surface NavigateRegistry.
    /// </summary>
    internal static void RebuildToolbar(GraphicShading versionCache, PdfRenderingSurface rootContainer, PdfMatrix containerCache, int cancelEnabled, int outputList)
    {
      int formReport = (int)versionCache.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
      // Requires at least two vertices per row, and caps the count so that formReport * 2 stays
      // within int.
      if (formReport < 2 || formReport > int.MaxValue / 2)
      {
        return;
      }

      FormContext mapServices = new FormContext();

      if (mapServices.SearchView(versionCache) == false)
      {
        return;
      }

      EditorSite[] requireGrid = new EditorSite[formReport * 2];
      for (int quoteAdapter = 0; quoteAdapter < requireGrid.Length; quoteAdapter++)
      {
        requireGrid[quoteAdapter] = new EditorSite();
      }

      // Fills both halves before the loop; the loop then refills one half per pass.
      if (mapServices.EditFunction(requireGrid, 0, requireGrid.Length, containerCache, outputList) == false)
      {
        return;
      }

      int reloadNamespace = 0;

      while (true)
      {
        int jwIssuer = reloadNamespace * formReport;
        int vortexCommit = (1 - reloadNamespace) * formReport;

        // EditFunction returning false for a row ends the shading.
        if (mapServices.EditFunction(requireGrid, vortexCommit, formReport, containerCache, outputList) == false)
        {
          break;
        }

        EditorSite[] filterBase = new EditorSite[3];

        // n vertices per row give n - 1 cells and 2(n - 1) triangles per pass.
        for (int consoleRouter = 1; consoleRouter < formReport; consoleRouter++)
        {
          filterBase[0] = requireGrid[jwIssuer + consoleRouter];
          filterBase[1] = requireGrid[vortexCommit + consoleRouter - 1];

          filterBase[2] = requireGrid[jwIssuer + consoleRouter - 1];
          NavigateRegistry(rootContainer, cancelEnabled, filterBase);

          filterBase[2] = requireGrid[vortexCommit + consoleRouter];
          NavigateRegistry(rootContainer, cancelEnabled, filterBase);
        }

        reloadNamespace = 1 - reloadNamespace;
      }
    }

    /// <summary>
    /// Triangle fill for flat surfaces. The int or byte array and its byte positions are chosen by
    /// surface type, and each filled pixel is copied to byte offset (row * Width + column) * 4.
    /// </summary>
    private static void NavigateRegistry(PdfRenderingSurface versionCache, int rootContainer, EditorSite[] containerCache)
    {
      double validateName = containerCache[0].rootContainer;
      double origValue = containerCache[0].rootContainer;

      for (int sessionTable = 1; sessionTable < 3; sessionTable++)
      {
        if (validateName > containerCache[sessionTable].rootContainer)
        {
          validateName = containerCache[sessionTable].rootContainer;
        }

        if (origValue < containerCache[sessionTable].rootContainer)
        {
          origValue = containerCache[sessionTable].rootContainer;
        }
      }

      // A triangle of zero height has nothing to fill.
      if (validateName == origValue)
      {
        return;
      }

      int renameNamespace = (int)Math.Floor(validateName);
      int databaseClient = (int)Math.Ceiling(origValue);

      if (renameNamespace < 0)
      {
        renameNamespace = 0;
      }

      int definitionPage = versionCache.Width;
      int exportNamespace = versionCache.Height;

      byte[] gathererAccessor = new byte[4];

      double[] gridHolder = new double[3];
      double[] sandboxAccessor = new double[3];
      double[] exportContext = new double[3];
      double[] modelOffset = new double[3];

      // The destination array and the byte positions of the three interpolated values and of the
      // int argument, set by the type checks below.
      Array loaderRequest = null;
      int loaderInvoker = 0;
      int runTimeout = 0;
      int paramSubscriber = 0;
      int buildManager = 0;

      // Int layout: the interpolated values go to bytes 2, 1 and 0 and the int argument to byte 3;
      // the byte layout below uses 0, 1, 2 and 3.
      PdfIntRenderingSurface configBusiness = versionCache as PdfIntRenderingSurface;
      if (configBusiness != null)
      {
        loaderRequest = configBusiness.Bitmap;

        buildManager = 3;
        loaderInvoker = 2;
        runTimeout = 1;
        paramSubscriber = 0;
      }
      else
      {
        PdfByteRenderingSurface cacheRegistry = versionCache as PdfByteRenderingSurface;
        if (cacheRegistry != null)
        {
          loaderInvoker = 0;
          runTimeout = 1;
          paramSubscriber = 2;
          buildManager = 3;

          loaderRequest = cacheRegistry.Bitmap;
        }
      }

      // This byte is the same for every pixel of the triangle, so it is set once before the rows
      // are walked.
      gathererAccessor[buildManager] = (byte)rootContainer;

      // Row indices above Height - 1 are dropped because the loop below includes its upper bound.
      if (databaseClient >= exportNamespace)
      {
        databaseClient = exportNamespace - 1;
      }

      for (int modalTable = renameNamespace; modalTable <= databaseClient; modalTable++)
      {
        int configHolder = 0;

        for (int gridCopy = 0; gridCopy < 3; gridCopy++)
        {
          EditorSite connectMock = containerCache[gridCopy];
          EditorSite columnInvoker = containerCache[(gridCopy + 1) % 3];

          bool gradientLookup = NavigateMenuItem(modalTable, connectMock.versionCache, connectMock.rootContainer, columnInvoker.versionCache, columnInvoker.rootContainer, ref gridHolder[configHolder]);

          if (gradientLookup)
          {
            sandboxAccessor[configHolder] = connectMock.containerCache + (columnInvoker.containerCache - connectMock.containerCache) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            exportContext[configHolder] = connectMock.cancelEnabled + (columnInvoker.cancelEnabled - connectMock.cancelEnabled) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            modelOffset[configHolder] = connectMock.outputList + (columnInvoker.outputList - connectMock.outputList) * (modalTable - connectMock.rootContainer) / (columnInvoker.rootContainer - connectMock.rootContainer);

            configHolder++;
          }
        }

        // The span between exactly two crossings is filled; rows with any other count are skipped.
        if (configHolder == 2)
        {
          int syncClient;
          int collectionClient;
          int globalSearch;
          int keyContainer;

          if (gridHolder[0] < gridHolder[1])
          {
            syncClient = (int)Math.Floor(gridHolder[0]);
            collectionClient = (int)Math.Ceiling(gridHolder[1]);

            globalSearch = 0;
            keyContainer = 1;
          }
          else
          {
            syncClient = (int)Math.Floor(gridHolder[1]);
            collectionClient = (int)Math.Ceiling(gridHolder[0]);

            globalSearch = 1;
            keyContainer = 0;
          }

          int sanitizeVertex = syncClient;
          int quoteSandbox = collectionClient;

          if (sanitizeVertex < 0)
          {
            sanitizeVertex = 0;
          }

          // Clamps the exclusive end of the span to Width so that no write passes the row's end.
          if (quoteSandbox > definitionPage)
          {
            quoteSandbox = definitionPage;
          }

          // Each increment is the change of one interpolated value per pixel across the widened
          // span.
          double exportManager = (sandboxAccessor[keyContainer] - sandboxAccessor[globalSearch]) / (collectionClient - syncClient);
          double gatewayQuote = (exportContext[keyContainer] - exportContext[globalSearch]) / (collectionClient - syncClient);
          double buildReload = (modelOffset[keyContainer] - modelOffset[globalSearch]) / (collectionClient - syncClient);

          double loaderSchema = sandboxAccessor[globalSearch] + (sanitizeVertex - syncClient) * exportManager;
          double providerRouter = exportContext[globalSearch] + (sanitizeVertex - syncClient) * gatewayQuote;
          double versionDataset = modelOffset[globalSearch] + (sanitizeVertex - syncClient) * buildReload;

          for (int systemOrigin = sanitizeVertex; systemOrigin < quoteSandbox; systemOrigin++)
          {
            loaderSchema += exportManager;
            providerRouter += gatewayQuote;
            versionDataset += buildReload;

            // Each value is scaled by 255 and rounded by adding 0.5 before the byte cast.
            gathererAccessor[loaderInvoker] = (byte)(loaderSchema * 255 + 0.5);
            gathererAccessor[runTimeout] = (byte)(providerRouter * 255 + 0.5);
            gathererAccessor[paramSubscriber] = (byte)(versionDataset * 255 + 0.5);

            // Example: with Width 100, column 7 of row 4 goes to byte offset (4 * 100 + 7) * 4 =
            // 1628.
            Buffer.BlockCopy(gathererAccessor, 0, loaderRequest, (modalTable * definitionPage + systemOrigin) * 4, 4);
          }
        }
      }
    }
  }
}
