/*
 * Loads an OpenType or TrueType font through OtfStreamParser and exposes it to the DatabaseList
 * base. It supplies vertical metrics, bounding box and underline values, advance widths, glyph
 * lookup by name, and glyph outlines built by BuilderDictionary. A font can be given as a stream
 * or by name. A name is normalised, mapped through a static table of installed WPF font families
 * and aliases, and the matching system font's stream is then parsed. Fonts carrying the CFF table
 * return their raw table bytes instead of setting up metrics.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System.Windows.Media;
using System.Windows;
using System.IO;

namespace SeldaZo
{
    internal class RegistryEventArgs : DatabaseList
    {
        /// <summary>
        /// The parsed font, set by RegisterAspect(Stream, int); the members below read it and
        /// expect it to be loaded.
        /// </summary>
        private OtfFont parentData;

        /// <summary>
        /// Maps lower-cased name keys to a WPF family Source; the static constructor fills it once,
        /// and it is only read afterwards.
        /// </summary>
        private static Dictionary<string, string> valuesInstance;

        /// <summary>
        /// Each installed system family is keyed by its lower-cased Source with the
        /// Activity.ExtractEditor(43642) string removed. Fixed aliases are then written over any
        /// matching keys, except the last alias, which is added only when no installed family
        /// already supplies that key.
        /// </summary>
        static RegistryEventArgs()
        {
            valuesInstance = new Dictionary<string, string>();

            foreach (FontFamily fontFamily in Fonts.SystemFontFamilies)
            {
                valuesInstance[fontFamily.Source.Replace(Activity.ExtractEditor(43642), "").ToLower()] = fontFamily.Source;
            }

            valuesInstance[Activity.ExtractEditor(45643)] = Activity.ExtractEditor(45654);
            valuesInstance[Activity.ExtractEditor(45685)] = Activity.ExtractEditor(45706);
            valuesInstance[Activity.ExtractEditor(45729)] = Activity.ExtractEditor(45706);
            valuesInstance[Activity.ExtractEditor(45744)] = Activity.ExtractEditor(44173);
            if(!valuesInstance.ContainsKey(Activity.ExtractEditor(45763)))
            {
                valuesInstance[Activity.ExtractEditor(45763)] = Activity.ExtractEditor(45782);
            }
        }

        internal RegistryEventArgs()
        {
            urlID = ControlInfo.lastPropStore;
        }

        /// <summary>
        /// Null until a font stream has been parsed.
        /// </summary>
        internal OtfFont ReplaceProject
        {
            get { return parentData; }
        }

        /// <summary>
        /// Null when the font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] SearchCommand
        {
            get { return parentData.CmapTable == null ? null : parentData.CmapTable.EncodingRecords; }
        }

        /// <summary>
        /// Returns true when the first four bytes, read as an unsigned integer, equal one of six
        /// accepted signature values.
        /// </summary>
        internal static bool CloseReference(Stream lastPropStore)
        {
            long magic = PdfNumberReader.ReadUInt(lastPropStore, new byte[8]);

            return magic == 0x00010000 || magic == 0x74727565 || magic == 0x4F54544F || magic == 0x74746366 || magic == 0x74797031 || magic == 0x00020000;
        }

        /// <summary>
        /// Parses the font from the stream, passing userDataSet to the parser along with the table
        /// tags to load. When the table with tag 1128678944 exists as an OtfCffTable, its bytes are
        /// returned and metrics are left untouched; otherwise metrics are set up and null is
        /// returned.
        /// </summary>
        internal byte[] RegisterAspect(Stream lastPropStore, int userDataSet)
        {
            int[] tags = { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368,
                         1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };

            OtfStreamParser parser = new OtfStreamParser(lastPropStore, userDataSet, tags);
            parentData = parser.LoadFont();
            OtfCffTable cffTable = parentData.GetFontTable(1128678944) as OtfCffTable;

            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            ProcessRegistry();
            return null;
        }

        /// <summary>
        /// Copies font-wide values into base fields and then calls FormatStore, so the base sees
        /// complete metrics only after this runs.
        /// </summary>
        private void ProcessRegistry()
        {
            RebuildTreeNode = parentData.MaxpTable.NumGlyphs;
            OtfHeadTable headTable = parentData.HeadTable;
            handlerMap = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            lockSet = headTable.UnitsPerEm;
            OtfHheaTable hheaTable = parentData.HheaTable;
            categoryID = hheaTable.Ascender;
            addressCache = hheaTable.Descender;
            // Example: ascender 800, descender -200 and line gap 90 give 1090.
            ToggleDialog = (short)(categoryID - addressCache + hheaTable.LineGap);
            OtfOS2Table os2Table = parentData.Os2Table;

            // This fallback applies only when hhea gives neither an ascender nor a descender. It
            // uses the OS/2 typographic values if any is nonzero, and otherwise the Windows
            // values, negating the descent to match the sign of hhea's descender. Only this branch
            // sets idHandle, which childLine copies below.
            if (categoryID == 0 && addressCache == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    categoryID = os2Table.STypoAscender;
                    addressCache = os2Table.STypoDescender;
                    idHandle = (short)(categoryID - addressCache + os2Table.STypoLineGap);
                }
                else
                {
                    categoryID = (short)os2Table.UsWinAscent;
                    addressCache = (short)-os2Table.UsWinDescent;
                    idHandle = (short)(categoryID - addressCache);
                }
            }

            filterID = (short)hheaTable.AdvanceWidthMax;
            childLine = idHandle;
            OtfPostTable postTable = parentData.PostTable;

            if (postTable != null)
            {
                // Example: underline position -100 and thickness 50 give -125, the position minus
                // half the thickness.
                generatorCollection = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                cancelList = postTable.UnderlineThickness;
            }

            FormatStore();
        }

        /// <summary>
        /// A new BuilderDictionary is created per call, so its composite depth starts at zero for
        /// every glyph.
        /// </summary>
        protected override GlyphDefinition InsertVector(int lastPropStore, double userDataSet, ExtensibleGraphicPath nextFilter)
        {
            BuilderDictionary builderDictionary = new BuilderDictionary(this);

            // When the 4 bit of BuildNode.ExitMethod is clear and BuildNode.SplitNode is false,
            // glyph 0 is passed on as -1.
            if ((BuildNode.ExitMethod & 4) != 4)
            {
                if (lastPropStore == 0)
                {
                    if (!BuildNode.SplitNode)
                    {
                        lastPropStore = -1;
                    }
                }
            }

            return builderDictionary.FindCommand(lastPropStore, BuildNode.SplitNode, userDataSet, nextFilter);
        }

        /// <summary>
        /// Returns the advance width from hmtx for a glyph index, or -1 when the table is missing
        /// or the index lies outside its widths.
        /// </summary>
        internal override int SplitNetwork(int lastPropStore)
        {
            int charWidth = -1;
            OtfHmtxTable hmtxTable = parentData.HmtxTable;

            if (hmtxTable != null)
            {
                if (lastPropStore >= 0 &&
                    lastPropStore < hmtxTable.Widths.Length)
                {
                    charWidth = hmtxTable.Widths[lastPropStore];
                }
            }

            return charWidth;
        }

        /// <summary>
        /// First looks the name up in the post table's glyph names; failing that, a code from
        /// PdfAdobeGlyphList is mapped through SortDrive. Returns 0 when there is no post table or
        /// neither lookup finds a glyph.
        /// </summary>
        internal override int ExitTextFile(string lastPropStore)
        {
            int glyphId = 0;

            if (parentData.PostTable != null)
            {
                glyphId = Array.IndexOf(parentData.PostTable.GlyphNames, lastPropStore);

                if (glyphId == -1)
                {
                    glyphId = 0;
                    int code = PdfAdobeGlyphList.LookupGlyphCode(lastPropStore);

                    if (code != 0)
                    {
                        glyphId = (ushort)SortDrive(code);
                    }
                }
            }

            return glyphId;
        }

        /// <summary>
        /// Finds and loads an installed font for a font name. Bold and italic are detected from
        /// marker substrings, and the name is cut down to its base. It is then looked up in
        /// valuesInstance by up to five keys in a fixed order, falling back to a default family.
        /// </summary>
        internal void RegisterAspect(string lastPropStore)
        {
            if (lastPropStore.StartsWith(Activity.ExtractEditor(1)))
            {
                lastPropStore = lastPropStore.Substring(1);
            }

            string fullLowerFontName = lastPropStore.ToLower();
            string lowerFontName1 = fullLowerFontName.Replace(Activity.ExtractEditor(38364), "");
            string lowerFontName2 = fullLowerFontName.Replace(Activity.ExtractEditor(43642), "");
            // Dashes become commas so the style checks and the cut below treat both separators
            // alike; e.g. "ABCDEF+Name-X" becomes "ABCDEF+Name,X", is cut to "ABCDEF+Name" and
            // then to "Name".
            lastPropStore = lastPropStore.Replace('-', ',');
            bool isBold = lastPropStore.IndexOf(Activity.ExtractEditor(38266)) != -1;
            bool isItalic = lastPropStore.IndexOf(Activity.ExtractEditor(45578)) != -1 ||
                          lastPropStore.IndexOf(Activity.ExtractEditor(45591)) != -1;
            int indexOf = lastPropStore.IndexOf(',');

            if (indexOf != -1)
            {
                lastPropStore = lastPropStore.Substring(0, indexOf);
            }

            indexOf = lastPropStore.IndexOf('+');

            if (indexOf != -1)
            {
                lastPropStore = lastPropStore.Substring(indexOf + 1);
            }

            // Each matching suffix is removed by its fixed character count, 2, 2, 6 and 4
            // respectively, checked in this order.
            if (lastPropStore.EndsWith(Activity.ExtractEditor(45606)))
            {
                lastPropStore = lastPropStore.Remove(lastPropStore.Length - 2, 2);
            }

            if (lastPropStore.EndsWith(Activity.ExtractEditor(45611)))
            {
                lastPropStore = lastPropStore.Remove(lastPropStore.Length - 2, 2);
            }

            if (lastPropStore.EndsWith(Activity.ExtractEditor(45578)))
            {
                lastPropStore = lastPropStore.Remove(lastPropStore.Length - 6, 6).Trim();
            }

            if (lastPropStore.EndsWith(Activity.ExtractEditor(38266)))
            {
                lastPropStore = lastPropStore.Remove(lastPropStore.Length - 4, 4).Trim();
            }

            string lowerName3 = lastPropStore.Replace(Activity.ExtractEditor(43642), "").ToLower();

            // Keys are tried from the full lower-cased original name down to the trimmed base
            // name, and the first hit wins.
            if (lastPropStore == "")
            {
                lastPropStore = Activity.ExtractEditor(45616);
            }
            else if (valuesInstance.ContainsKey(fullLowerFontName))
            {
                lastPropStore = valuesInstance[fullLowerFontName];
            }
            else if (valuesInstance.ContainsKey(lowerFontName1))
            {
                lastPropStore = valuesInstance[lowerFontName1];
            }
            else if (valuesInstance.ContainsKey(lowerFontName2))
            {
                lastPropStore = valuesInstance[lowerFontName2];
            }
            else if (valuesInstance.ContainsKey(lowerName3))
            {
                lastPropStore = valuesInstance[lowerName3];
            }
            else if (valuesInstance.ContainsKey(lastPropStore.ToLower()))
            {
                lastPropStore = valuesInstance[lastPropStore.ToLower()];
            }
            else
            {
                // A name with no match uses the same family as the final fallback below.
                lastPropStore = Activity.ExtractEditor(44173);
            }

            FontFamily fontFamily = new FontFamily(lastPropStore);
            FontStyle fontStyle = isItalic ? FontStyles.Italic : FontStyles.Normal;
            FontWeight fontWeight = isBold ? FontWeights.Bold : FontWeights.Normal;

            // Stretch is always Medium; only style and weight come from the name.
            Typeface typeface = new Typeface(fontFamily, fontStyle, fontWeight, FontStretches.Medium);
            GlyphTypeface glyphTypeFace;

            // Parsing the system font's stream fills parentData, and the stream is closed once
            // RegisterAspect returns.
            if (typeface.TryGetGlyphTypeface(out glyphTypeFace))
            {
                Stream fontStream = glyphTypeFace.GetFontStream();
                byte[] buf = RegisterAspect(fontStream, 0);
                fontStream.Close();
                fontStream = null;
                return;
            }

            // If the chosen family has no glyph typeface for this style and weight, the default
            // family is tried once; if that fails too, parentData is left unchanged.
            fontFamily = new FontFamily(Activity.ExtractEditor(44173));
            typeface = new Typeface(fontFamily, fontStyle, fontWeight, FontStretches.Medium);

            if (typeface.TryGetGlyphTypeface(out glyphTypeFace))
            {
                Stream fontStream = glyphTypeFace.GetFontStream();
                byte[] buf = RegisterAspect(fontStream, 0);
                fontStream.Close();
            }
        }
    }
}
