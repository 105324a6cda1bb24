/*
 * Loads an OpenType-style font from a stream and copies its global metrics into the PluginOptions
 * fields. PublishPlugin checks the stream's leading signature. ViewActivator parses the font and
 * either returns raw CFF data or fills in the metrics through LoadMetrics. The other members
 * (widths, glyph-name lookup, glyph building) read the font that ViewActivator stored, so
 * ViewActivator must run first.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class EditorOptions : PluginOptions
    {
        private OtfFont font;

        internal EditorOptions() : base()
        {
            previousHandler = CommandTree.firstFilter;
        }

        /// <summary>
        /// Null until ViewActivator has parsed a font.
        /// </summary>
        internal OtfFont ConnectStub
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Returns null when the loaded font has no cmap table. It depends on ViewActivator having
        /// set the font.
        /// </summary>
        internal override OtfEncodingRecordTable[] DeleteServer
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
        /// Reads one unsigned value from the current stream position and accepts it only if it
        /// equals one of six fixed signature values. The stream position moves forward as a result.
        /// </summary>
        internal static bool PublishPlugin(Stream stream)
        {
            long version = Services.PdfNumberReader.ReadUInt(stream, new byte[8]);
            return version == 0x00010000 || version == 0x74746366 || version == 0x4F54544F || version == 0x74727565 || version == 0x74797031 || version == 0x00020000;
        }

        /// <summary>
        /// Parses the font at the given offset, keeping only the listed table tags. If a CFF table
        /// is present, its raw bytes are returned and no metrics are loaded. Otherwise metrics are
        /// loaded only when the head, hhea and maxp tables all exist, and null is returned.
        /// </summary>
        internal byte[] ViewActivator(Stream stream, int offset)
        {
            int[] tables = new int[11] { 0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, 0x43464620 };

            OtfStreamParser parser = new OtfStreamParser(stream, offset, tables);
            font = parser.LoadFont();
            OtfCffTable cffTable = font.GetFontTable(0x43464620) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            if (font.HeadTable != null)
            {
                if (font.HheaTable != null)
                {
                    if (font.MaxpTable != null)
                    {
                        LoadMetrics();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Line spacing comes from hhea as ascender minus descender plus line gap: 800, -200 and 90
        /// give 1090. firstUrl is assigned only on the fallback path below, yet it is copied into
        /// messageDisposed either way.
        /// </summary>
        private void LoadMetrics()
        {
            AddView = font.MaxpTable.NumGlyphs;
            OtfHeadTable head = font.HeadTable;
            pathPosition = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            nextCaption = head.UnitsPerEm;

            OtfHheaTable hhea = font.HheaTable;

            parentLog = hhea.Ascender;
            versionCollection = hhea.Descender;

            ResolveRegistry = (short)(parentLog - versionCollection + hhea.LineGap);

            OtfOS2Table os2 = font.Os2Table;

            // The fallback runs only when the hhea ascender and descender are both zero and an
            // OS/2 table exists. Typo metrics are used if either is nonzero. Otherwise the Windows
            // metrics are used, with the descent negated so it reads below the baseline.
            if (parentLog == 0)
            {
                if (versionCollection == 0)
                {
                    if (os2 != null)
                    {
                        if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                        {
                            parentLog = os2.STypoAscender;
                            versionCollection = os2.STypoDescender;
                            firstUrl = (short)(parentLog - versionCollection + os2.STypoLineGap);
                        }
                        else
                        {
                            parentLog = (short)os2.UsWinAscent;
                            versionCollection = (short)-os2.UsWinDescent;
                            firstUrl = (short)(parentLog - versionCollection);
                        }
                    }
                }
            }

            firstContainer = (short)hhea.AdvanceWidthMax;
            messageDisposed = firstUrl;

            OtfPostTable post = font.PostTable;
            if (post != null)
            {
                // The stored position is the centre line of the stroke minus half its thickness:
                // position -100 and thickness 50 give -125.
                containerToken = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                lineDisposed = post.UnderlineThickness;
            }

            // Called only after every metric field above has been assigned.
            UpdatePackage();
        }

        /// <summary>
        /// Every branch passes the same CopyPane and size to BuildPlugin. The character code
        /// changes in one case only: when bit value 4 of AttachSolution is clear, the code is 0 and
        /// CopyPane is false, the code becomes -1.
        /// </summary>
        protected override GlyphDefinition CleanPlugin(int charCode, double size, ExtensibleGraphicPath path)
        {
            DirectoryLayout builder = new DirectoryLayout(this);
            if ((JoinVector.AttachSolution & 4) == 4)
            {
                if (JoinVector.CopyPane)
                {
                    return builder.BuildPlugin(charCode, JoinVector.CopyPane, size, path);
                }
                else
                {
                    return builder.BuildPlugin(charCode, JoinVector.CopyPane, size, path);
                }
            }
            else
            {
                if (charCode == 0)
                {
                    if (JoinVector.CopyPane)
                    {
                        return builder.BuildPlugin(charCode, JoinVector.CopyPane, size, path);
                    }
                    else
                    {
                        charCode = -1;
                    }
                }
                return builder.BuildPlugin(charCode, JoinVector.CopyPane, size, path);
            }
        }

        /// <summary>
        /// Returns -1 when there is no hmtx table or the index falls outside the widths array.
        /// </summary>
        internal override int ExitGroup(int glyphIndex)
        {
            int width = -1;
            OtfHmtxTable hmtx = font.HmtxTable;
            if (hmtx != null)
            {
                if (glyphIndex >= 0)
                {
                    if (glyphIndex < hmtx.Widths.Length)
                    {
                        width = hmtx.Widths[glyphIndex];
                    }
                }
            }
            return width;
        }

        /// <summary>
        /// Returns 0 when there is no post table. It returns 0 as well when the name is neither
        /// among the post glyph names nor mapped to a nonzero Adobe glyph-list code. A found code
        /// goes through FindReference, and the result is cast to UInt16.
        /// </summary>
        internal override int AllocateEmulator(string glyphName)
        {
            int index = 0;
            if (font.PostTable != null)
            {
                index = Array.IndexOf(font.PostTable.GlyphNames, glyphName);
                if (index == -1)
                {
                    index = 0;
                    int code = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (code != 0)
                    {
                        index = (UInt16)FindReference(code);
                    }
                }
            }

            return index;
        }
    }
}
