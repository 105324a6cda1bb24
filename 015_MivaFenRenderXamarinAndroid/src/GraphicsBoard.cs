/*
 * Turns glyphs into vector paths in two ways. DeviceLoader replays a compact byte command list
 * from a TeltanexEditor as path calls, and GroupEventArgs is an OptionsScope that loads a
 * TeltanexEditor by font name and sends each glyph request to a new DeviceLoader. DatabaseStack
 * decodes TrueType-style outlines from an OtfFont's loca and glyf tables, expanding composite
 * glyphs recursively. Both follow the same order on the caller's ExtensibleGraphicPath: SplitPage,
 * the drawing calls, FormatDeployment, then Resolve. Each resolved path is added to a
 * GlyphDefinition and scaled by 1 / ReplaceDeployment.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
  /// <summary>
  /// Builds one glyph's path from the byte commands that its TeltanexEditor returns for a character
  /// code.
  /// </summary>
  internal class DeviceLoader
  {
    private MivaFen.Render.Xamarin.Android.TeltanexEditor fontData;

    internal DeviceLoader(MivaFen.Render.Xamarin.Android.TeltanexEditor fontData)
    {
      this.fontData = fontData;
    }

    /// <summary>
    /// Returns a GlyphDefinition holding at most one path. It is empty when the code is out of
    /// range, or when ViewMenu returns null or an empty array.
    /// </summary>
    internal GlyphDefinition CopyClient(int glyphCode, ExtensibleGraphicPath path)
    {
      GlyphDefinition glyph = new GlyphDefinition();
      // Only codes 0 to 255 are looked up; any higher code returns the empty glyph without
      // touching the editor.
      if (glyphCode >= 256)
        return glyph;
      byte[] commands = this.fontData.ViewMenu(glyphCode);
      if (commands != null)
      {
        if (commands.Length != 0)
        {
          // SplitPage must come before the commands and FormatDeployment after them, the same
          // bracket that BuildContours uses for TrueType outlines.
          path.SplitPage();
          this.BuildOutline(commands, path);
          path.FormatDeployment();
          // Scales both axes by 1 / ReplaceDeployment with no offset, so with a ReplaceDeployment
          // of 1000 a coordinate of 500 becomes 0.5.
          PdfMatrix scale = new PdfMatrix(1.0 / (double) this.fontData.ReplaceDeployment, 0.0, 0.0, 1.0 / (double) this.fontData.ReplaceDeployment, 0.0, 0.0);
          path.ResolveReference(scale);
          glyph.CopyClient.Add(path.Resolve());
        }
      }
      return glyph;
    }

    /// <summary>
    /// Walks the command bytes in order. Each command is one opcode byte followed by zero, four or
    /// twelve operand bytes.
    /// </summary>
    private void BuildOutline(byte[] commands, ExtensibleGraphicPath path)
    {
      int position = 0;
      while (position < commands.Length)
      {
        // Opcode 99 takes six coordinates, 108 and 109 take two each, and 104 takes none.
        switch (commands[position])
        {
          case 99:
            // A command whose operands run past the end of the array stops decoding silently, and
            // whatever was already drawn is kept.
            if (commands.Length - position < 13)
              return;
            // Each coordinate is a big-endian signed 16-bit value. For example, bytes 255, 56 give
            // 65336, which the short cast turns into -200.
            double x1 = (double) (int) (short) ((int) commands[position + 1] * 256 + (int) commands[position + 2]);
            double y1 = (double) (int) (short) ((int) commands[position + 3] * 256 + (int) commands[position + 4]);
            double x2 = (double) (int) (short) ((int) commands[position + 5] * 256 + (int) commands[position + 6]);
            double y2 = (double) (int) (short) ((int) commands[position + 7] * 256 + (int) commands[position + 8]);
            double x3 = (double) (int) (short) ((int) commands[position + 9] * 256 + (int) commands[position + 10]);
            double y3 = (double) (int) (short) ((int) commands[position + 11] * 256 + (int) commands[position + 12]);
            path.Rebuild(x1, y1, x2, y2, x3, y3);
            position += 13;
            break;
          case 108:
            if (commands.Length - position < 5)
              return;
            double lineX = (double) (int) (short) ((int) commands[position + 1] * 256 + (int) commands[position + 2]);
            double lineY = (double) (int) (short) ((int) commands[position + 3] * 256 + (int) commands[position + 4]);
            path.RebuildNetwork(lineX, lineY);
            position += 5;
            break;
          // Needs no operands, so the position advances by one byte only.
          case 104:
            path.DisconnectServer();
            ++position;
            break;
          case 109:
            if (commands.Length - position < 5)
              return;
            double moveX = (double) (int) (short) ((int) commands[position + 1] * 256 + (int) commands[position + 2]);
            double moveY = (double) (int) (short) ((int) commands[position + 3] * 256 + (int) commands[position + 4]);
            path.UpdateToolbar(moveX, moveY);
            position += 5;
            break;
          // An unknown opcode ends decoding at that point rather than skipping ahead, because its
          // length is unknown.
          default:
            return;
        }
      }
    }
  }
  /// <summary>
  /// A font scope backed by a TeltanexEditor. RemoveClient must run before any member that reads
  /// editor, or those members throw a NullReferenceException.
  /// </summary>
  internal class GroupEventArgs : OptionsScope
  {
    private MivaFen.Render.Xamarin.Android.TeltanexEditor editor;

    #region Methods

    /// <summary>
    /// Replaces any earlier editor with a new one each call, so state from a previous font is not
    /// carried over.
    /// </summary>
    internal void RemoveClient(string fontName)
    {
      this.editor = new MivaFen.Render.Xamarin.Android.TeltanexEditor();
      // One specific font name is swapped for another name before loading, and every other name is
      // passed through unchanged.
      if (fontName == AssistantSerializer.CopyClient(44615))
        this.editor.RemoveClient(AssistantSerializer.CopyClient(44646));
      else
        this.editor.RemoveClient(fontName);
      // Gives the editor a fresh 256-slot name table, matching the 0 to 255 code range that
      // DeviceLoader accepts.
      this.editor.CheckStream = new string[256];
      // Copies the editor's ReplaceDeployment and DisposeStore into the base-class fields after
      // loading, so they reflect the font just loaded.
      this.lineEnabled = this.editor.ReplaceDeployment;
      this.idID = this.editor.DisposeStore;
    }

    internal RegistrySite DetachForm()
    {
      return (RegistrySite) null;
    }

    internal override int UnregisterDomain(string glyphName)
    {
      return this.editor.UnregisterDomain(glyphName);
    }

    internal override int GenerateMenu(int glyphCode)
    {
      return this.editor.GenerateMenu(glyphCode);
    }

    /// <summary>
    /// The width argument is ignored, and a new DeviceLoader is built per glyph over the shared
    /// editor.
    /// </summary>
    protected override GlyphDefinition ViewClient(int glyphCode, double width, ExtensibleGraphicPath path)
    {
      return new DeviceLoader(this.editor).CopyClient(glyphCode, path);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns a static value that is shared by every instance and does not depend on the loaded
    /// font.
    /// </summary>
    internal TextFileFactory Uncheck
    {
      get
      {
        return TextFileFactory.lastUserData;
      }
    }

    internal override string[] CheckStream
    {
      get
      {
        return this.editor.CheckStream;
      }
      set
      {
        this.editor.CheckStream = value;
      }
    }

    internal override OtfEncodingRecordTable[] UncheckQueue
    {
      get
      {
        return this.editor.UncheckQueue;
      }
    }

    #endregion
  }
  /// <summary>
  /// Reads glyph outlines from the OtfFont exposed by an EmulatorOptions and builds paths,
  /// optionally fitted to a target advance width.
  /// </summary>
  internal class DatabaseStack
  {
    private EmulatorOptions fontSource;
    /// <summary>
    /// Scratch buffer that is reused by every PdfNumberReader call, so one instance must not decode
    /// two glyphs at once.
    /// </summary>
    private byte[] buffer;

    internal DatabaseStack(EmulatorOptions fontSource)
    {
      this.fontSource = fontSource;
      this.buffer = new byte[32];
    }

    /// <summary>
    /// Returns the glyph's paths in scaled units. On any exception it returns whatever was
    /// collected, and an invalid or too-short glyph yields an empty definition.
    /// </summary>
    internal GlyphDefinition ChangeAssistant(int glyphIndex, bool ignoreWidth, double targetWidth, ExtensibleGraphicPath path)
    {
      GlyphDefinition glyphDefinition = new GlyphDefinition();
      try
      {
        OtfFont font = this.fontSource.NavigateGroup;
        OtfTable locaTable = font.GetFontTable(1819239265);
        // The loca offsets bound each glyph: glyph i occupies bytes offsets[i] to offsets[i + 1]
        // of the glyf data.
        uint[] offsets = ((OtfLocaTable) locaTable).Offsets;
        OtfFont otfFont = this.fontSource.NavigateGroup;
        OtfTable glyfTable = otfFont.GetFontTable(1735162214);
        OtfGlyfTable otfGlyfTable = (OtfGlyfTable) glyfTable;
        MemoryStream glyphData = new MemoryStream(((OtfTable) otfGlyfTable).TableData);
        // The bound uses Length - 1 so that offsets[glyphIndex + 1] exists.
        if (glyphIndex >= 0 && offsets != null && glyphIndex < offsets.Length - 1)
        {
          uint start = offsets[glyphIndex];
          uint end = offsets[glyphIndex + 1];
          // A glyph of 10 bytes or fewer, which is no more than its header, is treated as empty.
          if (end - start > 10U && (long) start < glyphData.Length)
          {
            ((Stream) glyphData).Seek((long) offsets[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort((Stream) glyphData, this.buffer);
            // Base transform from font units, with the same 1 / ReplaceDeployment scale as
            // DeviceLoader.
            PdfMatrix pdfMatrix = new PdfMatrix(1.0 / (double) this.fontSource.ReplaceDeployment, 0.0, 0.0, 1.0 / (double) this.fontSource.ReplaceDeployment, 0.0, 0.0);
            // With ReplaceDeployment 1000, a glyph width of 500 against a target of 600 shifts the
            // glyph right by 0.1. A glyph width of 800 against the same target narrows M11 from
            // 0.001 to 0.00075.
            if (!ignoreWidth && targetWidth > 0.0)
            {
              OtfFont widthFont = this.fontSource.NavigateGroup;
              OtfHmtxTable hmtxTable = widthFont.HmtxTable;
              if (hmtxTable != null && glyphIndex < hmtxTable.Widths.Length)
              {
                ushort[] widths = hmtxTable.Widths;
                int glyphWidth = (int) widths[glyphIndex];
                if (glyphWidth > 0)
                {
                  if ((double) glyphWidth < targetWidth)
                    pdfMatrix.TX = (targetWidth - (double) glyphWidth) / (double) this.fontSource.ReplaceDeployment;
                  else
                    pdfMatrix.M11 = pdfMatrix.M11 * targetWidth / (double) glyphWidth;
                }
              }
            }
            // A positive contour count means a simple glyph. The stream is rewound two bytes
            // because ReadSimpleGlyph seeks and reads the count itself.
            if ((int) contourCount > 0)
            {
              ((Stream) glyphData).Seek(-2L, SeekOrigin.Current);
              path.SplitPage();
              this.ReadSimpleGlyph((Stream) glyphData, offsets, glyphIndex, glyphDefinition, (PdfMatrix) null, path);
            }
            else
            {
              // The composite reader expects the stream just past the contour count, which is
              // where it is now. The visited set starts empty for cycle detection.
              this.ReadCompositeGlyph((Stream) glyphData, offsets, glyphDefinition, (PdfMatrix) null, path, new HashSet<int>());
            }
            // The top-level transform is applied after reading, so every simple component's path,
            // however deeply nested, gets the same scale and width fit.
            for (int index = 0; index < glyphDefinition.CopyClient.Count; ++index)
            {
              List<GraphicPath> paths = glyphDefinition.CopyClient;
              GraphicPath graphicPath = paths[index];
              graphicPath.ResolveReference(pdfMatrix);
            }
          }
        }
      }
      catch
      {
      }
      return glyphDefinition;
    }

    /// <summary>
    /// Decodes one simple glyph, draws it into path with the optional transform, and appends the
    /// resolved path. It returns quietly on bad counts, short data or a failed contour build.
    /// </summary>
    private void ReadSimpleGlyph(Stream glyphData, uint[] offsets, int glyphIndex, GlyphDefinition glyphDefinition, PdfMatrix transform, ExtensibleGraphicPath path)
    {
      if (glyphIndex < 0 || glyphIndex >= offsets.Length)
        return;
      uint start = offsets[glyphIndex];
      uint end = offsets[glyphIndex + 1];
      if (end - start <= 10U)
        return;
      glyphData.Seek((long) offsets[glyphIndex], SeekOrigin.Begin);
      short contourCount = PdfNumberReader.ReadShort(glyphData, this.buffer);
      // Contour counts above 128 are rejected to limit allocation from malformed data.
      if ((int) contourCount <= 0 || (int) contourCount > 128)
        return;
      short xMin = PdfNumberReader.ReadShort(glyphData, this.buffer);
      short yMin = PdfNumberReader.ReadShort(glyphData, this.buffer);
      short xMax = PdfNumberReader.ReadShort(glyphData, this.buffer);
      short yMax = PdfNumberReader.ReadShort(glyphData, this.buffer);
      PdfPoint[] phantomPoints = new PdfPoint[4]
      {
        new PdfPoint(),
        new PdfPoint(),
        new PdfPoint(),
        new PdfPoint()
      };
      // Each entry is the index of a contour's last point, so the final entry plus one gives the
      // point count.
      ushort[] endPoints = new ushort[(int) contourCount];
      for (int index = 0; index < (int) contourCount; ++index)
        endPoints[index] = PdfNumberReader.ReadUShort(glyphData, this.buffer);
      int instructionLength = (int) PdfNumberReader.ReadUShort(glyphData, this.buffer);
      // Hinting instructions are skipped, not run.
      glyphData.Seek((long) instructionLength, SeekOrigin.Current);
      int pointCount = (int) endPoints[endPoints.Length - 1] + 1;
      // Each point needs at least one flag byte, so fewer remaining bytes than points cannot be a
      // complete glyph.
      if (glyphData.Length - glyphData.Position < (long) pointCount)
        return;
      PdfPoint[] points = new PdfPoint[pointCount + 4];
      byte[] flags = new byte[pointCount + 4];
      for (int index = 0; index < pointCount; ++index)
      {
        byte flag = (byte) PdfNumberReader.ReadByte(glyphData);
        flags[index] = flag;
        points[index] = new PdfPoint();
        // With the repeat bit set, the next byte says how many following points reuse this flag.
        // For example, flag then 3 fills four points, and the loop index is advanced inside.
        if (((int) flags[index] & 8) == 8)
        {
          for (byte repeatCount = (byte) PdfNumberReader.ReadByte(glyphData); (int) repeatCount > 0; --repeatCount)
          {
            ++index;
            if (index < pointCount)
            {
              flags[index] = flag;
              points[index] = new PdfPoint();
            }
          }
        }
      }
      int x = 0;
      for (int index = 0; index < pointCount; ++index)
      {
        int delta = 0;
        // Bit 2 marks a one-byte magnitude whose sign comes from bit 16. Without bit 2, bit 16
        // means no change, else a signed 16-bit delta follows. For example, x = 100 with bit 2
        // set, bit 16 clear and byte 5 gives 95.
        if (((int) flags[index] & 2) != 0)
        {
          delta = (int) PdfNumberReader.ReadByte(glyphData);
          if (((int) flags[index] & 16) == 0)
            delta = -delta;
        }
        else if (((int) flags[index] & 16) == 0)
          delta = (int) PdfNumberReader.ReadShort(glyphData, this.buffer);
        x += delta;
        points[index].X = (double) x;
        // Masking with 237 clears bit values 2 and 16. As a result, the low two bits that
        // BuildContours reads are only 0 (off-curve) or 1 (on-curve) for simple glyphs.
        flags[index] &= (byte) 237;
      }
      int y = 0;
      for (int index = 0; index < pointCount; ++index)
      {
        int delta = 0;
        if (((int) flags[index] & 4) != 0)
        {
          delta = (int) PdfNumberReader.ReadByte(glyphData);
          if (((int) flags[index] & 32) == 0)
            delta = -delta;
        }
        else if (((int) flags[index] & 32) == 0)
          delta = (int) PdfNumberReader.ReadShort(glyphData, this.buffer);
        y += delta;
        points[index].Y = (double) y;
        flags[index] &= (byte) 237;
      }
      // Appends the four extra points after the outline points, giving arrays sized pointCount + 4
      // to match.
      Array.Copy((Array) phantomPoints, 0, (Array) points, pointCount, 4);
      int totalCount = pointCount + 4;
      if (phantomPoints[0].X != 0.0)
      {
        double shift = phantomPoints[0].X;
        for (int index = 0; index < totalCount; ++index)
          points[index].X -= shift;
      }
      // Component transforms from a composite parent are applied to the points before any path
      // calls.
      if (transform != null)
        transform.TransformPoints(points);
      try
      {
        if (!this.BuildContours(endPoints, points, flags, path))
          return;
        glyphDefinition.CopyClient.Add(path.Resolve());
      }
      catch
      {
      }
    }

    /// <summary>
    /// Reads every component record first, then draws each referenced glyph with its own matrix
    /// combined with the parent transform.
    /// </summary>
    private void ReadCompositeGlyph(Stream glyphData, uint[] offsets, GlyphDefinition glyphDefinition, PdfMatrix transform, ExtensibleGraphicPath path, HashSet<int> visited)
    {
      OtfCompositeGlyph component = (OtfCompositeGlyph) null;
      ushort flags = 0;
      List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
      // The bounding box must be consumed to reach the component records, even though drawing does
      // not use it.
      short xMin = PdfNumberReader.ReadShort(glyphData, this.buffer);
      short yMin = PdfNumberReader.ReadShort(glyphData, this.buffer);
      short xMax = PdfNumberReader.ReadShort(glyphData, this.buffer);
      short yMax = PdfNumberReader.ReadShort(glyphData, this.buffer);
      // Bit 32 on a component's flags means another component record follows.
      do
      {
        component = new OtfCompositeGlyph();
        components.Add(component);
        flags = PdfNumberReader.ReadUShort(glyphData, this.buffer);
        component.Flags = flags;
        component.GlyphIndex = PdfNumberReader.ReadUShort(glyphData, this.buffer);
        component.XScale = 1.0;
        component.YScale = 1.0;
        // Bit 1 selects signed 16-bit arguments; otherwise each argument is one signed byte.
        if (((int) flags & 1) == 1)
        {
          component.Argument1 = PdfNumberReader.ReadShort(glyphData, this.buffer);
          component.Argument2 = PdfNumberReader.ReadShort(glyphData, this.buffer);
        }
        else
        {
          component.Argument1 = (sbyte) PdfNumberReader.ReadByte(glyphData);
          component.Argument2 = (sbyte) PdfNumberReader.ReadByte(glyphData);
        }
        // Bit 8 gives one uniform scale, bit 64 gives separate x and y scales, and bit 128 (or
        // flags exactly 4367) gives a full 2x2 matrix. All of them are read as 2.14 fixed-point.
        if (((int) flags & 8) == 8)
        {
          component.XScale = PdfNumberReader.ReadF2Dot14(glyphData, this.buffer);
          component.YScale = component.XScale;
        }
        else if (((int) flags & 64) == 64)
        {
          component.XScale = PdfNumberReader.ReadF2Dot14(glyphData, this.buffer);
          component.YScale = PdfNumberReader.ReadF2Dot14(glyphData, this.buffer);
        }
        else if (((int) flags & 128) == 128 || (int) flags == 4367)
        {
          component.XScale = PdfNumberReader.ReadF2Dot14(glyphData, this.buffer);
          component.Scale01 = PdfNumberReader.ReadF2Dot14(glyphData, this.buffer);
          component.Scale10 = PdfNumberReader.ReadF2Dot14(glyphData, this.buffer);
          component.YScale = PdfNumberReader.ReadF2Dot14(glyphData, this.buffer);
        }
      }
      while (((int) flags & 32) != 0);
      // The matrix values are reset for each component, so a component without its own scale
      // or offset uses the identity.
      double m11 = 1.0;
      double m12 = 0.0;
      double m21 = 0.0;
      double m22 = 1.0;
      double dx = 0.0;
      double dy = 0.0;
      int componentIndex = 0;
      // Components are drawn in record order. All records were read first because the recursive
      // reads below move the stream.
      while (componentIndex < components.Count)
      {
        component = components[componentIndex];
        m11 = 1.0;
        m12 = 0.0;
        m21 = 0.0;
        m22 = 1.0;
        dx = 0.0;
        dy = 0.0;
        int glyphIndex = component.GlyphIndex;
        // Arguments become the x and y offset only when bit 2 is set; otherwise the component is
        // placed at the origin.
        if (((int) component.Flags & 2) == 2)
        {
          dx = component.Argument1;
          dy = component.Argument2;
        }
        if (((int) component.Flags & 8) == 8 || ((int) component.Flags & 64) == 64)
        {
          m11 = component.XScale;
          m22 = component.YScale;
        }
        // The 2x2 form also takes its offset from the arguments, whether or not bit 2 is set.
        if (((int) component.Flags & 128) == 128 || (int) component.Flags == 4367)
        {
          dx = component.Argument1;
          dy = component.Argument2;
          m11 = component.XScale;
          m12 = component.Scale01;
          m21 = component.Scale10;
          m22 = component.YScale;
        }
        PdfMatrix pdfMatrix = new PdfMatrix(m11, m12, m21, m22, dx, dy);
        // The parent transform is multiplied in, so nested composites accumulate their placements
        // down the tree.
        if (transform != null)
          pdfMatrix.Multiply(transform);
        // The visited set holds the chain of glyphs being expanded, so a glyph that references
        // itself, directly or through others, is skipped instead of recursing forever.
        if (glyphIndex >= 0 && glyphIndex < offsets.Length && !visited.Contains(glyphIndex))
        {
          visited.Add(glyphIndex);
          uint start = offsets[glyphIndex];
          uint end = offsets[glyphIndex + 1];
          if (end > start + 10U && (long) start < glyphData.Length)
          {
            glyphData.Seek((long) offsets[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(glyphData, this.buffer);
            if ((int) contourCount > 0)
            {
              // Rewinds past the contour count just read, for the same reason as in
              // ChangeAssistant.
              glyphData.Seek(-2L, SeekOrigin.Current);
              path.SplitPage();
              this.ReadSimpleGlyph(glyphData, offsets, glyphIndex, glyphDefinition, pdfMatrix, path);
            }
            else
              this.ReadCompositeGlyph(glyphData, offsets, glyphDefinition, pdfMatrix, path, visited);
          }
          // Removing the index after use lets sibling components reuse the same glyph; only
          // ancestors are blocked.
          visited.Remove(glyphIndex);
        }
        ++componentIndex;
      }
    }

    /// <summary>
    /// Converts decoded points into path calls contour by contour. It returns false and stops at
    /// the first unsupported flag pattern, in which case the caller adds no path.
    /// </summary>
    private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
    {
      int current = 0;
      for (int contour = 0; contour < endPoints.Length; ++contour)
      {
        bool closeWithLine = true;
        int last = (int) endPoints[contour];
        double startX = points[current].X;
        double startY = points[current].Y;
        double lastX = points[last].X;
        double lastY = points[last].Y;
        double controlX = startX;
        double controlY = startY;
        // The low two bits classify a point: 1 is on-curve, 0 is a quadratic control, and 2 marks
        // the cubic pair handled below.
        byte kind = (byte) ((uint) flags[current] & 3U);
        if (kind == 2)
          return false;
        // A contour starting off-curve begins at its last point if that point is on-curve, which
        // then drops out of the loop. Otherwise it begins at the midpoint of the first and last
        // points.
        if (kind == 0)
        {
          if (((int) flags[last] & 3) == 1)
          {
            startX = lastX;
            startY = lastY;
            --last;
          }
          else
          {
            startX = (startX + lastX) / 2.0;
            startY = (startY + lastY) / 2.0;
            lastX = startX;
            lastY = startY;
          }
          // Steps back one so that the loop's pre-increment revisits the first point as a control.
          --current;
        }
        path.UpdateToolbar(startX, startY);
        while (current < last)
        {
          ++current;
          kind = (byte) ((uint) flags[current] & 3U);
          if (kind == 1)
          {
            path.RebuildNetwork(points[current].X, points[current].Y);
          }
          else if (kind == 0)
          {
            // Runs of consecutive off-curve points are split into quadratic segments joined at
            // their midpoints.
            bool reachedOnCurve = false;
            controlX = points[current].X;
            controlY = points[current].Y;
            while (current < last)
            {
              ++current;
              kind = (byte) ((uint) flags[current] & 3U);
              double x = points[current].X;
              double y = points[current].Y;
              if (kind == 1)
              {
                path.ReduceSolution(controlX, controlY, x, y);
                reachedOnCurve = true;
                break;
              }
              if (kind != 0)
                return false;
              // For example, controls at (0, 0) and (100, 50) imply an on-curve point at (50, 25).
              double midX = (controlX + x) / 2.0;
              double midY = (controlY + y) / 2.0;
              path.ReduceSolution(controlX, controlY, midX, midY);
              controlX = x;
              controlY = y;
            }
            if (reachedOnCurve)
              continue;
            // Controls that run to the end of the contour curve back to the start point, which
            // closes the contour, so no closing line is added.
            path.ReduceSolution(controlX, controlY, startX, startY);
            closeWithLine = false;
            break;
          }
          else
          {
            // This branch needs two marked control points in a row. The segment ends at the
            // following point, or at the start point when the contour runs out.
            if (current + 1 > last || ((int) flags[current + 1] & 3) != 2)
              return false;
            current += 2;
            double pointAX = points[current - 2].X;
            double pointAY = points[current - 2].Y;
            double pointBX = points[current - 1].X;
            double pointBY = points[current - 1].Y;
            if (current <= last)
            {
              double endX = points[current].X;
              double endY = points[current].Y;
              path.Rebuild(pointAX, pointAY, pointBX, pointBY, endX, endY);
            }
            else
            {
              path.Rebuild(pointAX, pointAY, pointBX, pointBY, startX, startY);
              closeWithLine = false;
              break;
            }
          }
        }
        // Contours that ended on an on-curve point get an explicit line back to their start.
        if (closeWithLine)
          path.RebuildNetwork(startX, startY);
        // Resets from the stored end index, because last may have been reduced when the contour
        // started at its final point.
        current = (int) endPoints[contour] + 1;
      }
      // Finishing happens once after all contours, so every contour of the glyph ends up in one
      // resolved path.
      path.DisconnectServer();
      path.FormatDeployment();
      return true;
    }
  }
}
