/*
 * Loads an OpenType font from a stream, copies its metrics into fields inherited from
 * ReferenceHelper, and answers glyph width, glyph name and cmap lookups from the loaded tables.
 * ChangeNetwork is a static check on a stream's leading value and stands apart from the rest.
 * AttachActivator parses the font into querySet and either returns the CFF table's raw bytes or
 * fills in the metric fields through AttachMenuItem. Every instance member that reads querySet
 * needs AttachActivator to have run first, because querySet stays null until then.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DirectoryLayout : ReferenceHelper
    {
        /// <summary>
        /// Set by AttachActivator and read by every lookup member afterwards.
        /// </summary>
        private OtfFont querySet;

        internal DirectoryLayout()
        {
            activeVariable = SolutionConverter.variableID;
        }

        internal OtfFont SelectEditor
        {
            get { return querySet; }
        }

        /// <summary>
        /// Yields null rather than an empty array when the font carries no cmap table, so callers
        /// must check for null.
        /// </summary>
        internal override OtfEncodingRecordTable[] LoadConnection
        {
            get
            {
                if (querySet.CmapTable == null)
                {
                    return null;
                }

                return querySet.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads the leading value with an 8-byte scratch buffer and accepts six fixed constants;
        /// any other value gives false.
        /// </summary>
        internal static bool ChangeNetwork(Stream variableID)
        {
            byte[] variableRequest = new byte[8];

            long variableResponse = PdfNumberReader.ReadUInt(variableID, variableRequest);

            if ((variableResponse == 65536L) || (variableResponse == 1953784678L) || (variableResponse == 1330926671L) || (variableResponse == 1953658213L) || (variableResponse == 1954115633L))
            {
                return true;
            }

            return variableResponse == 131072L;
        }

        internal byte[] AttachActivator(Stream variableID, int categoryHeader)
        {
            int[] variableParam = { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };

            // The int array is the fixed list of table tags handed to the parser, and
            // categoryHeader is passed through unchanged.
            OtfStreamParser variableError = new OtfStreamParser(variableID, categoryHeader, variableParam);

            querySet = variableError.LoadFont();

            // When a CFF table exists its bytes are returned at once, so AttachMenuItem never runs
            // and the metric fields keep their earlier values.
            OtfCffTable variableMax = querySet.GetFontTable(1128678944) as OtfCffTable;

            if (variableMax != null)
            {
                return variableMax.TableData;
            }

            // Metrics are copied only when head, hhea and maxp are all present; otherwise null is
            // returned with no metrics set.
            if ((querySet.HeadTable != null) && (querySet.HheaTable != null) && (querySet.MaxpTable != null))
            {
                AttachMenuItem();
            }

            return null;
        }

        private void AttachMenuItem()
        {
            CleanEmulator = querySet.MaxpTable.NumGlyphs;

            OtfHeadTable variableName = querySet.HeadTable;

            managerInstance = new BoundingBox((int)variableName.XMin, (int)variableName.YMin, (int)variableName.XMax, (int)variableName.YMax);

            urlInstance = variableName.UnitsPerEm;

            OtfHheaTable variableAttribute = querySet.HheaTable;
            keywordsCollection = variableAttribute.Ascender;
            logEnabled = variableAttribute.Descender;
            // Line height is ascender minus descender plus line gap, because the hhea descender is
            // negative. For example, 800 - (-200) + 100 = 1100, and the short cast wraps any
            // result above 32767.
            RebuildDisk = (short)((keywordsCollection - logEnabled) + variableAttribute.LineGap);

            OtfOS2Table variableType = querySet.Os2Table;

            if ((keywordsCollection == 0) && (logEnabled == 0) && (variableType != null))
            {
                if ((variableType.STypoAscender != 0) || (variableType.STypoDescender != 0))
                {
                    keywordsCollection = variableType.STypoAscender;
                    logEnabled = variableType.STypoDescender;
                    filterMap = (short)((keywordsCollection - logEnabled) + variableType.STypoLineGap);
                }
                else
                {
                    keywordsCollection = (short)variableType.UsWinAscent;
                    // The win descent is stored unsigned and is negated here to match the hhea
                    // sign. For example, ascent 900 and descent 250 give 900, -250 and a filterMap
                    // of 1150.
                    logEnabled = (short)-variableType.UsWinDescent;
                    filterMap = (short)(keywordsCollection - logEnabled);
                }
            }

            nextLock = (short)variableAttribute.AdvanceWidthMax;
            sessionPosition = filterMap;

            OtfPostTable variableDocument = querySet.PostTable;

            if (variableDocument != null)
            {
                // Shifts the underline down by half its thickness using integer division. For
                // example, a position of -100 with thickness 50 gives -125.
                activeLog = (short)(variableDocument.UnderlinePosition - (variableDocument.UnderlineThickness / 2));
                uriLength = variableDocument.UnderlineThickness;
            }

            ViewPage();
        }

        protected override GlyphDefinition EditAspect(int variableID, double categoryHeader, ExtensibleGraphicPath urlID)
        {
            DialogToken variableAction = new DialogToken(this);

            // Applies only while bit value 4 of ShowTreeNode is clear. In that case glyph 0
            // becomes -1 when AttachFunction is false, before the request is handed to
            // DialogToken.
            if ((GenerateDatabase.ShowTreeNode & 4) != 4)
            {
                if (variableID == 0)
                {
                    if (!GenerateDatabase.AttachFunction)
                    {
                        variableID = -1;
                    }
                }
            }

            return variableAction.RemoveXmlFile(variableID, GenerateDatabase.AttachFunction, categoryHeader, urlID);
        }

        /// <summary>
        /// Returns -1 for a negative index, an index past the Widths array, or a missing hmtx
        /// table.
        /// </summary>
        internal override int CheckAssembly(int variableID)
        {
            int variableType = -1;

            OtfHmtxTable variableAttribute = querySet.HmtxTable;

            if ((variableAttribute != null) && (variableID >= 0))
            {
                if (variableID < variableAttribute.Widths.Length)
                {
                    variableType = variableAttribute.Widths[variableID];
                }
            }

            return variableType;
        }

        internal override int HidePage(string variableID)
        {
            int variableType = 0;

            OtfPostTable variableDocument = querySet.PostTable;

            if (variableDocument != null)
            {
                // An exact match in the post table's name list wins. Otherwise the name is looked
                // up in the Adobe glyph list, and a nonzero code is mapped through
                // GeneratePackage.
                variableType = Array.IndexOf(variableDocument.GlyphNames, variableID);

                if (variableType == -1)
                {
                    variableType = 0;

                    int variableUri = PdfAdobeGlyphList.LookupGlyphCode(variableID);

                    if (variableUri != 0)
                    {
                        // The ushort cast keeps only the low 16 bits, so a negative result becomes
                        // a large positive index.
                        variableType = (ushort)GeneratePackage(variableUri);
                    }
                }
            }

            // Without a post table, or when neither lookup succeeds, the result is 0.
            return variableType;
        }
    }
}
