/*
 * Reads TrueType/OpenType font data and turns glyph records into path outlines. ConfigAttribute
 * loads the font tables through OtfStreamParser, copies head, hhea, OS/2 and post metrics into the
 * inherited PluginResolver fields, answers width and glyph-name lookups, and hands each glyph
 * request to a new WindowCollection. WindowCollection decodes simple glyph records into points and
 * flags and expands composite records into their components with combined transforms. BuildOutline
 * then replays the points onto the shared path as moves, lines and quadratic curves.
 */
using System; 
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Plain holder for two Int64 values and an Int64 array, each exposed through a get/set
    /// property with no checks.
    /// </summary>
    class ConfigFactory
    {
        private Int64 firstValue;
        private Int64 secondValue;
        private Int64[] values;
        
        internal Int64 DeployDatabase
        {
            get
            {
                return firstValue;
            }
            set
            {
                firstValue = value;
            }
        }
        
        internal Int64 AddOutline
        {
            get
            {
                return secondValue;
            }
            set
            {
                secondValue = value;
            }
        }
        
        internal Int64[] ListPage
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }
    }
    
    class ConfigAttribute : PluginResolver
	{
		
		/// <summary>
		/// Set by ResolveAssistant. ReplaceOptions, LoadSymbol and ConnectDrive dereference it, so
		/// they must not be called before a font is loaded.
		/// </summary>
		private OtfFont font;
		
		internal ConfigAttribute()
        {
            propStoreCollection = FormFactory.syncObjectHandle;
        }
        
        internal OtfFont IncreaseResource
        {
            get
            {
                return font;
            }
        }
        
        internal override OtfEncodingRecordTable[] ReplaceOptions
        {
            get
            {
                if (font.CmapTable == null)
                {
                    return null;
                }
                return font.CmapTable.EncodingRecords;
            }
        }
        
        /// <summary>
        /// Accepts the stream only when the first unsigned value read from it equals one of six
        /// fixed header values; any other value returns false.
        /// </summary>
        internal static bool IncreasePane(Stream stream)
        {
            Int64 ulFontVersion = MivaFen.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (ulFontVersion == 0x00010000)
            {
                return true;
            }
            else if (ulFontVersion == 0x74746366)
            {
                return true;
            }
            else if (ulFontVersion == 0x4F54544F)
            {
                return true;
            }
            else if (ulFontVersion == 0x74727565)
            {
                return true;
            }
            else if (ulFontVersion == 0x74797031)
            {
                return true;
            }
            else if (ulFontVersion == 0x00020000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// The tag list tells the parser which tables to load for the face at fontIndex. If the
        /// table fetched with tag 0x43464620 is an OtfCffTable, its raw bytes are returned and the
        /// metrics step is skipped. Otherwise null is returned, and metrics are filled only when
        /// the head, hhea and maxp tables were all loaded.
        /// </summary>
        internal byte[] ResolveAssistant(Stream stream, int fontIndex)
        {
            int[] tables = new int[]{0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, 0x43464620};
            OtfStreamParser otfParser = new OtfStreamParser(stream, fontIndex, tables);
            font = otfParser.LoadFont();
            OtfCffTable cffTable = font.GetFontTable(0x43464620) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            if (font.HeadTable != null && font.HheaTable != null && font.MaxpTable != null)
            {
                ReduceTextFile();
            }
            return null;
        }
        
        /// <summary>
        /// Copies the glyph count, bounding box, units per em and vertical metrics into the
        /// inherited fields, then calls PublishProcess, which therefore sees every value set here.
        /// </summary>
        private void ReduceTextFile()
        {
            CheckFunction = font.MaxpTable.NumGlyphs;
            OtfHeadTable headTable = font.HeadTable;
            parentFilter = new BoundingBox((int)(headTable.XMin), (int)(headTable.YMin), (int)(headTable.XMax), (int)(headTable.YMax));
            childFont = headTable.UnitsPerEm;
            OtfHheaTable hheaTable = font.HheaTable;
            wrapperCache = hheaTable.Ascender;
            managerHandle = hheaTable.Descender;
            // Line height is ascender minus descender plus line gap; with 800, -200 and 90 it is
            // 1090.
            ConnectToolbox = (Int16)(wrapperCache - managerHandle + hheaTable.LineGap);
            OtfOS2Table os2Table = font.Os2Table;
            // When hhea gives both ascender and descender as zero, the OS/2 typographic values are
            // used if either is nonzero; otherwise the Windows ascent and descent are used. The
            // descent is negated so the subtraction adds the two: 900 and 300 give 900, -300 and a
            // height of 1200.
            if (wrapperCache == 0 && managerHandle == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    wrapperCache = os2Table.STypoAscender;
                    managerHandle = os2Table.STypoDescender;
                    parentWrapper = (Int16)(wrapperCache - managerHandle + os2Table.STypoLineGap);
                }
                else
                {
                    wrapperCache = (Int16)os2Table.UsWinAscent;
                    managerHandle = (Int16)(-os2Table.UsWinDescent);
                    parentWrapper = (Int16)(wrapperCache - managerHandle);
                }
            }
            generatorHeader = (Int16)hheaTable.AdvanceWidthMax;
            // nodeHandle takes parentWrapper, which this method assigns only in the OS/2 branch
            // above.
            nodeHandle = parentWrapper;
            OtfPostTable postTable = font.PostTable;
            if (postTable != null)
            {
                // The underline is moved down by half its thickness; position -100 with thickness
                // 50 gives -125.
                urlInitialized = (Int16)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                namesHeader = postTable.UnderlineThickness;
            }
            PublishProcess();
        }
        
        /// <summary>
        /// Unless bit 0x4 of AttachStream.ExitActivity is set, code 0 becomes -1 when AttachConfig
        /// is false. The adjusted code, AttachConfig, size and path then go to a WindowCollection
        /// created for this font.
        /// </summary>
        protected override GlyphDefinition ClearReference(int code, double size, ExtensibleGraphicPath path)
        {
            WindowCollection graphicReader = new WindowCollection(this);
            if ((AttachStream.ExitActivity & 0x4) != 0x4)
            {
                if (code == 0 && !AttachStream.AttachConfig)
                {
                    code = -1;
                }
            }
            return graphicReader.Register(code, AttachStream.AttachConfig, size, path);
        }
        
        /// <summary>
        /// Returns the hmtx advance for the index, or -1 when the table is missing or the index
        /// falls outside Widths.
        /// </summary>
        internal override int LoadSymbol(int glyphIndex)
        {
            int width = -1;
            OtfHmtxTable hmtxTable = font.HmtxTable;
            if (hmtxTable != null)
            {
                if (glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
                {
                    width = hmtxTable.Widths[glyphIndex];
                }
            }
            return width;
        }
        
        /// <summary>
        /// Searches the post table's glyph names first. If the name is absent, it is mapped to a
        /// code through the Adobe glyph list and converted with DisposeWindow, truncated to ushort.
        /// The result is 0 when there is no post table or neither lookup succeeds.
        /// </summary>
        internal override int ConnectDrive(string glyphName)
        {
            int newValue = 0;
            if (font.PostTable != null)
            {
                newValue = Array.IndexOf(font.PostTable.GlyphNames, glyphName);
                if (newValue == -1)
                {
                    newValue = 0;
                    int code =  PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (code != 0)
                    {
                        newValue = (ushort)DisposeWindow(code);
                    }
                }
            }
            return newValue;
        }
	}
	
	
	class WindowCollection
	{
		/// <summary>
		/// Scratch buffer reused by every numeric read this instance makes.
		/// </summary>
		private byte[] buffer;
		private ConfigAttribute font;
		
		internal WindowCollection(ConfigAttribute font)
        {
            this.font = font;
            this.buffer = new byte[32];
        }
        
        /// <summary>
        /// Reads one simple glyph record at offsets[glyphIndex] and, when an outline can be built,
        /// appends it to glyph.CloneDirectory; out-of-range or malformed data returns with nothing
        /// added. The offsets array has one more entry than there are glyphs, so entry i+1 marks
        /// the end of glyph i.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, UInt32[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex >= offsets.Length - 1)
            {
                return;
            }
            UInt32 glyphOffset = offsets[glyphIndex];
            // Records of 10 bytes or less hold only the header and have no contours to draw.
            if (offsets[glyphIndex + 1] - glyphOffset <= 10)
            {
                return;
            }
            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
            short numberOfCounters = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            // A count of zero or less marks a composite or empty record, which is not handled
            // here. More than 128 contours is also rejected.
            if (numberOfCounters <= 0 || numberOfCounters > 128)
            {
                return;
            }
            Int16 xMin = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Int16 xMax = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Int16 yMax = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            PdfPoint[] bbox = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int i = 0;
            ushort[] endPtsOfContours = new ushort[numberOfCounters];
            for (i = 0; i < numberOfCounters; i++)
            {
                endPtsOfContours[i] = MivaFen.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
            }
            int instructionLength = MivaFen.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
            stream.Seek(instructionLength, SeekOrigin.Current);
            // End points are the indices of each contour's last point, so the last one plus one is
            // the total point count; end points 3 and 7 give 8 points.
            int pointsCount = endPtsOfContours[endPtsOfContours.Length - 1] + 1;
            if (stream.Length - stream.Position < pointsCount)
            {
                return;
            }
            // Since the last end point defines the total, only an earlier, out-of-order end point
            // can reach it, and such records are dropped.
            for (i = 0; i < numberOfCounters; i++)
            {
                if (endPtsOfContours[i] >= pointsCount)
                {
                    return;
                }
            }
            PdfPoint[] points = new PdfPoint[pointsCount + 4];
            byte[] flags = new byte[pointsCount + 4];
            i = 0;
            // Flag bit 0x08 means the next byte is a repeat count, and the same flag is copied to
            // that many following points. The outer increment then moves past the last copied
            // point.
            for (; i < pointsCount; i++)
            {
                byte flag = (byte)MivaFen.Services.PdfNumberReader.ReadByte(stream);
                flags[i] = flag;
                points[i] = new PdfPoint();
                if ((flags[i] & 0x08) == 0x08)
                {
                    for (byte k = (byte)MivaFen.Services.PdfNumberReader.ReadByte(stream); k > 0; k--)
                    {
                        i++;
                        if (i < pointsCount)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }
            int b = 0;
            int c = 0;
            i = 0;
            // X values are stored as deltas. With bit 0x02 the delta is one byte, positive only
            // when bit 0x10 is set. Without 0x02 it is a signed short, unless bit 0x10 marks it as
            // repeated, giving 0. The running sum c yields absolute positions.
            for (i = 0; i < pointsCount; i++)
            {
                b = 0;
                if ((flags[i] & 0x02) != 0)
                {
                    b = MivaFen.Services.PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & 0x10) == 0)
                    {
                        b = -b;
                    }
                }
                else if ((flags[i] & 0x10) == 0)
                {
                    b = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                }
                c += b;
                points[i].X = c;
                // Clearing bits 0x02 and 0x10 once X is decoded leaves flags & 0x03 equal to the
                // on-curve bit that BuildOutline tests.
                flags[i] = (byte)(flags[i] & ~0x12);
            }
            b = 0;
            c = 0;
            i = 0;
            // Y is decoded the same way with bits 0x04 and 0x20, after all X data, matching the
            // record layout.
            for (i = 0; i < pointsCount; i++)
            {
                b = 0;
                if ((flags[i] & 0x04) != 0)
                {
                    b = MivaFen.Services.PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & 0x20) == 0)
                    {
                        b = -b;
                    }
                }
                else if ((flags[i] & 0x20) == 0)
                {
                    b = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                }
                c += b;
                points[i].Y = c;
                flags[i] = (byte)(flags[i] & ~0x12);
            }
            Array.Copy(bbox, 0, points, pointsCount, 4);
            pointsCount += 4;
            if (bbox[0].X != 0)
            {
                double lsb = bbox[0].X;
                i = 0;
                for (; i < pointsCount; i++)
                {
                    points[i].X = points[i].X - lsb;
                }
            }
            // The matrix, if any, places the points in the parent composite's space before the
            // outline is built.
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }
            // An exception while building drops this record's contours instead of failing the
            // whole glyph.
            try
            {
                if (BuildOutline(endPtsOfContours, points, flags, path))
                {
                    glyph.CloneDirectory.Add(path.Enable());
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Expects the stream just past the record's contour count, as the caller leaves it, so
        /// these four reads consume the rest of the 10-byte header. Components are read until one
        /// lacks flag 0x0020, and then each is drawn in order.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, UInt32[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
        {
            OtfCompositeGlyph compositeGlyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> glyphs = new List<OtfCompositeGlyph>();
            MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Int16 xMin = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Int16 yMin = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
            do
            {
                compositeGlyph = new OtfCompositeGlyph();
                glyphs.Add(compositeGlyph);
                flags = compositeGlyph.Flags = MivaFen.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
                compositeGlyph.GlyphIndex = MivaFen.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
                compositeGlyph.XScale = 1;
                compositeGlyph.YScale = 1;
                // Flag 0x0001 selects 16-bit arguments; otherwise they are signed bytes.
                if ((flags & 0x0001) == 0x0001)
                {
                    compositeGlyph.Argument1 = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                    compositeGlyph.Argument2 = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    compositeGlyph.Argument1 = (sbyte)MivaFen.Services.PdfNumberReader.ReadByte(stream);
                    compositeGlyph.Argument2 = (sbyte)MivaFen.Services.PdfNumberReader.ReadByte(stream);
                }
                // Scale forms are checked in order: one uniform value (0x0008), separate X and Y
                // values (0x0040), or a full 2x2 matrix (0x0080, or flags exactly 0x110F).
                if ((flags & 0x0008) == 0x0008)
                {
                    compositeGlyph.XScale = compositeGlyph.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 0x0040) == 0x0040)
                {
                    compositeGlyph.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    compositeGlyph.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 0x0080) == 0x0080 || flags == 0x110F)
                {
                    compositeGlyph.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    compositeGlyph.Scale01 = MivaFen.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    compositeGlyph.Scale10 = MivaFen.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    compositeGlyph.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            }
            while ((flags & 0x0020) != 0);
            double xScale = 1;
            double scale01 = 0;
            double scale10 = 0;
            double yScale = 1;
            double e = 0;
            double f = 0;
            int glyphIndex;
            for (int i = 0; i < glyphs.Count; i++)
            {
                compositeGlyph = glyphs[i] as OtfCompositeGlyph;
                glyphIndex = compositeGlyph.GlyphIndex;
                xScale = 1; scale01 = 0; scale10 = 0; yScale = 1; e = 0; f = 0;
                // Arguments become the offset only with flag 0x0002, except in the 2x2 case below,
                // which always takes them as the offset.
                if ((compositeGlyph.Flags & 0x0002) == 0x0002)
                {
                    e = compositeGlyph.Argument1;
                    f = compositeGlyph.Argument2;
                }
                if ((compositeGlyph.Flags & 0x0008) == 0x0008 || (compositeGlyph.Flags & 0x0040) == 0x0040)
                {
                    xScale = compositeGlyph.XScale;
                    yScale = compositeGlyph.YScale;
                }
                if ((compositeGlyph.Flags & 0x0080) == 0x0080
                    || compositeGlyph.Flags == 0x110F)
                {
                    e = compositeGlyph.Argument1;
                    f = compositeGlyph.Argument2;
                    xScale = compositeGlyph.XScale;
                    scale01 = compositeGlyph.Scale01;
                    scale10 = compositeGlyph.Scale10;
                    yScale = compositeGlyph.YScale;
                }
                // Multiplying by the parent matrix makes nested components accumulate every
                // transform above them.
                PdfMatrix glyphTransform = new PdfMatrix(xScale, scale01, scale10, yScale, e, f);
                if (matrix != null)
                {
                    glyphTransform.Multiply(matrix); // compute new transformation matrix
                }
                // visited holds the indices on the current recursion chain, so a component that
                // refers back into the chain is skipped and reference cycles stop. Removing the
                // index afterwards still allows the same glyph in sibling components.
                if (glyphIndex >= 0 && glyphIndex < offsets.Length - 1 && !visited.Contains(glyphIndex))
                {
                    visited.Add(glyphIndex);
                    UInt32 glyphOffset = offsets[glyphIndex];
                    // The component is read only when its record is longer than the 10-byte header
                    // and starts inside the stream.
                    if (offsets[glyphIndex + 1] > glyphOffset + 10 && (ulong)glyphOffset < (ulong)stream.Length)
                    {
                        stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
                        short numberOfCounters = MivaFen.Services.PdfNumberReader.ReadShort(stream, this.buffer);
                        // A positive count means a simple glyph, so the stream steps back over the
                        // count. Otherwise the method recurses with the stream already past the
                        // count, as this method expects.
                        if (numberOfCounters > 0)
                        {
                            stream.Seek(-2, SeekOrigin.Current);
                            path.ResolveActivity();
                            ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, glyphTransform, path);
                        }
                        else
                        {
                            ReadCompositeGlyph(stream, offsets, glyph, glyphTransform, path, visited);
                        }
                    }
                    visited.Remove(glyphIndex);
                }
            }
        }
        
        /// <summary>
        /// Converts one glyph's contours into path calls and returns true once all of them are
        /// done. Contour k runs from i to endPoints[k]. On-curve points become ListBuilder lines,
        /// and off-curve points become control points of ReduceResource curves.
        /// </summary>
        private bool BuildOutline(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            double nextX, nextY, nextX2, nextY2;
            int i = 0;
            int j;
            byte thisOnCurve;
            for (int k = 0; k < endPoints.Length; k++)
            {
                bool closePath = true;
                j = endPoints[k];
                nextX = points[i].X;
                nextY = points[i].Y;
                nextX2 = points[j].X;
                nextY2 = points[j].Y;
                thisOnCurve = (byte)(flags[i] & 0x03);
                if (thisOnCurve == 0x02)
                {
                    return false;
                }
                // When a contour starts off-curve, the start moves to the last point if that point
                // is on-curve, and the walk then excludes it. Otherwise the start is the midpoint
                // of the first and last points. i is stepped back so the walk revisits the first
                // point as a control point.
                if (thisOnCurve == 0)
                {
                    if ((flags[j] & 0x03) == 1)
                    {
                        nextX = nextX2;
                        nextY = nextY2;
                        j--;
                    }
                    else
                    {
                        nextX = (nextX + nextX2) / 2;
                        nextY = (nextY + nextY2) / 2;
                        nextX2 = nextX;
                        nextY2 = nextY;
                    }
                    i--;
                }
                path.ExitActivity(nextX, nextY);
                while (i < j)
                {
                    i++;
                    thisOnCurve = (byte)(flags[i] & 0x03);
                    if (thisOnCurve == 0x01)
                    {
                        path.ListBuilder(points[i].X, points[i].Y);
                        continue; // while (i < j)
                    }
                    else if (thisOnCurve == 0x00)
                    {
                        bool bDone = false;
                        double controlX = points[i].X;
                        double controlY = points[i].Y;
                        // A run of off-curve points implies on-curve midpoints between them. For
                        // on A, off B, off C, on D, the segments are B to mid(B,C) and C to D.
                        while (i < j)
                        {
                            i++;
                            thisOnCurve = (byte)(flags[i] & 0x03);
                            double points21 = points[i].X;
                            double points22 = points[i].Y;
                            if (thisOnCurve == 0x01)
                            {
                                path.ReduceResource(controlX, controlY, points21, points22);
                                bDone = true;
                                break;
                            }
                            if (thisOnCurve != 0x00)
                            {
                                return false;
                            }
                            double points31 = (controlX + points21) / 2;
                            double points32 = (controlY + points22) / 2;
                            path.ReduceResource(controlX, controlY, points31, points32);
                            controlX = points21;
                            controlY = points22;
                        }
                        if (bDone)
                        {
                            continue;
                        }
                        // When the contour ends while a control point is pending, the last curve
                        // goes back to the start point, so the closing line is skipped.
                        path.ReduceResource(controlX, controlY, nextX, nextY);
                        closePath = false;
                        break;
                    }
                    else 
                    {
                        if (i + 1 > j || (flags[i + 1] & 0x03) != 2)
                        {
                            return false;
                        }
                        i += 2;
                        double points11 = points[i - 2].X;
                        double points12 = points[i - 2].Y;
                        double points2x = points[i - 1].X;
                        double points2y = points[i - 1].Y;
                        if (i <= j)
                        {
                            double points31 = points[i].X;
                            double points32 = points[i].Y;
                            path.CleanSolution(points11, points12, points2x, points2y, points31, points32);
                        }
                        else
                        {
                            path.CleanSolution(points11, points12, points2x, points2y, nextX, nextY);
                            closePath = false;
                            break;
                        }
                    }
                }
                // Closes the contour with a line back to its start point.
                if (closePath)
                {
                    path.ListBuilder(nextX, nextY);
                }
                // Resetting i from the end point, rather than from where the walk stopped, keeps
                // the next contour aligned after j was shortened or the walk broke early.
                i = endPoints[k] + 1;
            }
            // DisconnectFile and FindPlugin run once after all contours, not once per contour.
            path.DisconnectFile();
            path.FindPlugin();
            return true;
        }
	}
}
