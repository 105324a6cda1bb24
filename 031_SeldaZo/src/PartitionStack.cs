/*
 * Loads an installed system font into an OtfFont and exposes its widths, glyph-name lookup,
 * encoding records and outlines through the QueueProvider overrides. RemoveControl(string) picks
 * the font by name: it normalizes the name, maps it through a static table of families, opens the
 * matching WPF glyph typeface and parses its stream with RemoveControl(Stream, int). That parse
 * keeps the OtfFont. For fonts without CFF data, ReduceMethod then copies metrics from the head,
 * hhea, OS/2 and post tables into inherited fields. SelectNode produces outlines through
 * FormService.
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

namespace SeldaZo
{
    internal class PartitionStack : QueueProvider
    {
        private OtfFont fontCollection;

        /// <summary>
        /// Maps lowercase lookup keys to WPF font family names; the static constructor fills it
        /// once for all instances.
        /// </summary>
        private static Dictionary<string, string> rootQuery;

        internal PartitionStack()
        {
            this.fontHandle = ConfigService.generator;
        }

        static PartitionStack()
        {
            rootQuery = new Dictionary<string, string>();

            // Each installed family is keyed by its source name, lowercased and with the
            // ShowStub(43642) text removed, matching keys that RemoveControl(string) strips the
            // same way.
            foreach (System.Windows.Media.FontFamily item in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                rootQuery[item.Source.Replace(ConditionSet.ShowStub(43642), "").ToLower()] = item.Source;
            }

            rootQuery[ConditionSet.ShowStub(45643)] = ConditionSet.ShowStub(45654);
            rootQuery[ConditionSet.ShowStub(45685)] = ConditionSet.ShowStub(45706);
            rootQuery[ConditionSet.ShowStub(45729)] = ConditionSet.ShowStub(45706);
            rootQuery[ConditionSet.ShowStub(45744)] = ConditionSet.ShowStub(44173);

            // This entry is added only when no installed family already produced the key.
            if (!rootQuery.ContainsKey(ConditionSet.ShowStub(45763)))
            {
                rootQuery[ConditionSet.ShowStub(45763)] = ConditionSet.ShowStub(45782);
            }
        }

        internal OtfFont ResolveImage
        {
            get { return this.fontCollection; }
        }

        internal override OtfEncodingRecordTable[] OpenBitmap
        {
            get
            {
                // Null when the loaded font has no cmap table; a font must be loaded before this
                // is read.
                if (this.fontCollection.CmapTable == null)
                {
                    return null;
                }

                return this.fontCollection.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Accepts the stream only when its leading unsigned integer is one of six signature
        /// values.
        /// </summary>
        internal static bool FindPlugin(Stream generator)
        {
            var signature = PdfNumberReader.ReadUInt(generator, new byte[8]);
            return (signature == 0x00010000 || signature == 0x74727565 || signature == 0x4F54544F || signature == 0x74797031 || signature == 0x74746366 || signature == 0x00020000);
        }

        internal byte[] RemoveControl(Stream generator, int currentManager)
        {
            // Table identifiers handed to OtfStreamParser along with the stream and
            // currentManager.
            int[] lockCheckHandles = new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
            OtfStreamParser scheduleHandler = new OtfStreamParser(generator, currentManager, lockCheckHandles);
            this.fontCollection = scheduleHandler.LoadFont();

            OtfCffTable cffTable = this.fontCollection.GetFontTable(1128678944) as OtfCffTable;

            // A font with this table returns the table's raw bytes and skips metrics. Otherwise
            // the method returns null, after running ReduceMethod when head, hhea and maxp are all
            // present.
            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            if ((this.fontCollection.HeadTable != null) && (this.fontCollection.HheaTable != null) && (this.fontCollection.MaxpTable != null))
            {
                this.ReduceMethod();
            }

            return null;
        }

        /// <summary>
        /// Copies glyph count, bounding box, units per em, ascent, descent and line height from the
        /// loaded tables. With ascender 800, descender -200 and line gap 90, UpdateVector is 800 +
        /// 200 + 90 = 1090.
        /// </summary>
        private void ReduceMethod()
        {
            this.RegisterFile = this.fontCollection.MaxpTable.NumGlyphs;

            OtfHeadTable headTable = this.fontCollection.HeadTable;
            this.queryLength = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
            this.managerHeader = headTable.UnitsPerEm;

            OtfHheaTable hheaTable = this.fontCollection.HheaTable;
            this.previousReason = hheaTable.Ascender;
            this.urlPosition = hheaTable.Descender;
            this.UpdateVector = (short)(this.previousReason - this.urlPosition + hheaTable.LineGap);

            OtfOS2Table os2Table = this.fontCollection.Os2Table;
            // When hhea gives zero ascent and descent, the OS/2 typographic values are used if
            // either is nonzero. Otherwise the Windows values are used, with the descent negated:
            // ascent 900 and descent 300 give 900, -300 and 1200.
            if ((this.previousReason == 0) && (this.urlPosition == 0))
            {
                if ((os2Table != null) && (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0))
                {
                    this.previousReason = os2Table.STypoAscender;
                    this.urlPosition = os2Table.STypoDescender;
                    this.variableHandle = (short)(this.previousReason - this.urlPosition + os2Table.STypoLineGap);
                }
                else if (os2Table != null)
                {
                    this.previousReason = (short)os2Table.UsWinAscent;
                    this.urlPosition = (short)-os2Table.UsWinDescent;
                    this.variableHandle = (short)(this.previousReason - this.urlPosition);
                }
            }

            this.lineToken = (short)hheaTable.AdvanceWidthMax;
            this.windowID = this.variableHandle;

            OtfPostTable postTable = this.fontCollection.PostTable;
            if (postTable != null)
            {
                // The underline value is shifted down by half the thickness: position -100 and
                // thickness 50 give -125.
                this.handlerHandle = (short)(postTable.UnderlinePosition - (postTable.UnderlineThickness / 2));
                this.propStoreID = postTable.UnderlineThickness;
            }

            this.ConnectLine();
        }

        /// <summary>
        /// Glyph 0 becomes -1 only when bit 4 of GenerateStream.NavigateBuilder is clear and
        /// GenerateStream.EditSolution is false; every other index reaches FormService unchanged.
        /// </summary>
        protected override GlyphDefinition SelectNode(int generator, double currentManager, ExtensibleGraphicPath parentAddress)
        {
            var fontProvider = new FormService(this);
            if (!((GenerateStream.NavigateBuilder & 4) == 4))
            {
                if (generator == 0)
                {
                    if (!GenerateStream.EditSolution)
                    {
                        generator = -1;
                    }
                }
            }

            return fontProvider.ConnectPath(generator, GenerateStream.EditSolution, currentManager, parentAddress);
        }

        /// <summary>
        /// Returns the hmtx advance width for an in-range glyph index, or -1 when the table is
        /// missing or the index falls outside it.
        /// </summary>
        internal override int NavigateTreeNode(int generator)
        {
            int currentWidth = -1;
            OtfHmtxTable hmtxTable = this.fontCollection.HmtxTable;
            if (hmtxTable != null)
            {
                if (generator >= 0 && generator < hmtxTable.Widths.Length)
                {
                    currentWidth = hmtxTable.Widths[generator];
                }
            }

            return currentWidth;
        }

        /// <summary>
        /// Looks the name up in the post table's glyph names. If it is absent, the name is mapped
        /// through the Adobe glyph list and ViewDirectory. Returns 0 when there is no post table or
        /// when the glyph list yields 0.
        /// </summary>
        internal override int RegisterToolbar(string generator)
        {
            int returnValue = 0;

            if (this.fontCollection.PostTable != null)
            {
                returnValue = Array.IndexOf(this.fontCollection.PostTable.GlyphNames, generator);

                if (returnValue == -1)
                {
                    returnValue = 0;
                    var unicode = PdfAdobeGlyphList.LookupGlyphCode(generator);
                    if (unicode != 0)
                    {
                        returnValue = (ushort)this.ViewDirectory(unicode);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Normalizes a font name and loads the best matching installed face into this instance.
        /// For example, "XYZ+Name-Bold" has '-' turned into ',' and is cut at the first comma to
        /// "XYZ+Name", then loses everything through '+', leaving "Name".
        /// </summary>
        internal void RemoveControl(string generator)
        {
            // The first character is dropped when the name starts with the ShowStub(1) text.
            if (generator.StartsWith(ConditionSet.ShowStub(1)))
            {
                generator = generator.Substring(1);
            }

            // Three keys are taken before any trimming: the full lowercase name, and that name
            // with either the ShowStub(38364) or the ShowStub(43642) text removed.
            string lowerName = generator.ToLower();
            string alternateStyle = lowerName.Replace(ConditionSet.ShowStub(38364), "");
            string lowerNameAlt = lowerName.Replace(ConditionSet.ShowStub(43642), "");

            generator = generator.Replace('-', ',');

            // Style flags are read from the whole name after the '-' replacement, before the
            // family part is cut out.
            bool bold_flag = !(generator.IndexOf(ConditionSet.ShowStub(38266)) == -1) ? true : false;
            bool italic_flag = (generator.IndexOf(ConditionSet.ShowStub(45578)) != -1) ||
                (generator.IndexOf(ConditionSet.ShowStub(45591)) != -1) ? true : false;

            int nAt = generator.IndexOf(',');
            if (nAt != -1)
            {
                generator = generator.Substring(0, nAt);
            }

            nAt = generator.IndexOf('+');
            if (nAt != -1)
            {
                generator = generator.Substring(nAt + 1);
            }

            // The suffix trims remove fixed lengths of 2, 2, 6 and 4 characters, in this order;
            // only the last two also trim spaces.
            if (generator.EndsWith(ConditionSet.ShowStub(45606)))
            {
                generator = generator.Remove(generator.Length - 2, 2);
            }

            if (generator.EndsWith(ConditionSet.ShowStub(45611)))
            {
                generator = generator.Remove(generator.Length - 2, 2);
            }

            if (generator.EndsWith(ConditionSet.ShowStub(45578)))
            {
                generator = generator.Remove(generator.Length - 6, 6).Trim();
            }

            if (generator.EndsWith(ConditionSet.ShowStub(38266)))
            {
                generator = generator.Remove(generator.Length - 4, 4).Trim();
            }

            string lowerGenerator = generator.Replace(ConditionSet.ShowStub(43642), "").ToLower();

            // An empty name maps to ShowStub(45616). Otherwise the untrimmed keys are tried first,
            // then the trimmed name without ShowStub(43642), then the trimmed name lowercased.
            // Anything unmatched falls back to ShowStub(44173).
            if (generator == "")
            {
                generator = ConditionSet.ShowStub(45616);
            }
            else if (rootQuery.ContainsKey(lowerName))
            {
                generator = rootQuery[lowerName];
            }
            else if (rootQuery.ContainsKey(alternateStyle))
            {
                generator = rootQuery[alternateStyle];
            }
            else if (rootQuery.ContainsKey(lowerNameAlt))
            {
                generator = rootQuery[lowerNameAlt];
            }
            else if (rootQuery.ContainsKey(lowerGenerator))
            {
                generator = rootQuery[lowerGenerator];
            }
            else if (rootQuery.ContainsKey(generator.ToLower()))
            {
                generator = rootQuery[generator.ToLower()];
            }
            else
            {
                generator = ConditionSet.ShowStub(44173);
            }

            var fontFamily = new System.Windows.Media.FontFamily(generator);
            var fontStyle = italic_flag ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            var fontWeight = bold_flag ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
            var typeface = new System.Windows.Media.Typeface(fontFamily, fontStyle, fontWeight, System.Windows.FontStretches.Medium);
            System.Windows.Media.GlyphTypeface gt;

            // The face's stream is parsed from offset 0 and then closed. If WPF cannot build a
            // glyph typeface, the ShowStub(44173) family with the same style and weight is tried,
            // and if that also fails nothing is loaded.
            if (typeface.TryGetGlyphTypeface(out gt))
            {
                var stream = gt.GetFontStream();
                byte[] returnValue = this.RemoveControl(stream, 0);
                stream.Close();
                stream = null;
            }
            else //fallback font
            {
                var typeface2 = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(ConditionSet.ShowStub(44173)), fontStyle, fontWeight, System.Windows.FontStretches.Medium);
                if (typeface2.TryGetGlyphTypeface(out gt))
                {
                    var stream = gt.GetFontStream();
                    byte[] returnValue = this.RemoveControl(stream, 0);
                    stream.Close();
                }
            }
        }
    }
}
