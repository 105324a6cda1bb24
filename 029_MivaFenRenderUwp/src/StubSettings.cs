/*
 * Loads font programs from a stream or a name, picks a character map, and turns character codes
 * into cached glyph definitions. The static factory `BuildStore` probes the data and returns one
 * of several `StubSettings`-derived parsers. `DetachDialog` then chooses a Unicode table from
 * `ListDirectory` into `userDataInitialized`. `InsertOutline` and `DetachAssistant` map a code to
 * a glyph index through that table. `SaveOutline` builds glyphs with `FormatBuilder` and memoizes
 * them per code. The remaining properties are plain pass-throughs to fields that the derived
 * parsers fill.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal partial class StubSettings
    {
        /// <summary>
        /// This field is overwritten by every `SaveOutline` call, including cache hits, and
        /// `ReplaceIcon` reads it back. It stays null until the first call.
        /// </summary>
        private ConfigSerializer queryToken;
        protected MenuItemEventArgs namesCount;

		private int childUserData;

		private int urlSet;

		private int userDataCache;

		private int previousKeywords;

		private int nodeSet;

		private string activeCaption;

		private string currentValues;

		private int rootPath;

		/// <summary>
		/// This is the active character map for `InsertOutline`. While it is null, every lookup
		/// yields 0. `DetachDialog` assigns it, and so can the `ExtractClient` setter.
		/// </summary>
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable userDataInitialized;

		protected string[] keywordsAvailable;

		protected BoundingBox nodeDisposed;

		protected ushort messageHeader;

		protected short captionCount;

		protected short propStoreInitialized;

		protected short reasonInstance;

		protected short activePath;

		protected short wrapperAvailable;

		protected short childQuery;

		protected short captionHeader;

		/// <summary>
		/// Glyph cache keyed only by code. It is created in the constructor, so `SaveOutline` never
		/// sees it null.
		/// </summary>
		private Dictionary<int, GlyphDefinition> windowCollection;

		internal StubSettings()
        {
            windowCollection = new Dictionary<int, GlyphDefinition>();
        }

		/// <summary>
		/// Returns the serializer passed to the most recent `SaveOutline` call.
		/// </summary>
		internal ConfigSerializer ReplaceIcon
        {
            get { return queryToken; }
        }

		internal MenuItemEventArgs AddDomain
        {
            get { return namesCount; }
        }

		internal int CloseEmulator
        {
            get { return childUserData; }

            set { childUserData = value; }
        }

		internal int ExitReference
        {
            get { return urlSet; }

            set { urlSet = value; }
        }

		internal int EnableResource
        {
            get { return userDataCache; }

            set { userDataCache = value; }
        }

		internal int InsertMemory
        {
            get { return previousKeywords; }

            set { previousKeywords = value; }
        }

		internal int OpenNetwork
        {
            get { return nodeSet; }

            set { nodeSet = value; }
        }

		internal string AllocateCondition
        {
            get { return activeCaption; }

            set { activeCaption = value; }
        }

		internal string ClearGroup
        {
            get { return currentValues; }

            set { currentValues = value; }
        }

		internal int ReduceStream
        {
            get { return rootPath; }

            set { rootPath = value; }
        }

		/// <summary>
		/// Setting this replaces whatever table `DetachDialog` picked. Derived types may override
		/// both accessors.
		/// </summary>
		internal virtual OtfEncodingRecordTable ExtractClient
        {
            get { return userDataInitialized; }

            set { userDataInitialized = value;}
        }

		internal virtual string[] DisableAddin
        {
            get { return keywordsAvailable; }

            set { keywordsAvailable = value; }
        }

		internal BoundingBox DeployTeltanex
        {
            get { return nodeDisposed; }
            set { nodeDisposed = value; }
        }

		internal ushort QuoteBookmark
        {
            get { return messageHeader; }
            set { messageHeader = value; }
        }

		internal short ListAddin
        {
            get { return captionCount; }
            set { captionCount = value; }
        }

        internal short ExitSolution
        {
            get { return propStoreInitialized; }
            set { propStoreInitialized = value; }
        }

        internal short AttachGroup
        {
            get { return reasonInstance; }
            set { reasonInstance = value; }
        }

        internal short ToggleBookmark
        {
            get { return activePath; }
            set { activePath = value; }
        }

        internal short CloneDatabase
        {
            get { return wrapperAvailable; }
            set { wrapperAvailable = value; }
        }

        internal short SplitSelection
        {
            get { return childQuery; }
            set { childQuery = value; }
        }

        internal short GeneratePackage
        {
            get { return captionHeader; }
            set { captionHeader = value; }
        }
        
		/// <summary>
		/// Chooses a parser from the stream contents, the name in `activeTimer`, and the text in
		/// `currentContainer`. The result is null only when the `StubToken` probe matches,
		/// `UnregisterContext` returns null, and the tagged table is missing or invalid; control
		/// then falls through to the final return.
		/// </summary>
		internal static StubSettings BuildStore(System.IO.Stream valuesDisposed, string activeTimer, string currentContainer, int previousReason, bool timerCollection, bool generatorCount)
        {
            StubSettings settings = null;
            if (valuesDisposed != null)
            {
                // The position is saved so that each probe and each parser can start from the same
                // offset. Probes advance the stream, so skipping a reset would make the parser
                // read from the wrong place.
                var settingsStart = valuesDisposed.Position;
                if (StubToken.DisposeDatabase(valuesDisposed))
                {
                    valuesDisposed.Position = settingsStart;
                    StubToken cffSettings = new StubToken();
                    // A non-null byte array is re-parsed by `SymbolScope` from a memory stream. A
                    // null result means the `StubToken` itself is kept, but only if its tagged
                    // table exists and is valid.
                    byte[] cffData = cffSettings.UnregisterContext(valuesDisposed, previousReason);

                    if (cffData == null)
                    {
                        var table = cffSettings.DeploySelection.GetFontTable(1819239265 /* loca */);
                        if (table != null)
                        {
                            if (table.IsValid)
                            {
                                return cffSettings;
                            }
                        }
                    }
                    else
                    {
                        var ms = new System.IO.MemoryStream(cffData);
                        SymbolScope fontParser = new SymbolScope();
                        fontParser.UnregisterContext(ms, true);
                        return fontParser;
                    }
                }
                else
                {
                    valuesDisposed.Position = settingsStart;
                    // This is the second content probe, tried only after the `StubToken` probe
                    // fails. It wins over any name-based choice below.
                    if (ImageLayout.QuoteDevice(valuesDisposed))
                    {
                        valuesDisposed.Position = settingsStart;
                        ImageLayout otfSettings = new ImageLayout();
                        otfSettings.UnregisterContext(valuesDisposed);
                        return otfSettings;
                    }

                    // The comparisons are exact and case-sensitive. For example, "/Type1C" sends
                    // the raw stream to `SymbolScope`, "/CIDFontType0" sends it to `ImageLayout`,
                    // and any other value, null included, goes to `DriveLoader`.
                    if (activeTimer == "/Type1C" || activeTimer == "/CIDFontType0C" || activeTimer == "/OpenType")
                    {
                        valuesDisposed.Position = settingsStart;
                        SymbolScope fontParser = new SymbolScope();
                        fontParser.UnregisterContext(valuesDisposed, true);
                        return fontParser;
                    }
                    else if (activeTimer == "/CIDFontType0")
                    {
                        valuesDisposed.Position = settingsStart;
                        ImageLayout otfSettings = new ImageLayout();
                        otfSettings.UnregisterContext(valuesDisposed);
                        return otfSettings;
                    }
                    else
                    {
                        // The stream is not used here; `DriveLoader` is fed `currentContainer`
                        // instead.
                        DriveLoader data = new DriveLoader();
                        data.UnregisterContext(currentContainer);
                        return data;
                    }
                }
            }
            else
            {
                // With no stream, "/Type3" returns a `DeviceSettings` without reading anything.
                if (activeTimer == "/Type3")
                {
                    return new DeviceSettings();
                }

                // All four conditions must hold. For example, `HideTemplate` true,
                // `timerCollection` false, `generatorCount` true and the name "/Type1" select
                // `MenuTable`. The same inputs with the name "/TrueType" go on to `DriveLoader`.
                if ((MenuTable.HideTemplate(currentContainer) && timerCollection == false && activeTimer != "/TrueType") && generatorCount == true)
                {
                    MenuTable eot = new MenuTable();
                    eot.UnregisterContext(currentContainer);
                    return eot;
                }

                DriveLoader ttfSettings = new DriveLoader();
                ttfSettings.UnregisterContext(currentContainer);

                // When `BatchBuildPage` yields a `SymbolScope`, that object replaces the
                // `DriveLoader` as the result.
                SymbolScope ms = ttfSettings.BatchBuildPage();
                if (ms != null)
                {
                    return ms;
                }
                else
                {
                    return ttfSettings;
                }
            }
            return settings;
        }

		/// <summary>
		/// The base version returns 0 for any name; derived parsers can override it.
		/// </summary>
		internal virtual int EditForm(string valuesDisposed)
        {
            return 0;
        }

        /// <summary>
        /// Retries a failed lookup with substitute codes. For example, 0x41 with no entry is
        /// retried as 0xF041. Codes from 0x1000 upward skip that retry. If the lookup still fails
        /// and the code is 0x22EF, 0x2026 is tried.
        /// </summary>
        internal int DetachAssistant(int valuesDisposed)
        {
            int index = InsertOutline(valuesDisposed);
            // A result of 0 counts as a miss, so a real glyph index 0 also triggers the retries.
            if (index == 0 && valuesDisposed < 0x1000)
            {
                index = InsertOutline(0xf000 + valuesDisposed);
            }

            if (index == 0)
            {
                if (valuesDisposed == 0x22EF)
                {
                    index = InsertOutline(0x2026);
                }
            }

            return index;
        }

        /// <summary>
        /// Returns the glyph index for a code, or 0 when there is no character map or no entry.
        /// </summary>
        internal virtual int InsertOutline(int valuesDisposed)
        {
            int charMapIndex = 0;

            if (userDataInitialized != null)
            {
                // A direct entry always takes priority. The 0x0096→0x2013 and 0x0097→0x2014
                // substitutions apply only when the code itself is absent and the target is
                // present.
                if (userDataInitialized.EncodingMap.ContainsKey(valuesDisposed))
                {
                    charMapIndex = userDataInitialized.EncodingMap[valuesDisposed];
                }
                else if (valuesDisposed == 0x0096) //-
                {
                    if (userDataInitialized.EncodingMap.ContainsKey(0x2013))
                    {
                        charMapIndex = userDataInitialized.EncodingMap[0x2013];
                    }
                }
                else if (valuesDisposed == 0x0097) //--
                {
                    if (userDataInitialized.EncodingMap.ContainsKey(0x2014))
                    {
                        charMapIndex = userDataInitialized.EncodingMap[0x2014];
                    }
                }
            }

            return charMapIndex;
        }

		/// <summary>
		/// The cache hit test uses only the code. A later call with the same code but a different
		/// `currentContainer` or `previousReason` returns the glyph built on the first call. The
		/// serializer is recorded before the cache check, so it changes even on a hit.
		/// </summary>
		internal GlyphDefinition SaveOutline(int valuesDisposed, ConfigSerializer activeTimer, double currentContainer,
									ExtensibleGraphicPath previousReason) 
        {
            queryToken = activeTimer;
            if (windowCollection.ContainsKey(valuesDisposed))
            {
                return windowCollection[valuesDisposed];
            }
            GlyphDefinition tmp = FormatBuilder(valuesDisposed, currentContainer, previousReason);
            windowCollection[valuesDisposed] = tmp;
            return tmp;
        }

		/// <summary>
		/// The base version returns -1 for every input; derived parsers can override it.
		/// </summary>
		internal virtual int ResolveForm(int valuesDisposed)
        {
            return -1;
        }

        /// <summary>
        /// Picks a character map from `ListDirectory` in two passes, each scanning from last to
        /// first, so later entries win. If nothing qualifies, or `ListDirectory` is null,
        /// `userDataInitialized` keeps its previous value.
        /// </summary>
        internal void DetachDialog()
        {
            if (ListDirectory != null)
            {
                for (int i = ListDirectory.Length - 1; i >= 0; i--)
                {
                    if (ListDirectory[i] != null && 
                        ListDirectory[i].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
                    {
                        // This first pass accepts only Unicode tables whose platform/encoding pair
                        // is (3,10) or (0,4).
                        if ((ListDirectory[i].PlatformID == 3 && 
                            ListDirectory[i].EncodingID == 10) || 
                            (ListDirectory[i].PlatformID == 0 && 
                            ListDirectory[i].EncodingID == 4))
                        {
                            // Empty maps are skipped, so an empty table never shadows a populated
                            // one.
                            if (ListDirectory[i].EncodingMap.Count > 0)
                            {
                                userDataInitialized = ListDirectory[i];
                                return;
                            }
                        }
                    }
                }

                // The fallback pass accepts any non-empty Unicode table regardless of platform or
                // encoding.
                for (int i = ListDirectory.Length - 1; i >= 0; i--)
                {
                    if (ListDirectory[i] != null && ListDirectory[i].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
                    {
                        if (ListDirectory[i].EncodingMap.Count > 0)
                        {
                            userDataInitialized = ListDirectory[i];
                            return;
                        }
                    }
                }
            }
        }
    }
}
