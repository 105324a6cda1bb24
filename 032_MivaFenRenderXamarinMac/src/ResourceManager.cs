/*
 * Loads an OpenType font from a stream and exposes it through the PluginResolver members. When
 * LoadEmulator finds a CFF table, it returns that table's raw data. Otherwise ProcessAssistant
 * copies the glyph count, bounding box, units per em, vertical and underline metrics into
 * inherited fields. Outlines, advance widths and name lookups all read the parsed font, so
 * LoadEmulator must run before them.
 */
using System;
using System.Collections.Concurrent;
using System.IO;

#region Mivoza

using MivaFen.Services;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Core.Encodings;
#endregion

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ResourceManager : PluginResolver
    {
        private OtfFont logSet;

        internal ResourceManager()
        {
            this.handlerID = StreamDictionary.dataAvailable;
        }

        internal OtfFont DisposeCondition
        {
            get { return this.logSet; }
        }

        internal override OtfEncodingRecordTable[] NavigateReference
        {
            get
            {
                if (this.logSet.CmapTable == null)
                {
                    return null;
                }

                return this.logSet.CmapTable.EncodingRecords;
            }
        }

        internal static bool DeploySelection(Stream dataAvailable)
        {
            // The first four bytes are read as an unsigned value and compared against a fixed set
            // of accepted values; any other value returns false. The stream is left past those
            // bytes.
            long num = PdfNumberReader.ReadUInt(dataAvailable, new byte[8]);
            if (num != 65536L && num != 1953784678L && num != 1330926671L && num != 1953658213L && num != 1954115633L)
            {
                return (num == 131072L);
            }

            return true;
        }

        internal byte[] LoadEmulator(Stream dataAvailable, int wrapperEnabled)
        {
            // Table identifiers handed to the parser; the last one is also the identifier looked
            // up below for CFF data.
            int[] tables = new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
            OtfStreamParser otfParser = new OtfStreamParser(dataAvailable, wrapperEnabled, tables);
            this.logSet = otfParser.LoadFont();
            OtfCffTable cffTable = this.logSet.GetFontTable(1128678944) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            // A null return means no CFF table was found and the inherited metrics were filled
            // instead.
            this.ProcessAssistant();
            return null;
        }

        private void ProcessAssistant()
        {
            this.ViewDatabase = this.logSet.MaxpTable.NumGlyphs;
            
            OtfHeadTable headTable = this.logSet.HeadTable;
            this.currentContainer = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
            this.nodeEnabled = headTable.UnitsPerEm;

            OtfHheaTable hheaTable = this.logSet.HheaTable;
            this.namesID = hheaTable.Ascender;
            this.reasonInstance = hheaTable.Descender;
            // Line height is ascent minus descent plus line gap: ascender 800, descender -200 and
            // gap 90 give 1090.
            this.AllocatePage = (short)(this.namesID - this.reasonInstance + hheaTable.LineGap);

            OtfOS2Table os2Table = this.logSet.Os2Table;
            // OS/2 values are used only when hhea gives zero ascent and descent. The typographic
            // values are used if either is non-zero; otherwise the Windows values are used, and
            // their descent is stored positive, so it is negated.
            if (this.namesID == 0 && this.reasonInstance == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    this.namesID = os2Table.STypoAscender;
                    this.reasonInstance = os2Table.STypoDescender;
                    this.propStoreEnabled = (short)(this.namesID - this.reasonInstance + os2Table.STypoLineGap);
                }
                else
                {
                    this.namesID = (short)os2Table.UsWinAscent;
                    this.reasonInstance = (short)(-os2Table.UsWinDescent);
                    this.propStoreEnabled = (short)(this.namesID - this.reasonInstance);
                }
            }

            this.valuesList = (short)hheaTable.AdvanceWidthMax;
            // propStoreEnabled is assigned only in the fallback above, so otherwise this copies
            // whatever it already held.
            this.sessionLength = this.propStoreEnabled;
            OtfPostTable postTable = this.logSet.PostTable;
            if (postTable != null)
            {
                // Underline position minus half the thickness, using integer division: position
                // -100 and thickness 50 give -125.
                this.childCategory = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                this.filterList = postTable.UnderlineThickness;
            }
            // Runs only after all metric fields above are set.
            this.ToggleFile();
        }

        protected override GlyphDefinition ReduceConfig(int dataAvailable, double wrapperEnabled, ExtensibleGraphicPath timerList)
        {
           ProjectContext a = new ProjectContext(this);
            // Glyph 0 becomes -1 unless OpenIcon.AllocateTemplate has bit 4 set or
            // OpenIcon.ToggleTextFile is true. A fresh ProjectContext per call gives each outline
            // its own recursion set and scratch buffer.
            if (!((OpenIcon.AllocateTemplate & 4) == 4))
            {
                if (dataAvailable == 0)
                {
                    if (!OpenIcon.ToggleTextFile)
                    {
                        dataAvailable = -1;
                    }
                }
            }

            return a.LoadTextFile(dataAvailable, OpenIcon.ToggleTextFile, wrapperEnabled, timerList);
        }

        internal override int PrintRegistry(int dataAvailable)
        {
            int result = -1;
            OtfHmtxTable hmtxTable = this.logSet.HmtxTable;
            // Returns -1 when there is no hmtx table or the index falls outside its width array.
            if (hmtxTable != null && dataAvailable >= 0 && dataAvailable < hmtxTable.Widths.Length)
            {
                result = (int)hmtxTable.Widths[dataAvailable];
            }
            return result;
        }

        internal override int SearchMethod(string dataAvailable)
        {
            int num = 0;
            if (this.logSet.PostTable != null)
            {
                // The post table's glyph names give the index directly. Failing that, the name is
                // mapped to a code point through the Adobe glyph list and then resolved by
                // RegisterContext. A missing post table, or no match at all, gives 0.
                num = Array.IndexOf<string>(this.logSet.PostTable.GlyphNames, dataAvailable);
                if (num == -1)
                {
                    num = 0;
                    int unicode = PdfAdobeGlyphList.LookupGlyphCode(dataAvailable);
                    if (unicode != 0)
                    {
                        num = (ushort)RegisterContext(unicode);
                    }
                }
            }
            return num;
        }
    }
}
