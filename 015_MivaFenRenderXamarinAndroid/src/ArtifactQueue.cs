/*
 * Loads an OpenType font from a stream and turns its TrueType glyph outlines into paths.
 * FunctionQueue.Publish tests the first value of a stream against six accepted signatures.
 * RemoveActivity parses the font, returns the bytes of a table that casts to OtfCffTable when
 * there is one, and otherwise fills the inherited metric fields from the head, hhea, OS/2 and post
 * tables. Each glyph request creates a VectorSet, which reads loca offsets and glyf data, decodes
 * simple glyphs point by point and composite glyphs recursively, and traces contours into the
 * shared ExtensibleGraphicPath. Every outline is then scaled by 1/DeleteTemplate and, when asked,
 * fitted to a target width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Services;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Font object for one parsed OpenType file; RemoveActivity must run before the members that
    /// read tables, since they dereference managerID.
    /// </summary>
    internal class FunctionQueue : Menu
    {
        /// <summary>
        /// Parsed font; null until RemoveActivity assigns it, and every table read in this file
        /// goes through it.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfFont managerID;

        internal FunctionQueue()
        {
            this.timerAvailable = DiskSet.currentWindow;
        }

        /// <summary>
        /// Exposes the parsed font so VectorSet can fetch the loca, glyf and hmtx tables.
        /// </summary>
        internal MivaFen.Graphics.Fonts.Otf.OtfFont ChangeTextFile => this.managerID;

        /// <summary>
        /// Encoding records of the cmap table, or null when the font has no cmap.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] SelectConfig => (this.managerID.CmapTable != null) ? this.managerID.CmapTable.EncodingRecords : null;

        /// <summary>
        /// Reads an unsigned integer through an 8-byte scratch buffer and accepts the stream only
        /// when it equals one of six fixed signature values.
        /// </summary>
        internal static bool Publish(Stream currentWindow)
        {
            long a = PdfNumberReader.ReadUInt(currentWindow, new byte[8]);
            bool b = (a == 1953784678 || a == 1330926671 || a == 1953658213 || a == 1954115633 || a == 0x00010000 || a == 0x00020000);
            return b;
        }

        /// <summary>
        /// Hands the stream, managerLength and the tag list to OtfStreamParser. A font with a table
        /// that casts to OtfCffTable returns that table's bytes, and the metric fields stay
        /// untouched. Otherwise null is returned, after metrics are filled when head, hhea and maxp
        /// are all present. A null return therefore marks a font whose outlines UpdateBuilder draws
        /// from glyf.
        /// </summary>
        internal byte[] RemoveActivity(Stream currentWindow, int managerLength)
        {
            int[] caption = new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
            OtfStreamParser colorSet = new MivaFen.Graphics.Fonts.Otf.OtfStreamParser(currentWindow, managerLength, caption);
            this.managerID = colorSet.LoadFont();
            OtfCffTable generatorCount = this.managerID.GetFontTable(1128678944) as MivaFen.Graphics.Fonts.Otf.OtfCffTable;
            if (generatorCount != null) { return generatorCount.TableData; }
            else if (this.managerID.HeadTable != null) { if (this.managerID.HheaTable != null && this.managerID.MaxpTable != null) { this.OrderTeltanex(); } }
            return null;
        }

        /// <summary>
        /// RemoveActivity calls this only when head, hhea and maxp exist, so those tables are read
        /// without null checks, while OS/2 and post are checked.
        /// </summary>
        private void OrderTeltanex()
        {
            this.ExtractTextFile = this.managerID.MaxpTable.NumGlyphs;
            MivaFen.Graphics.Fonts.Otf.OtfHeadTable DiskInfo = this.managerID.HeadTable;
            this.lockCollection = new BoundingBox((int)DiskInfo.XMin, (int)DiskInfo.YMin, (int)DiskInfo.XMax, (int)DiskInfo.YMax);
            this.queryAvailable = DiskInfo.UnitsPerEm;
            MivaFen.Graphics.Fonts.Otf.OtfHheaTable CheckActivity = this.managerID.HheaTable;
            this.wrapper = CheckActivity.Ascender; this.messageList = CheckActivity.Descender;
            // Line spacing from hhea: ascender 800, descender -200 and line gap 90 give 800 + 200
            // + 90 = 1090.
            this.CopyNetwork = (short)(this.wrapper - this.messageList + CheckActivity.LineGap);
            MivaFen.Graphics.Fonts.Otf.OtfOS2Table GenerateToken = this.managerID.Os2Table;
            // When hhea gives zero for both ascender and descender, OS/2 supplies them: the
            // typographic values if either is nonzero, else the Windows values with the descent
            // negated, so a UsWinDescent of 250 becomes -250. Only this fallback sets
            // firstGenerator, which previousSession copies below.
            if (this.wrapper == 0 && this.messageList == 0 && GenerateToken != null)
            {
                if (GenerateToken.STypoAscender != 0 || GenerateToken.STypoDescender != 0)
                {
                    this.wrapper = GenerateToken.STypoAscender; this.messageList = GenerateToken.STypoDescender;
                    this.firstGenerator = (short)(this.wrapper - this.messageList + GenerateToken.STypoLineGap);
                }
                else { this.wrapper = (short)GenerateToken.UsWinAscent; this.messageList = (short)(-GenerateToken.UsWinDescent); this.firstGenerator = (short)(this.wrapper - this.messageList); }
            }
            this.rootName = (short)CheckActivity.AdvanceWidthMax;
            this.previousSession = this.firstGenerator;
            OtfPostTable EditConfig = this.managerID.PostTable;
            if (EditConfig != null)
            { 
            // The underline offset is moved down by half the thickness: position -100 with
            // thickness 50 gives -100 - 25 = -125.
            this.uriToken = (short)(EditConfig.UnderlinePosition - (EditConfig.UnderlineThickness / 2));
            this.parentOptions = EditConfig.UnderlineThickness;
            }
            // Runs last, after every metric above has been set.
            this.NavigateTreeNode();
        }

        /// <summary>
        /// Builds the outline of one glyph index. When the bit with value 4 in
        /// ProcessMemory.SelectNode is clear and ChangeDomain is false, index 0 becomes -1, which
        /// VectorSet.ResolvePage returns as an empty glyph. ChangeDomain is also passed on as the
        /// flag that turns off fitting to the target width managerLength.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition UpdateBuilder(int currentWindow, double managerLength, Rendering.Core.ExtensibleGraphicPath currentMessage)
        {
            VectorSet discountDetails = new VectorSet(this);
            bool caption = (ProcessMemory.SelectNode & 4) == 4;
            if (!caption)
            {
                if (currentWindow == 0) { if (!ProcessMemory.ChangeDomain) { currentWindow = -1; } }
            }
            MivaFen.Rendering.Core.Fonts.GlyphDefinition overviewWindow = discountDetails.ResolvePage(currentWindow, ProcessMemory.ChangeDomain, managerLength, currentMessage);
            return overviewWindow;
        }

        /// <summary>
        /// Advance width of a glyph from hmtx, or -1 when the table is missing or the index lies
        /// outside its widths array.
        /// </summary>
        internal override int IncreaseMethod(int currentWindow)
        {
            int floatX = -1;
            var CheckActivity = this.managerID.HmtxTable;
            if (CheckActivity != null) { if (currentWindow >= 0 && currentWindow < CheckActivity.Widths.Length) { floatX = CheckActivity.Widths[currentWindow]; } }
            return floatX;
        }

        /// <summary>
        /// Maps a glyph name to a glyph index, first by its position in the post table's name list,
        /// then through the Adobe glyph list code and ResolveDevice. Without a post table, or when
        /// neither step matches, the result is 0.
        /// </summary>
        internal override int CloseCondition(string currentWindow)
        {
            int currentWindow1 = 0;
            if (this.managerID.PostTable != null)
            {
                currentWindow1 = Array.IndexOf(this.managerID.PostTable.GlyphNames, currentWindow);
                // A lookup result of 0 counts as not found, so the index stays 0.
                if (currentWindow1 == -1) { currentWindow1 = 0; int managerLength = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(currentWindow); if (managerLength != 0) { currentWindow1 = (ushort)this.ResolveDevice(managerLength); } }
            }
            return currentWindow1;
        }
    }

    /// <summary>
    /// Decodes TrueType outlines of one FunctionQueue into paths; UpdateBuilder creates a new
    /// instance for each glyph request.
    /// </summary>
    internal class VectorSet
    {
        /// <summary>
        /// 32-byte scratch buffer passed to every PdfNumberReader call that takes one.
        /// </summary>
        private byte[] currentWindow;
        /// <summary>
        /// Owning font, whose parsed tables and DeleteTemplate drive the decoding.
        /// </summary>
        private FunctionQueue managerLength;

        internal VectorSet(FunctionQueue currentWindow)
        {
            this.managerLength = currentWindow;
            this.currentWindow = new byte[32];
        }

        /// <summary>
        /// Returns the outline of glyph currentWindow. A negative index, an index without a
        /// following offset, or a glyph of 10 bytes or fewer gives an empty definition.
        /// currentMessage is the target width in font units and is used only when managerLength is
        /// false.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition ResolvePage(int currentWindow, bool managerLength, double currentMessage, ExtensibleGraphicPath caption)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition overviewWindow = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            try
            {
                // A missing loca or glyf table throws on the next dereference and lands in the
                // empty catch, so the result is empty.
                var CheckActivity = this.managerLength.ChangeTextFile.GetFontTable(1819239265) as OtfLocaTable;
                uint[] Things = CheckActivity.Offsets;
                var document = this.managerLength.ChangeTextFile.GetFontTable(1735162214) as OtfGlyfTable;
                MemoryStream GenerateToken = new MemoryStream(document.TableData);
                if (currentWindow >= 0)
                {
                    // Glyph i spans offsets i to i+1, so the last offset entry cannot start a
                    // glyph.
                    if (Things != null && currentWindow < Things.Length - 1)
                    {
                        uint EditConfig = Things[currentWindow], ControlMenu = Things[currentWindow + 1];
                        // Only data past the 10-byte glyph header holds an outline: offsets 100
                        // and 108 give 8 bytes, so that glyph is skipped, as is one starting
                        // beyond the glyf data.
                        if (ControlMenu - EditConfig > 10 && EditConfig < GenerateToken.Length)
                        {
                            GenerateToken.Seek(Things[currentWindow], SeekOrigin.Begin);
                            // Contour count: a positive value selects simple decoding, zero or a
                            // negative value the composite path.
                            short GetColor = PdfNumberReader.ReadShort(GenerateToken, this.currentWindow);
                            // Scales font units by 1/DeleteTemplate: with DeleteTemplate 2048, a
                            // coordinate of 1024 becomes 0.5.
                            PdfMatrix controlDetails = new PdfMatrix(1.0 / this.managerLength.DeleteTemplate, 0.0, 0.0, 1.0 / this.managerLength.DeleteTemplate, 0.0, 0.0);
                            // When a target width is given and no flag is set, a glyph narrower
                            // than the target is shifted right by the whole difference. For 600
                            // against 500 the shift is 100 font units. A wider glyph is squeezed
                            // horizontally instead.
                            if (!managerLength && currentMessage > 0)
                            {
                                OtfHmtxTable QuestionAtCursorPos = this.managerLength.ChangeTextFile.HmtxTable;
                                if (QuestionAtCursorPos != null && currentWindow >= 0 && currentWindow < QuestionAtCursorPos.Widths.Length)
                                {
                                    int QueryAvailable = QuestionAtCursorPos.Widths[currentWindow];
                                    // A zero width is skipped, which also keeps the squeeze below
                                    // from dividing by zero.
                                    if (QueryAvailable > 0)
                                    {
                                        // The shift is divided by DeleteTemplate because TX is not
                                        // multiplied by the matrix scale. The squeeze multiplies
                                        // M11, so a 600-unit glyph against a target of 500 gets
                                        // M11 times 5/6.
                                        if (QueryAvailable < currentMessage) { controlDetails.TX = (currentMessage - QueryAvailable) / this.managerLength.DeleteTemplate; }
                                        else { controlDetails.M11 = controlDetails.M11 * currentMessage / QueryAvailable; }
                                    }
                                }
                            }
                            if (GetColor > 0)
                            {
                                // Steps back over the contour count; ViewConnection then seeks to
                                // the glyph offset itself and reads the count again.
                                long DeletePage = GenerateToken.Seek(-2, SeekOrigin.Current);
                                caption.TestDisk();
                                this.ViewConnection(GenerateToken, Things, currentWindow, overviewWindow, null, caption);
                            }
                            else
                            {
                                // Starts empty and records the composite glyphs on the current
                                // recursion path, so a glyph that refers back to itself, directly
                                // or through others, is not followed again.
                                HashSet<int> graphicAttributes = new HashSet<int>();
                                this.IncreaseControl(GenerateToken, Things, overviewWindow, null, caption, graphicAttributes);
                            }
                            int GenerateTemplate = 0;
                            // Applies the scale and width fit to every path produced, simple or
                            // composite, after all of them are built.
                            while (GenerateTemplate < overviewWindow.SelectSymbol.Count)
                            {
                                overviewWindow.SelectSymbol[GenerateTemplate].CloneLine(controlDetails);
                                ++GenerateTemplate;
                            }
                        }
                    }
                }
            }
            catch { }
            // Any exception is swallowed, so the definition holds whatever paths were added before
            // it, possibly none.
            return overviewWindow;
        }

        /// <summary>
        /// Decodes one simple glyph in the TrueType glyf layout: header, contour end points,
        /// instructions (skipped), run-length flags, then delta-coded x and y. The points are
        /// transformed by colorSet when a composite passes one, traced by ViewQueue, and the path
        /// is appended to caption only if tracing succeeds.
        /// </summary>
        private void ViewConnection(Stream currentWindow, uint[] managerLength, int currentMessage, MivaFen.Rendering.Core.Fonts.GlyphDefinition caption, PdfMatrix colorSet, ExtensibleGraphicPath generatorCount)
        {
            if (currentMessage < 0 || currentMessage >= managerLength.Length) { return; }
            uint componentSet = managerLength[currentMessage], caution = managerLength[currentMessage + 1];
            // The glyph needs more than the 10-byte header to hold any outline.
            if (caution - componentSet <= 10) { return; }
            long commandCollection = currentWindow.Seek(managerLength[currentMessage], SeekOrigin.Begin);
            short DeleteFile = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            // Glyphs with no contours or with more than 128 are dropped.
            if (DeleteFile <= 0 || DeleteFile > 128) { return; }
            // These four shorts are the bounding box, read only to move past it.
            short OpenWindow = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            short ExpandConnection = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            short DisplayControl = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            short HideFile = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            PdfPoint[] generalDetails = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int CollapseToken = 0;
            ushort[] config = new ushort[DeleteFile];
            for (CollapseToken = 0; CollapseToken < DeleteFile; CollapseToken++) { config[CollapseToken] = PdfNumberReader.ReadUShort(currentWindow, this.currentWindow); }
            int endingMethod = PdfNumberReader.ReadUShort(currentWindow, this.currentWindow);
            // Skips the instruction bytes whose length was just read.
            long messageHeader = currentWindow.Seek(endingMethod, SeekOrigin.Current);
            // The point count is the last contour end point plus one: end points 3 and 7 mean 8
            // points.
            int flag = config[config.Length - 1] + 1;
            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // the data is cut short.
            if (currentWindow.Length - currentWindow.Position < flag) { return; }
            // Four extra slots hold the points appended after decoding.
            PdfPoint[] positionXSet = new PdfPoint[flag + 4];
            byte[] openCollection = new byte[flag + 4];
            // Flag bit 8 means the next byte is a repeat count: flag 0x09 followed by 2 fills this
            // point and the next two with 0x09. Repeats that run past the point count are consumed
            // but not stored.
            for (CollapseToken = 0; CollapseToken < flag; CollapseToken++) { byte openConfig = (byte)PdfNumberReader.ReadByte(currentWindow); openCollection[CollapseToken] = openConfig; positionXSet[CollapseToken] = new PdfPoint(); if ((openCollection[CollapseToken] & 8) == 8) { for (byte UpdateComponent = (byte)PdfNumberReader.ReadByte(currentWindow); UpdateComponent > 0; UpdateComponent--) { CollapseToken++; if (CollapseToken < flag) { openCollection[CollapseToken] = openConfig; positionXSet[CollapseToken] = new PdfPoint(); } } } }
            int UpdateDefinition = 0, updateConnection = 0;
            // X values are deltas summed into UpdateDefinition. Bit 2 means a one-byte magnitude,
            // made negative unless bit 16 is set; without bit 2, a clear bit 16 means a signed
            // short and a set bit 16 means no change. Deltas 100 and -30 give x 100, then 70.
            // Clearing bits 2 and 16 afterwards leaves only the on-curve bit in the low two bits
            // that ViewQueue reads.
            for (CollapseToken = 0; CollapseToken < flag; CollapseToken++)
            { updateConnection = 0; if ((openCollection[CollapseToken] & 2) != 0) { updateConnection = PdfNumberReader.ReadByte(currentWindow); if ((openCollection[CollapseToken] & 16) == 0) { updateConnection = -updateConnection; } } else if ((openCollection[CollapseToken] & 16) == 0) { updateConnection = PdfNumberReader.ReadShort(currentWindow, this.currentWindow); } UpdateDefinition += updateConnection; positionXSet[CollapseToken].X = (double)UpdateDefinition; openCollection[CollapseToken] = (byte)(openCollection[CollapseToken] & (~0x12)); }

            UpdateDefinition = 0;
            updateConnection = 0;
            // Y values follow the same scheme with bits 4 and 32.
            for (CollapseToken = 0; CollapseToken < flag; CollapseToken++)
            { updateConnection = 0; if ((openCollection[CollapseToken] & 4) != 0) { updateConnection = PdfNumberReader.ReadByte(currentWindow); if ((openCollection[CollapseToken] & 32) == 0) { updateConnection = -updateConnection; } } else if ((openCollection[CollapseToken] & 32) == 0) { updateConnection = PdfNumberReader.ReadShort(currentWindow, this.currentWindow); } UpdateDefinition += updateConnection; positionXSet[CollapseToken].Y = (double)UpdateDefinition; openCollection[CollapseToken] = (byte)(openCollection[CollapseToken] & (~0x12)); }

            // Appends the four points of generalDetails after the glyph's own points.
            Array.Copy(generalDetails, 0, positionXSet, flag, 4);
            flag += 4;
            // When the first appended point has a nonzero X, every point is shifted left by that
            // amount.
            if (generalDetails[0].X != 0)
            {
                double DefinitionEditor = generalDetails[0].X;
                for (CollapseToken = 0; CollapseToken < flag; CollapseToken++)
                {
                    positionXSet[CollapseToken].X -= DefinitionEditor;
                }
            }
            // A composite component's transform is applied to the points here, before tracing.
            if (colorSet != null) { colorSet.TransformPoints(positionXSet); }
            // A tracing failure, whether a false return or an exception, leaves caption without
            // this glyph.
            try { if (this.ViewQueue(config, positionXSet, openCollection, generatorCount)) { caption.SelectSymbol.Add(generatorCount.LoadPackage()); } }
            catch { }
            return;
        }

        /// <summary>
        /// Decodes a composite glyph. The stream sits just past the contour count, so the first
        /// four shorts are the bounding box and are skipped. Component records are read until one
        /// lacks flag 0x20, then each component is drawn with its own matrix, recursing into nested
        /// composites. generatorCount holds the indices on the current path.
        /// </summary>
        private void IncreaseControl(Stream currentWindow, uint[] managerLength, MivaFen.Rendering.Core.Fonts.GlyphDefinition currentMessage, PdfMatrix caption, ExtensibleGraphicPath colorSet, HashSet<int> generatorCount)
        {
            MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph commandCollection = null;
            ushort DeleteFile = 0;
            List<MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph> OpenWindow = new List<MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph>();
            short ExpandConnection = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            short DisplayControl = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            short HideFile = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            short ModifyControl = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
            do
            {
                commandCollection = new MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph();
                OpenWindow.Add(commandCollection);
                DeleteFile = PdfNumberReader.ReadUShort(currentWindow, this.currentWindow);
                commandCollection.Flags = DeleteFile;
                commandCollection.GlyphIndex = PdfNumberReader.ReadUShort(currentWindow, this.currentWindow);
                commandCollection.XScale = 1; commandCollection.YScale = 1;
                // With bit 1 set the two arguments are signed 16-bit values; otherwise they are
                // signed bytes, so 0xFF reads as -1.
                if ((DeleteFile & 1) == 1)
                {
                    commandCollection.Argument1 = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
                    commandCollection.Argument2 = PdfNumberReader.ReadShort(currentWindow, this.currentWindow);
                }
                else
                {
                    commandCollection.Argument1 = (sbyte)PdfNumberReader.ReadByte(currentWindow);
                    commandCollection.Argument2 = (sbyte)PdfNumberReader.ReadByte(currentWindow);
                }
                // Bit 8 reads one F2Dot14 scale for both axes and 0x40 reads separate x and y
                // scales; in F2Dot14, 0x4000 is 1.0 and 0x2000 is 0.5.
                if ((DeleteFile & 8) == 8) { commandCollection.XScale = PdfNumberReader.ReadF2Dot14(currentWindow, this.currentWindow); commandCollection.YScale = commandCollection.XScale; }
                else if ((DeleteFile & 0x40) == 0x40)
                {
                    commandCollection.XScale = PdfNumberReader.ReadF2Dot14(currentWindow, this.currentWindow);
                    commandCollection.YScale = PdfNumberReader.ReadF2Dot14(currentWindow, this.currentWindow);
                }
                else if ((DeleteFile & 0x80) == 0x80 || DeleteFile == 0x110F)
                {
                    // A full 2 by 2 transform, read under bit 0x80 or when the flags equal exactly
                    // 0x110F.
                    commandCollection.XScale = PdfNumberReader.ReadF2Dot14(currentWindow, this.currentWindow);
                    commandCollection.Scale01 = PdfNumberReader.ReadF2Dot14(currentWindow, this.currentWindow);
                    commandCollection.Scale10 = PdfNumberReader.ReadF2Dot14(currentWindow, this.currentWindow);
                    commandCollection.YScale = PdfNumberReader.ReadF2Dot14(currentWindow, this.currentWindow);
                }
            } while ((DeleteFile & 0x20) != 0);
            // The matrix values are reset for each component, so a component without its own
            // scale or offset uses the identity.
            int DeleteTask;
            for (int CreatePages = 0; CreatePages < OpenWindow.Count; CreatePages++)
            {
                commandCollection = OpenWindow[CreatePages];
                double HideAllCondition = 1; double FormatEngine = 0; double ModelEngine = 0; double UpdateToolbar = 1; double AdjustToolbar = 0; double ResetEngine = 0;
                DeleteTask = commandCollection.GlyphIndex;
                // The arguments become an offset only under flag 2; otherwise the offset stays 0.
                if ((commandCollection.Flags & 2) == 2) { AdjustToolbar = commandCollection.Argument1; ResetEngine = commandCollection.Argument2; }
                if ((commandCollection.Flags & 8) == 8 || (commandCollection.Flags & 0x40) == 0x40) { HideAllCondition = commandCollection.XScale; UpdateToolbar = commandCollection.YScale; }
                // With the 2 by 2 form the arguments are used as an offset whether or not flag 2
                // is set.
                if ((commandCollection.Flags & 0x80) == 0x80 || commandCollection.Flags == 0x110F) { AdjustToolbar = commandCollection.Argument1; ResetEngine = commandCollection.Argument2; HideAllCondition = commandCollection.XScale; FormatEngine = commandCollection.Scale01; ModelEngine = commandCollection.Scale10; UpdateToolbar = commandCollection.YScale; }
                PdfMatrix timerConnection = new PdfMatrix(HideAllCondition, FormatEngine, ModelEngine, UpdateToolbar, AdjustToolbar, ResetEngine);
                // Combines with the parent component's matrix, so transforms of nested composites
                // accumulate.
                if (caption != null) { timerConnection.Multiply(caption); }
                // Each index is added to generatorCount before descending and removed afterwards.
                // The same component may therefore appear twice side by side, but a cycle such as
                // A using B using A stops at the second A. As at the top level, a glyph of 10
                // bytes or fewer, or one starting past the data, is skipped, and the contour count
                // picks simple or composite decoding.
                if (DeleteTask >= 0 && DeleteTask < managerLength.Length) { if (!generatorCount.Contains(DeleteTask)) { bool DetailActivity = generatorCount.Add(DeleteTask); uint equipmentDetails = managerLength[DeleteTask], networkInfo = managerLength[DeleteTask + 1]; if (networkInfo > equipmentDetails + 10 && equipmentDetails < currentWindow.Length) { long InitTemplate = currentWindow.Seek(managerLength[DeleteTask], SeekOrigin.Begin); short ListServices = PdfNumberReader.ReadShort(currentWindow, this.currentWindow); if (ListServices > 0) { long CheckWindow = currentWindow.Seek(-2, SeekOrigin.Current); colorSet.TestDisk(); this.ViewConnection(currentWindow, managerLength, DeleteTask, currentMessage, timerConnection, colorSet); } else { this.IncreaseControl(currentWindow, managerLength, currentMessage, timerConnection, colorSet, generatorCount); } } bool CancelCondition = generatorCount.Remove(DeleteTask); } }
            }
        }

        /// <summary>
        /// Traces contours from decoded points: currentWindow holds contour end indices,
        /// managerLength the points, and currentMessage flags whose lowest bit marks an on-curve
        /// point. An off-curve point is passed to DeleteMenu as a control point together with the
        /// next point, and consecutive off-curve points are split at their midpoint. The method
        /// returns false, with the path unfinished, when a contour's first flag has low bits equal
        /// to 2.
        /// </summary>
        private bool ViewQueue(ushort[] currentWindow, PdfPoint[] managerLength, byte[] currentMessage, ExtensibleGraphicPath caption)
        {
            // Index of the first point of the current contour.
            int UpdateServer = 0;
            for (int UpdateApi = 0; UpdateApi < currentWindow.Length; UpdateApi++)
            {
                bool closeSegment = true;
                int CreateArchive = currentWindow[UpdateApi];
                double CreateDirectory = managerLength[UpdateServer].X, ServerManager = managerLength[UpdateServer].Y;
                double RecepieApi = managerLength[CreateArchive].X, ApplicationManager = managerLength[CreateArchive].Y;
                double PropertyExtension = CreateDirectory, DeleteFolderB = ServerManager;
                byte ManagerExtension = (byte)(currentMessage[UpdateServer] & 3);
                if (ManagerExtension == 2) { return false; }
                if (ManagerExtension == 0)
                {
                    // For an off-curve first point, the contour starts from its last point when
                    // that point is on-curve, and that point is dropped from the walk. Otherwise
                    // it starts from the midpoint of the first and last points, so (0,0) and
                    // (10,20) give (5,10).
                    if ((currentMessage[CreateArchive] & 3) == 1) { CreateDirectory = RecepieApi; ServerManager = ApplicationManager; CreateArchive--; }
                    else { CreateDirectory = (CreateDirectory + RecepieApi) / 2; ServerManager = (ServerManager + ApplicationManager) / 2; RecepieApi = CreateDirectory; ApplicationManager = ServerManager; }
                    // Steps back so the walk below revisits the first point as a control point.
                    UpdateServer--;
                }
                // Opens the contour at its start point.
                caption.SelectNode(CreateDirectory, ServerManager);
                while (UpdateServer < CreateArchive)
                {
                    UpdateServer++;
                    ManagerExtension = (byte)(currentMessage[UpdateServer] & 3);
                    if (ManagerExtension == 1) { caption.SaveSelection(managerLength[UpdateServer].X, managerLength[UpdateServer].Y); }
                    else if (ManagerExtension == 0)
                    {
                        bool PropertyWindow = false;
                        // Starts a run of off-curve points: each pair is joined through its
                        // midpoint, and the run ends at the next on-curve point.
                        PropertyExtension = managerLength[UpdateServer].X; DeleteFolderB = managerLength[UpdateServer].Y;
                        while (UpdateServer < CreateArchive)
                        {
                            UpdateServer++;
                            ManagerExtension = (byte)(currentMessage[UpdateServer] & 3);
                            double AddFolder = managerLength[UpdateServer].X, ConnectAdapter = managerLength[UpdateServer].Y;
                            if (ManagerExtension == 1) { caption.DeleteMenu(PropertyExtension, DeleteFolderB, AddFolder, ConnectAdapter); PropertyWindow = true; break; }
                            else if (ManagerExtension != 0) { return false; }
                            double OpenSave = (PropertyExtension + AddFolder) / 2, RenameFolder = (DeleteFolderB + ConnectAdapter) / 2;
                            caption.DeleteMenu(PropertyExtension, DeleteFolderB, OpenSave, RenameFolder);
                            PropertyExtension = AddFolder; DeleteFolderB = ConnectAdapter;
                        }
                        if (PropertyWindow) { continue; }
                        // The run reached the contour end while still off-curve, so the curve
                        // closes onto the start point and no closing line is added.
                        caption.DeleteMenu(PropertyExtension, DeleteFolderB, CreateDirectory, ServerManager);
                        closeSegment = false;
                        break;
                    }
                    else
                    {
                        // This form needs a second point of the same kind. Two control points and
                        // an end point go to ListPartition, and the end is the start point when
                        // the contour runs out.
                        if (UpdateServer + 1 > CreateArchive || (currentMessage[UpdateServer + 1] & 3) != 2) { return false; }
                        UpdateServer += 2;
                        double FolderBrowser = managerLength[UpdateServer - 2].X,OpenDirectory = managerLength[UpdateServer - 2].Y;
                        double FolderEditor = managerLength[UpdateServer - 1].X,SaveArchive = managerLength[UpdateServer - 1].Y;
                        if (UpdateServer <= CreateArchive)
                        {
                            double AuditServer = managerLength[UpdateServer].X, PostServer = managerLength[UpdateServer].Y;
                            caption.ListPartition(FolderBrowser, OpenDirectory,FolderEditor, SaveArchive, AuditServer, PostServer);
                        }
                        else
                        {
                            caption.ListPartition(FolderBrowser, OpenDirectory,FolderEditor, SaveArchive, CreateDirectory, ServerManager);
                            closeSegment = false;
                            break;
                        }
                    }
                }
                // Contours that end on an on-curve point are closed by a straight line back to the
                // start.
                if (closeSegment) { caption.SaveSelection(CreateDirectory, ServerManager); }
                // The next contour begins right after this end point.
                UpdateServer = currentWindow[UpdateApi] + 1;
            }
            // Called once after all contours; returning true tells ViewConnection to keep the
            // path.
            caption.ConnectStub();
            caption.JoinFile();
            return true;
        }
    }
}
