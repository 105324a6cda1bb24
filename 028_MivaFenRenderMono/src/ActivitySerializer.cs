/*
 * Loads an OpenType font from a stream and gives the PaneQueue base its metrics, advance widths,
 * name-to-glyph lookup and glyph outline building. RemoveAssembly must run first, because it
 * parses the font into the variableCollection field that every other member reads. When the font
 * has a table that the parser returns as OtfCffTable, its raw bytes go back to the caller and the
 * metric fields are left as they were. Otherwise OrderProcess copies head, hhea, OS/2 and post
 * values into the base-class fields. Outline requests go through TestPane, which gives a new
 * XmlFileAttribute this instance on every call.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.IO;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Services;

    internal class ActivitySerializer : PaneQueue
    {
        /// <summary>
        /// Font parsed by RemoveAssembly. It is null before that call, so any member that reads its
        /// tables throws NullReferenceException if used earlier.
        /// </summary>
        private OtfFont variableCollection;

        internal ActivitySerializer()
        {
            this.previousHandler = BitmapManager.optionsCache;
        }

        internal OtfFont DisposeMenu
        {
            get { return this.variableCollection; }
        }

        /// <summary>
        /// Encoding records of the font's cmap table, or null when the font has no such table.
        /// </summary>
        internal override OtfEncodingRecordTable[] DisableXmlFile
        {
            get
            {
                return this.variableCollection.CmapTable == null ?
                    null : this.variableCollection.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads one 32-bit value at the stream's current position and returns true only if it
        /// matches one of the six accepted header values.
        /// </summary>
        internal static bool AddTemplate(Stream optionsCache)
        {
            long previousSyncObject = PdfNumberReader.ReadUInt(optionsCache, new byte[8]);
            return previousSyncObject == 0x00010000 || previousSyncObject == 0x74727565
                || previousSyncObject == 0x4F54544F || previousSyncObject == 0x74797031
                || previousSyncObject == 0x74746366 || previousSyncObject == 0x00020000;
        }

        /// <summary>
        /// The int argument goes unchanged to OtfStreamParser along with the list of table tags.
        /// Returns the CFF table bytes when the font has that table, otherwise null after the
        /// metrics are filled in.
        /// </summary>
        internal byte[] RemoveAssembly(Stream optionsCache, int previousSyncObject)
        {
            int[] lineCache =
            {
                0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32,
                0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, 0x43464620
            };

            OtfStreamParser currentLog = new OtfStreamParser(optionsCache, previousSyncObject, lineCache);
            this.variableCollection = currentLog.LoadFont();

            OtfCffTable reasonHeader = this.variableCollection.GetFontTable(0x43464620) as OtfCffTable;
            if (reasonHeader != null)
            {
                return reasonHeader.TableData;
            }

            // Metrics are derived only for fonts without that table. With it, the caller gets the
            // raw table and the metric fields keep their earlier values.
            this.OrderProcess();

            return null;
        }

        private void OrderProcess()
        {
            this.FreeOutline = this.variableCollection.MaxpTable.NumGlyphs;
            OtfHeadTable versionDisposed = this.variableCollection.HeadTable;
            this.reasonEnabled = new BoundingBox((int)versionDisposed.XMin, (int)versionDisposed.YMin, (int)versionDisposed.XMax, (int)versionDisposed.YMax);
            this.handlerPosition = versionDisposed.UnitsPerEm;
            OtfHheaTable colorHandle = this.variableCollection.HheaTable;
            this.childVersion = colorHandle.Ascender;
            this.currentSession = colorHandle.Descender;
            // Line height is ascender minus descender plus line gap. With ascender 800, descender
            // -200 and gap 90 it is 1090.
            this.CopyPackage = (short)(this.childVersion - this.currentSession + colorHandle.LineGap);
            OtfOS2Table uriPosition = this.variableCollection.Os2Table;

            // The fallback applies only when hhea gives both ascender and descender as zero and an
            // OS/2 table exists. Typo metrics are used when either is nonzero; otherwise the
            // Windows ascent and negated descent are used, with no gap.
            if (this.childVersion == 0)
            {
                if (this.currentSession == 0 && uriPosition != null)
                {
                    if (uriPosition.STypoAscender != 0 || uriPosition.STypoDescender != 0)
                    {
                        this.childVersion = uriPosition.STypoAscender;
                        this.currentSession = uriPosition.STypoDescender;
                        this.captionCache = (short)(this.childVersion - this.currentSession + uriPosition.STypoLineGap);
                    }
                    else
                    {
                        this.childVersion = (short)uriPosition.UsWinAscent;
                        this.currentSession = (short)(-uriPosition.UsWinDescent);
                        this.captionCache = (short)(this.childVersion - this.currentSession);
                    }
                }
            }

            this.session = (short)colorHandle.AdvanceWidthMax;
            // captionCache is assigned only in the fallback above, so in every other case this
            // copies whatever value it already held.
            this.userDataPosition = this.captionCache;
            OtfPostTable handlerID = this.variableCollection.PostTable;
            if (handlerID != null)
            {
                // Underline offset is position minus half the thickness, using integer division.
                // Position -100 with thickness 50 gives -125.
                this.activeVariable = (short)(handlerID.UnderlinePosition - (handlerID.UnderlineThickness / 2));
                this.nodeCount = handlerID.UnderlineThickness;
            }

            this.CheckMemory();
        }

        /// <summary>
        /// A request for glyph 0 becomes glyph -1 only when bit 0x04 of Register is clear and
        /// BuildCondition is false. Every other combination passes the index through unchanged.
        /// </summary>
        protected override GlyphDefinition TestPane(int optionsCache, double previousSyncObject, ExtensibleGraphicPath lineCache)
        {
            XmlFileAttribute currentLog = new XmlFileAttribute(this);
            if ((this.ShowActivity.Register & 0x04) != 0x04)
            {
                if (!this.ShowActivity.BuildCondition && optionsCache == 0)
                {
                    optionsCache = -1;
                }
            }

            return currentLog.BatchBuildEditor(optionsCache, this.ShowActivity.BuildCondition, previousSyncObject, lineCache);
        }

        /// <summary>
        /// Advance width from hmtx for the glyph. Returns -1 when the table is missing or the index
        /// is negative or beyond the width array.
        /// </summary>
        internal override int ChangeForm(int optionsCache)
        {
            int previousSyncObject = -1;
            OtfHmtxTable lineCache = this.variableCollection.HmtxTable;
            if (lineCache != null && optionsCache >= 0 && optionsCache < lineCache.Widths.Length)
            {
                previousSyncObject = lineCache.Widths[optionsCache];
            }

            return previousSyncObject;
        }

        /// <summary>
        /// Resolves a glyph name to an index. It first looks for the name's position in the post
        /// glyph-name list, then maps the code PdfAdobeGlyphList gives for the name through
        /// SaveCommand. Returns 0 when there is no post table or neither lookup succeeds.
        /// </summary>
        internal override int UncheckDatabase(string optionsCache)
        {
            int previousSyncObject = 0;
            if (this.variableCollection.PostTable != null)
            {
                previousSyncObject = Array.IndexOf(this.variableCollection.PostTable.GlyphNames, optionsCache);
                if (previousSyncObject == -1)
                {
                    previousSyncObject = 0;
                    int lineCache = PdfAdobeGlyphList.LookupGlyphCode(optionsCache);
                    if (lineCache != 0)
                    {
                        previousSyncObject = (ushort)this.SaveCommand(lineCache);
                    }
                }
            }

            return previousSyncObject;
        }
    }
}
