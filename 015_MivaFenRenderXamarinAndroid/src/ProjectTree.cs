/*
 * Loads an OpenType or TrueType font from a stream and turns its glyphs into path shapes.
 * CheckCommand parses the font with OtfStreamParser and either returns the raw CFF table bytes or,
 * for glyf-based fonts, copies head, hhea, OS/2 and post metrics into the inherited fields.
 * NavigateFile hands a glyph index to a new FormConverter, which finds the glyph through the loca
 * offsets, decodes simple glyphs point by point and composite glyphs component by component, draws
 * the contours onto the shared ExtensibleGraphicPath and then scales every resulting shape by the
 * owner's InsertAction. CheckCommand must run before any member that reads the font.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
namespace MivaFen.Render.Xamarin.Android
{
    internal class ProjectTree : PaneEditor
    {
        /// <summary>
        /// Set only by CheckCommand and null until then, so ShowPath, FreeConnection, ReduceOptions
        /// and FormConverter all depend on that call having run.
        /// </summary>
        private OtfFont font;
        internal ProjectTree()
        {
			this.rootId = PackageStack.keywordsInstance;
        }

        /// <summary>
        /// Exposes the parsed font so FormConverter can reach its loca, glyf and hmtx tables.
        /// </summary>
        internal OtfFont DeleteLine
        {
            get { return this.font; }
        }

        internal override OtfEncodingRecordTable[] ShowPath
        {
            get 
            {
                // A font with no cmap table gives null rather than an empty array, so callers must
                // check for null.
                if (this.font.CmapTable == null)
                {
                    return null;
                }
                return this.font.CmapTable.EncodingRecords;
            }
        }
        /// <summary>
        /// Decides whether a stream looks like a font by reading one unsigned number from its
        /// current position with an 8-byte scratch buffer and comparing it with six accepted header
        /// values. The stream is not rewound here, so its position has moved on when this returns.
        /// Any other value gives false.
        /// </summary>
        internal static bool UnregisterPackage(Stream keywordsInstance)
        {
            long version = PdfNumberReader.ReadUInt(keywordsInstance, new byte[8]);
            //true type - 0x10000, 'ttcf' or 'OTTO'
            if (version == 0x10000 || version == 0x74746366 || version == 0x4F54544F)
            {
                return true;
            }
            //'true' or 'typ1'
            else if (version == 0x74727565 || version == 0x74797031)
            {
                return true;
            }
            return (version == 0x20000);
        }
        /// <summary>
        /// Parses the font, passing valuesID through to OtfStreamParser unchanged together with the
        /// tag list of tables to load. A non-null result means the font has a CFF table and the
        /// caller gets its raw bytes; metrics are not filled in then. A null result means there is
        /// no CFF table, and the metrics were copied by ReplacePackage if head, hhea and maxp were
        /// all present.
        /// </summary>
        internal Byte[] CheckCommand(Stream keywordsInstance, Int32 valuesID)
        {
            //cmap, head, hhea, hmtx, maxp, OS/2, loca, post, hmtx, glyf, CFF
			Int32[] tableTags = new Int32[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
            OtfStreamParser parser = new OtfStreamParser(keywordsInstance, valuesID, tableTags);
            this.font = parser.LoadFont();
			// Tag 1128678944 is the CFF entry from the list above; the as-cast yields null for
			// fonts without it, which sends them on to the metric setup.
			OtfCffTable cffTable = this.font.GetFontTable(1128678944) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            // ReplacePackage reads these three tables without further checks, so it is only called
            // when each one is present; OS/2 and post stay optional there.
            if (this.font.HeadTable != null && this.font.HheaTable != null && this.font.MaxpTable != null)
            {
                this.ReplacePackage();
            }
            return null;
        }
        /// <summary>
        /// Copies font-wide metrics into the inherited fields: glyph count from maxp, bounding box
        /// and units per em from head, ascender, descender and line height from hhea, with an OS/2
        /// fallback when hhea gives zero for both ascender and descender, then underline values
        /// from post. SelectPage is called only after all of these have been assigned.
        /// </summary>
        private void ReplacePackage()
        {
            this.DeployXmlFile = (Int32)this.font.MaxpTable.NumGlyphs;
            OtfHeadTable headTable = this.font.HeadTable;
            this.dataToken = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            this.propStore = headTable.UnitsPerEm;
            OtfHheaTable hheaTable = this.font.HheaTable;
            this.propStoreToken = hheaTable.Ascender;
            this.reasonList = hheaTable.Descender;
            // Line height is ascender minus descender plus line gap; with ascender 1900, descender
            // -500 and gap 0 it is 2400, since descenders are normally negative. The Int16 cast
            // wraps if the sum exceeds 32767.
            this.IncreaseStream = (Int16)(this.propStoreToken - this.reasonList + hheaTable.LineGap);
            OtfOS2Table os2Table = this.font.Os2Table;
            // The fallback prefers the OS/2 typographic values and uses the Windows ascent and
            // descent only when both typographic values are zero. In both branches the height goes
            // to propStoreList, not IncreaseStream.
            if (this.propStoreToken == 0 && this.reasonList == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    this.propStoreToken = os2Table.STypoAscender;
                    this.reasonList = os2Table.STypoDescender;
                    this.propStoreList = (Int16)(this.propStoreToken - this.reasonList + os2Table.STypoLineGap);
                }
                else
                {
                    this.propStoreToken = (Int16)os2Table.UsWinAscent;
                    // OS/2 stores the Windows descent as a positive number, so it is negated to
                    // match the sign of hhea's Descender; the Int16 casts wrap values above 32767.
                    this.reasonList = (Int16)(-os2Table.UsWinDescent);
                    this.propStoreList = (Int16)(this.propStoreToken - this.reasonList);
                }
            }
            this.sessionHandle = (Int16)hheaTable.AdvanceWidthMax;
            this.pathToken = this.propStoreList;
            OtfPostTable postTable = this.font.PostTable;
            if (postTable != null)
            {
                // The stored value is the post underline position moved down by half the
                // thickness; position -100 with thickness 50 gives -125.
                this.caption = (Int16)(postTable.UnderlinePosition - (postTable.UnderlineThickness / 2));
                this.reasonInstance = postTable.UnderlineThickness;
            }
            this.SelectPage();
        }
        /// <summary>
        /// Builds one glyph by handing the index to a fresh FormConverter. Unless bit 4 of
        /// CopyTextFile.ExtractImage is set, glyph 0 becomes -1 when CopyTextFile.JoinDirectory is
        /// false, and LoadCommand returns an empty GlyphDefinition for any negative index, so glyph
        /// 0 is then drawn as nothing. JoinDirectory is also passed on as the flag that turns width
        /// fitting off, and valuesID is the requested width.
        /// </summary>
        protected override GlyphDefinition NavigateFile(Int32 keywordsInstance, Double valuesID, ExtensibleGraphicPath userDataHandle)
        {
            FormConverter converter = new FormConverter(this);
            bool isFlagSet = ((this.CopyTextFile.ExtractImage & 4) == 4);
            if (!isFlagSet)
            {
                if (keywordsInstance == 0)
                {
                    if (!this.CopyTextFile.JoinDirectory)
                    {
                        keywordsInstance = -1;
                    }
                }
            }
            GlyphDefinition glyph = converter.LoadCommand(keywordsInstance, this.CopyTextFile.JoinDirectory, valuesID, userDataHandle);
            return glyph;
        }
        /// <summary>
        /// Returns the hmtx advance width for a glyph index, or -1 when the font has no hmtx table
        /// or the index lies outside its width array; with four widths, index 3 gives Widths[3] and
        /// index 4 gives -1.
        /// </summary>
        internal override Int32 FreeConnection(Int32 keywordsInstance)
        {
            Int32 width = -1;
            OtfHmtxTable hmtxTable = this.font.HmtxTable;
            if (hmtxTable != null)
            {
                if (keywordsInstance >= 0 && keywordsInstance < hmtxTable.Widths.Length)
                {
                    width = hmtxTable.Widths[keywordsInstance];
                }
            }
            return width;
        }
        /// <summary>
        /// Maps a glyph name to a glyph index, first by its position in the post table's name list,
        /// then, if the name is not there, by looking up its code in the Adobe glyph list and
        /// passing that code to ViewSelection. Zero comes back when the font has no post table,
        /// when neither source knows the name, or when the glyph list gives code 0, so index 0 also
        /// means not found.
        /// </summary>
        internal override Int32 ReduceOptions(string keywordsInstance)
        {
            Int32 glyphIndex = 0;
            if (this.font.PostTable != null)
            {
                glyphIndex = Array.IndexOf(this.font.PostTable.GlyphNames, keywordsInstance);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    Int32 glyphCode = PdfAdobeGlyphList.LookupGlyphCode(keywordsInstance);
                    if (glyphCode != 0)
                    {
                        glyphIndex = (UInt16)this.ViewSelection(glyphCode);
                    }
                }
            }
            return glyphIndex;
        }
    }

    /// <summary>
    /// Decodes glyf outlines for one owning ProjectTree; NavigateFile creates one per glyph. The
    /// 32-byte buffer is scratch space shared by every PdfNumberReader call, including those made
    /// in recursive component calls.
    /// </summary>
    internal class FormConverter
    {
        private Byte[] buffer;
        private ProjectTree owner;
        internal FormConverter(ProjectTree keywordsInstance)
        {
            this.owner = keywordsInstance;
            this.buffer = new Byte[32];
        }
        /// <summary>
        /// Returns a GlyphDefinition that stays empty unless every check passes: a non-negative
        /// index, a loca entry followed by another, a record longer than 10 bytes and an offset
        /// inside the glyf data. Any exception, such as one from a font lacking loca or glyf, is
        /// swallowed by the empty catch, so failures show up only as a glyph with no shapes.
        /// userDataHandle is a target width in font units, used only when valuesID is false.
        /// </summary>
        internal GlyphDefinition LoadCommand(Int32 keywordsInstance, Boolean valuesID, Double userDataHandle, ExtensibleGraphicPath logInitialized)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            try
            {

                OtfTable table = this.owner.DeleteLine.GetFontTable(1819239265);
                OtfLocaTable locaTable = table as OtfLocaTable;

                UInt32[] offsets = locaTable.Offsets;
                OtfGlyfTable glyfTable = this.owner.DeleteLine.GetFontTable(1735162214) as OtfGlyfTable;
                Byte[] glyfData = glyfTable.TableData;
                MemoryStream stream = new MemoryStream(glyfData);
                    if (keywordsInstance >= 0)
                    {
                        #region Extract glyph shape using local glyph index;
                        if (offsets != null)
                        {
                            // A glyph's length is offsets[n + 1] - offsets[n], so the last loca
                            // entry serves only as an end marker; with offsets [0, 120, 120],
                            // glyph 0 is 120 bytes long and glyph 1 is empty.
                            if (keywordsInstance < (Int32)offsets.Length - 1)
                            {
                                UInt32 offset = offsets[keywordsInstance];
                                UInt32 nextOffset = offsets[keywordsInstance + 1];
                                // A record needs its 10-byte header (contour count and four
                                // bounding-box values) plus outline data, so records of 10 bytes
                                // or fewer, such as empty glyphs, give no shapes.
                                if (nextOffset - offset > 10)
                                {
                                    if (offset < (UInt64)stream.Length)
                                    {
                                        stream.Seek(offsets[keywordsInstance], SeekOrigin.Begin);
                                        Int16 contourCountValue = PdfNumberReader.ReadShort(stream, this.buffer);
                                        Int32 contourCount = (Int32)contourCountValue;
                                        // Both axes are divided by owner.InsertAction so
                                        // coordinates come out as fractions of that value: with
                                        // 2048, a point at x = 1024 ends up at 0.5.
                                        Double m11 = 1.0 / (UInt16)this.owner.InsertAction;

                                        Double m12 = 0;
                                        Double m21 = 0;
                                        Double m22 = 1f;
                                        MivaFen.Graphics.PdfMatrix matrix = new PdfMatrix(m11, m12, m21, m22 / (UInt16)this.owner.InsertAction, 0, 0);
                                        ushort[] widths;
                                        Int32 width;
                                        // Width fitting applies only when valuesID is false and a
                                        // positive target width is given. A glyph narrower than
                                        // the target is shifted along x by the difference, and a
                                        // wider one is squeezed horizontally: with InsertAction
                                        // 1000 and an advance of 600, a target of 800 sets TX to
                                        // 0.2, while a target of 500 multiplies M11 by 500/600.
                                        if (!valuesID && userDataHandle > 0)
                                        {
                                            //single width
                                            OtfHmtxTable hmtxTable = this.owner.DeleteLine.HmtxTable;
                                            if (hmtxTable != null)
                                            {
                                                widths = hmtxTable.Widths;
                                                if (hmtxTable != null && widths.Length > keywordsInstance)
                                                {
                                                    widths = hmtxTable.Widths;
                                                    width = widths[keywordsInstance];
                                                    if (width > 0)
                                                    {
                                                        if (width < userDataHandle)
                                                            matrix.TX = (userDataHandle - width) / (UInt16)this.owner.InsertAction;
                                                        else
                                                            matrix.M11 = matrix.M11 * userDataHandle / width;
                                                    }
                                                }
                                            }
                                        }
                                        // A positive contour count marks a simple glyph; the
                                        // stream is moved back over the two bytes just read, and
                                        // RebuildConfig also seeks to the glyph start itself. Zero
                                        // or negative counts go to EditToolbox, which expects the
                                        // stream to sit just after the contour count so it can
                                        // read the bounding box next; the new set tracks component
                                        // glyphs on the current nesting chain.
                                        if (contourCount > 0)
                                        {
                                            stream.Seek(-2, SeekOrigin.Current);
                                            logInitialized.RemoveCommand();
                                            this.RebuildConfig(stream, offsets, keywordsInstance, glyph, null, logInitialized);
                                        }
                                        else
                                        {
                                            HashSet<Int32> localIndexTest = new HashSet<Int32>();
                                            this.EditToolbox(stream, offsets, glyph, null, logInitialized, localIndexTest);
                                        }

                                        // This last scale reaches every collected shape, including
                                        // composite components that were already placed by their
                                        // own component matrices.
                                        for (Int32 index = 0; index < glyph.ListDevice.Count; index++)
                                        {
                                            //Scale the shape from unit per em to correct size.
                                            glyph.ListDevice[index].RemoveAssistant(matrix);
                                        }
                                        #endregion
                                    }
                                }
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
        /// Decodes the simple glyph at loca index userDataHandle into points and flags, applies the
        /// optional component matrix and turns the result into path commands through DeleteOptions.
        /// It returns without adding anything for a record of 10 bytes or fewer, for a contour
        /// count outside 1..128, or when fewer bytes remain after the instructions than the point
        /// count. On success one shape from nodeAvailable.JoinDirectory is appended to the glyph.
        /// </summary>
        private void RebuildConfig(Stream keywordsInstance, UInt32[] valuesID, Int32 userDataHandle, GlyphDefinition logInitialized, PdfMatrix namesPosition,
            ExtensibleGraphicPath nodeAvailable)
        {
            if (userDataHandle < 0 || userDataHandle >= valuesID.Length)
            {
                return;
            }
            UInt32 localOffset = valuesID[userDataHandle];
            UInt32 nextLocalOffset = valuesID[userDataHandle + 1];
            if (nextLocalOffset - localOffset <= 10)
            {
                return;
            }
            keywordsInstance.Seek(valuesID[userDataHandle], SeekOrigin.Begin);
            Int16 contourCount = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }
            // The bounding box is read only to move the stream past it to the list of contour
            // ends.
            Int16 xMin = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            Int16 yMin = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            Int16 xMax = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            Int16 yMax = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            // Four extra points are added after the outline points. They lie past the last contour
            // end, so DeleteOptions never draws them, and only the first one's X is used, as a
            // horizontal shift.
            PdfPoint[] shadowPoints ={ 
                          new PdfPoint(), 
                          new PdfPoint(),
                          new PdfPoint(),
                          new PdfPoint()}; //shadow points
            Int32 i = 0;
            // Each entry is the index of a contour's last point, so the point total is the last
            // entry plus one: ends [3, 7] mean two contours, points 0..3 and 4..7, eight points in
            // all.
            UInt16[] contourEnds = new UInt16[contourCount];
            for (i = 0; i < contourCount; i++)
            {
                contourEnds[i] = PdfNumberReader.ReadUShort(keywordsInstance, this.buffer);
            }
            Int32 instructionLength = PdfNumberReader.ReadUShort(keywordsInstance, this.buffer);
            // The hinting instructions are skipped without being read.
            long position = keywordsInstance.Seek(instructionLength, SeekOrigin.Current);
            //get total count of points
            Int32 pointCount = contourEnds[contourEnds.Length - 1] + 1;
            if (keywordsInstance.Length - keywordsInstance.Position < pointCount) //can't create glyf
            {
                return;
            }
            // Both arrays get four extra slots for the shadow points copied in after decoding.
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            Byte[] flags = new Byte[pointCount + 4];
            for (i = 0; i < pointCount; i++)
            {
                Byte flag = (Byte)PdfNumberReader.ReadByte(keywordsInstance);
                flags[i] = flag;
                points[i] = new PdfPoint();
                // Bit 8 means the next byte is a repeat count: the same flag is copied to that
                // many following points, and i is advanced past them so the for loop resumes after
                // the run. A flag of 9 followed by a count of 3 fills four points from two bytes;
                // repeats that run past pointCount are read and dropped.
                if ((flags[i] & 8) == 8)
                {
                    Byte repeatCount = (Byte)PdfNumberReader.ReadByte(keywordsInstance);
                    while (repeatCount > 0)
                    {
                        i++;
                        if (i < pointCount)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                        repeatCount--;
                    }
                }
            }
            //read x values
            Int32 delta = 0;
            Int32 coordinate = 0;
            for (i = 0; i < pointCount; i++)
            {
                delta = 0;
                // With bit 2, one unsigned byte is read and bit 16 gives its sign (set means
                // positive); without bit 2, bit 16 means X is unchanged, and otherwise a signed
                // 16-bit delta is read. Coordinates are running sums, so deltas +100 then -20 give
                // X values 100 and 80.
                if ((flags[i] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(keywordsInstance);
                    if ((flags[i] & 16) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 16) == 0)
                {
                    delta = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
                }
                coordinate += delta;
                points[i].X = coordinate;
                // Clearing bits 2 and 16 leaves flags & 3 as just the on-curve bit, 0 or 1, which
                // is how DeleteOptions reads the point type.
                flags[i] = (Byte)(flags[i] & ~(18));
            }
            //read y values
            delta = 0;
            coordinate = 0;
            for (i = 0; i < pointCount; i++)
            {
                delta = 0;
                // Y deltas use the same scheme, with bit 4 for a one-byte value and bit 32 for its
                // sign or for an unchanged Y.
                if ((flags[i] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(keywordsInstance);
                    if ((flags[i] & 32) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 32) == 0)
                {
                    delta = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
                }
                coordinate += delta;
                points[i].Y = coordinate;
                flags[i] = (Byte)(flags[i] & ~(18));
            }

            //add support for metrics
            Array.Copy(shadowPoints, 0, points, pointCount, 4);
            // pointCount now includes the four shadow points, so the shift and the matrix below
            // reach them too.
            pointCount += 4;

            //instructions //not implemented
            if (shadowPoints[0].X != 0)
            {
                // Every X, the shadow points included, is moved back by the first shadow point's
                // X.
                Double shiftX = shadowPoints[0].X;
                for (i = 0; i < pointCount; i++)
                {
                    points[i].X -= shiftX;
                }
            }

            //transform matrix
            if (namesPosition != null)
            {
                // The matrix is non-null only for components of a composite glyph, where it places
                // the component; top-level simple glyphs are scaled later in LoadCommand.
                namesPosition.TransformPoints(points);
            }

            //Render glyph data here. 
            //Render glyph shape and losing glyph metrics for now.
            try
            {
                // A false result drops the glyph, and an exception is swallowed; in both cases
                // nothing is added to the glyph.
                if (this.DeleteOptions(contourEnds, points, flags, nodeAvailable))
                {
                    logInitialized.ListDevice.Add(nodeAvailable.JoinDirectory());
                }
            }
            catch //can happen if we have open and move contours in background glyph
            {
            }
        }
        /// <summary>
        /// Decodes a composite glyph whose stream sits just after its contour count. All component
        /// records are read first, up to the one without bit 32, because drawing a component seeks
        /// the shared stream elsewhere and would lose the place. Each component then gets its own
        /// matrix, combined with the parent matrix when there is one, and is drawn by RebuildConfig
        /// or, for a nested composite, by a recursive call.
        /// </summary>
        private void EditToolbox(Stream keywordsInstance, UInt32[] valuesID, GlyphDefinition userDataHandle, PdfMatrix logInitialized, 
            ExtensibleGraphicPath namesPosition, HashSet<Int32> nodeAvailable)
        {
            OtfCompositeGlyph component = null;
            UInt16 flags;
            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
            // The composite's bounding box is read only to reach the first component record.
            Int16 xMinValue = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            Int16 xMin = xMinValue;
            Int16 yMinValue = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            Int16 yMin = yMinValue;
            Int16 xMax = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            Int16 yMaxValue = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
            Int16 yMax = yMaxValue;
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);
                flags = PdfNumberReader.ReadUShort(keywordsInstance, this.buffer);
                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(keywordsInstance, this.buffer);
                component.XScale = 1;
                component.YScale = 1;
                // Bit 1 selects 16-bit arguments; otherwise each argument is one byte read as
                // signed, so 0xFF becomes -1.
                if ((flags & 1) == 1)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
                    // read the arg2 as a FWORD
                    component.Argument2 = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
                }
                else
                {
                    component.Argument1 = (SByte)PdfNumberReader.ReadByte(keywordsInstance);
                    // read the arg2 as a uint8_t
                    component.Argument2 = (SByte)PdfNumberReader.ReadByte(keywordsInstance);
                }
                // Only one scale form is read per component: bit 8 gives one F2Dot14 value for
                // both axes, else bit 64 gives separate X and Y values, else bit 128 (or flags
                // exactly 0x110F) gives a 2x2 matrix in the order xscale, scale01, scale10,
                // yscale. F2Dot14 is 2.14 fixed point, so 0x4000 reads as 1.0.
                if ((flags & 8) == 8)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(keywordsInstance, this.buffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(keywordsInstance, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(keywordsInstance, this.buffer);
                }
                else if ((flags & 128) == 128 || flags == 0x110F)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(keywordsInstance, this.buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(keywordsInstance, this.buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(keywordsInstance, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(keywordsInstance, this.buffer);
                }
            } while ((flags & 32) != 0); //we have more
            Double m11 = 1f;
            Double m12 = 0f;
            Double m21 = 0f;
            Double m22 = 1f;
            Double dx = 0f;
            Double dy = 0f;
            Int32 glyphIndex;

            for (Int32 index = 0; index < components.Count; index++)
            {
                component = components[index];
                glyphIndex = component.GlyphIndex;
                m11 = 1f; m12 = 0f; m21 = 0f; m22 = 1f; dx = 0f; dy = 0f;
                // Offsets apply only when bit 2 says the arguments are XY values; the matrix
                // values are reset for each component.
                if ((component.Flags & 2) == 2)
                {
                    dx = component.Argument1;
                    dy = component.Argument2;
                }
                if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
                {
                    m11 = component.XScale;
                    m22 = component.YScale;
                }
                // The 2x2 form overrides the values set above and takes the arguments as offsets
                // even when bit 2 is clear.
                if ((component.Flags & 128) == 128 || component.Flags == 0x110F)
                {
                    dx = component.Argument1;
                    dy = component.Argument2;
                    m11 = component.XScale;
                    m12 = component.Scale01;
                    m21 = component.Scale10;
                    m22 = component.YScale;
                }
                PdfMatrix matrix = new PdfMatrix(m11, m12, m21, m22, dx, dy);
                // The parent's matrix is folded in so that nested components end up in the
                // coordinates of the outermost glyph; the final scaling is still left to
                // LoadCommand.
                if (logInitialized != null)
                {
                    matrix.Multiply(logInitialized);
                }
                // nodeAvailable holds only the glyph indices on the current nesting chain: an
                // index is added before descending and removed afterwards. A component may
                // therefore appear several times side by side, as with a repeated accent, but a
                // chain such as A to B to A stops when A comes round again.
                if (glyphIndex >= 0 && glyphIndex < valuesID.Length && !nodeAvailable.Contains(glyphIndex))
                {
                    //some programs do generate recursive links (see Panose font) if both glyfs use IUP instructions
                    //we have do track links and limit rendering of reapiting glyphs 
                    //not very good solution but still resove the issue with infinite rendering
                    bool localLinkAdded = nodeAvailable.Add(glyphIndex);
                    //true recursion here
                    UInt32 localOffset = valuesID[glyphIndex];
                    UInt32 nextLocalOffset = valuesID[glyphIndex + 1];
                    // Requires the component record to be longer than 10 bytes; a next offset
                    // below the current one also fails this test.
                    if (nextLocalOffset > localOffset + 10)
                    {
                        if (localOffset < (UInt64)keywordsInstance.Length)
                        {
                            keywordsInstance.Seek(valuesID[glyphIndex], SeekOrigin.Begin);
                            Int16 contourCount = PdfNumberReader.ReadShort(keywordsInstance, this.buffer);
                            // Simple components rewind over the contour count, while nested
                            // composites are entered with the stream just after it, which is where
                            // EditToolbox starts reading.
                            if (contourCount > 0)
                            {
                                keywordsInstance.Seek(-2, SeekOrigin.Current);
                                namesPosition.RemoveCommand();
                                this.RebuildConfig(keywordsInstance, valuesID, glyphIndex, userDataHandle, matrix, namesPosition);
                            }
                            else
                            {
                                this.EditToolbox(keywordsInstance, valuesID, userDataHandle, matrix, namesPosition, nodeAvailable);
                            }
                        }
                    }
                    bool localLinkRemoved = nodeAvailable.Remove(glyphIndex);
                }
            }
        }
        /// <summary>
        /// Walks each contour from its first point to its end index in keywordsInstance and emits
        /// path commands: straight segments through SaveTextFile, quadratic segments through
        /// SaveResource and three-point segments through ViewAction. The low two flag bits give the
        /// point type: 1 is on-curve, 0 is off-curve, and other values take the ViewAction branch
        /// or are rejected. It returns false as soon as a point type turns up that a branch cannot
        /// handle.
        /// </summary>
        private Boolean DeleteOptions(UInt16[] keywordsInstance, PdfPoint[] valuesID, Byte[] userDataHandle, ExtensibleGraphicPath logInitialized)
        {
            Double startX;
            Double startY;
            Double endX;
            Double endY;
            Double controlX;
            Double controlY;
            Int32 pointIndex = 0;
            for (Int32 contourIndex = 0; contourIndex < keywordsInstance.Length; contourIndex++)
            {
                Boolean closeContour = true;
                Int32 endIndex = keywordsInstance[contourIndex];
                startX = valuesID[pointIndex].X;
                startY = valuesID[pointIndex].Y;
                endX = valuesID[endIndex].X;
                endY = valuesID[endIndex].Y;
                controlX = startX;
                controlY = startY;
                Int32 pointType;
                //both contour off curve points - it's macintosh font
                if ((userDataHandle[pointIndex] & 0x3) == 2)
                {
                    return false;
                }
                //first point is off curve. 
                //get last. Start from last position
                if ((userDataHandle[pointIndex] & 0x3) == 0)
                {
                    //last point is on curve
                    if ((userDataHandle[endIndex] & 0x3) == 1)
                    {
                        startX = endX;
                        startY = endY;
                        endIndex--;
                    }
                    else
                    {
                        //first and last are off curve
                        //calculate middle of the line
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;

                        endX = startX;
                        endY = startY;
                    }
                    pointIndex--;
                }
                logInitialized.EnableBuilder(startX, startY);
                // pointIndex is incremented before each use, so the first point, already used as
                // the start, is skipped unless it was stepped back above.
                while (pointIndex < endIndex)
                {
                    pointIndex++;
                    pointType = (userDataHandle[pointIndex] & 0x3);
                    if (pointType == 1)
                    {
                        //on curve. new line
                        logInitialized.SaveTextFile(valuesID[pointIndex].X, valuesID[pointIndex].Y);
                    }
                    else if (pointType == 0) //current is off-curve. research for next on curve point or next closing point or off curve point
                    {
                        // closeContour stays false only if the scan below runs out of points
                        // before it meets an on-curve one.
                        closeContour = false;

                        //set new off curve point position
                        controlX = valuesID[pointIndex].X;
                        controlY = valuesID[pointIndex].Y;
                        // Between two consecutive off-curve points the curve passes through their
                        // midpoint, so each one ends a quadratic segment there and becomes the
                        // next control: controls (0,0) and (100,100) give a segment ending at
                        // (50,50).
                        while (pointIndex < endIndex)
                        {
                            pointIndex++;
                            pointType = (userDataHandle[pointIndex] & 0x3);
                            endX = valuesID[pointIndex].X;
                            endY = valuesID[pointIndex].Y;

                            if (pointType == 1)//on curve 
                            {
                                //on curve was found. draw new line.
                                logInitialized.SaveResource(controlX, controlY, endX, endY);
                                closeContour = true;
                                break;
                            }
                            else if (pointType == 0)//off curve too. check for next line
                            {
                                //get mid point betwwen new two off curves
                                Double midX = (controlX + endX) / 2;
                                Double midY = (controlY + endY) / 2;

                                logInitialized.SaveResource(controlX, controlY, midX, midY);
                                controlX = endX;
                                controlY = endY;
                            }
                            else
                            {
                                //macintosh. 2 off curves.
                                //macintosh glyph data used to store only off-curve middle points. Unpredictable curve shapes may appear.
                                return false;
                            }
                        }
                        if (closeContour)
                        {
                            //current off-curve line was closed by next on-curve point
                            //continue the loop
                            continue;
                        }
                        // When the contour ends on an off-curve point, the last control curves
                        // back to the start, and the outer loop is left with closeContour false so
                        // no extra line is drawn.
                        logInitialized.SaveResource(controlX, controlY, startX, startY);
                        //glyh was closed by off curver. Make sure that closing line i closed
                        closeContour = false;
                        break;
                    }
                    else  //current is on-curve. Next point - controll off-curve point 0
                    {
                        //get next point
                        if (pointIndex + 1 > endIndex || (userDataHandle[pointIndex + 1] & 0x3) != 2)
                        {
                            //no next off-curve point. TrueType glyph error. return
                            return false;
                        }
                        // pointIndex now points at the segment's end: the current point and the
                        // next point are passed first, then either the point after them or, once
                        // the contour has ended, the start point, which also closes the contour.
                        pointIndex += 2;
                        Double x1 = valuesID[pointIndex - 2].X;
                        Double y1 = valuesID[pointIndex - 2].Y;
                        Double x2 = valuesID[pointIndex - 1].X;
                        Double y2 = valuesID[pointIndex - 1].Y;

                        if (pointIndex <= endIndex)
                        {
                            Double x3 = valuesID[pointIndex].X;
                            Double y3 = valuesID[pointIndex].Y;
                            logInitialized.ViewAction(x1, y1, x2, y2, x3, y3);
                        }
                        else //reach the end.
                        {
                            //return to start
                            logInitialized.ViewAction(x1, y1, x2, y2, startX, startY);
                            closeContour = false;
                            break;
                        }
                    }
                }
                // Contours that ended on an on-curve point are closed with a straight line back to
                // the start.
                if (closeContour)
                {
                    logInitialized.SaveTextFile(startX, startY);
                }
                // The next contour starts right after this contour's last point as listed in
                // keywordsInstance, whatever happened to endIndex or pointIndex above.
                pointIndex = keywordsInstance[contourIndex] + 1;
            }
            // These two calls run once after all contours and only on the path that returns true;
            // an early return of false skips them.
            logInitialized.DisableBitmap();
            logInitialized.ReplaceTeltanex();
            return true;
        }
    }
}
