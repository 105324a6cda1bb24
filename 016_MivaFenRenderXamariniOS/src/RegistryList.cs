/*
 * Loads an OpenType or TrueType font from a stream and serves its glyph data through the base
 * EmulatorDictionary. AllocateAssistant parses the listed tables into an OtfFont. A font with a
 * CFF table returns its raw bytes to the caller, while a font with head, hhea and maxp tables has
 * its metrics copied into base fields. Outlines are drawn by an ActivatorLoader created per
 * request, and widths and name lookups read the hmtx and post tables. userData is null until
 * AllocateAssistant runs, so members that read it must follow that call.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using MivaFen.Services;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.iOS
{
     class RegistryList : EmulatorDictionary
    {
         OtfFont userData;

         internal RegistryList()
        {
            parentWindow = AspectEventArgs.previousMessage;
        }

         internal OtfFont CopyBookmark
        {
            get { return userData; }
        }

         /// <summary>
         /// Returns null when the font has no cmap table.
         /// </summary>
         internal override OtfEncodingRecordTable[] LoadBuilder
        {
            get
            {
                if (userData.CmapTable == null)
                {
                    return null;
                }

                return userData.CmapTable.EncodingRecords;
            }
        }

         /// <summary>
         /// Reads a 32-bit value at the stream's current position and returns true only for the six
         /// listed leading values.
         /// </summary>
         internal static bool ResolveFunction(Stream previousMessage)
        {
            var tag = PdfNumberReader.ReadUInt(previousMessage, new byte[8]);

            if ((tag == 0x00010000) || (tag == 0x74746366) || (tag == 0x4F54544F) || (tag == 0x74727565) || (tag == 0x74797031) || (tag == 0x00020000))
            {
                return true;
            }

            return false;
        }

         /// <summary>
         /// firstColor is passed to the parser along with the table tags to load. A CFF table, when
         /// present, takes priority, and its raw bytes are returned without any metrics being
         /// filled.
         /// </summary>
         internal byte[] AllocateAssistant(Stream previousMessage, int firstColor)
        {
            int[] requiredTables = { 0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, 0x43464620 };
            var fontParser = new OtfStreamParser(previousMessage, firstColor, requiredTables);

            userData = fontParser.LoadFont();

            var cffTable = userData.GetFontTable(0x43464620) as MivaFen.Graphics.Fonts.Otf.OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            // All three tables are needed for the metrics, so a font lacking any of them gets
            // none, and null is returned.
            if ((userData.HeadTable != null) && (userData.HheaTable != null) && (userData.MaxpTable != null))
            {
                FormatAssistant();
            }

            return null;
        }

        void FormatAssistant()
        {
            JoinAssembly = userData.MaxpTable.NumGlyphs;

            var head = userData.HeadTable;
            containerEnabled = new MivaFen.Rendering.Core.BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);

            versionHandle = head.UnitsPerEm;

            var hheaTable = userData.HheaTable;

            rootManager = hheaTable.Ascender;
            childCaption = hheaTable.Descender;

            // Line height is ascender minus descender plus gap, so 800, -200 and 90 give 1090.
            SelectCondition = (short)(rootManager - childCaption + hheaTable.LineGap);

            var arcManager = userData.Os2Table;

            // Only when hhea gives both ascender and descender as zero are OS/2 values used: the
            // typographic ones if either is nonzero, else the Windows ascent and descent. The
            // descent is negated so it matches the hhea sign.
            if (rootManager == 0)
            {
                if (childCaption == 0)
                {
                    if (arcManager != null)
                    {
                        if ((arcManager.STypoAscender != 0) || (arcManager.STypoDescender != 0))
                        {
                            rootManager = arcManager.STypoAscender;
                            childCaption = arcManager.STypoDescender;
                            timerCount = (short)(rootManager - childCaption + arcManager.STypoLineGap);
                        }
                        else
                        {
                            rootManager = (short)arcManager.UsWinAscent;
                            childCaption = (short)-(int)arcManager.UsWinDescent;
                            timerCount = (short)(rootManager - childCaption);
                        }
                    }
                }
            }

            activeWrapper = (short)hheaTable.AdvanceWidthMax;
            // lastId copies timerCount, which this method sets only in the OS/2 fallback.
            lastId = timerCount;

            var post = userData.PostTable;

            if (post != null)
            {
                // The underline position is moved down by half the thickness, with integer
                // division, so -100 and 50 give -125.
                filterPosition = (short)(post.UnderlinePosition - (post.UnderlineThickness / 2));
                filterCollection = post.UnderlineThickness;
            }

            SearchActivity();
        }

         protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ToggleNetwork(int previousMessage, double firstColor, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorList)
        {
            var glyphLoader = new ActivatorLoader(this);
            // Glyph 0 becomes -1 when bit value 4 of DisconnectDialog is clear and HideMethod is
            // false.
            if (((GenerateResource.DisconnectDialog & 4) != 0x4) && previousMessage == 0 && !GenerateResource.HideMethod)
            {
                previousMessage = -1;
            }
            return glyphLoader.ShowVector(previousMessage, GenerateResource.HideMethod, firstColor, generatorList);
        }

         /// <summary>
         /// Returns the hmtx width for a glyph index, or -1 when the table is missing or the index
         /// is out of range.
         /// </summary>
         internal override int OrderOutline(int previousMessage)
        {
            var value = -1;
            var htmxTable = userData.HmtxTable;

            if (htmxTable != null)
            {
                if (previousMessage >= 0)
                {
                    if (previousMessage < htmxTable.Widths.Length)
                    {
                        value = htmxTable.Widths[previousMessage];
                    }
                }
            }

            return value;
        }

         /// <summary>
         /// Looks the name up in the post table's glyph names first. If it is absent, the name's
         /// code from PdfAdobeGlyphList is mapped through ListClient. Every miss, including a font
         /// with no post table, gives glyph 0.
         /// </summary>
         internal override int EnableBuilder(string previousMessage)
        {
            var glyphIndex = 0;

            if (userData.PostTable != null)
            {
                glyphIndex = Array.IndexOf(userData.PostTable.GlyphNames, previousMessage);

                if (glyphIndex == -1)
                {
                    glyphIndex = 0;

                    var gliph = PdfAdobeGlyphList.LookupGlyphCode(previousMessage);

                    if (gliph != 0)
                    {
                        glyphIndex = (ushort)ListClient(gliph);
                    }
                }
            }

            return glyphIndex;
        }
    }
}
