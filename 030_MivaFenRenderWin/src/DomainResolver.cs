/*
 * Provides the base for the font kinds CleanConfig creates. It keeps the metrics subclasses
 * compute in protected fields, exposed through paired properties, plus a per-index cache of glyph
 * definitions. CleanConfig sniffs a stream, or falls back on fontType and fontName, to decide
 * which subclass to create and load. Character codes become glyph indices through RemoveDatabase
 * and JoinLine, which read the cmap record TestNetwork stores in reasonHandle. ResolveOptions
 * records the current GroupSet, then returns a cached glyph or builds one through the overridable
 * SelectToolbar.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Win
{
    internal class DomainResolver
    {
        private GroupSet currentGroupSet;
        protected DockingPaneStream handlerCache;
        private int cancelPosition;
        private int keywordsList;
        private int fontCount;
        private int filterEnabled;
        private int glyphCount;
        private string optionsEnabled;
        private string valuesInstance;
        private int dataInitialized;
        /// <summary>
        /// The cmap record JoinLine reads. It stays null until TestNetwork finds a Unicode record
        /// or PublishContext sets one, and while it is null every code maps to glyph 0.
        /// </summary>
        protected OtfEncodingRecordTable reasonHandle;
        protected string[] syncObjectSet;
        protected BoundingBox lineToken;
        protected ushort nameAvailable;
        protected short reasonSet;
        protected short lastMessage;
        protected short windowInstance;
        protected short firstWrapper;
        protected short filterMap;
        protected short urlInstance;
        protected short rootManager;
        /// <summary>
        /// Keyed by glyph index only; font size, path and GroupSet play no part in the key.
        /// </summary>
        private Dictionary<int, GlyphDefinition> glyphCache;

        internal DomainResolver()
        {
            glyphCache = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// Set only by ResolveOptions, so it is null until the first ResolveOptions call.
        /// </summary>
        internal GroupSet SavePackage
        {
            get
            {
                return currentGroupSet;
            }
        }

        internal DockingPaneStream UnregisterTextFile
        {
            get
            {
                return handlerCache;
            }
        }

        internal int ChangeTemplate
        {
            get
            {
                return cancelPosition;
            }
            set
            {
                cancelPosition = value;
            }
        }

        internal int SelectVector
        {
            get
            {
                return keywordsList;
            }
            set
            {
                keywordsList = value;
            }
        }

        internal int FindActivator
        {
            get
            {
                return fontCount;
            }
            set
            {
                fontCount = value;
            }
        }

        internal int RemoveDockingPane
        {
            get
            {
                return filterEnabled;
            }
            set
            {
                filterEnabled = value;
            }
        }

        internal int SortDatabase
        {
            get
            {
                return glyphCount;
            }
            set
            {
                glyphCount = value;
            }
        }

        internal string SplitBookmark
        {
            get
            {
                return optionsEnabled;
            }
            set
            {
                optionsEnabled = value;
            }
        }

        internal string BuildDisk
        {
            get
            {
                return valuesInstance;
            }
            set
            {
                valuesInstance = value;
            }
        }

        internal int ChangeBookmark
        {
            get
            {
                return dataInitialized;
            }
            set
            {
                dataInitialized = value;
            }
        }

        /// <summary>
        /// The base returns null, so TestNetwork leaves reasonHandle alone unless a subclass
        /// overrides this.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] CheckClient
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Setting this replaces the record TestNetwork chose; JoinLine uses whatever is stored
        /// last.
        /// </summary>
        internal virtual OtfEncodingRecordTable PublishContext
        {
            get
            {
                return reasonHandle;
            }
            set
            {
                reasonHandle = value;
            }
        }

        internal virtual string[] UncheckAction
        {
            get
            {
                return syncObjectSet;
            }
            set
            {
                syncObjectSet = value;
            }
        }

        internal BoundingBox ViewFunction
        {
            get
            {
                return lineToken;
            }
            set
            {
                lineToken = value;
            }
        }

        internal ushort InsertAspect
        {
            get
            {
                return nameAvailable;
            }
            set
            {
                nameAvailable = value;
            }
        }

        internal short ListOptions
        {
            get
            {
                return reasonSet;
            }
            set
            {
                reasonSet = value;
            }
        }

        internal short CloseWindow
        {
            get
            {
                return lastMessage;
            }
            set
            {
                lastMessage = value;
            }
        }

        /// <summary>
        /// Line height; DeploymentSite stores ascent minus descent plus line gap here.
        /// </summary>
        internal short ConnectEditor
        {
            get
            {
                return windowInstance;
            }
            set
            {
                windowInstance = value;
            }
        }

        internal short ProcessTreeNode
        {
            get
            {
                return firstWrapper;
            }
            set
            {
                firstWrapper = value;
            }
        }

        internal short ViewVector
        {
            get
            {
                return filterMap;
            }
            set
            {
                filterMap = value;
            }
        }

        internal short GenerateDatabase
        {
            get
            {
                return urlInstance;
            }
            set
            {
                urlInstance = value;
            }
        }

        internal short TestDrive
        {
            get
            {
                return rootManager;
            }
            set
            {
                rootManager = value;
            }
        }

        /// <summary>
        /// Chooses and loads a font object. With a stream, it sniffs the data and resets Position
        /// to its starting offset before each parse, so the stream must be seekable; without a
        /// stream, it goes by fontType and fontName. Returns null only when the stream holds a
        /// non-CFF OpenType font whose loca table is missing or invalid.
        /// </summary>
        internal static DomainResolver CleanConfig(Stream fontStream, string fontType, string fontName, int fontIndex,
  bool skipStandardFont, bool allowStandardFont)
        {
            DomainResolver font = null;
            if (fontStream != null)
            {
                // All sniffs and parses start from this offset, not from the beginning of the
                // stream.
                long startPosition = fontStream.Position;
                if (DeploymentSite.EnableAction(fontStream))
                {
                    fontStream.Position = startPosition;
                    DeploymentSite openTypeFont = new DeploymentSite();
                    byte[] cffData = openTypeFont.ExitStore(fontStream, fontIndex);
                    // A null result means no CFF table was found; the font is kept only with a
                    // valid loca table, otherwise font stays null.
                    if (cffData == null)
                    {
                        OtfTable locaTable = openTypeFont.TestReference.GetFontTable(DeploymentSite.LocaTableTag);
                        if (locaTable != null && locaTable.IsValid)
                        {
                            font = openTypeFont;
                        }
                    }
                    else
                    {
                        // For CFF data, the returned object is an OutlineInfo parsed from the raw
                        // table bytes, and the DeploymentSite that extracted them is dropped.
                        MemoryStream cffStream = new MemoryStream(cffData);
                        OutlineInfo cffFont = new OutlineInfo();
                        cffFont.ExitStore(cffStream, true);
                        font = cffFont;
                    }
                }
                else
                {
                    fontStream.Position = startPosition;
                    // This is the second sniff; if it fails, fontType decides among OutlineInfo,
                    // DriveManager and a by-name ResourceQueue.
                    if (DriveManager.IncreaseReference(fontStream))
                    {
                        fontStream.Position = startPosition;
                        DriveManager streamFont = new DriveManager();
                        streamFont.ExitStore(fontStream);
                        font = streamFont;
                    }
                    else if (fontType == ContextList.RebuildFunction(41002) || (fontType == ContextList.RebuildFunction(41031) || fontType == ContextList.RebuildFunction(41046)))
                    {
                        fontStream.Position = startPosition;
                        OutlineInfo outlineFont = new OutlineInfo();
                        outlineFont.ExitStore(fontStream, true);
                        font = outlineFont;
                    }
                    else if (fontType == ContextList.RebuildFunction(41065))
                    {
                        fontStream.Position = startPosition;
                        DriveManager streamFont = new DriveManager();
                        streamFont.ExitStore(fontStream);
                        font = streamFont;
                    }
                    else
                    {
                        // Loaded by name without using the stream; the success flag is not
                        // checked, so the object is returned either way.
                        ResourceQueue fallbackFont = new ResourceQueue();
                        bool loaded = fallbackFont.ExitStore(fontName);
                        font = fallbackFont;
                    }
                }
            }
            else if (fontType == ContextList.RebuildFunction(28650))
            {
                // Without a stream, this fontType yields an OutlineSettings with nothing loaded
                // into it.
                font = new OutlineSettings();
            }
            else if ((ResourceInfo.QuoteToolbox(fontName) && !skipStandardFont && fontType != ContextList.RebuildFunction(28631))
  && allowStandardFont)
            {
                // Reached only when QuoteToolbox accepts the name, skipStandardFont is false,
                // allowStandardFont is true and fontType differs from the RebuildFunction(28631)
                // string.
                ResourceInfo standardFont = new ResourceInfo();
                standardFont.ExitStore(fontName);
                font = standardFont;
            }
            else
            {
                ResourceQueue systemFont = new ResourceQueue();
                bool loaded = systemFont.ExitStore(fontName);
                // A system font backed by outline data is returned as that OutlineInfo; otherwise
                // the ResourceQueue itself is returned.
                OutlineInfo outlineFont = systemFont.UpdateContext();
                if (outlineFont != null)
                {
                    font = outlineFont;
                }
                else
                {
                    font = systemFont;
                }
            }
            return font;
        }

        /// <summary>
        /// Base default maps every name to glyph 0; DeploymentSite overrides it with a post-table
        /// lookup.
        /// </summary>
        internal virtual int OpenBookmark(string glyphName)
        {
            return 0;
        }

        /// <summary>
        /// Tries the code as given, then codes up to 4095 shifted by 61440 (0xF000). Symbol fonts
        /// often map their glyphs into that private-use range, for example code 65 becomes 0xF041.
        /// As a last resort, code 8943 (U+22EF, midline ellipsis) uses the glyph for 8230 (U+2026,
        /// horizontal ellipsis). A result of 0 means no glyph was found.
        /// </summary>
        internal int RemoveDatabase(int charCode)
        {
            int glyphIndex = JoinLine(charCode);
            if (glyphIndex == 0 && charCode <= 4095)
            {
                glyphIndex = JoinLine(61440 + charCode);
            }
            if (glyphIndex == 0 && charCode == 8943)
            {
                glyphIndex = JoinLine(8230);
            }
            return glyphIndex;
        }

        /// <summary>
        /// Looks the code up in reasonHandle's map. Codes are cast to ushort, so values above 65535
        /// wrap; for example, 0x1F600 becomes 0xF600. Returns 0 when there is no cmap record or no
        /// mapping.
        /// </summary>
        internal virtual int JoinLine(int charCode)
        {
            int glyphIndex = 0;
            if (reasonHandle != null)
            {
                // Only when the code itself has no entry are 150 and 151 retried as the dashes
                // U+2013 and U+2014.
                if (reasonHandle.EncodingMap.ContainsKey((ushort)charCode))
                {
                    glyphIndex = reasonHandle.EncodingMap[(ushort)charCode];
                }
                else if (charCode == 150)
                {
                    // en dash
                    if (reasonHandle.EncodingMap.ContainsKey(0x2013))
                    {
                        glyphIndex = reasonHandle.EncodingMap[0x2013];
                    }
                }
                else if (charCode == 151)
                {
                    if (reasonHandle.EncodingMap.ContainsKey(0x2014))
                    {
                        glyphIndex = reasonHandle.EncodingMap[0x2014];
                    }
                }
            }
            return glyphIndex;
        }

        /// <summary>
        /// Stores groupSet before the cache check, so SavePackage reflects the latest call even on
        /// a cache hit. A cached result, null included, is returned regardless of fontSize and
        /// path, so the first call for an index decides its glyph for this object.
        /// </summary>
        internal GlyphDefinition ResolveOptions(int glyphIndex, GroupSet groupSet, double fontSize, ExtensibleGraphicPath path)
        {
            currentGroupSet = groupSet;
            if (glyphCache.ContainsKey(glyphIndex))
            {
                return glyphCache[glyphIndex];
            }
            GlyphDefinition glyph = SelectToolbar(glyphIndex, fontSize, path);
            glyphCache[glyphIndex] = glyph;
            return glyph;
        }

        /// <summary>
        /// Base default builds nothing, so a subclass without an override caches null for every
        /// index.
        /// </summary>
        protected virtual GlyphDefinition SelectToolbar(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
        {
            return null;
        }

        /// <summary>
        /// Returns -1 for every index, the same value DeploymentSite's override gives when hmtx has
        /// no width for the index.
        /// </summary>
        internal virtual int DisableFunction(int glyphIndex)
        {
            return -1;
        }

        /// <summary>
        /// Makes two passes over CheckClient, each from the last record to the first, so later
        /// records win. The first pass wants a Unicode record with platform 3 encoding 10 or
        /// platform 0 encoding 4; the second takes any Unicode record. Records with empty maps are
        /// skipped, and if nothing qualifies, reasonHandle keeps its previous value.
        /// </summary>
        internal void TestNetwork()
        {
            if (CheckClient != null)
            {
                // search for microsoft unicode encoding
                for (int i = CheckClient.Length - 1; i >= 0; i--)
                {
                    if (CheckClient[i] != null)
                    {
                        if (CheckClient[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            // && binds tighter than ||, so this reads as (3 and 10) or (0 and 4).
                            if (CheckClient[i].PlatformID == 3 && CheckClient[i].EncodingID == 10 || CheckClient[i].PlatformID == 0 && CheckClient[i].EncodingID == 4)
                            {
                                if (CheckClient[i].EncodingMap.Count > 0)
                                {
                                    reasonHandle = CheckClient[i];
                                    return;
                                }
                            }
                        }
                    }
                }
                // search for any unicode encoding
                for (int j = CheckClient.Length - 1; j >= 0; j--)
                {
                    // Example: with only platform 3 encoding 1 and platform 0 encoding 3, both
                    // Unicode and non-empty, the first pass finds nothing and this pass picks
                    // whichever is listed later.
                    if (CheckClient[j] != null)
                    {
                        if (CheckClient[j].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (CheckClient[j].EncodingMap.Count > 0)
                            {
                                reasonHandle = CheckClient[j];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
