/*
 * Serves as the common base for font renderers. ExitAssembly looks at a font stream, a subtype
 * string and a font name, and returns one of several derived renderers, most of them loaded
 * through RebuildDialog. On one OpenType path it can return null. Afterwards, ListWindow copies a
 * Unicode encoding record from CloseTemplate into nextUserData, and DisableFunction and
 * UncheckSelection map character codes to glyph indices through it. Until a record is set there,
 * every lookup yields 0. QuoteBuilder builds GlyphDefinition objects through PublishTreeNode,
 * caches them in rootUri and records the calling renderer in rootWindow.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Ttf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.OpenType;
using MivaFen.Rendering.TrueType;
using MivaFen.Support;

namespace MivaFen.Render.Xamarin.Android
{

    internal partial class TeltanexTable
    {

        /// <summary>
        /// Holds the last renderer passed to QuoteBuilder. It is overwritten on every call, cache
        /// hits included, and read back through JoinPartition.
        /// </summary>
        private FunctionService rootWindow;

        /// <summary>
        /// Exposed read-only through ReduceBitmap. Nothing in this class assigns it, so only
        /// derived types can set it.
        /// </summary>
        protected DialogEventArgs lineMap;

        /// <summary>
        /// This field and the plain backing fields after it, except nextUserData and rootUri, are
        /// only read and written through their properties; this class never uses their values
        /// itself.
        /// </summary>
        private int rootColor;

        private int firstLine;

        private int reasonLength;

        private int generatorCache;

        private int handlerDisposed;

        private string nameAvailable;

        private string managerSet;

        private int lineLength;

        /// <summary>
        /// Encoding record that DisableFunction maps through. ListWindow chooses it and FreeSymbol
        /// can replace it. While it is null, every lookup returns glyph 0.
        /// </summary>
        protected OtfEncodingRecordTable nextUserData;

        protected string[] currentName;

        protected BoundingBox namesHeader;

        protected ushort uriList;

        protected short dataLength;

        protected short propStoreInstance;

        protected short handlerInstance;

        protected short nameInstance;

        protected short sessionLength;

        protected short childKeywords;

        protected short uriAvailable;

        /// <summary>
        /// Glyph cache keyed by glyph id and filled only by QuoteBuilder. It is created in the
        /// constructor, so it is never null.
        /// </summary>
        private Dictionary<int, GlyphDefinition> rootUri;

        internal TeltanexTable()
        {
            rootUri = new Dictionary<int, GlyphDefinition>();
        }

        internal FunctionService JoinPartition
        {
            get
            {
                return rootWindow;
            }
        }

        internal DialogEventArgs ReduceBitmap
        {
            get
            {
                return lineMap;
            }
        }

        internal int CloneControl
        {
            get
            {
                return rootColor;
            }
            set
            {
                rootColor = value;
            }
        }

        internal int CleanGroup
        {
            get
            {
                return firstLine;
            }
            set
            {
                firstLine = value;
            }
        }

        internal int DisconnectGroup
        {
            get
            {
                return reasonLength;
            }
            set
            {
                reasonLength = value;
            }
        }

        internal int ShowAssistant
        {
            get
            {
                return generatorCache;
            }
            set
            {
                generatorCache = value;
            }
        }

        internal int FreeBookmark
        {
            get
            {
                return handlerDisposed;
            }
            set
            {
                handlerDisposed = value;
            }
        }

        internal string AllocateOutline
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

        internal string CloneSelection
        {
            get
            {
                return managerSet;
            }
            set
            {
                managerSet = value;
            }
        }

        internal int DetachTextFile
        {
            get
            {
                return lineLength;
            }
            set
            {
                lineLength = value;
            }
        }

        internal virtual OtfEncodingRecordTable FreeSymbol
        {
            get
            {
                return nextUserData;
            }
            set
            {
                nextUserData = value;
            }
        }

        internal virtual string[] DisconnectStream
        {
            get
            {
                return currentName;
            }
            set
            {
                currentName = value;
            }
        }

        internal BoundingBox UncheckDevice
        {
            get
            {
                return namesHeader;
            }
            set
            {
                namesHeader = value;
            }
        }

        internal ushort HideNode
        {
            get
            {
                return uriList;
            }
            set
            {
                uriList = value;
            }
        }

        internal short PublishCondition
        {
            get
            {
                return dataLength;
            }
            set
            {
                dataLength = value;
            }
        }

        internal short SortOutline
        {
            get
            {
                return propStoreInstance;
            }
            set
            {
                propStoreInstance = value;
            }
        }

        internal short NavigateConnection
        {
            get
            {
                return handlerInstance;
            }
            set
            {
                handlerInstance = value;
            }
        }

        internal short AttachPartition
        {
            get
            {
                return nameInstance;
            }
            set
            {
                nameInstance = value;
            }
        }

        internal short UnregisterAssembly
        {
            get
            {
                return sessionLength;
            }
            set
            {
                sessionLength = value;
            }
        }

        internal short ExitControl
        {
            get
            {
                return childKeywords;
            }
            set
            {
                childKeywords = value;
            }
        }

        internal short SortRegistry
        {
            get
            {
                return uriAvailable;
            }
            set
            {
                uriAvailable = value;
            }
        }

        /// <summary>
        /// With a stream, the order is an OpenType probe, a Type 1 probe, a subtype match, then a
        /// name-based ToolbarContext. Without a stream, the order is the metrics-only emulator, the
        /// standard-font emulator, then a ToolbarContext, or the BuilderLoader it supplies. Every
        /// result is assignable to TeltanexTable, so each renderer type derives from it.
        /// </summary>
        internal static TeltanexTable ExitAssembly(System.IO.Stream fontStream, string fontSubtype, string fontName, int fontIndex, bool suppressStandardFont, bool allowStandardFont)
        {

            TeltanexTable result = null;

            if (fontStream != null)
            {

                // Saved because the probes below may move the stream. Each branch rewinds to it,
                // so every loader starts at the offset the caller handed in.
                long position = fontStream.Position;

                // A true result from this static probe selects the StoreManager path; a false one
                // falls through to the Type 1 and subtype checks.
                if (StoreManager.AddConnection(fontStream) == true)
                {

                    fontStream.Position = position;

                    StoreManager openTypeFont = new StoreManager();

                    // load font table
                    byte[] fontData = openTypeFont.RebuildDialog(fontStream, fontIndex);

                    // if failed 
                    if (fontData == null)
                    {
                        // try get OTF font loca table
                        OtfTable locaTable = openTypeFont.HideXmlFile.GetFontTable(OtfFontTableTag.Loca);

                        // If RebuildDialog returned null, the StoreManager becomes the renderer
                        // only when its loca table exists and reports valid; otherwise result
                        // stays null and is returned. A non-null array is instead reloaded from
                        // memory into a new BuilderLoader.
                        if (locaTable != null)
                        {
                            // if valid
                            if (locaTable.IsValid == true)
                            {
                                // assign open type renderer
                                result = openTypeFont;
                            }
                        }
                    }
                    // ok
                    else
                    {
                        // create stream
                        System.IO.MemoryStream dataStream = new System.IO.MemoryStream(fontData);
                        // create ttf engine
                        BuilderLoader trueTypeFont = new BuilderLoader();
                        // load ttf font
                        trueTypeFont.RebuildDialog(dataStream, true);
                        // update renderer
                        result = trueTypeFont;
                    }
                }
                else
                {

                    // The probe may have moved the stream, so it is rewound before testing for
                    // Type 1 data.
                    fontStream.Position = position;

                    // if type 1 font
                    if (TextFile.ToggleSymbol(fontStream) == true)
                    {

                        fontStream.Position = position;

                        //
                        // Type1 Font engine
                        //

                        TextFile type1Font = new TextFile();

                        type1Font.RebuildDialog(fontStream);

                        // update renderer
                        result = type1Font;

                    }

                    else if (fontSubtype == TextFileSerializer.OpenDisk(41855) ||

                                     fontSubtype == TextFileSerializer.OpenDisk(41884) ||

                                     fontSubtype == TextFileSerializer.OpenDisk(41899))
                    {

                        // Reached only when the stream is not Type 1 and fontSubtype equals one of
                        // three strings returned by OpenDisk. String == is ordinal and
                        // case-sensitive, so any other spelling falls through.
                        fontStream.Position = position;

                        //
                        // TTF Font engine
                        //
                        BuilderLoader trueTypeFont = new BuilderLoader();

                        // load font
                        trueTypeFont.RebuildDialog(fontStream, true);

                        // update renderer
                        result = trueTypeFont;
                    }

                    else if (fontSubtype == TextFileSerializer.OpenDisk(41918))
                    {

                        // A fourth subtype string routes to the same TextFile loader used for Type
                        // 1 data.
                        fontStream.Position = position;

                        //
                        // CFR Font engine
                        //

                        TextFile compactFont = new TextFile();

                        compactFont.RebuildDialog(fontStream);

                        // update renderer
                        result = compactFont;

                    }

                    else
                    {
                        // Nothing matched, so the stream is ignored and the renderer is built from
                        // fontName alone.
                        ToolbarContext fallbackFont = new ToolbarContext();

                        fallbackFont.RebuildDialog(fontName);
                        result = fallbackFont;
                    }

                }

            }

            else if (fontSubtype == TextFileSerializer.OpenDisk(3469))
            {
                //
                // Metric only text font emulator
                //
                result = new TextFileService();
            }
            else if (MenuItemLayout.InsertEmulator(fontName) && (suppressStandardFont == false) && (fontSubtype != TextFileSerializer.OpenDisk(3450)) && allowStandardFont == true)
            {
                //
                // Base 14 font emulator
                //
                MenuItemLayout standardFont = new MenuItemLayout();

                // Used only when InsertEmulator accepts fontName, suppressStandardFont is false,
                // allowStandardFont is true and the subtype differs from the string for 3450.
                // Failing any one of these drops to the fallback below.
                standardFont.RebuildDialog(fontName);

                // update renderer
                result = standardFont;
            }
            //
            // Base 14 font emulator or fallback
            //
            else
            {
                ToolbarContext fallbackFont = new ToolbarContext();

                fallbackFont.RebuildDialog(fontName);

                // When PublishControl returns a TrueType loader it takes precedence; otherwise the
                // ToolbarContext itself is used, so this branch never yields null.
                BuilderLoader trueTypeFont = fallbackFont.PublishControl();

                if (trueTypeFont != null)
                {
                    // update renderer
                    result = trueTypeFont;
                }
                else
                {
                    // update renderer
                    result = fallbackFont;
                }
            }

            return result;
        }

        /// <summary>
        /// Default name-to-glyph lookup; it returns 0 unless a derived type overrides it.
        /// </summary>
        internal virtual int HideNetwork(string glyphName)
        {
            return 0;
        }

        /// <summary>
        /// Tries up to three lookups and stops at the first non-zero index, since index 0 counts as
        /// not found. First the code itself, then the code shifted into the U+F000 block used by
        /// symbol-font cmaps, then for U+22EF the ordinary ellipsis U+2026. Example: 0x41 missing
        /// from the map is retried as 0xF041.
        /// </summary>
        internal int UncheckSelection(int charCode)
        {

            int glyphIndex = DisableFunction(charCode);

            if (glyphIndex == 0)
            {
                glyphIndex = DisableFunction(0xF000 + charCode);
            }

            if (glyphIndex == 0)
            {
                if (charCode == 0x22EF)
                {
                    glyphIndex = DisableFunction(0x2026);
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Returns 0 when there is no record or no entry. The code is cast to ushort, so only its
        /// low 16 bits are looked up: 0x10041 is looked up as 0x0041.
        /// </summary>
        internal virtual int DisableFunction(int charCode)
        {

            int glyphIndex = 0;

            // if any cmap table
            if (nextUserData != null)
            {

                // if glyph code

                if (nextUserData.EncodingMap.ContainsKey((ushort)charCode) == true)
                {
                    glyphIndex = nextUserData.EncodingMap[(ushort)charCode];
                }
                else if (charCode == 150)
                {

                    // Codes 150 and 151 are the Windows-1252 en dash and em dash. When the map
                    // lacks them as such, they are retried as U+2013 (8211) and U+2014 (8212).
                    if (nextUserData.EncodingMap.ContainsKey(8211) == true)
                    {
                        glyphIndex = nextUserData.EncodingMap[8211];
                    }

                }
                else if (charCode == 151)
                {
                    if (nextUserData.EncodingMap.ContainsKey(8212) == true)
                    {
                        glyphIndex = nextUserData.EncodingMap[8212];
                    }
                }
            }
            
            return glyphIndex;
        }

        /// <summary>
        /// On a cache miss the glyph is built once and stored even if the result is null. fontSize
        /// and path only affect that first build, so a later call with another size gets the glyph
        /// built at the earlier size.
        /// </summary>
        internal GlyphDefinition QuoteBuilder(int glyphId, FunctionService renderer, double fontSize, ExtensibleGraphicPath path)
        {

            // Assigned before the cache check, so every call, hit or miss, updates what
            // JoinPartition returns.
            rootWindow = renderer;

            // if already loaded
            if (rootUri.ContainsKey(glyphId) == true)
            {

                // retreive glyph
                return rootUri[glyphId];
            }
            else
            {

                GlyphDefinition glyph = PublishTreeNode(glyphId, fontSize, path);

                // add cache
                rootUri[glyphId] = glyph;

                return glyph;

            }
        }

        /// <summary>
        /// Default returns -1 unless a derived type overrides it.
        /// </summary>
        internal virtual int NavigateTreeNode(int code)
        {
            return -1;
        }

        /// <summary>
        /// Selects nextUserData in two passes, each scanning CloseTemplate from the last entry to
        /// the first. A record qualifies only if its Encoding is Unicode and its map is non-empty.
        /// If none qualifies, nextUserData keeps its previous value, possibly null, and
        /// DisableFunction then returns 0 for every code.
        /// </summary>
        internal void ListWindow()
        {

            if (CloseTemplate != null)
            {
                // find 3,10 unicode UTF-32
                for (int index = CloseTemplate.Length - 1; index >= 0; index--)
                {
                    if (CloseTemplate[index] != null)
                    {
                        if (CloseTemplate[index].Encoding == PdfFontEncoding.Unicode)
                        {
                            // preferred full repertoire Unicode
                            if (CloseTemplate[index].PlatformID == 3 && CloseTemplate[index].EncodingID == 10)
                            {
                                if (CloseTemplate[index].EncodingMap.Count > 0)
                                {
                                    nextUserData = CloseTemplate[index];

                                    return;
                                }
                            }
                            else if(CloseTemplate[index].PlatformID == 0 && CloseTemplate[index].EncodingID == 4)
                            {
                                // Platform 0 with encoding 4 is the Unicode-platform
                                // full-repertoire subtable and is accepted on equal terms with
                                // 3,10. Whichever qualifying record is met first in the backward
                                // scan wins.
                                if (CloseTemplate[index].EncodingMap.Count > 0)
                                {
                                    nextUserData = CloseTemplate[index];

                                    return;
                                }
                            }
                        }
                    }
                }

                // Second pass, reached only when no 3,10 or 0,4 record qualified: the first
                // non-empty Unicode record found from the end is accepted, whatever its platform.
                for (int index = CloseTemplate.Length - 1; index >= 0; index--)
                {
                    if (CloseTemplate[index] != null)
                    {
                        if (CloseTemplate[index].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (CloseTemplate[index].EncodingMap.Count > 0)
                            {
                                nextUserData = CloseTemplate[index];

                                return;
                            }
                         }
                    }
                }
            }
        }
    }
}
