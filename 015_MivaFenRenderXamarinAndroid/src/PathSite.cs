/*
 * Serves as the common base for font readers: a static factory picks and loads a concrete reader
 * from a stream or from a string, and each instance maps character codes to glyph indices and
 * caches built glyphs. UncheckSolution probes the stream with detection calls and rewinds it to
 * its starting offset before a reader parses it. When no stream is given, it falls back to readers
 * loaded from the string. PrintAddin chooses the encoding table that logLength points at, and
 * PrintPage and ListDrive read that table, so until PrintAddin has set it, every lookup yields 0.
 * ConnectPackage memoizes glyphs per index in addressHeader.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class PathSite
    {
        #region Private Fields

        /// <summary>
        /// Holds the ConfigSerializer from the most recent ConnectPackage call, exposed read-only
        /// through CopyMethod.
        /// </summary>
        private ConfigSerializer windowList;
        protected ProjectEventArgs optionsDisposed;

        private int pathToken;

        private int userDataDisposed;

        private int parentFont;

        private int lockLength;

        private int childOutput;
        private string categoryCache;
        private string uriSet;
        private int previousValues;

        #endregion
        #region Properties

        internal ConfigSerializer CopyMethod { get { return windowList; } }

        internal ProjectEventArgs DeleteServer { get { return optionsDisposed; } }

        internal int LoadDisk { get { return pathToken; } set { pathToken = value; } }
        internal int ListXmlFile { get { return userDataDisposed; } set { userDataDisposed = value; } }
        internal int CheckPartition { get { return parentFont; } set { parentFont = value; } }
        internal int ViewMenu { get { return lockLength; } set { lockLength = value; } }
        internal int JoinPane { get { return childOutput; } set { childOutput = value; } }

        internal string TestRegistry { get { return categoryCache; } set { categoryCache = value; } }
        internal string NavigateStream { get { return uriSet; } set { uriSet = value; } }

        internal int SortContext { get { return previousValues; } set { previousValues = value; } }

        internal virtual OtfEncodingRecordTable DeleteView { get { return logLength; } set { logLength = value; } }
        /// <summary>
        /// Encoding table that PrintPage reads; PrintAddin assigns it, and while it is null every
        /// lookup yields glyph index 0.
        /// </summary>
        protected OtfEncodingRecordTable logLength;

        internal virtual string[] UnregisterDatabase { get { return captionSet; } set { captionSet = value; } }
        protected string[] captionSet;

        #endregion

        internal BoundingBox AllocateView { get { return managerPosition; } set { managerPosition = value; } }
        protected BoundingBox managerPosition;

        internal ushort SaveDeployment { get { return propStoreCollection; } set { propStoreCollection = value; } }
        protected ushort propStoreCollection;

        internal short DisableComponent { get { return lastPropStore; } set { lastPropStore = value; } }
        protected short lastPropStore;

        internal short ShowConfig { get { return categoryID; } set { categoryID = value; } }
        protected short categoryID;

        internal short ReduceAspect { get { return nodeList; } set { nodeList = value; } }
        protected short nodeList;

        internal short ProcessBitmap { get { return rootUrl; } set { rootUrl = value; } }
        protected short rootUrl;

        internal short RemoveBookmark { get { return childMessage; } set { childMessage = value; } }
        protected short childMessage;

        internal short SaveFunction { get { return keywordsCount; } set { keywordsCount = value; } }
        protected short keywordsCount;

        internal short DeployTreeNode { get { return versionID; } set { versionID = value; } }
        protected short versionID;

        #region Constructor

        internal PathSite()
        {
            // Created here so ConnectPackage can index the cache without a null check.
            addressHeader = new Dictionary<int, GlyphDefinition>();
        }

        #endregion

        /// <summary>
        /// Returns a loaded reader chosen by probing versionCache, or, when the stream is null, by
        /// currentHandler and activeTimer. The result can be null when the SolutionHelper path
        /// finds no valid table.
        /// </summary>
        internal static PathSite UncheckSolution(Stream versionCache, string currentHandler, string activeTimer, int optionsCount, bool sessionSet, bool nodeCache)
        {
            PathSite result = null;

            if (versionCache != null)
            {
                // Remembered because each probe advances the stream; every reader that parses the
                // stream is handed it rewound to this offset.
                long position = versionCache.Position;

                if (SolutionHelper.DisposeNetwork(versionCache))
                {
                    versionCache.Position = position;

                    SolutionHelper type1FontReader = new SolutionHelper();

                    byte[] fontBytes = type1FontReader.SearchToolbox(versionCache, optionsCount);

                    // Null bytes mean the reader parsed the stream itself. It is kept only if its
                    // table with tag 0x6C6F6361 exists and reports IsValid; otherwise result stays
                    // null.
                    if (fontBytes == null)
                    {
                        OtfTable loca = type1FontReader.BuildQueue.GetFontTable(0x6C6F6361);
                        if (loca != null)
                        {
                            if (loca.IsValid)
                            {
                                result = type1FontReader;
                            }
                        }
                    }
                    else
                    {
                        // Non-null bytes are wrapped in a MemoryStream and parsed by a
                        // ToolboxSettings reader instead of the outer stream.
                        MemoryStream ms = new MemoryStream(fontBytes);
                        ToolboxSettings cffFontReader = new ToolboxSettings();
                        cffFontReader.SearchToolbox(ms, true);

                        result = cffFontReader;
                    }
                }
                else
                {
                    versionCache.Position = position;
                    // Each branch below rewinds again because TestStore consumed bytes. When
                    // TestStore is false, currentHandler is matched against ShowDomain values:
                    // three of them select ToolboxSettings, and one selects DiskProvider.
                    if (DiskProvider.TestStore(versionCache))
                    {
                        versionCache.Position = position;

                        DiskProvider fontReader = new DiskProvider();
                        fontReader.SearchToolbox(versionCache);

                        result = fontReader;
                    }
                    else if ((currentHandler == MenuItemOptions.ShowDomain(41855)) || (currentHandler == MenuItemOptions.ShowDomain(41884)) || (currentHandler == MenuItemOptions.ShowDomain(41899)))
                    {
                        versionCache.Position = position;
                        ToolboxSettings cffFontReader = new ToolboxSettings();
                        cffFontReader.SearchToolbox(versionCache, true);
                        result = cffFontReader;
                    }
                    else if (currentHandler == MenuItemOptions.ShowDomain(41918))
                    {
                        versionCache.Position = position;

                        DiskProvider fontReader = new DiskProvider();
                        fontReader.SearchToolbox(versionCache);

                        result = fontReader;
                    }
                    else
                    {
                        // With no match, the stream is not used at all and an XmlFileList reader
                        // is loaded from activeTimer instead.
                        XmlFileList type1FontReader = new XmlFileList();
                        type1FontReader.SearchToolbox(activeTimer);
                        result = type1FontReader;
                    }
                }
            }
            else if (currentHandler == MenuItemOptions.ShowDomain(3469))
            {
                // Returned without loading anything from a stream or from activeTimer.
                result = new ResourceStack();
            }
            else if (XmlFileOptions.CheckDatabase(activeTimer) && !sessionSet && currentHandler != MenuItemOptions.ShowDomain(3450) && nodeCache)
            {
                // Taken only when all four conditions hold: CheckDatabase accepts activeTimer,
                // sessionSet is false, currentHandler is not ShowDomain(3450), and nodeCache is
                // true.
                XmlFileOptions ttfReader = new XmlFileOptions();
                ttfReader.SearchToolbox(activeTimer);
                result = ttfReader;
            }
            else
            {
                // we need to check cff first
                XmlFileList type1FontReader = new XmlFileList();
                type1FontReader.SearchToolbox(activeTimer);
                // A non-null result from PrintView replaces the XmlFileList reader; otherwise the
                // XmlFileList reader itself is returned.
                ToolboxSettings cffFontReader = type1FontReader.PrintView();
                if (cffFontReader != null)
                {
                    result = cffFontReader;
                }
                else
                {
                    result = type1FontReader;
                }
            }


            return result;
        }

        /// <summary>
        /// Default returns 0 for any string; derived readers may override it.
        /// </summary>
        internal virtual int CleanDisk(string versionCache)
        {
            return 0;
        }

        /// <summary>
        /// Tries up to three keys in order and stops at the first non-zero glyph index: the code
        /// itself, then the code plus 0xF000 (0x41 becomes 0xF041), then the key 0x2026, but only
        /// when the code is 0x22EF. Returns 0 if every attempt fails.
        /// </summary>
        internal int ListDrive(int versionCache)
        {
            int glyphIndex = PrintPage(versionCache);

            if (glyphIndex == 0)
            {
                glyphIndex = PrintPage(0xF000 + versionCache);
            }

            if ((glyphIndex == 0) && (versionCache == 0x22EF))
            {
                glyphIndex = PrintPage(0x2026);
            }

            return glyphIndex;
        }

        /// <summary>
        /// Looks the code up in logLength.EncodingMap. The ushort cast keeps only the low 16 bits,
        /// so 0x10041 is looked up as 0x41.
        /// </summary>
        internal virtual int PrintPage(int versionCache)
        {
            int glyphIndex = 0;
            if (logLength != null)
            {
                if (logLength.EncodingMap.ContainsKey((ushort)versionCache))
                {
                    glyphIndex = logLength.EncodingMap[(ushort)versionCache];
                }
                else if (versionCache == 150)
                {
                    // Reached only when key 150 itself is absent from the map; key 8211 is tried
                    // in its place, and 151 falls back to 8212 the same way.
                    if (logLength.EncodingMap.ContainsKey(8211))
                    {
                        glyphIndex = logLength.EncodingMap[8211];
                    }
                }
                else if (versionCache == 151)
                {
                    if (logLength.EncodingMap.ContainsKey(8212))
                    {
                        glyphIndex = logLength.EncodingMap[8212];
                    }
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Stores currentHandler on every call, even on a cache hit. It then returns the cached
        /// glyph for versionCache, or builds one with UpdateMethod and caches it.
        /// </summary>
        internal GlyphDefinition ConnectPackage(int versionCache, ConfigSerializer currentHandler, double activeTimer, ExtensibleGraphicPath optionsCount)
        {
            windowList = currentHandler;
            // The cache key is only versionCache, so activeTimer and optionsCount affect only the
            // first build, and later calls with other arguments get that same glyph. A null glyph
            // is cached too and returned as is.
            if (addressHeader.ContainsKey(versionCache))
            {
                return addressHeader[versionCache];
            }
            GlyphDefinition glyph = UpdateMethod(versionCache, activeTimer, optionsCount);
            addressHeader[versionCache] = glyph;
            return glyph;
        }

        private Dictionary<int, GlyphDefinition> addressHeader;

        /// <summary>
        /// Default answer of -1 for any input; derived readers may override it.
        /// </summary>
        internal virtual int BatchBuildEditor(int versionCache)
        {
            return -1;
        }

        /// <summary>
        /// Points logLength at a Unicode table from DisconnectClient with a non-empty map. The
        /// first pass prefers entries with platform 3 and encoding 10, or platform 0 and encoding
        /// 4; the second pass accepts any Unicode table.
        /// </summary>
        internal void PrintAddin()
        {
            if (DisconnectClient != null)
            {
                // Scans from the last entry backward, so when several entries qualify, the one
                // with the highest index wins.
                for (int i = DisconnectClient.Length - 1; i >= 0; --i)
                {
                    if (DisconnectClient[i] != null)
                    {
                        if (DisconnectClient[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if ((DisconnectClient[i].PlatformID == 3 && DisconnectClient[i].EncodingID == 10) || (DisconnectClient[i].PlatformID == 0 && DisconnectClient[i].EncodingID == 4))
                            {
                                if (DisconnectClient[i].EncodingMap.Count > 0)
                                {
                                    logLength = DisconnectClient[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                // Reached only if the first pass found nothing; if this pass also fails, logLength
                // keeps its previous value.
                for (int i = DisconnectClient.Length - 1; i >= 0; --i)
                {
                    if (DisconnectClient[i] != null)
                    {
                        if (DisconnectClient[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (DisconnectClient[i].EncodingMap.Count > 0)
                            {
                                logLength = DisconnectClient[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
