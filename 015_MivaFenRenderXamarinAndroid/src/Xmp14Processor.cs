/*
 * Loads a font program from a stream and turns its glyph outlines into path-based glyph
 * definitions. TrueTypeFontProgram parses the stream through OtfStreamParser. If the font has a
 * CFF table it hands back that table's raw bytes; otherwise it fills inherited metric fields from
 * the head, hhea, OS/2 and post tables. It also answers advance-width and glyph-name lookups and
 * exposes the cmap encoding records. TrueTypeGlyphReader, created for each glyph request, follows
 * loca offsets into the glyf bytes, decodes simple and composite glyph records, and feeds contour
 * points into an ExtensibleGraphicPath. LoadFont must run before any instance lookup, since those
 * lookups read the font it stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds one parsed font; LoadFont fills loadedFont and, for fonts without a CFF table, the
    /// inherited metric fields.
    /// </summary>
    internal class TrueTypeFontProgram
        : XmlFileSerializer
    {
        /// <summary>
        /// Table tags passed to OtfStreamParser and to GetFontTable to select tables.
        /// </summary>
        internal const int CmapTableTag = 0x636D6170;
        internal const int HeadTableTag = 0x68656164;
        internal const int HheaTableTag = 0x68686561;
        internal const int HmtxTableTag = 0x686D7478;
        internal const int MaxpTableTag = 0x6D617870;
        internal const int Os2TableTag = 0x4F532F32;
        internal const int LocaTableTag = 0x6C6F6361;
        internal const int PostTableTag = 0x706F7374;
        internal const int GlyfTableTag = 0x676C7966;
        internal const int CffTableTag = 0x43464620;

        /// <summary>
        /// Null until LoadFont runs; the other instance members read through it.
        /// </summary>
        private OtfFont loadedFont;

        internal TrueTypeFontProgram()
        {
            lockID = ProjectHelper.handlerDisposed;
        }

        internal OtfFont LoadedFont
        {
            get
            {
                return loadedFont;
            }
        }

        /// <summary>
        /// Dereferences loadedFont unconditionally, so it requires LoadFont to have run first; a
        /// font without a cmap table yields null rather than records.
        /// </summary>
        internal override OtfEncodingRecordTable[] CopyClient
        {
            get
            {
                if (loadedFont.CmapTable == null)
                {
                    return null;
                }
                return loadedFont.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads one unsigned value from the stream's current position, using an 8-byte scratch
        /// buffer, and accepts the stream only if that value equals one of six fixed signatures;
        /// positioning the stream beforehand is the caller's job.
        /// </summary>
        internal static bool IsFontStream(Stream stream)
        {
            long signature = PdfNumberReader.ReadUInt(stream, new byte[8]);
            return signature == 0x00010000 ||
                signature == 0x74746366 ||
                signature == 0x4F54544F ||
                signature == 0x74727565 ||
                signature == 0x74797031 ||
                signature == 0x00020000;
        }

        internal byte[] LoadFont(Stream stream, int fontIndex)
        {
            // Tables handed to the parser; ReadGlyph later fetches loca and glyf through
            // GetFontTable by these same tags.
            int[] tableTags = new int[]
            {
                CmapTableTag, HeadTableTag, HheaTableTag, HmtxTableTag, MaxpTableTag, Os2TableTag,
                LocaTableTag, PostTableTag, HmtxTableTag, GlyfTableTag, CffTableTag
            };
            OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tableTags);
            loadedFont = parser.LoadFont();
            // A CFF table means the outlines are not read from glyf here. Its raw bytes are
            // returned and LoadMetrics is skipped, so the metric fields stay unset. A null return
            // therefore means the font uses glyf and its metrics are now loaded.
            OtfCffTable cffTable = loadedFont.GetFontTable(CffTableTag) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            LoadMetrics();
            return null;
        }

        /// <summary>
        /// Copies font-wide metrics into inherited fields in a fixed order, preferring hhea and
        /// falling back to OS/2 only when hhea gives no vertical extent, then calls
        /// DisconnectMenuItem once every field is set.
        /// </summary>
        private void LoadMetrics()
        {
            UnregisterToolbox = loadedFont.MaxpTable.NumGlyphs;

            OtfHeadTable head = loadedFont.HeadTable;
            // The head bounding box is truncated to int for each edge; the glyph count and
            // UnitsPerEm are stored just before and after it.
            dataHandle = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
            activeUri = head.UnitsPerEm;

            OtfHheaTable hhea = loadedFont.HheaTable;
            reason = hhea.Ascender;
            containerList = hhea.Descender;
            // Line height from hhea, e.g. ascender 800, descender -200 and line gap 90 give 800 +
            // 200 + 90 = 1090.
            SelectForm = (short)(reason - containerList + hhea.LineGap);

            OtfOS2Table os2 = loadedFont.Os2Table;
            // The fallback runs only when both hhea values are zero and an OS/2 table exists;
            // otherwise outputDisposed keeps whatever value it already had.
            if (reason == 0 && containerList == 0 && os2 != null)
            {
                // Typo metrics are used if either is nonzero, keeping the descender's sign.
                if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                {
                    reason = os2.STypoAscender;
                    containerList = os2.STypoDescender;
                    outputDisposed = (short)(reason - containerList + os2.STypoLineGap);
                }
                else
                {
                    // Win descent is stored positive, so it is negated: winAscent 900 and
                    // winDescent 300 give 900, -300 and a total of 1200.
                    reason = (short)os2.UsWinAscent;
                    containerList = (short)(-os2.UsWinDescent);
                    outputDisposed = (short)(reason - containerList);
                }
            }

            handlerHandle = (short)hhea.AdvanceWidthMax;
            // rootUrl takes outputDisposed, which is the OS/2-derived total only when the fallback
            // above ran.
            rootUrl = outputDisposed;

            OtfPostTable post = loadedFont.PostTable;
            if (post != null)
            {
                // Integer division halves the thickness: position -100 and thickness 50 give -100
                // - 25 = -125.
                parentValues = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                firstCategory = post.UnderlineThickness;
            }

            DisconnectMenuItem();
        }

        /// <summary>
        /// Builds a glyph with a fresh reader on every call, so no composite state carries over
        /// between glyphs.
        /// </summary>
        protected override GlyphDefinition UncheckToolbox(int glyphIndex, double width, ExtensibleGraphicPath path)
        {
            TrueTypeGlyphReader reader = new TrueTypeGlyphReader(this);
            // Unless bit value 4 is set in ProcessPage.QuoteDomain, glyph 0 is replaced by -1 when
            // SplitBookmark is false. ReadGlyph's index check then fails and an empty glyph is
            // returned.
            bool keepNotdefGlyph = (ProcessPage.QuoteDomain & 4) == 4;
            if (!keepNotdefGlyph && glyphIndex == 0 && !ProcessPage.SplitBookmark)
            {
                glyphIndex = -1;
            }
            return reader.ReadGlyph(glyphIndex, ProcessPage.SplitBookmark, width, path);
        }

        /// <summary>
        /// -1 means no width. It is returned when there is no hmtx table or when the index is
        /// negative or past the widths array.
        /// </summary>
        internal override int SaveGroup(int glyphIndex)
        {
            int width = -1;
            OtfHmtxTable hmtx = loadedFont.HmtxTable;
            if (hmtx != null && glyphIndex >= 0 && glyphIndex < hmtx.Widths.Length)
            {
                width = hmtx.Widths[glyphIndex];
            }
            return width;
        }

        /// <summary>
        /// Resolves a glyph name to an index, trying the post table's name list first and then the
        /// Adobe glyph list mapped through DetachContext.
        /// </summary>
        internal override int HideCondition(string glyphName)
        {
            int glyphIndex = 0;
            if (loadedFont.PostTable != null)
            {
                // Exact, case-sensitive match against the post names, in table order; the first
                // match wins.
                glyphIndex = Array.IndexOf<string>(loadedFont.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    // A name absent from post is mapped to a character code; a zero code means no
                    // mapping, and the index stays 0.
                    int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (glyphCode != 0)
                    {
                        // The cast to ushort keeps only the low 16 bits of DetachContext's result.
                        glyphIndex = (ushort)DetachContext(glyphCode);
                    }
                }
            }
            // 0 is the fallback for every miss, including when the font has no post table at all.
            return glyphIndex;
        }
    }

    /// <summary>
    /// Decodes glyf records for one font into contours on an ExtensibleGraphicPath and collects
    /// them in a GlyphDefinition.
    /// </summary>
    internal class TrueTypeGlyphReader
    {
        /// <summary>
        /// Scratch space passed to every PdfNumberReader call; one reader is not safe to share
        /// across threads.
        /// </summary>
        private byte[] buffer;
        private TrueTypeFontProgram font;
        /// <summary>
        /// Glyph indices whose composite records are being expanded; a component already in the set
        /// is skipped, so a composite that refers to itself or forms a cycle cannot recurse
        /// forever.
        /// </summary>
        private HashSet<int> openComposites;

        internal TrueTypeGlyphReader(TrueTypeFontProgram font)
        {
            this.font = font;
            this.buffer = new byte[32];
            this.openComposites = new HashSet<int>();
        }

        /// <summary>
        /// Any exception is swallowed, so a damaged record yields a glyph holding only the contours
        /// added before the failure, or none.
        /// </summary>
        internal GlyphDefinition ReadGlyph(int glyphIndex, bool useNativeWidth, double width, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            try
            {
                OtfLocaTable loca = font.LoadedFont.GetFontTable(TrueTypeFontProgram.LocaTableTag) as OtfLocaTable;
                uint[] offsets = loca.Offsets;
                OtfGlyfTable glyf = font.LoadedFont.GetFontTable(TrueTypeFontProgram.GlyfTableTag) as OtfGlyfTable;
                MemoryStream stream = new MemoryStream(glyf.TableData);

                // The index must leave room for offsets[glyphIndex + 1], because a glyph's length
                // is the gap to the next loca offset.
                if (glyphIndex >= 0 && offsets != null && glyphIndex < offsets.Length - 1)
                {
                    uint start = offsets[glyphIndex];
                    uint end = offsets[glyphIndex + 1];
                    // Any record must be longer than 10 bytes: the 2-byte contour count plus the
                    // four 2-byte bounding-box values are read before any outline data.
                    if (end - start > 10 && start < stream.Length)
                    {
                        stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
                        short contourCount = PdfNumberReader.ReadShort(stream, buffer);

                        // Starts as a uniform scale of 1 / font.ReduceEmulator, applied to every
                        // path after decoding.
                        PdfMatrix matrix = new PdfMatrix(1d / font.ReduceEmulator, 0d, 0d, 1d / font.ReduceEmulator, 0d, 0d);
                        // Fits the outline to a requested width. With advance 1000 and width 1200,
                        // TX becomes 200 / ReduceEmulator. With advance 1000 and width 500, M11 is
                        // halved, so the glyph is squeezed horizontally rather than shifted.
                        if (!useNativeWidth && width > 0d)
                        {
                            OtfHmtxTable hmtx = font.LoadedFont.HmtxTable;
                            if (hmtx != null && glyphIndex < hmtx.Widths.Length)
                            {
                                int advanceWidth = hmtx.Widths[glyphIndex];
                                if (advanceWidth > 0)
                                {
                                    if (advanceWidth < width)
                                    {
                                        matrix.TX = (width - advanceWidth) / font.ReduceEmulator;
                                    }
                                    else
                                    {
                                        matrix.M11 = matrix.M11 * width / advanceWidth;
                                    }
                                }
                            }
                        }

                        // A positive contour count marks a simple glyph; zero or negative is
                        // treated as composite.
                        if (contourCount > 0)
                        {
                            // Steps back over the count so ReadSimpleGlyph can re-read and
                            // validate it itself.
                            stream.Seek(-2L, SeekOrigin.Current);
                            path.ShowDialog();
                            ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, null, path);
                        }
                        else
                        {
                            // Marks the top glyph as open so a component referring back to it is
                            // not expanded.
                            openComposites.Add(glyphIndex);
                            ReadCompositeGlyph(stream, offsets, glyph, null, path);
                            openComposites.Remove(glyphIndex);
                        }

                        // The unit scaling and width fitting apply once, here, to each path;
                        // component matrices were already applied inside the readers.
                        for (int i = 0; i < glyph.FormatMethod.Count; i++)
                        {
                            glyph.FormatMethod[i].IncreaseAspect(matrix);
                        }
                    }
                }
            }
            catch
            {
            }
            return glyph;
        }

        /// <summary>
        /// Decodes one simple glyph record, optionally transforms its points by a component matrix,
        /// and appends at most one path to the glyph.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex >= offsets.Length)
            {
                return;
            }
            uint start = offsets[glyphIndex];
            uint end = offsets[glyphIndex + 1];
            if (end - start <= 10)
            {
                return;
            }

            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(stream, buffer);
            // Records claiming more than 128 contours are ignored entirely.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            // Glyph bounding box, not used.
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);

            // Four extra points at the origin are appended after the outline points; no contour's
            // end index reaches them.
            PdfPoint[] phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            ushort[] endPoints = new ushort[contourCount];
            for (int i = 0; i < contourCount; i++)
            {
                endPoints[i] = PdfNumberReader.ReadUShort(stream, buffer);
            }

            // Hinting instructions are skipped by their length, not interpreted.
            int instructionLength = PdfNumberReader.ReadUShort(stream, buffer);
            stream.Seek(instructionLength, SeekOrigin.Current);

            // The last end-point index fixes the point count. Each point needs at least one flag
            // byte, so a stream with fewer bytes left cannot hold the record.
            int pointCount = endPoints[endPoints.Length - 1] + 1;
            if (stream.Length - stream.Position < pointCount)
            {
                return;
            }

            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];
            for (int i = 0; i < pointCount; i++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[i] = flag;
                points[i] = new PdfPoint();
                // With bit value 8 set, the next byte repeats this flag for that many following
                // points. For example, flag 9 followed by 3 covers four points. The inner loop
                // leaves i on the last filled point, so the outer i++ moves past them.
                if ((flags[i] & 8) == 8)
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

            // X values are deltas summed from 0. Bit value 2 reads one unsigned byte, and bit
            // value 16 then keeps it positive. Without bit value 2, bit value 16 means an
            // unchanged X and its absence means a signed 16-bit delta. For example, bytes 5 then 3
            // under flag 18 give X = 5, then 8.
            int delta = 0;
            int position = 0;
            for (int i = 0; i < pointCount; i++)
            {
                delta = 0;
                if ((flags[i] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & 16) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 16) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, buffer);
                }
                position += delta;
                points[i].X = position;
                // Clearing bit values 2 and 16 leaves only bits 1 and 4 among the low ones; the Y
                // pass and the contour builder's two-bit type check depend on that.
                flags[i] = (byte)(flags[i] & ~0x12);
            }

            delta = 0;
            position = 0;
            // Same scheme for Y, with bit value 4 choosing a byte and bit value 32 its sign or an
            // unchanged value.
            for (int i = 0; i < pointCount; i++)
            {
                delta = 0;
                if ((flags[i] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & 32) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 32) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, buffer);
                }
                position += delta;
                points[i].Y = position;
                flags[i] = (byte)(flags[i] & ~0x12);
            }

            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;

            if (phantomPoints[0].X != 0d)
            {
                double shift = phantomPoints[0].X;
                for (int i = 0; i < pointCount; i++)
                {
                    points[i].X = points[i].X - shift;
                }
            }

            // Component matrices are applied to the raw points here, before contours are built.
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }

            try
            {
                // Only a fully built outline is added; a false return or an exception adds
                // nothing, though path calls already made are not undone.
                if (BuildContours(endPoints, points, flags, path))
                {
                    glyph.FormatMethod.Add(path.ExtractToolbox());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads every component record first and only then draws the components, because drawing
        /// seeks the shared stream elsewhere.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            OtfCompositeGlyph component = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

            // Glyph bounding box, not used.
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);

            // Records continue while bit value 32 is set in the flags.
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);
                flags = PdfNumberReader.ReadUShort(stream, buffer);
                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, buffer);
                component.XScale = 1d;
                component.YScale = 1d;

                // Bit value 1 selects 16-bit arguments; otherwise each argument is one signed
                // byte.
                if ((flags & 1) == 1)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Scales are F2Dot14 values, and the branches are exclusive in this order. Bit
                // value 8 gives one scale for both axes and bit value 64 gives separate X and Y
                // scales. Bit value 128, or flags equal to 4367, gives all four matrix entries.
                if ((flags & 8) == 8)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
                else if ((flags & 128) == 128 || flags == 4367)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
            } while ((flags & 32) != 0);

            double xScale = 1d;
            double scale01 = 0d;
            double scale10 = 0d;
            double yScale = 1d;
            double offsetX = 0d;
            double offsetY = 0d;
            for (int i = 0; i < components.Count; i++)
            {
                component = components[i];
                int componentIndex = component.GlyphIndex;
                xScale = 1d; scale01 = 0d; scale10 = 0d; yScale = 1d; offsetX = 0d; offsetY = 0d;

                // Offsets and scales are reset for each component, so a component that sets none
                // of its own uses the identity.
                if ((component.Flags & 2) == 2)
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                }
                if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
                {
                    xScale = component.XScale;
                    yScale = component.YScale;
                }
                // This branch also takes the arguments as offsets even when bit value 2 is clear,
                // and it overrides any earlier scale choice.
                if ((component.Flags & 128) == 128 || component.Flags == 4367)
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                    xScale = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    yScale = component.YScale;
                }

                // The parent's matrix is multiplied in, so nested components accumulate every
                // enclosing transform.
                PdfMatrix componentMatrix = new PdfMatrix(xScale, scale01, scale10, yScale, offsetX, offsetY);
                if (matrix != null)
                {
                    componentMatrix.Multiply(matrix);
                }

                // Each component goes through the same record-length and stream-length checks as a
                // top-level glyph before it is read.
                if (componentIndex >= 0 && componentIndex < offsets.Length)
                {
                    uint start = offsets[componentIndex];
                    uint end = offsets[componentIndex + 1];
                    if (end > start + 10 && start < stream.Length)
                    {
                        stream.Seek(offsets[componentIndex], SeekOrigin.Begin);
                        short contourCount = PdfNumberReader.ReadShort(stream, buffer);
                        // Simple components are drawn directly. A composite component is expanded
                        // only if openComposites.Add succeeds, and it stays in the set while its
                        // own components are read.
                        if (contourCount > 0)
                        {
                            stream.Seek(-2L, SeekOrigin.Current);
                            path.ShowDialog();
                            ReadSimpleGlyph(stream, offsets, componentIndex, glyph, componentMatrix, path);
                        }
                        else if (openComposites.Add(componentIndex))
                        {
                            ReadCompositeGlyph(stream, offsets, glyph, componentMatrix, path);
                            openComposites.Remove(componentIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns decoded points into path calls one contour at a time; returns false on a point
        /// sequence it cannot interpret, leaving what was already emitted on the path.
        /// </summary>
        private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            int current = 0;
            for (int contour = 0; contour < endPoints.Length; contour++)
            {
                bool closeWithLine = true;
                int last = endPoints[contour];
                double startX = points[current].X;
                double startY = points[current].Y;
                double lastX = points[last].X;
                double lastY = points[last].Y;

                // The two low flag bits give the point type: 1 and 0 are handled below, and 2 at a
                // contour's start aborts.
                byte pointType = (byte)(flags[current] & 3);
                if (pointType == 2)
                {
                    return false;
                }
                // An off-curve first point cannot start the path. If the last point is on-curve it
                // becomes the start and is not visited again; otherwise the start is the midpoint
                // of first and last. Stepping current back makes the loop revisit the first point
                // as a control point.
                if (pointType == 0)
                {
                    if ((flags[last] & 3) == 1)
                    {
                        startX = lastX;
                        startY = lastY;
                        last--;
                    }
                    else
                    {
                        startX = (startX + lastX) / 2d;
                        startY = (startY + lastY) / 2d;
                    }
                    current--;
                }

                path.GeneratePartition(startX, startY);
                while (current < last)
                {
                    current++;
                    pointType = (byte)(flags[current] & 3);
                    // An on-curve point is passed straight to JoinProcess.
                    if (pointType == 1)
                    {
                        path.JoinProcess(points[current].X, points[current].Y);
                    }
                    else if (pointType == 0)
                    {
                        // A run of off-curve points emits one SplitBookmark per control point.
                        // Between two consecutive controls the end is their midpoint: controls
                        // (0,0) and (10,20) give (5,10). The run ends at the next on-curve point.
                        bool curveEnded = false;
                        double controlX = points[current].X;
                        double controlY = points[current].Y;
                        while (current < last)
                        {
                            current++;
                            pointType = (byte)(flags[current] & 3);
                            double nextX = points[current].X;
                            double nextY = points[current].Y;
                            if (pointType == 1)
                            {
                                path.SplitBookmark(controlX, controlY, nextX, nextY);
                                curveEnded = true;
                                break;
                            }
                            if (pointType != 0)
                            {
                                return false;
                            }
                            double midX = (controlX + nextX) / 2d;
                            double midY = (controlY + nextY) / 2d;
                            path.SplitBookmark(controlX, controlY, midX, midY);
                            controlX = nextX;
                            controlY = nextY;
                        }
                        if (curveEnded)
                        {
                            continue;
                        }
                        // A run that reaches the contour's end curves back to the start point, so
                        // no closing JoinProcess is needed.
                        path.SplitBookmark(controlX, controlY, startX, startY);
                        closeWithLine = false;
                        break;
                    }
                    else
                    {
                        // Type 2 needs a second type-2 point after it. The pair is used with the
                        // following point, or with the start point when the contour ends after the
                        // pair.
                        if (current + 1 > last || (flags[current + 1] & 3) != 2)
                        {
                            return false;
                        }
                        current += 2;
                        double x1 = points[current - 2].X;
                        double y1 = points[current - 2].Y;
                        double x2 = points[current - 1].X;
                        double y2 = points[current - 1].Y;
                        if (current <= last)
                        {
                            path.EnableSymbol(x1, y1, x2, y2, points[current].X, points[current].Y);
                        }
                        else
                        {
                            path.EnableSymbol(x1, y1, x2, y2, startX, startY);
                            closeWithLine = false;
                            break;
                        }
                    }
                }

                // Contours that ended on a straight segment are closed back to their start.
                if (closeWithLine)
                {
                    path.JoinProcess(startX, startY);
                }
                // Resets current from the end-point table, undoing the adjustments made for an
                // off-curve start.
                current = endPoints[contour] + 1;
            }

            // ExtractRegistry and EditSymbol run once, after all contours succeed.
            path.ExtractRegistry();
            path.EditSymbol();
            return true;
        }
    }
}
