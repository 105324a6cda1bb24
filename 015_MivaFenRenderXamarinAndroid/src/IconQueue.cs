/*
 * Base font object: BuildAssistant probes a stream or names to choose which subclass to load, and
 * the instance then maps character codes to glyph indices and glyph indices to outlines. Code
 * mapping goes through childUrl, the encoding table set either through EnableConfig or by
 * ResolveComponent choosing from ReduceToolbox. Outlines come from the virtual BuildPane and are
 * memoized per glyph index by InsertTextFile, which also records the font data it was last given.
 * The many plain properties only store values for callers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Core.Fonts;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Xamarin.Android
{
    class IconQueue
    {
        /// <summary>
        /// The font data passed to the most recent InsertTextFile call.
        /// </summary>
        private MenuStream valuesHandle;
        protected StreamResolver childReason;

        private int variableID, optionsLength, uriHeader, keywordsPosition, valuesCache;
        private string outputMap;
        private string fontInstance;
        private int versionMap;

        protected OtfEncodingRecordTable childUrl;
        protected string[] pathPosition;

        protected BoundingBox nextQuery;
        protected ushort rootKeywords;

        protected short firstReason, keywordsSet, pathInstance, propStoreDisposed, activeData, messageToken, timerList;

        /// <summary>
        /// Glyph cache keyed by glyph index only, filled by InsertTextFile.
        /// </summary>
        private Dictionary<int, GlyphDefinition> variableDisposed;

        internal IconQueue()
        {
            this.variableDisposed = new Dictionary<int, GlyphDefinition>();
        }
        
        internal MenuStream UpdateCommand => this.valuesHandle;

        internal StreamResolver SelectTeltanex => this.childReason;

        internal int TestGroup
        {
            get { return variableID; }
            set { variableID = value; }
        }

        internal int ReplaceComponent
        {
            get { return optionsLength; }
            set { optionsLength = value; }
        }

        internal int SearchPath
        {
            get { return uriHeader; }
            set { uriHeader = value; }
        }

        internal int ListDialog
        {
            get { return keywordsPosition; }
            set { keywordsPosition = value; }
        }

        internal int ChangeOutline
        {
            get { return valuesCache; }
            set { valuesCache = value; }
        }

        internal string DisconnectSolution
        {
            get { return outputMap; }
            set { outputMap = value; }
        }

        internal string ViewStore
        {
            get { return fontInstance; }
            set { fontInstance = value; }
        }

        internal int ResolveAssembly
        {
            get { return versionMap; }
            set { versionMap = value; }
        }
        
        internal virtual OtfEncodingRecordTable[] ReduceToolbox => null;

        internal virtual OtfEncodingRecordTable EnableConfig
        {
            get => this.childUrl;
            set => this.childUrl = value;
        }

        internal virtual String[] PublishPlugin
        {
            get => pathPosition;
            set { pathPosition = value; }
        }

        internal BoundingBox ChangePane
        {
            get { return nextQuery; }
            set { nextQuery = value; }
        }

        internal ushort FormatPath
        {
            get { return rootKeywords; }
            set { rootKeywords = value; }
        }

        internal short ProcessMenuItem
        {
            get { return firstReason; }
            set { firstReason = value; }
        }

        internal short ReplaceStream
        {
            get { return keywordsSet; }
            set { keywordsSet = value; }
        }

        internal short RegisterPath
        {
            get { return pathInstance; }
            set { pathInstance = value; }
        }

        internal short FormatPage
        {
            get { return propStoreDisposed; }
            set { propStoreDisposed = value; }
        }

        internal short PrintMenu
        {
            get { return activeData; }
            set { activeData = value; }
        }

        internal short ReplaceReference
        {
            get { return messageToken; }
            set { messageToken = value; }
        }

        internal short RegisterAddin
        {
            get { return timerList; }
            set { timerList = value; }
        }

        /// <summary>
        /// Returns null when the stream passes the first probe but yields no extra data and lacks a
        /// valid table under the fixed tag; every other path returns an instance. With a stream,
        /// the names only matter once both probes fail; without one, the choice rests on filename,
        /// oldName and the two flags.
        /// </summary>
        internal static IconQueue BuildAssistant(Stream stream, string filename, string oldName, int frameOffset, bool watcherService, bool clickEnabled)
        {
            IconQueue fontFile = null;
            if (stream != null)
            {
                // Each probe reads from the stream, so the start position is saved and restored
                // before every parse or further probe.
                long filePosition = stream.Position;
                if(StoreSerializer.CheckEditor(stream))
                {
                    stream.Position = filePosition;
                    StoreSerializer otfFile = new StoreSerializer();
                    // A non-null result is extra font data, parsed as a ResourceList from memory
                    // in place of the stream font.
                    byte[] ddfData = otfFile.ProcessNetwork(stream, frameOffset);
                    if(ddfData == null)
                    {
                        // Without extra data, the stream font is kept only if it has a valid table
                        // under this fixed tag.
                        OtfTable cff = otfFile.CloseEditor.GetFontTable(0x6C6F6361);
                        if(cff != null)
                        {
                            if(cff.IsValid)
                            {
                                fontFile = otfFile;
                            }
                        }
                    }
                    else
                    {
                        MemoryStream ddfStream = new MemoryStream(ddfData);

                        ResourceList ddf = new ResourceList();
                        ddf.ProcessNetwork(ddfStream, true);
                        fontFile = ddf;
                    }
                }
                else
                {
                    stream.Position = filePosition;
                    if (EmulatorProvider.BuildDirectory(stream))
                    {
                        stream.Position = filePosition;
                        EmulatorProvider type1Font = new EmulatorProvider();
                        type1Font.ProcessNetwork(stream);

                        fontFile = type1Font;
                    }
                    else
                    {
                        // After both probes fail, three fixed file names are read as ResourceList
                        // and a fourth as EmulatorProvider; any other name ignores the stream and
                        // loads oldName through ActionCollection.
                        if(filename == DriveConverter.HideLine(41662) || filename == DriveConverter.HideLine(41691) || filename == DriveConverter.HideLine(41706))
                        {
                            stream.Position = filePosition;

                            ResourceList ddf = new ResourceList();
                            ddf.ProcessNetwork(stream, true);
                            fontFile = ddf;
                        }
                        else if(filename == DriveConverter.HideLine(41725))
                        {
                            stream.Position = filePosition;

                            EmulatorProvider type1Font = new EmulatorProvider();
                            type1Font.ProcessNetwork(stream);

                            fontFile = type1Font;
                        }
                        else
                        {
                            ActionCollection ttf = new ActionCollection();
                            ttf.ProcessNetwork(oldName);

                            fontFile = ttf;
                        }
                    }
                }
            }
            else if (filename == DriveConverter.HideLine(3335))
            {
                fontFile = new NetworkTable();
            }
            else if ((DeviceAttribute.UpdateBitmap(oldName) && !watcherService && (filename != DriveConverter.HideLine(3316))) && clickEnabled)
            {
                // Chosen only when UpdateBitmap accepts oldName, watcherService is false,
                // clickEnabled is true and filename matches neither fixed name.
                DeviceAttribute pfm = new DeviceAttribute();
                pfm.ProcessNetwork(oldName);
                fontFile = pfm;
            }
            else
            {
                ActionCollection ttf = new ActionCollection();
                ttf.ProcessNetwork(oldName);

                // ActionCollection.ShowDockingPane returns null, so this branch keeps the
                // ActionCollection.
                ResourceList otf = ttf.ShowDockingPane();
                if(otf != null)
                {
                    fontFile = otf;
                }
                else
                {
                    fontFile = ttf;
                }
            }
            return fontFile;
        }

        /// <summary>
        /// Defaults to 0 for any id; ActionCollection forwards it to its wrapped font.
        /// </summary>
        internal virtual int BuildDatabase(String uid)
        {
            return 0;
        }

        /// <summary>
        /// Tries the code, then the symbol area 0xF000 + code for codes below 0x1000, then maps
        /// U+22EF to U+2026; 0 means no glyph.
        /// </summary>
        internal int CopyQueue(int unicode)
        {
            int glyphIndex = this.LoadVector(unicode);

            // Example: code 0x41 with no entry retries as 0xF041; codes from 0x1000 up skip this
            // step.
            if (glyphIndex == 0 && unicode < 0x1000)
            {
                glyphIndex = this.LoadVector(0xF000 + unicode);
            }

            if (glyphIndex == 0 && unicode == 0x22EF)
            {
                glyphIndex = this.LoadVector(0x2026);
            }
            return glyphIndex;
        }

        /// <summary>
        /// Returns 0 while childUrl is null or holds no entry for the code. Lookups use the low 16
        /// bits of the code. Codes 0x96 and 0x97 that are missing fall back to the entries for
        /// U+2013 and U+2014.
        /// </summary>
        internal virtual int LoadVector(int glyphIndex)
        {
            int index = 0;

            if (this.childUrl != null)
            {
                if (this.childUrl.EncodingMap.ContainsKey((ushort)glyphIndex))
                {
                    index = this.childUrl.EncodingMap[(ushort)glyphIndex];
                }
                else if (glyphIndex == 0x96)
                {
                    if (this.childUrl.EncodingMap.ContainsKey(0x2013))
                    {
                        index = this.childUrl.EncodingMap[0x2013];
                    }
                }
                else if (glyphIndex == 0x97)
                {
                    if (this.childUrl.EncodingMap.ContainsKey(0x2014))
                    {
                        index = this.childUrl.EncodingMap[0x2014];
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Returns the cached definition when one exists, so symbolic only affects the first build
        /// of an index. fontData is stored on every call before the cache check, so BuildPane
        /// implementations can read it through UpdateCommand.
        /// </summary>
        internal GlyphDefinition InsertTextFile(int glyphIndex, MenuStream fontData, double symbolic)
        {
            this.valuesHandle = fontData;
            if (this.variableDisposed.ContainsKey(glyphIndex))
            {
                return this.variableDisposed[glyphIndex];
            }
            else
            {
                // A null result from BuildPane is cached too and returned on later calls.
                GlyphDefinition glyphDescription = this.BuildPane(glyphIndex, symbolic);
                variableDisposed[glyphIndex] = glyphDescription;
                return glyphDescription;
            }
        }

        /// <summary>
        /// Default builds nothing; subclasses return the outline for the glyph.
        /// </summary>
        protected virtual GlyphDefinition BuildPane(int glyphCode, double symbolic)
        {
            return null;
        }

        /// <summary>
        /// Default is -1 for any width unless a subclass overrides it.
        /// </summary>
        internal virtual int BuildClient(int width)
        {
            return -1;
        }
        
        /// <summary>
        /// Chooses the encoding table for LoadVector. Both passes scan from the last entry down, so
        /// a later matching table wins. The first pass takes a non-empty Unicode table with
        /// platform 3 encoding 10 or platform 0 encoding 4, the full-repertoire cmap subtables; the
        /// second takes any non-empty Unicode table. If nothing matches, or ReduceToolbox is null,
        /// childUrl keeps its previous value.
        /// </summary>
        internal void ResolveComponent()
        {
            // ReduceToolbox is virtual and re-read on every access; in ActionCollection each read
            // goes to the wrapped font.
            if (this.ReduceToolbox != null)
            {
                for (int i = this.ReduceToolbox.Length - 1; i >= 0; i--)
                {
                    if (this.ReduceToolbox[i] != null)
                    {
                        if (this.ReduceToolbox[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if ((this.ReduceToolbox[i].PlatformID == 3 && this.ReduceToolbox[i].EncodingID == 10) || (this.ReduceToolbox[i].PlatformID == 0 && this.ReduceToolbox[i].EncodingID == 4))
                            {
                                if (this.ReduceToolbox[i].EncodingMap.Count > 0)
                                {
                                    this.childUrl = this.ReduceToolbox[i];
                                    return;
                                }
                            }
                        }
                    }
                }
                for (int i = this.ReduceToolbox.Length - 1; i >= 0; i--)
                {
                    if (this.ReduceToolbox[i] != null)
                    {
                        if (this.ReduceToolbox[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (this.ReduceToolbox[i].EncodingMap.Count > 0)
                            {
                                this.childUrl = this.ReduceToolbox[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
