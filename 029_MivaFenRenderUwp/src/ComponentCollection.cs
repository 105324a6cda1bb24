/*
 * Serves as the shared base for the font parsers and as their factory. SelectOptions inspects the
 * stream's leading tag and the PDF font subtype, or the font file name when no stream is given,
 * and returns the matching parser already loaded. Subclasses fill the protected metric fields and
 * Cmaps. Glyph requests then go through DeleteNetwork, which caches outlines per glyph index,
 * while EditEmulator and EnableAssistant turn character codes into glyph indices through Cmaps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
    internal class ComponentCollection
    {
        private VectorEditor Editor;
        /// <summary>
        /// Set by subclass constructors and exposed read-only through SelectSelection.
        /// </summary>
        protected AddinDictionary AddinDictionary;
        private int Id;
        private int MessageQueueType;
        private int Priority;
        private int StatusFlags;
        private int ThreadGroup;
        private string ThreadId;
        private string ThreadName;
        private int ThreadState;

        /// <summary>
        /// The cmap record used for every char-code lookup; it stays null until CopyResource or the
        /// ClearEmulator setter assigns one, and until then lookups return 0.
        /// </summary>
        protected OtfEncodingRecordTable Cmaps;
        protected string[] PSNames;
        protected BoundingBox FontBbox;
        protected ushort FontMatrixScale;
        protected short Ascender;
        protected short Descender;
        protected short LineHeight;
        protected short MaxAdvanceWidth;
        protected short BestLineHeight;
        protected short UnderlinePositoin;
        protected short UnderlineThicknes;

        /// <summary>
        /// Keyed only by glyph index, so a cached entry is returned whatever fontSize or path a
        /// later call passes; this class never removes entries.
        /// </summary>
        private Dictionary<int, GlyphDefinition> characterMap;

        internal ComponentCollection()
        {
            this.characterMap = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// The VectorEditor from the most recent DeleteNetwork call; null before the first call.
        /// </summary>
        internal VectorEditor PublishDatabase => this.Editor;

        internal AddinDictionary SelectSelection => this.AddinDictionary;

        /// <summary>
        /// This and the properties down to IncreaseBitmap, apart from ClearStream, each read and
        /// write one field directly with no checks; ListStub, for example, is LineHeight and
        /// EnableComponent is BestLineHeight.
        /// </summary>
        internal int EditDevice
        {
            get => this.Id;
            set => this.Id = value;
        }

        internal int FormatPackage
        {
            get => this.MessageQueueType;
            set => this.MessageQueueType = value;
        }

        internal int DisposeProcess
        {
            get => this.Priority;
            set => this.Priority = value;
        }

        internal int ConnectBuilder
        {
            get => this.StatusFlags;
            set => this.StatusFlags = value;
        }

        internal int FindActivity
        {
            get => this.ThreadGroup;
            set => this.ThreadGroup = value;
        }

        internal string ReduceNode
        {
            get => this.ThreadId;
            set => this.ThreadId = value;
        }

        internal string FreeDirectory
        {
            get => this.ThreadName;
            set => this.ThreadName = value;
        }

        internal int ExitForm
        {
            get => this.ThreadState;
            set => this.ThreadState = value;
        }

        /// <summary>
        /// Subclasses that call CopyResource must override this, because the base getter throws
        /// NotSupportedException.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] ClearStream => throw new NotSupportedException();

        internal virtual OtfEncodingRecordTable ClearEmulator
        {
            get => this.Cmaps;
            set => this.Cmaps = value;
        }

        internal virtual string[] ExtractActivator
        {
            get => this.PSNames;
            set => this.PSNames = value;
        }

        internal BoundingBox UncheckPage
        {
            get => this.FontBbox;
            set => this.FontBbox = value;
        }

        internal ushort EditServer
        {
            get => this.FontMatrixScale;
            set => this.FontMatrixScale = value;
        }

        internal short ClosePartition
        {
            get => this.Ascender;
            set => this.Ascender = value;
        }

        internal short ExitFile
        {
            get => this.Descender;
            set => this.Descender = value;
        }

        internal short ListStub
        {
            get => this.LineHeight;
            set => this.LineHeight = value;
        }

        internal short CloseTextFile
        {
            get => this.MaxAdvanceWidth;
            set => this.MaxAdvanceWidth = value;
        }

        internal short EnableComponent
        {
            get => this.BestLineHeight;
            set => this.BestLineHeight = value;
        }

        internal short ResolveDisk
        {
            get => this.UnderlinePositoin;
            set => this.UnderlinePositoin = value;
        }

        internal short IncreaseBitmap
        {
            get => this.UnderlineThicknes;
            set => this.UnderlineThicknes = value;
        }

        internal static ComponentCollection SelectOptions(Stream stream, string fontSubType, string fontFileName, int bufferSize, bool fontFileInMemory, bool isSymbolic)
        {
            // Stays null, and null is returned, when the stream holds an sfnt font whose required
            // table is missing or invalid.
            ComponentCollection fontParser = null;

            if (stream != null)
            {
                // Saved so that the position can be reset after the detection calls and before
                // each parser reads.
                long currentPosition = stream.Position;

                if (ActivatorEventArgs.TestAssembly(stream)) // TrueType font file.
                {
                    stream.Position = currentPosition;

                    ActivatorEventArgs ttfParser = new ActivatorEventArgs();

                    // getting glyf and loca tables for embeded truetype fonts
                    // or the CFF data for OpenType CFF fonts

                    byte[] fontData = ttfParser.UpdateClient(stream, bufferSize);

                    // bufferSize was passed as the stream length; a null result means TrueType
                    // outlines rather than CFF data.
                    if (fontData == null)
                    {
                        // The ActivatorEventArgs parser is kept only if this table exists and
                        // reports IsValid.
                        OtfTable glyfTable = ttfParser.UnregisterXmlFile.GetFontTable(1819239265);

                        if (glyfTable != null)
                        {
                            if (glyfTable.IsValid)
                            {
                                fontParser = ttfParser;
                            }
                        }
                    }
                    else
                    {
                        // The CFF bytes pulled from the sfnt wrapper are parsed from a
                        // MemoryStream over them, not from the original stream.
                        MemoryStream outstream = new MemoryStream(fontData);

                        ConditionInfo otfParser = new ConditionInfo();

                        otfParser.UpdateClient(outstream, true);

                        fontParser = otfParser;
                    }
                }
                else
                {
                    stream.Position = currentPosition;

                    if (AspectLoader.JoinStream(stream))
                    {
                        stream.Position = currentPosition;

                        AspectLoader t2Parser = new AspectLoader();

                        t2Parser.UpdateClient(stream);

                        fontParser = t2Parser;
                    }
                    else if (fontSubType == "/CIDFontType0C" || fontSubType == "/Type1C" || fontSubType == "/OpenType") //  "OpenType" OpenType CFF
                    {
                        stream.Position = currentPosition;

                        ConditionInfo fontTable = new ConditionInfo();

                        fontTable.UpdateClient(stream, true);

                        fontParser = fontTable;
                    }
                    else if (fontSubType == "/CIDFontType0")
                    {
                        stream.Position = currentPosition;

                        AspectLoader type2 = new AspectLoader();
                        type2.UpdateClient(stream);

                        fontParser = type2;
                    }
                    else
                    {
                        // This branch ignores the stream and loads from fontFileName.
                        ControlService fontTable = new ControlService();
                        fontTable.UpdateClient(fontFileName);
                        fontParser = fontTable;
                    }
                }
            }
            else if (fontSubType == "/Type3")
            {
                // Type3 fonts get a PathOptions and no load call.
                fontParser = new PathOptions();
            }
            else if (ConnectionFactory.AttachSelection(fontFileName) && !fontFileInMemory && fontSubType != "/TrueType" && isSymbolic)
            {
                ConnectionFactory ttfParser = new ConnectionFactory();
                ttfParser.UpdateClient(fontFileName);
                fontParser = ttfParser;
            }
            else
            {
                ControlService ttfParser = new ControlService();

                ttfParser.UpdateClient(fontFileName);

                // A non-null ConditionInfo from Reduce replaces the ControlService as the result;
                // otherwise the ControlService itself is returned.
                ConditionInfo otfParser = ttfParser.Reduce();

                if (otfParser != null)
                {
                    fontParser = otfParser;
                }
                else
                {
                    fontParser = ttfParser;
                }
            }

            return fontParser;
        }

        internal virtual int DeployDockingPane(string glyphName)
        {
            return 0;
        }

        /// <summary>
        /// Tries the code as given, then two fallbacks that run only while the result is still 0.
        /// Example: an unmapped 0x41 is retried as 0xF000 + 0x41 = 0xF041. An unmapped 0x22EF is
        /// not below 0x1000, so only the second fallback applies, trying 0x2026.
        /// </summary>
        internal int EditEmulator(int charCode)
        {
            int glyphIndex = this.EnableAssistant(charCode);

            if (glyphIndex == 0 && charCode < 0x1000)
            {
                glyphIndex = this.EnableAssistant(0xF000 + charCode);
            }

            if (glyphIndex == 0 && charCode == 0x22EF)
            {
                glyphIndex = this.EnableAssistant(0x2026);
            }

            return glyphIndex;
        }

        /// <summary>
        /// Returns 0 when Cmaps is null or the code is absent, so a code truly mapped to glyph 0
        /// looks like a miss to EditEmulator.
        /// </summary>
        internal virtual int EnableAssistant(int charCode)
        {
            int index = 0;

            if (this.Cmaps != null)
            {
                if (this.Cmaps.EncodingMap.ContainsKey(charCode))
                {
                    index = this.Cmaps.EncodingMap[charCode];
                }
                else
                {
                    // Codes 150 and 151 get a second try at 0x2013 and 0x2014 respectively; any
                    // other missing code stays 0.
                    if (charCode == 150)
                    {
                        if (this.Cmaps.EncodingMap.ContainsKey(0x2013))
                        {
                            index = this.Cmaps.EncodingMap[0x2013];
                        }
                    }
                    else if (charCode == 151)
                    {
                        if (this.Cmaps.EncodingMap.ContainsKey(0x2014))
                        {
                            index = this.Cmaps.EncodingMap[0x2014];
                        }
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Only a cache miss calls ExtractDisk, and its result is stored even when null, so a
        /// failed build is not retried.
        /// </summary>
        internal GlyphDefinition DeleteNetwork(int glyphIndex, VectorEditor fontType, double fontSize, ExtensibleGraphicPath path)
        {
            // Stored before the cache check, so ExtractDisk and the PublishDatabase reads in
            // subclasses see this caller's VectorEditor.
            this.Editor = fontType;

            if (this.characterMap.ContainsKey(glyphIndex))
            {
                return this.characterMap[glyphIndex];
            }

            GlyphDefinition glyph = this.ExtractDisk(glyphIndex, fontSize, path);
            this.characterMap[glyphIndex] = glyph;

            return glyph;
        }

        protected virtual GlyphDefinition ExtractDisk(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
        {
            throw new NotSupportedException();
        }

        internal virtual int DisposeRegistry(int glyphIndex)
        {
            return -1;
        }

        /// <summary>
        /// Picks Cmaps from ClearStream in two passes. Each pass scans from the last record to the
        /// first and stops at the first Unicode record with a non-empty map. The first pass accepts
        /// only platform/encoding 3/10 or 0/4, and the second accepts any Unicode record. If
        /// nothing qualifies, or ClearStream is null, Cmaps keeps its previous value.
        /// </summary>
        internal void CopyResource()
        {
            // find Microsoft UNICODE encoding first

            if (this.ClearStream != null)
            {
                for (int p = this.ClearStream.Length - 1; p >= 0; p--)
                {
                    if (this.ClearStream[p] != null)
                    {
                        if (this.ClearStream[p].Encoding == PdfFontEncoding.Unicode)
                        {
                            // Example: a Unicode record with platform 3 and encoding 1 fails both
                            // pairs and is skipped here, though the second loop may still pick it.
                            if (this.ClearStream[p].PlatformID != 3 || this.ClearStream[p].EncodingID != 10)
                            {
                                if (this.ClearStream[p].PlatformID != 0 || this.ClearStream[p].EncodingID != 4)
                                {
                                    continue;
                                }
                            }

                            // encoding has map - no need to look for other encodings

                            if (this.ClearStream[p].EncodingMap.Count > 0)
                            {
                                this.Cmaps = this.ClearStream[p];
                                return;
                            }
                        }
                    }
                }

                // Microsoft UNCOIDE encoding not found, than try to find any UNICODE.

                for (int q = this.ClearStream.Length - 1; q >= 0; q--)
                {
                    if (this.ClearStream[q] != null)
                    {
                        if (this.ClearStream[q].Encoding == PdfFontEncoding.Unicode)
                        {
                            // encoding has map - no need to look for other encodings
                            if (this.ClearStream[q].EncodingMap.Count > 0)
                            {
                                this.Cmaps = this.ClearStream[q];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
