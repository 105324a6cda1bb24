/*
 * Decodes TrueType glyf outlines into an ExtensibleGraphicPath. OpenPackage parses a simple
 * glyph's contour ends, point flags and delta-coded coordinates, and can transform the points with
 * a matrix. It passes them to SearchTemplate, which walks each contour and emits lines, quadratic
 * curves and cubic curves into the path. When that succeeds, the path result is added to the
 * GlyphDefinition. FormatActivity reads a composite glyph's component records and combines each
 * component's matrix with the parent matrix. It then recurses into simple or composite components,
 * and loadingGlyphs stops it from entering a glyph that is already being loaded.
 */
namespace MivaFen.Render.Mono
{
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.Core.Fonts;
  using MivaFen.Services;
  using System;
  using System.Collections.Generic;
  using System.IO;

  internal partial class ViewSet
  {
    /// <summary>
    /// Point-flag bits of a simple glyph. Short means a one-byte delta. SameOrPositive gives that
    /// byte a positive sign; without Short, a set bit means the delta is zero.
    /// </summary>
    private const int FlagXShort = 2;

    private const int FlagYShort = 4;

    private const int FlagRepeat = 8;

    private const int FlagXSameOrPositive = 16;

    private const int FlagYSameOrPositive = 32;

    /// <summary>
    /// Bits of a composite component's 16-bit flags word.
    /// </summary>
    private const int ArgsAreWords = 1;

    private const int ArgsAreXYValues = 2;

    private const int HaveScale = 8;

    private const int MoreComponents = 32;

    private const int HaveXYScale = 64;

    private const int HaveTwoByTwo = 128;

    /// <summary>
    /// After coordinate decoding, the low two bits of each flag are read as the point state by
    /// SearchTemplate.
    /// </summary>
    private const int StateMask = 3;

    private const int StateOffCurve = 0;

    private const int StateOnCurve = 1;

    private const int StateCubicControl = 2;

    /// <summary>
    /// Scratch space passed to every PdfNumberReader call that takes a buffer.
    /// </summary>
    private byte[] buffer;

    private TeltanexConverter converter;

    internal ViewSet(TeltanexConverter typeConverter)
    {
      this.converter = typeConverter;
      this.buffer = new byte[32];
    }

    /// <summary>
    /// Seeks to the glyph itself. It returns without drawing when the index is out of range, the
    /// glyph is 10 bytes or less, the contour count is outside 1..128, or the contour ends
    /// decrease.
    /// </summary>
    private void OpenPackage(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath path)
    {
      if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
      {
        return;
      }

      uint glyphOffset = glyphOffsets[glyphIndex];

      // Consecutive offsets bound the glyph, so their difference is its byte length. Ten bytes
      // hold only the count and bounding box.
      if ((glyphOffsets[glyphIndex + 1] - glyphOffset) <= 10u)
      {
        return;
      }

      stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

      // read header
      short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
      if (contourCount <= 0 || contourCount > 128)
      {
        return;
      }

      short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
      short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
      short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
      short yMax = PdfNumberReader.ReadShort(stream, this.buffer);

      // placeholder points for glyph metrics
      PdfPoint[] phantomPoints = 
      {
        new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()
      };

      int i = 0;

      // end points of the contours
      ushort[] contourEnds = new ushort[contourCount];

      for (i = 0; i < contourCount; i++)
      {
        contourEnds[i] = PdfNumberReader.ReadUShort(stream, this.buffer);
        if (i > 0 && contourEnds[i] < contourEnds[i - 1])
        {
          return;
        }
      }

      int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
      // Skips the hinting instruction bytes without interpreting them.
      long instructionStart = stream.Seek(instructionLength, SeekOrigin.Current);

      // read flag and coordinate arrays
      int pointCount = contourEnds[contourEnds.Length - 1] + 1;

      // At least one byte per point must remain, since every point needs a flag.
      if ((stream.Length - stream.Position) < pointCount)
      {
        return;
      }

      // The four extra slots receive the phantom points after the outline points.
      PdfPoint[] points = new PdfPoint[pointCount + 4];
      byte[] flags = new byte[pointCount + 4];

      // read flags
      for (i = 0; i < pointCount; i++)
      {
        byte flag = (byte)PdfNumberReader.ReadByte(stream);
        flags[i] = flag;
        points[i] = new PdfPoint();

        // A repeat flag is followed by a count byte, and the same flag is copied to that many
        // following points. For example, a count of 3 fills four entries in all, and indexes past
        // pointCount are skipped.
        if ((flags[i] & FlagRepeat) == FlagRepeat)
        {
          for (byte repeatCount = (byte)PdfNumberReader.ReadByte(stream); repeatCount > 0; repeatCount--)
          {
            i++;
            if (i < pointCount)
            {
              flags[i] = flag;
              points[i] = new PdfPoint();
            }
          }
        }
      }

      int coordinate = 0;
      int position = 0;

      // read x-coordinates
      for (i = 0; i < pointCount; i++)
      {
        // Each coordinate is a delta from the previous point. A short delta is an unsigned byte
        // whose sign comes from SameOrPositive; otherwise a clear SameOrPositive bit reads a
        // signed 16-bit delta. For example, deltas +5 short, -3 short, then same give X values 5,
        // 2, 2.
        coordinate = 0;
        if ((flags[i] & FlagXShort) != 0)
        {
          coordinate = PdfNumberReader.ReadByte(stream);
          if ((flags[i] & FlagXSameOrPositive) == 0)
          {
            coordinate = -coordinate;
          }
        }
        else if ((flags[i] & FlagXSameOrPositive) == 0)
        {
          coordinate = PdfNumberReader.ReadShort(stream, this.buffer);
        }

        position += coordinate;
        points[i].X = position;

        // Clears the consumed x bits, leaving the bits that later checks read.
        flags[i] = (byte)(flags[i] & ~(FlagXSameOrPositive | FlagXShort));
      }

      // read y-coordinates
      coordinate = 0;
      position = 0;
      for (i = 0; i < pointCount; i++)
      {
        coordinate = 0;
        if ((flags[i] & FlagYShort) != 0)
        {
          coordinate = PdfNumberReader.ReadByte(stream);
          if ((flags[i] & FlagYSameOrPositive) == 0)
          {
            coordinate = -coordinate;
          }
        }
        else if ((flags[i] & FlagYSameOrPositive) == 0)
        {
          coordinate = PdfNumberReader.ReadShort(stream, this.buffer);
        }

        position += coordinate;
        points[i].Y = position;

        flags[i] = (byte)(flags[i] & ~(FlagYSameOrPositive | FlagYShort));
      }

      // Phantom points go after the outline; SearchTemplate only reaches indexes up to the last
      // contour end.
      Array.Copy(phantomPoints, 0, points, pointCount, 4);
      pointCount += 4;

      if (phantomPoints[0].X != 0)
      {
        double offset = phantomPoints[0].X;
        for (i = 0; i < pointCount; i++)
        {
          points[i].X -= offset;
        }
      }

      // The transform is applied to the points before the path is built, so composite offsets and
      // scales land directly in the coordinates.
      if (matrix != null)
      {
        matrix.TransformPoints(points);
      }

      // Any exception while building the path is swallowed, and the glyph then gets no outline
      // from this call.
      try
      {
        if (this.SearchTemplate(contourEnds, points, flags, path))
        {
          glyphDefinition.EditComponent.Add(path.DisableStream());
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Expects the stream to sit just after the composite's contour count. It skips the four
    /// bounding-box shorts and then reads component records.
    /// </summary>
    private void FormatActivity(Stream stream, uint[] glyphOffsets, GlyphDefinition glyphDefinition, PdfMatrix parentMatrix, ExtensibleGraphicPath path, HashSet<int> loadingGlyphs)
    {
      OtfCompositeGlyph glyph = null;

      ushort flags = 0;

      // records the components
      List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

      // bounding box
      PdfNumberReader.ReadShort(stream, this.buffer); /* xMin */
      PdfNumberReader.ReadShort(stream, this.buffer); /* yMin */
      PdfNumberReader.ReadShort(stream, this.buffer); /* xMax */
      PdfNumberReader.ReadShort(stream, this.buffer); /* yMax */

      // read glyph indexes, arguments and transformation
      do
      {
        glyph = new OtfCompositeGlyph();
        components.Add(glyph);
        flags = glyph.Flags = PdfNumberReader.ReadUShort(stream, this.buffer);
        glyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
        glyph.XScale = 1.0;
        glyph.YScale = 1.0;

        // ArgsAreWords selects signed 16-bit arguments. Otherwise each argument is a signed byte,
        // e.g. 0xFF becomes -1.
        if ((flags & ArgsAreWords) == ArgsAreWords)
        {
          glyph.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
          glyph.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
        }
        else
        {
          glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
          glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
        }

        // The scale forms are tested in order, so only the first present one is read: uniform,
        // separate x and y, or a full 2x2, all in F2Dot14.
        if ((flags & HaveScale) == HaveScale)
        {
          glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
          glyph.YScale = glyph.XScale;
        }
        else if ((flags & HaveXYScale) == HaveXYScale)
        {
          glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
          glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
        }
        else if ((flags & HaveTwoByTwo) == HaveTwoByTwo || flags == 0x110F)
        {
          glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
          glyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
          glyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
          glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
        }
      }
      while ((flags & MoreComponents) != 0);

      // The transform values are reset for each component, so a component without its own scale
      // or offset uses the identity transform.
      double xScale = 1.0;
      double scale01 = 0.0;
      double scale10 = 0.0;
      double yScale = 1.0;
      double translateX = 0.0;
      double translateY = 0.0;

      int idx;
      int i = 0;
      for (i = 0; i < components.Count; i = i + 1)
      {
        glyph = components[i];
        idx = glyph.GlyphIndex;
        xScale = 1.0;
        scale01 = 0.0;
        scale10 = 0.0;
        yScale = 1.0;
        translateX = 0.0;
        translateY = 0.0;

        // translations
        if ((glyph.Flags & ArgsAreXYValues) == ArgsAreXYValues)
        {
          translateX = glyph.Argument1;
          translateY = glyph.Argument2;
        }

        if ((glyph.Flags & HaveScale) == HaveScale ||
          (glyph.Flags & HaveXYScale) == HaveXYScale)
        {
          xScale = glyph.XScale;
          yScale = glyph.YScale;
        }

        if ((glyph.Flags & HaveTwoByTwo) == HaveTwoByTwo || glyph.Flags == 0x110F)
        {
          translateX = glyph.Argument1;
          translateY = glyph.Argument2;

          xScale = glyph.XScale;
          scale01 = glyph.Scale01;
          scale10 = glyph.Scale10;
          yScale = glyph.YScale;
        }

        // Builds the component matrix and combines it with the parent through Multiply, so
        // transforms accumulate through nested composites.
        PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, translateX, translateY);
        if (parentMatrix != null)
        {
          matrix.Multiply(parentMatrix);
        }

        // skip components that refer back to a glyph that is being loaded
        if (idx >= 0 && idx < glyphOffsets.Length - 1 && !loadingGlyphs.Contains(idx))
        {
          // The index is added before descending and removed afterwards. This lets sibling
          // components reuse a glyph but blocks any glyph that contains itself, directly or
          // indirectly.
          loadingGlyphs.Add(idx);
          uint glyphOffset = glyphOffsets[idx];

          // load glyph only if it is not zero length
          if (glyphOffsets[idx + 1] > (glyphOffset + 10u) && glyphOffset < stream.Length)
          {
            stream.Seek(glyphOffsets[idx], SeekOrigin.Begin);

            // A positive contour count takes the simple-glyph route after stepping back over the
            // count. Zero or negative takes the composite route.
            if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
            {
              // simple glyph
              stream.Seek(-2, SeekOrigin.Current);
              path.ExtractTemplate();
              this.OpenPackage(stream, glyphOffsets, idx, glyphDefinition, matrix, path);
            }
            else
            {
              // composite glyph
              this.FormatActivity(stream, glyphOffsets, glyphDefinition, matrix, path, loadingGlyphs);
            }
          }

          loadingGlyphs.Remove(idx);
        }
      }
    }

    /// <summary>
    /// Walks each contour from its first to its last point index and draws into the path. It
    /// returns false on a cubic control at a contour start or on a malformed point sequence. It
    /// returns true after ClearBitmap and ToggleAspect finish the path.
    /// </summary>
    private bool SearchTemplate(ushort[] contourEnds, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
    {
      double startX;
      double startY;
      double endX;
      double endY;
      double controlX;
      double controlY;

      int startpt = 0;
      for (int contour = 0; contour < contourEnds.Length; contour++)
      {
        bool bFoundEnd = true;
        int endpt = contourEnds[contour];
        startX = points[startpt].X;
        startY = points[startpt].Y;
        endX = points[endpt].X;
        endY = points[endpt].Y;

        controlX = startX;
        controlY = startY;

        // The state flag is part of the flag value, and its least significant (low) two bits
        // declare the state
        byte state = (byte)(flags[startpt] & StateMask);
        if (state == StateCubicControl)
        {
          return false;
        }

        // For an off-curve start: if the last point is on-curve, it becomes the start and is
        // dropped from the end. Otherwise the start is the midpoint, e.g. (0,0) and (10,20) give
        // (5,10). Decrementing startpt makes the loop's first increment revisit the first point.
        if (state == StateOffCurve)
        {
          if ((flags[endpt] & StateMask) == StateOnCurve)
          {
            startX = endX;
            startY = endY;
            endpt--; // draw backwards
          }
          else
          {
            startX = (startX + endX) / 2;
            startY = (startY + endY) / 2;

            endX = startX;
            endY = startY;
          }

          startpt--;
        }

        path.OpenXmlFile(startX, startY);

        while (startpt < endpt)
        {
          startpt++;
          state = (byte)(flags[startpt] & StateMask);

          if (state == StateOnCurve)
          {
            path.FreeStore(points[startpt].X, points[startpt].Y);
          }
          else
          {
            if (state == StateOffCurve)
            {
              bool bLineDrawn = false;
              controlX = points[startpt].X;
              controlY = points[startpt].Y;

              // consecutive OFF points
              while (startpt < endpt)
              {
                startpt = startpt + 1;
                state = (byte)(flags[startpt] & StateMask);
                double nextX = points[startpt].X;
                double nextY = points[startpt].Y;

                if (state == StateOnCurve)
                {
                  // draw a curve to the new point
                  path.LoadConnection(controlX, controlY, nextX, nextY);
                  bLineDrawn = true;
                  break;
                }
                else if (state == StateOffCurve)
                {
                  // two OFF points in a row, draw a curve to the point inbetween
                  double midX = (controlX + nextX) / 2;
                  double midY = (controlY + nextY) / 2;

                  // Two off-curve points in a row imply an on-curve point midway between them,
                  // e.g. controls (0,0) and (10,4) give (5,2). The second control then starts the
                  // next curve.
                  path.LoadConnection(controlX, controlY, midX, midY);

                  controlX = nextX;
                  controlY = nextY;
                }
                else
                {
                  return false;
                }
              }

              if (bLineDrawn)
              {
                continue;
              }

              // draw a curve to the closing point
              path.LoadConnection(controlX, controlY, startX, startY);
              // The closing curve already returned to the start, so the final closing line is
              // skipped.
              bFoundEnd = false;
              break;
            }
            else
            {
              // A cubic segment needs two consecutive control points in state 2. If the second
              // control is past the contour end or in another state, the outline is rejected.
              if ((startpt + 1) > endpt ||
                ((flags[startpt + 1] & StateMask) != StateCubicControl))
              {
                return false;
              }

              startpt = startpt + 2;
              double control1X = points[startpt - 2].X;
              double control1Y = points[startpt - 2].Y;

              double control2X = points[startpt - 1].X;
              double control2Y = points[startpt - 1].Y;

              // When the two controls are the contour's last points, the cubic curve closes back
              // to the start point.
              if (startpt <= endpt)
              {
                double endpointX = points[startpt].X;
                double endpointY = points[startpt].Y;
                path.HideSymbol(control1X, control1Y, control2X, control2Y, endpointX, endpointY);
              }
              else
              {
                path.HideSymbol(control1X, control1Y, control2X, control2Y, startX, startY);
                bFoundEnd = false;
                break;
              }
            }
          }
        }

        // Closes the contour with a line to its start unless a closing curve was already drawn.
        if (bFoundEnd)
        {
          path.FreeStore(startX, startY);
        }

        // The next contour starts right after this contour's stored end, whatever adjustments were
        // made to startpt above.
        startpt = contourEnds[contour] + 1;
      }

      path.ClearBitmap();
      path.ToggleAspect();

      return true;
    }
  }
}
