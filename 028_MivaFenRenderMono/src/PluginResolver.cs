/*
 * Picks and builds a font reader for a given source, then maps character codes to glyph ids
 * through a chosen encoding table and caches glyph definitions. The static factory
 * DisconnectTeltanex probes a stream, or without one goes by a name and two flags, and returns one
 * of several PluginResolver subclasses. PublishProcess chooses firstManager from ReplaceOptions,
 * and DetachView and DisposeWindow look codes up in its EncodingMap. Until firstManager is set by
 * PublishProcess, the UncheckMenu setter or a subclass, every lookup yields 0. InsertAspect builds
 * each glyph definition once per key through ClearReference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal partial class PluginResolver
    {
        /// <summary>
        /// Overwritten by every InsertAspect call, cache hit or not, and read back through
        /// AttachStream.
        /// </summary>
        private PartitionResolver firstLine;
        protected FormFactory propStoreCollection;
        private int activeNode;
        private int logCount;
        private int valuesSet;
        private int containerLength;
        private int nextGenerator;
        private string lineCache;
        private string idCollection;
        private int keywordsInitialized;
        /// <summary>
        /// Encoding table searched by DetachView; while it is null every code maps to 0.
        /// </summary>
        protected OtfEncodingRecordTable firstManager = null;
        protected string[] sessionMap = null;
        protected BoundingBox parentFilter;
        protected UInt16 childFont;
        protected Int16 wrapperCache;
        protected Int16 managerHandle;
        protected Int16 parentWrapper;
        protected Int16 generatorHeader;
        protected Int16 nodeHandle;
        protected Int16 urlInitialized;
        protected Int16 namesHeader;

        /// <summary>
        /// The glyph cache is created here because InsertAspect reads it without a null check.
        /// </summary>
        internal PluginResolver()
        {
            this.categoryInitialized = new Dictionary<int, GlyphDefinition>();
        }

        internal PartitionResolver AttachStream
        {
            get
            {
                return firstLine;
            }
        }

        internal FormFactory TestDirectory { get { return propStoreCollection; } }

        internal int RemoveView
        {
            get
            {
                return activeNode;
            }
            set
            {
                activeNode = value;
            }
        }

        internal int QuoteTeltanex
        {
            get
            {
                return logCount;
            }
            set
            {
                logCount = value;
            }
        }

        internal int PrintResource
        {
            get
            {
                return valuesSet;
            }

            set
            {
                valuesSet = value;
            }
        }

        internal int CheckReference
        {
            get
            {
                return containerLength;
            }

            set
            {
                containerLength = value;
            }
        }

        internal int CheckFunction
        {
            get
            {
                return nextGenerator;
            }

            set
            {
                nextGenerator = value;
            }
        }

        internal string AddMenu
        {
            get
            {
                return lineCache;
            }

            set
            {
                lineCache = value;
            }
        }

        internal string OrderPlugin
        {
            get
            {
                return idCollection;
            }

            set
            {
                idCollection = value;
            }
        }

        internal int CloseCondition
        {
            get
            {
                return keywordsInitialized;
            }

            set
            {
                keywordsInitialized = value;
            }
        }

        /// <summary>
        /// Setting this replaces the table that DetachView searches, bypassing the choice
        /// PublishProcess makes.
        /// </summary>
        internal virtual OtfEncodingRecordTable UncheckMenu
        {
            get
            {
                return firstManager;
            }
            set
            {
                firstManager = value;
            }
        }

        internal virtual String[] GenerateEditor
        {
            get
            {
                return sessionMap;
            }
            set
            {
                sessionMap = value;
            }
        }

        internal BoundingBox DisposeStore
        {
            get
            {
                return parentFilter;
            }
            set
            {
                parentFilter = value;
            }
        }

        internal UInt16 SearchPackage
        {
            get
            {
                return childFont;
            }
            set
            {
                childFont = value;
            }
        }

        internal Int16 IncreaseAssistant
        {
            get
            {
                return wrapperCache;
            }
            set
            {
                wrapperCache = value;
            }
        }

        internal Int16 Uncheck
        {
            get
            {
                return managerHandle;
            }
            set
            {
                managerHandle = value;
            }
        }

        internal Int16 ConnectToolbox
        {
            get
            {
                return parentWrapper;
            }
            set
            {
                parentWrapper = value;
            }
        }

        internal Int16 TestNode
        {
            get
            {
                return generatorHeader;
            }
            set
            {
                generatorHeader = value;
            }
        }

        internal Int16 NavigateBookmark
        {
            get
            {
                return nodeHandle;
            }
            set
            {
                nodeHandle = value;
            }
        }

        internal Int16 ReplacePlugin
        {
            get
            {
                return urlInitialized;
            }
            set
            {
                urlInitialized = value;
            }
        }

        internal Int16 AllocateBuilder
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

        /// <summary>
        /// Returns the reader for a font source: with a stream, the type is chosen by probing the
        /// data and then by firstNode; without one, by firstNode, nodeInstance and the nodeID and
        /// lastCaption flags. handlerID is passed on only on the ConfigAttribute path. Only the
        /// ConfigAttribute path can return null; every other branch returns a newly built reader.
        /// </summary>
        internal static PluginResolver DisconnectTeltanex(Stream syncObjectHandle, string firstNode, string nodeInstance, int handlerID, bool nodeID, bool lastCaption)
        {
            PluginResolver classResolver;

            if (syncObjectHandle != null)
            {
                // Each probe reads from the stream, so the start position is kept and restored
                // before any parser reads, letting it begin where the caller left the stream.
                long pos = syncObjectHandle.Position;

                if (ConfigAttribute.IncreasePane(syncObjectHandle) == true)
                {
                    syncObjectHandle.Position = pos;

                    ConfigAttribute fontLoader = new ConfigAttribute();
                    // The loader either reads the font itself and returns null, or returns a byte
                    // buffer that holds font data for a different reader.
                    byte[] fontFileBuffer = fontLoader.ResolveAssistant(syncObjectHandle, handlerID);

                    // The loader is kept only if its font has a valid table under tag 0x6C6F6361;
                    // a missing or invalid table gives null.
                    if (fontFileBuffer == null)
                    {
                        OtfTable locaTable = fontLoader.IncreaseResource.GetFontTable(0x6C6F6361);
                        if (locaTable != null)
                        {
                            if (locaTable.IsValid == true)
                            {
                                classResolver = fontLoader;
                            }
                            else
                            {
                                classResolver = null;
                            }
                        }
                        else
                        {
                            classResolver = null;
                        }
                    }
                    else
                    {
                        // The buffer is parsed from memory by a new TextFileEventArgs, and the
                        // loader that produced it is dropped.
                        MemoryStream fontDataStream = new MemoryStream(fontFileBuffer);
                        TextFileEventArgs cffParser = new TextFileEventArgs();
                        cffParser.ResolveAssistant(fontDataStream, true);
                        classResolver = cffParser;
                    }
                }
                else
                {
                    syncObjectHandle.Position = pos;

                    // Second probe, made only after the ConfigAttribute probe failed; the
                    // FormStack branch below, chosen by firstNode, builds the same type.
                    if (FormStack.ExitCommand(syncObjectHandle) == true)
                    {
                        syncObjectHandle.Position = pos;
                        FormStack cidCFFParser = new FormStack();
                        cidCFFParser.ResolveAssistant(syncObjectHandle);
                        classResolver = cidCFFParser;
                    }
                    else if (firstNode == PaneStack.CloneDirectory(40039) ||
                    firstNode == PaneStack.CloneDirectory(40068) ||
                    firstNode == PaneStack.CloneDirectory(40083))
                    {
                        // Reached when firstNode equals one of three CloneDirectory strings; the
                        // failed FormStack probe moved the stream, hence the reset.
                        syncObjectHandle.Position = pos;
                        TextFileEventArgs cffParser = new TextFileEventArgs();
                        cffParser.ResolveAssistant(syncObjectHandle, true);
                        classResolver = cffParser;
                    }
                    else if (firstNode == PaneStack.CloneDirectory(40102))
                    {
                        syncObjectHandle.Position = pos;
                        FormStack cidCFFParser = new FormStack();
                        cidCFFParser.ResolveAssistant(syncObjectHandle);
                        classResolver = cidCFFParser;
                    }
                    else
                    {
                        // No probe or name matched, so the reader is loaded from nodeInstance and
                        // the stream is not read again.
                        BookmarkSerializer ttfParser = new BookmarkSerializer();
                        ttfParser.ResolveAssistant(nodeInstance);
                        classResolver = ttfParser;
                    }
                }
            }
            else if (firstNode == PaneStack.CloneDirectory(1027))
            {
                // Without a stream, a firstNode equal to CloneDirectory(1027) gets a
                // FunctionProvider that loads nothing.
                classResolver = new FunctionProvider();
            }
            else if (DialogCollection.RemoveGroup(nodeInstance) && !nodeID &&
            firstNode != PaneStack.CloneDirectory(1008) && lastCaption)
            {
                // All four conditions must hold: RemoveGroup accepts nodeInstance, nodeID is
                // false, firstNode differs from CloneDirectory(1008) and lastCaption is true.
                DialogCollection type0FontLoader = new DialogCollection();
                type0FontLoader.ResolveAssistant(nodeInstance);
                classResolver = type0FontLoader;
            }
            else
            {
                BookmarkSerializer ttfParser = new BookmarkSerializer();
                ttfParser.ResolveAssistant(nodeInstance);
                // QuoteBitmap may produce another reader from the loaded one; when it does, that
                // reader is returned instead of ttfParser.
                TextFileEventArgs ttfCmapParser = ttfParser.QuoteBitmap();
                if (ttfCmapParser != null)
                {
                    classResolver = ttfCmapParser;
                }
                else
                {
                    classResolver = ttfParser;
                }
            }

            return classResolver;
        }

        /// <summary>
        /// Default for subclasses that do not override it: every string gives 0.
        /// </summary>
        internal virtual int ConnectDrive(string syncObjectHandle)
        {
            return 0;
        }

        /// <summary>
        /// Looks a code up with up to two fallbacks, each tried only while the result is still 0.
        /// Example: 0x41 with no direct entry is retried as 0xF041.
        /// </summary>
        internal int DisposeWindow(int syncObjectHandle)
        {
            int t1mGid = DetachView(syncObjectHandle);
            if (t1mGid == 0 && syncObjectHandle < 0x1000)
            {
                // Only codes below 0x1000 get the 0xF000 offset, so the retried key stays within
                // the 16-bit key range.
                t1mGid = DetachView((0xF000 + syncObjectHandle));
            }
            if (t1mGid == 0)
            {
                // A single fixed substitution: a miss on 0x22EF is retried as 0x2026.
                if (syncObjectHandle == 0x22EF)
                {
                    t1mGid = DetachView(0x2026);
                }
            }
            return t1mGid;
        }

        /// <summary>
        /// Returns the glyph id mapped to the code in firstManager, or 0 when there is no table or
        /// no entry. Because 0 also means a miss, DisposeWindow treats a code mapped to 0 the same
        /// as an unmapped one.
        /// </summary>
        internal virtual int DetachView(int syncObjectHandle)
        {
            int isoGid = 0;

            if (firstManager != null)
            {
                if (firstManager.EncodingMap.ContainsKey((UInt16)syncObjectHandle) == true)
                {
                    isoGid = firstManager.EncodingMap[(UInt16)syncObjectHandle];
                }
                else
                {
                    // Two codes with no entry of their own borrow another key's entry: 150 uses
                    // 0x2013 and 151 uses 0x2014.
                    if (syncObjectHandle == 150)
                    {
                        if (firstManager.EncodingMap.ContainsKey(0x2013))
                        {
                            isoGid = firstManager.EncodingMap[0x2013];
                        }
                    }
                    else if (syncObjectHandle == 151)
                    {
                        if (firstManager.EncodingMap.ContainsKey(0x2014))
                        {
                            isoGid = firstManager.EncodingMap[0x2014];
                        }
                    }
                }
            }

            return isoGid;
        }

        /// <summary>
        /// Glyph definitions keyed only by the code passed to InsertAspect.
        /// </summary>
        private Dictionary<int, GlyphDefinition> categoryInitialized;

        /// <summary>
        /// Returns the cached definition for the code, building and storing it through
        /// ClearReference on first use. nodeInstance and handlerID are not part of the key, so a
        /// later call with other values still gets the first result.
        /// </summary>
        internal GlyphDefinition InsertAspect(int syncObjectHandle, PartitionResolver firstNode, double nodeInstance, ExtensibleGraphicPath handlerID)
        {
            this.firstLine = firstNode;
            if (categoryInitialized.ContainsKey(syncObjectHandle))
            {
                return categoryInitialized[syncObjectHandle];
            }

            // A null result is stored as well, so ClearReference is not called again for that
            // code.
            GlyphDefinition glpyhProperties = ClearReference(syncObjectHandle, nodeInstance, handlerID);
            categoryInitialized[syncObjectHandle] = glpyhProperties;

            return glpyhProperties;
        }

        /// <summary>
        /// Default for subclasses that do not override it: every code gives -1.
        /// </summary>
        internal virtual int LoadSymbol(int syncObjectHandle)
        {
            return -1;
        }

        /// <summary>
        /// Selects firstManager in two passes, each walking ReplaceOptions from the last entry to
        /// the first, so the highest index among equal candidates wins. If neither pass finds a
        /// match, firstManager keeps its earlier value rather than being cleared.
        /// </summary>
        internal void PublishProcess()
        {
            if (ReplaceOptions != null)
            {
                for (int t = ReplaceOptions.Length - 1; t >= 0; t--)
                {
                    if (ReplaceOptions[t] != null)
                    {
                        if (ReplaceOptions[t].Encoding == PdfFontEncoding.Unicode)
                        {
                            // The first pass keeps only Unicode tables whose platform and encoding
                            // pair is 3 and 10 or 0 and 4; any other pair is left for the second
                            // pass.
                            if ((ReplaceOptions[t].PlatformID != 3 || ReplaceOptions[t].EncodingID != 10) && (ReplaceOptions[t].PlatformID != 0 || ReplaceOptions[t].EncodingID != 4))
                            {
                                continue;
                            }

                            // Tables with empty maps are skipped, so an empty preferred table
                            // cannot hide a filled one.
                            if (ReplaceOptions[t].EncodingMap.Count > 0)
                            {
                                firstManager = ReplaceOptions[t];
                                return;
                            }
                        }
                    }
                }

                // Fallback: any Unicode table with at least one entry, whatever its platform and
                // encoding ids.
                for (int t = ReplaceOptions.Length - 1; t >= 0; t--)
                {
                    if (ReplaceOptions[t] != null)
                    {
                        if (ReplaceOptions[t].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (ReplaceOptions[t].EncodingMap.Count > 0)
                            {
                                firstManager = ReplaceOptions[t];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
