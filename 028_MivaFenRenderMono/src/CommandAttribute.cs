/*
 * Serves as the common base for loaded font objects. A static factory looks at a stream, or at a
 * name and a path, to choose one of several subclasses and load it. Each instance maps character
 * codes through its active encoding table and caches the glyphs it builds. NavigatePartition picks
 * that table and stores it in colorMap, which JoinMenuItem and OpenPane read, so until it or the
 * ChangeEmulator setter runs, every lookup returns 0. NavigateProcess records the DatabaseManager
 * it is given and memoizes glyphs per code in a dictionary the constructor creates. The remaining
 * properties are plain accessors over fields.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal partial class CommandAttribute
    {
        internal CommandAttribute()
        {
            // Created here so NavigateProcess can index the cache without a null check; each
            // instance starts with an empty cache.
            outputInstance = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// Returns the DatabaseManager most recently passed to NavigateProcess, or null before the
        /// first call.
        /// </summary>
        internal DatabaseManager DisposePage
        {
            get
            {
                return pathInitialized;
            }
        }

        internal ConnectionConverter SearchPage
        {
            get
            {
                return parentWindow;
            }
        }

        internal int RegisterComponent
        {
            get
            {
                return urlCache;
            }
            set
            {
                urlCache = value;
            }
        }

        internal int OpenAssistant
        {
            get
            {
                return outputCache;
            }
            set
            {
                outputCache = value;
            }
        }

        internal int ReduceProject
        {
            get
            {
                return firstVariable;
            }
            set
            {
                firstVariable = value;
            }
        }

        internal int SortAspect
        {
            get
            {
                return urlToken;
            }
            set
            {
                urlToken = value;
            }
        }

        internal int LoadDeployment
        {
            get
            {
                return linePosition;
            }
            set
            {
                linePosition = value;
            }
        }

        internal string GenerateNode
        {
            get
            {
                return lastWrapper;
            }
            set
            {
                lastWrapper = value;
            }
        }

        internal string RemoveImage
        {
            get
            {
                return syncObjectCache;
            }
            set
            {
                syncObjectCache = value;
            }
        }

        internal int ViewIcon
        {
            get
            {
                return reasonInstance;
            }
            set
            {
                reasonInstance = value;
            }
        }

        /// <summary>
        /// Assigning here replaces the table JoinMenuItem reads and skips the selection
        /// NavigatePartition makes.
        /// </summary>
        internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable ChangeEmulator
        {
            get
            {
                return colorMap;
            }
            set
            {
                colorMap = value;
            }
        }

        internal virtual string[] ListImage
        {
            get
            {
                return reason;
            }
            set
            {
                reason = value;
            }
        }

        internal BoundingBox RebuildXmlFile
        {
            get
            {
                return timerSet;
            }
            set
            {
                timerSet = value;
            }
        }

        internal ushort SelectCommand
        {
            get
            {
                return nextColor;
            }
            set
            {
                nextColor = value;
            }
        }

        internal short DetachMenuItem
        {
            get
            {
                return previousMessage;
            }
            set
            {
                previousMessage = value;
            }
        }

        internal short ChangeLine
        {
            get
            {
                return nameToken;
            }
            set
            {
                nameToken = value;
            }
        }

        internal short FreeActivity
        {
            get
            {
                return propStoreDisposed;
            }
            set
            {
                propStoreDisposed = value;
            }
        }

        internal short SortPartition
        {
            get
            {
                return addressDisposed;
            }
            set
            {
                addressDisposed = value;
            }
        }

        internal short DisposeSelection
        {
            get
            {
                return windowToken;
            }
            set
            {
                windowToken = value;
            }
        }

        internal short SortDevice
        {
            get
            {
                return sessionHandle;
            }
            set
            {
                sessionHandle = value;
            }
        }

        internal short ReplaceOptions
        {
            get
            {
                return keywordsLength;
            }
            set
            {
                keywordsLength = value;
            }
        }

        /// <summary>
        /// Picks and loads a subclass. With a stream, content probes decide first and idInstance
        /// decides only when they fail; without a stream, idInstance, variableCache and the two
        /// flags decide. The result is null only when the FileContext path below ends with an
        /// absent or invalid table; every other branch returns a loaded object.
        /// </summary>
        internal static CommandAttribute DisconnectMethod(Stream previousName, string idInstance, string variableCache, int dataHeader, bool pathToken, bool reasonCount)
        {
            CommandAttribute commandAttribute = null;
            if (previousName != null)
            {
                // Remembered so each probe's reads can be undone before the chosen loader reads
                // from the same starting point.
                long position = previousName.Position;
                if (FileContext.BuildConfig(previousName))
                {
                    previousName.Position = position;
                    FileContext fileContext = new FileContext();
                    // A null array keeps this FileContext as the candidate; a non-null array is
                    // loaded below into a NetworkContext that replaces it.
                    byte[] array = fileContext.QuoteFile(previousName, dataHeader);
                    if (array == null)
                    {
                        // The FileContext is accepted only if this table exists and is valid;
                        // otherwise commandAttribute stays null.
                        MivaFen.Graphics.Fonts.Otf.OtfTable fontTable = fileContext.ProcessCondition.GetFontTable(1819239265);
                        if (fontTable != null && fontTable.IsValid)
                        {
                            commandAttribute = fileContext;
                        }
                    }
                    else
                    {
                        // The bytes are wrapped in a MemoryStream so the stream-based
                        // NetworkContext loader can read them.
                        MemoryStream previousName2 = new MemoryStream(array);
                        NetworkContext networkContext = new NetworkContext();
                        networkContext.QuoteFile(previousName2, true);
                        commandAttribute = networkContext;
                    }
                }
                else
                {
                    // Undoes what the failed FileContext probe read before the next probe runs.
                    previousName.Position = position;
                    if (CommandFactory.AttachFunction(previousName))
                    {
                        previousName.Position = position;
                        CommandFactory commandFactory = new CommandFactory();
                        commandFactory.QuoteFile(previousName);
                        commandAttribute = commandFactory;
                    }
                    else if (idInstance == SolutionSettings.OrderToolbar(40039) || idInstance == SolutionSettings.OrderToolbar(40068) || idInstance == SolutionSettings.OrderToolbar(40083))
                    {
                        // Reached when both content probes fail but idInstance matches one of
                        // these three names; the stream is still loaded, as a NetworkContext.
                        previousName.Position = position;
                        NetworkContext networkContext2 = new NetworkContext();
                        networkContext2.QuoteFile(previousName, true);
                        commandAttribute = networkContext2;
                    }
                    else if (idInstance == SolutionSettings.OrderToolbar(40102))
                    {
                        // Same idea for a fourth name, loading the stream as a CommandFactory
                        // although its probe rejected it.
                        previousName.Position = position;
                        CommandFactory commandFactory2 = new CommandFactory();
                        commandFactory2.QuoteFile(previousName);
                        commandAttribute = commandFactory2;
                    }
                    else
                    {
                        // Loads from the variableCache string instead of the stream, so the
                        // stream's content plays no further part.
                        ConnectionTable connectionTable = new ConnectionTable();
                        connectionTable.QuoteFile(variableCache);
                        commandAttribute = connectionTable;
                    }
                }
            }
            else if (idInstance == SolutionSettings.OrderToolbar(1027))
            {
                // With no stream and this name, a MenuService is returned and nothing is loaded
                // from variableCache.
                commandAttribute = new MenuService();
            }
            else if (TextFileManager.ReplaceNetwork(variableCache) && !pathToken && idInstance != SolutionSettings.OrderToolbar(1008) && reasonCount)
            {
                // Chosen only when ReplaceNetwork accepts variableCache, pathToken is false,
                // reasonCount is true and idInstance differs from the excluded name; all four must
                // hold.
                TextFileManager textFileManager = new TextFileManager();
                textFileManager.QuoteFile(variableCache);
                commandAttribute = textFileManager;
            }
            else
            {
                ConnectionTable connectionTable2 = new ConnectionTable();
                connectionTable2.QuoteFile(variableCache);
                // A non-null NetworkContext from FreeMethod takes precedence over the
                // ConnectionTable that produced it.
                NetworkContext networkContext3 = connectionTable2.FreeMethod();
                if (networkContext3 != null)
                {
                    commandAttribute = networkContext3;
                }
                else
                {
                    commandAttribute = connectionTable2;
                }
            }
            return commandAttribute;
        }

        /// <summary>
        /// The base returns 0 for any string; being virtual, a subclass may override it.
        /// </summary>
        internal virtual int QuoteProcess(string previousName)
        {
            return 0;
        }

        /// <summary>
        /// Tries up to three keys and stops at the first nonzero result: the code itself, then the
        /// code plus 61440, then 8230, only when the code is 8943. For example, 65 with no direct
        /// entry retries as 61505. Because 0 means "not found", a code mapped to 0 cannot be told
        /// apart from a missing one.
        /// </summary>
        internal int OpenPane(int previousName)
        {
            int num = JoinMenuItem(previousName);
            if (num == 0)
            {
                num = JoinMenuItem(61440 + previousName);
            }
            if (num == 0 && previousName == 8943)
            {
                num = JoinMenuItem(8230);
            }
            return num;
        }

        /// <summary>
        /// Looks the code up in colorMap's EncodingMap after cutting it to 16 bits, so 70000 is
        /// looked up as 4464 (70000 - 65536). It returns 0 when colorMap is null or no key matches.
        /// Codes 150 and 151 retry with keys 8211 and 8212, but only when their own entry is
        /// missing.
        /// </summary>
        internal virtual int JoinMenuItem(int previousName)
        {
            int result = 0;
            if (colorMap != null)
            {
                if (colorMap.EncodingMap.ContainsKey((int)((ushort)previousName)))
                {
                    result = colorMap.EncodingMap[(int)((ushort)previousName)];
                }
                else if (previousName == 150)
                {
                    if (colorMap.EncodingMap.ContainsKey(8211))
                    {
                        result = colorMap.EncodingMap[8211];
                    }
                }
                else if (previousName == 151)
                {
                    if (colorMap.EncodingMap.ContainsKey(8212))
                    {
                        result = colorMap.EncodingMap[8212];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// idInstance is stored even on a cache hit, so DisposePage always reflects the last call.
        /// The cache is keyed only by previousName, so variableCache and dataHeader affect only the
        /// first build for a code; later calls with other values get that first result.
        /// </summary>
        internal GlyphDefinition NavigateProcess(int previousName, DatabaseManager idInstance, double variableCache, ExtensibleGraphicPath dataHeader)
        {
            pathInitialized = idInstance;
            if (outputInstance.ContainsKey(previousName))
            {
                return outputInstance[previousName];
            }
            GlyphDefinition glyphDefinition = ConnectWindow(previousName, variableCache, dataHeader);
            // Stored before returning so the next request for the same code skips ConnectWindow.
            outputInstance[previousName] = glyphDefinition;
            return glyphDefinition;
        }

        /// <summary>
        /// The base returns -1 for every input; being virtual, a subclass may override it.
        /// </summary>
        internal virtual int CloneClient(int previousName)
        {
            return -1;
        }

        /// <summary>
        /// Chooses colorMap from ToggleMethod in two passes, each running from the last entry to
        /// the first. The first pass wants a Unicode table with PlatformID 3 and EncodingID 10, or
        /// PlatformID 0 and EncodingID 4, and a non-empty map. The second pass takes any non-empty
        /// Unicode table. If neither finds one, or ToggleMethod is null, colorMap keeps its earlier
        /// value.
        /// </summary>
        internal void NavigatePartition()
        {
            if (ToggleMethod != null)
            {
                for (int i = ToggleMethod.Length - 1; i >= 0; i--)
                {
                    if (ToggleMethod[i] != null)
                    {
                        if (ToggleMethod[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
                        {
                            // A table passes this nested check only as the pair (3,10) or (0,4);
                            // any other pair moves on to the next lower index.
                            if (ToggleMethod[i].PlatformID != 3 || ToggleMethod[i].EncodingID != 10)
                            {
                                if (ToggleMethod[i].PlatformID != 0)
                                {
                                    continue;
                                }
                                if (ToggleMethod[i].EncodingID != 4)
                                {
                                    continue;
                                }
                            }
                            // A table whose ids match but whose map is empty is skipped, so one at
                            // a lower index can still be chosen.
                            if (ToggleMethod[i].EncodingMap.Count > 0)
                            {
                                colorMap = ToggleMethod[i];
                                return;
                            }
                        }
                    }
                }
                // Reached only when the first pass found no match; platform and encoding ids are
                // ignored here.
                for (int j = ToggleMethod.Length - 1; j >= 0; j--)
                {
                    if (ToggleMethod[j] != null)
                    {
                        if (ToggleMethod[j].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode && ToggleMethod[j].EncodingMap.Count > 0)
                        {
                            colorMap = ToggleMethod[j];
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Written by NavigateProcess on every call and exposed through DisposePage.
        /// </summary>
        private DatabaseManager pathInitialized;

        protected ConnectionConverter parentWindow;

        private int urlCache;

        private int outputCache;

        private int firstVariable;

        private int urlToken;

        private int linePosition;

        private string lastWrapper;

        private string syncObjectCache;

        private int reasonInstance;

        /// <summary>
        /// The table that JoinMenuItem reads; it is null until NavigatePartition or ChangeEmulator
        /// sets it, and while it is null every lookup gives 0.
        /// </summary>
        protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable colorMap;

        protected string[] reason;

        protected BoundingBox timerSet;

        protected ushort nextColor;

        protected short previousMessage;

        protected short nameToken;

        protected short propStoreDisposed;

        protected short addressDisposed;

        protected short windowToken;

        protected short sessionHandle;

        protected short keywordsLength;

        /// <summary>
        /// Glyph cache keyed by the code passed to NavigateProcess; the constructor creates it.
        /// </summary>
        private Dictionary<int, GlyphDefinition> outputInstance;
    }
}
