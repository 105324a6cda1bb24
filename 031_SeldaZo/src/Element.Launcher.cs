/*
 * Picks and wraps a font program for glyph lookup and outline building. The static factory
 * RebuildCondition inspects an optional stream's header, or a name and flags, and returns one of
 * several SolutionOptions subclasses. OptionsConverter parses OpenType data, or resolves an
 * installed WPF font by name, then copies metrics into the shared protected fields, and
 * SaveRegistry picks the cmap subtable that ExtractWindow uses to turn character codes into glyph
 * indexes. JoinMenu caches the glyph definitions that subclasses build in AttachMethod, and
 * EditorStream forwards its lookups to an inner OptionsConverter. ComponentEventArgs turns
 * byte-coded outlines into scaled path commands.
 */
namespace SeldaZo
{
    /// <summary>
    /// Base type holding the metrics and active cmap subtable shared by every font source.
    /// Subclasses fill the protected fields while loading and override the virtual lookups, whose
    /// base versions return 0, -1 or null.
    /// </summary>
    internal class SolutionOptions
    {
        /// <summary>
        /// Set on every JoinMenu call and read back through FormatMethod by the AttachMethod
        /// overrides, so those overrides rely on JoinMenu having run first.
        /// </summary>
        private ConnectionInfo queryMap;

        protected FunctionLoader versionAvailable;

        private int lockEnabled;

        private int variableInstance;

        private int syncObjectCount;

        private int managerDisposed;

        private int lastNode;

        private string nextHandler;

        private string dataCollection;

        private int queryInitialized;

        /// <summary>
        /// The cmap subtable chosen by SaveRegistry. While it is null, the base ExtractWindow maps
        /// every code to glyph 0.
        /// </summary>
        protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable dataHandle;

        protected string[] optionsCount;

        protected MivaFen.Rendering.Core.BoundingBox parentHandler;

        protected ushort currentPropStore;

        protected short versionDisposed;

        protected short syncObject;

        protected short reasonCollection;

        protected short handlerAvailable;

        protected short idInstance;

        protected short pathCache;

        protected short filterInstance;

        /// <summary>
        /// Per-instance cache of built glyph definitions, keyed by the key passed to JoinMenu. Null
        /// results are stored too, so a build that yields null is not retried.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition> messageDisposed;

        internal SolutionOptions()
        {
            messageDisposed = new System.Collections.Generic.Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition>();
        }

        #region Internal properties

        internal ConnectionInfo FormatMethod
        {
            get { return queryMap; }
        }

        internal FunctionLoader EnableWindow
        {
            get { return versionAvailable; }
        }

        internal int ProcessContext
        {
            get { return lockEnabled; }
            set { lockEnabled = value; }
        }

        internal int CloseStub
        {
            get { return variableInstance; }
            set { variableInstance = value; }
        }

        internal int GeneratePackage
        {
            get { return syncObjectCount; }
            set { syncObjectCount = value; }
        }

        internal int ExtractDrive
        {
            get { return managerDisposed; }
            set { managerDisposed = value; }
        }

        internal int BuildTextFile
        {
            get { return lastNode; }
            set { lastNode = value; }
        }

        internal string QuoteNetwork
        {
            get { return nextHandler; }
            set { nextHandler = value; }
        }

        internal string ClearSelection
        {
            get { return dataCollection; }
            set { dataCollection = value; }
        }

        internal int AttachSelection
        {
            get { return queryInitialized; }
            set { queryInitialized = value; }
        }

        /// <summary>
        /// The base type has no subtable list, so SaveRegistry does nothing unless a subclass
        /// overrides this property.
        /// </summary>
        internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ReducePath
        {
            get { return null; }
        }

        internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable ReduceControl
        {
            get { return dataHandle; }
            set { dataHandle = value; }
        }

        internal virtual string[] ConnectSymbol
        {
            get { return optionsCount; }
            set { optionsCount = value; }
        }

        internal MivaFen.Rendering.Core.BoundingBox InsertPlugin
        {
            get { return parentHandler; }
            set { parentHandler = value; }
        }

        /// <summary>
        /// Holds units per em after OptionsConverter loads a font. ComponentEventArgs divides
        /// outline coordinates by this value.
        /// </summary>
        internal ushort BuildPackage
        {
            get { return currentPropStore; }
            set { currentPropStore = value; }
        }

        /// <summary>
        /// Ascender. HideActivity may replace it with OS/2 values when the hhea values are zero.
        /// </summary>
        internal short ListAddin
        {
            get { return versionDisposed; }
            set { versionDisposed = value; }
        }

        internal short CloneAssembly
        {
            get { return syncObject; }
            set { syncObject = value; }
        }

        internal short AllocateRegistry
        {
            get { return reasonCollection; }
            set { reasonCollection = value; }
        }

        internal short DisconnectMethod
        {
            get { return handlerAvailable; }
            set { handlerAvailable = value; }
        }

        internal short DetachWindow
        {
            get { return idInstance; }
            set { idInstance = value; }
        }

        /// <summary>
        /// Underline position that HideActivity offsets by half the thickness.
        /// </summary>
        internal short DisableBookmark
        {
            get { return pathCache; }
            set { pathCache = value; }
        }

        internal short CloneStore
        {
            get { return filterInstance; }
            set { filterInstance = value; }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Chooses the font source. With a stream, the header check consumes bytes, so Position is
        /// restored before each parse. An OpenType header with an embedded CFF table yields a
        /// MenuResolver over those bytes. Without CFF, the converter itself is returned only when
        /// its loca table exists and is valid; otherwise the result stays null. Without a stream,
        /// the name and flags choose a PathSite, a built-in ConfigService source, or an installed
        /// system font.
        /// </summary>
        internal static SolutionOptions RebuildCondition(System.IO.Stream queryToken, string dataInitialized, string currentNames, int nextTimer, bool activeValues, bool parentNames)
        {
            SolutionOptions opt = null;
            if (queryToken != null)
            {
                // Saved so every branch can rewind after FindQueue or FreeConnection has read the
                // header.
                long pos = queryToken.Position;
                if (OptionsConverter.FindQueue(queryToken))
                {
                    queryToken.Position = pos;
                    OptionsConverter optConv = new OptionsConverter();
                    byte[] cffData = optConv.RegisterMemory(queryToken, nextTimer);
                    // A null return means no CFF table was found and the converter has already
                    // filled its metrics and cmap.
                    if (cffData == null)
                    {
                        MivaFen.Graphics.Fonts.Otf.OtfTable locaTable = optConv.JoinPlugin.GetFontTable(0x6C6F6361);
                        if (locaTable != null)
                        {
                            if (locaTable.IsValid)
                            {
                                opt = optConv;
                            }
                        }
                    }
                    else
                    {
                        System.IO.MemoryStream cffStream = new System.IO.MemoryStream(cffData);
                        MenuResolver optCff = new MenuResolver();
                        optCff.RegisterMemory(cffStream, true);
                        opt = optCff;
                    }
                }
                else
                {
                    queryToken.Position = pos;
                    if (OptionsSite.FreeConnection(queryToken))
                    {
                        queryToken.Position = pos;
                        OptionsSite optT1 = new OptionsSite();
                        optT1.RegisterMemory(queryToken);
                        opt = optT1;
                    }
                    else if (dataInitialized == DockingPaneService.DeleteMenu(42818) || dataInitialized == DockingPaneService.DeleteMenu(42847) || dataInitialized == DockingPaneService.DeleteMenu(42862))
                    {
                        // Streams whose subtype string equals one of three fixed values are parsed
                        // as bare CFF data from the original start position.
                        queryToken.Position = pos;
                        MenuResolver optCff = new MenuResolver();
                        optCff.RegisterMemory(queryToken, true);
                        opt = optCff;
                    }
                    else if (dataInitialized == DockingPaneService.DeleteMenu(42881))
                    {
                        queryToken.Position = pos;
                        OptionsSite optT1 = new OptionsSite();
                        optT1.RegisterMemory(queryToken);
                        opt = optT1;
                    }
                    else
                    {
                        // The stream is not read in this branch; the font is resolved by name from
                        // the installed fonts instead.
                        EditorStream optTtf = new EditorStream();
                        bool loaded = optTtf.RegisterMemory(currentNames);
                        opt = optTtf;
                    }
                }
            }
            else
            {
                if (dataInitialized == DockingPaneService.DeleteMenu(3225))
                {
                    opt = new PathSite();
                }
                else if ((ConfigService.DisableDialog(currentNames) && !activeValues) && dataInitialized != DockingPaneService.DeleteMenu(3206) && parentNames)
                {
                    // Reached only when ConfigService recognises the name, activeValues is false,
                    // parentNames is true and the subtype differs from one excluded value.
                    ConfigService optBuiltIn = new ConfigService();
                    optBuiltIn.RegisterMemory(currentNames);
                    opt = optBuiltIn;
                }
                else
                {
                    // Installed font by name. If it carries a CFF table, the MenuResolver over
                    // that table is returned instead of the TrueType wrapper.
                    EditorStream optTtf = new EditorStream();
                    bool loaded = optTtf.RegisterMemory(currentNames);
                    MenuResolver optCff = optTtf.CloseToolbar();
                    if (optCff != null)
                    {
                        opt = optCff;
                    }
                    else
                    {
                        opt = optTtf;
                    }
                }
            }
            return opt;
        }

        internal virtual int UpdateAddin(string queryToken)
        {
            return 0;
        }

        /// <summary>
        /// Maps a character code to a glyph through a chain of fallbacks. It tries the code as
        /// given, then the same code offset into the 0xF000 block, then, for 0x22EF only, the entry
        /// for 0x2026. For example, if 0x41 is not found, 0xF041 is tried next. A result of 0 means
        /// every attempt missed.
        /// </summary>
        internal int FreeTeltanex(int queryToken)
        {
            int gid = ExtractWindow(queryToken);
            if (gid == 0)
            {
                gid = ExtractWindow(0xF000 + queryToken);
            }
            if (gid == 0 && queryToken == 0x22EF)
            {
                gid = ExtractWindow(0x2026);
            }
            return gid;
        }

        /// <summary>
        /// Looks the code up in the active cmap subtable. The key is cut to 16 bits, so 0x1F600 is
        /// looked up as 0xF600.
        /// </summary>
        internal virtual int ExtractWindow(int queryToken)
        {
            int gid = 0;
            if (dataHandle != null)
            {
                if (dataHandle.EncodingMap.ContainsKey((int)(ushort)queryToken))
                {
                    gid = dataHandle.EncodingMap[(int)(ushort)queryToken];
                }
                else if (queryToken == 0x96)
                {
                    // Codes 0x96 and 0x97 with no entry of their own fall back to the entries for
                    // 0x2013 and 0x2014. If the fallback entry is also missing, the result stays
                    // glyph 0.
                    if (dataHandle.EncodingMap.ContainsKey(0x2013))
                    {
                        gid = dataHandle.EncodingMap[0x2013];
                    }
                }
                else if (queryToken == 0x97)
                {
                    if (dataHandle.EncodingMap.ContainsKey(0x2014))
                    {
                        gid = dataHandle.EncodingMap[0x2014];
                    }
                }
            }
            return gid;
        }

        /// <summary>
        /// Returns the cached definition when the key is already present. The size and path
        /// arguments only matter on the first request for a key; later calls return the stored
        /// result unchanged.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition JoinMenu(int queryToken, ConnectionInfo dataInitialized, double currentNames, MivaFen.Rendering.Core.ExtensibleGraphicPath nextTimer)
        {
            // Stored before the cache check so that AttachMethod and any later FormatMethod read
            // see the caller's current ConnectionInfo.
            queryMap = dataInitialized;
            if (messageDisposed.ContainsKey(queryToken))
            {
                return messageDisposed[queryToken];
            }
            else
            {
                MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphInfo = AttachMethod(queryToken, currentNames, nextTimer);
                messageDisposed[queryToken] = glyphInfo;
                return glyphInfo;
            }
        }

        /// <summary>
        /// The base type builds nothing, and JoinMenu caches this null as the result.
        /// </summary>
        protected virtual MivaFen.Rendering.Core.Fonts.GlyphDefinition AttachMethod(int queryToken, double dataInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath currentNames)
        {
            return null;
        }

        /// <summary>
        /// The base type has no width table and reports -1, the same value OptionsConverter returns
        /// for a missing width.
        /// </summary>
        internal virtual int DisposePane(int queryToken)
        {
            return -1;
        }

        /// <summary>
        /// Selects dataHandle from the subtable list, scanning from the last subtable to the first
        /// and stopping at the first match. The first pass accepts only nonempty Unicode subtables
        /// with platform/encoding 3/10 or 0/4, the OpenType pairs for the full Unicode repertoire.
        /// The second pass accepts any nonempty Unicode subtable. If neither pass matches,
        /// dataHandle keeps its previous value.
        /// </summary>
        internal void SaveRegistry()
        {
            if (ReducePath != null)
            {
                for (int i = ReducePath.Length - 1; i >= 0; i--)
                {
                    if (ReducePath[i] != null)
                    {
                        if (ReducePath[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
                        {
                            if ((ReducePath[i].PlatformID == 3 && ReducePath[i].EncodingID == 10) || (ReducePath[i].PlatformID == 0 && ReducePath[i].EncodingID == 4))
                            {
                                if (ReducePath[i].EncodingMap.Count > 0)
                                {
                                    dataHandle = ReducePath[i];
                                    return;
                                }
                            }
                        }
                    }
                }
                for (int i = ReducePath.Length - 1; i >= 0; i--)
                {
                    if (ReducePath[i] != null)
                    {
                        if (ReducePath[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
                        {
                            if (ReducePath[i].EncodingMap.Count > 0)
                            {
                                dataHandle = ReducePath[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Builds glyph outlines from the byte-coded paths that a ConfigService supplies for each code.
    /// </summary>
    internal class ComponentEventArgs
    {
        private ConfigService queryToken;

        internal ComponentEventArgs(ConfigService queryToken)
        {
            this.queryToken = queryToken;
        }

        /// <summary>
        /// Only keys below 0x100 get an outline; other keys, or a null or empty byte array, return
        /// an empty definition. The path is started, filled from the bytes, finished, then scaled
        /// by 1/BuildPackage on both axes, and the result is appended to the definition. For
        /// example, with BuildPackage 1000, a point at (500, -200) ends at (0.5, -0.2).
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition DeleteMenu(int queryToken, MivaFen.Rendering.Core.ExtensibleGraphicPath dataInitialized)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphInfo = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            if (queryToken < 0x100)
            {
                byte[] glyphOutline = this.queryToken.ReplaceQueue(queryToken);
                if (glyphOutline != null)
                {
                    if (glyphOutline.Length > 0)
                    {
                        dataInitialized.ListPath();
                        FindCondition(glyphOutline, dataInitialized);
                        dataInitialized.ConnectFile();
                        MivaFen.Graphics.PdfMatrix cffMatrix = new MivaFen.Graphics.PdfMatrix(1.0 / this.queryToken.BuildPackage, 0.0, 0.0, 1.0 / this.queryToken.BuildPackage, 0.0, 0.0);
                        dataInitialized.DeployCommand(cffMatrix);
                        glyphInfo.DeleteMenu.Add(dataInitialized.BatchBuildIcon());
                    }
                }
            }
            return glyphInfo;
        }

        /// <summary>
        /// Walks the byte stream one command at a time. Coordinates are big-endian 16-bit values
        /// made signed by the short cast, so bytes 0xFF 0x38 give 65336 and then -200. A command
        /// with too few bytes left ends parsing without error, and any unrecognised byte is skipped
        /// on its own.
        /// </summary>
        private void FindCondition(byte[] queryToken, MivaFen.Rendering.Core.ExtensibleGraphicPath dataInitialized)
        {
            int i = 0;
            while (i < queryToken.Length)
            {
                switch (queryToken[i])
                {
                    // Move command
                    case 109:
                        // 109 x y
                        if (i + 5 > queryToken.Length)
                        {
                            return;
                        }
                        double x0 = (short)(queryToken[i + 1] * 256 + queryToken[i + 2]);
                        double y0 = (short)(queryToken[i + 3] * 256 + queryToken[i + 4]);
                        dataInitialized.EditAssistant(x0, y0);
                        i = i + 5;
                        break;
                    // Line command
                    case 108:
                        // 108 x y
                        if (i + 5 > queryToken.Length)
                        {
                            return;
                        }
                        double x = (short)(queryToken[i + 1] * 256 + queryToken[i + 2]);
                        double y = (short)(queryToken[i + 3] * 256 + queryToken[i + 4]);
                        dataInitialized.RemoveDevice(x, y);
                        i = i + 5;
                        break;
                    // Curve command
                    case 99:
                        // 99 x1 y1 x2 y2 x3 y3
                        if (i + 13 > queryToken.Length)
                        {
                            return;
                        }
                        double x1 = (short)(queryToken[i + 1] * 256 + queryToken[i + 2]);
                        double y1 = (short)(queryToken[i + 3] * 256 + queryToken[i + 4]);
                        double x2 = (short)(queryToken[i + 5] * 256 + queryToken[i + 6]);
                        double y2 = (short)(queryToken[i + 7] * 256 + queryToken[i + 8]);
                        double x3 = (short)(queryToken[i + 9] * 256 + queryToken[i + 10]);
                        double y3 = (short)(queryToken[i + 11] * 256 + queryToken[i + 12]);
                        dataInitialized.OpenDockingPane(x1, y1, x2, y2, x3, y3);
                        i = i + 13;
                        break;
                    // Close command
                    case 104:
                        dataInitialized.ListVector();
                        i = i + 1;
                        break;
                    default:
                        i = i + 1;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Installed-font source that keeps an inner OptionsConverter and forwards cmap, glyph-name,
    /// glyph-lookup and width calls to it. RegisterMemory must run before any of these, because the
    /// inner converter is created there.
    /// </summary>
    internal class EditorStream : SolutionOptions
    {
        private OptionsConverter previousGenerator;

        public EditorStream()
        {

        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ReducePath
        {
            // Reads the inner converter, so it throws a NullReferenceException if RegisterMemory
            // has not run yet.
            get { return previousGenerator.ReducePath; }
        }

        /// <summary>
        /// Returns the shared static FunctionLoader rather than the inherited versionAvailable
        /// field.
        /// </summary>
        internal FunctionLoader DeployTextFile
        {
            get { return FunctionLoader.queryToken; }
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable ReduceControl
        {
            get { return previousGenerator.ReduceControl; }
            set { previousGenerator.ReduceControl = value; }
        }

        /// <summary>
        /// Copies only units per em and the bounding box from the inner converter; the other
        /// metrics on this wrapper stay at their defaults. The result is true whether or not a font
        /// was found.
        /// </summary>
        internal bool RegisterMemory(string queryToken)
        {
            previousGenerator = new OptionsConverter();
            previousGenerator.RegisterMemory(queryToken);
            currentPropStore = previousGenerator.BuildPackage;
            parentHandler = previousGenerator.InsertPlugin;
            return true;
        }

        /// <summary>
        /// Returns null when the loaded font has no table under this tag; otherwise it parses that
        /// table's raw bytes as CFF.
        /// </summary>
        internal MenuResolver CloseToolbar()
        {
            MenuResolver optCff = null;
            MivaFen.Graphics.Fonts.Otf.OtfTable cffTable = previousGenerator.JoinPlugin.GetFontTable(0x43464620);
            if (cffTable != null)
            {
                optCff = new MenuResolver();
                optCff.RegisterMemory(new System.IO.MemoryStream(cffTable.TableData), true);
            }
            return optCff;
        }

        internal override int UpdateAddin(string queryToken)
        {
            return previousGenerator.UpdateAddin(queryToken);
        }

        internal override int ExtractWindow(int queryToken)
        {
            return previousGenerator.ExtractWindow(queryToken);
        }

        /// <summary>
        /// Unlike OptionsConverter, this override always turns key 0 into -1 before building,
        /// whatever the ConnectionInfo flags.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition AttachMethod(int queryToken, double dataInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath currentNames)
        {
            OptionsQueue vforceTtf = new OptionsQueue(previousGenerator);
            if (queryToken == 0)
            {
                queryToken = -1;
            }
            return vforceTtf.FindCondition(queryToken, FormatMethod.HideEditor, dataInitialized, currentNames);
        }

        internal override int DisposePane(int queryToken)
        {
            return previousGenerator.DisposePane(queryToken);
        }
    }

    /// <summary>
    /// Parses OpenType or TrueType data, either from a stream or by finding an installed WPF font
    /// from a font name. It then fills the shared metrics and cmap.
    /// </summary>
    internal class OptionsConverter : SolutionOptions
    {
        private MivaFen.Graphics.Fonts.Otf.OtfFont timerDisposed;

        /// <summary>
        /// Process-wide map from lowercased, normalised names to WPF family sources. The static
        /// constructor builds it once, and RegisterMemory(string) reads it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> optionsCollection;

        internal OptionsConverter()
        {
            versionAvailable = FunctionLoader.queryToken;
        }

        /// <summary>
        /// Keys are lowercased family sources with one substring removed, so names that differ only
        /// in that substring or in case resolve to one family. A later family with the same key
        /// overwrites an earlier one. The fixed aliases added afterwards override installed
        /// entries, except the last, which is added only when no installed family produced that
        /// key.
        /// </summary>
        static OptionsConverter()
        {
            optionsCollection = new System.Collections.Generic.Dictionary<string, string>();
            foreach (System.Windows.Media.FontFamily family in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                optionsCollection[family.Source.Replace(DockingPaneService.DeleteMenu(43642), "").ToLower()] = family.Source;
            }
            optionsCollection[DockingPaneService.DeleteMenu(45643)] = DockingPaneService.DeleteMenu(45654);
            optionsCollection[DockingPaneService.DeleteMenu(45685)] = DockingPaneService.DeleteMenu(45706);
            optionsCollection[DockingPaneService.DeleteMenu(45729)] = DockingPaneService.DeleteMenu(45706);
            optionsCollection[DockingPaneService.DeleteMenu(45744)] = DockingPaneService.DeleteMenu(44173);
            if (!optionsCollection.ContainsKey(DockingPaneService.DeleteMenu(45763)))
            {
                optionsCollection[DockingPaneService.DeleteMenu(45763)] = DockingPaneService.DeleteMenu(45782);
            }
        }

        internal MivaFen.Graphics.Fonts.Otf.OtfFont JoinPlugin
        {
            get { return timerDisposed; }
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ReducePath
        {
            get
            {
                // Null when the font has no cmap table, which makes SaveRegistry leave the current
                // subtable in place.
                if (timerDisposed.CmapTable == null)
                {
                    return null;
                }
                else
                {
                    return timerDisposed.CmapTable.EncodingRecords;
                }
            }
        }

        /// <summary>
        /// Reads the first unsigned integer and accepts it only if it equals one of six fixed
        /// header values. Reading advances the stream, which is why callers rewind Position
        /// afterwards.
        /// </summary>
        internal static bool FindQueue(System.IO.Stream queryToken)
        {
            long checkSum = MivaFen.Services.PdfNumberReader.ReadUInt(queryToken, new byte[8]);
            if (checkSum == 0x00010000 || checkSum == 0x74727565 || checkSum == 0x74746366 || checkSum == 0x4F54544F || checkSum == 0x74797031 || checkSum == 0x00020000)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses only the listed tables, passing dataInitialized through to the parser. If the
        /// font holds a CFF table, its raw bytes are returned and no metrics are computed here.
        /// Otherwise the metrics and cmap are filled and null is returned.
        /// </summary>
        internal byte[] RegisterMemory(System.IO.Stream queryToken, int dataInitialized)
        {
            int[] tags = new int[] {
                0x636D6170,
                0x68656164,
                0x68686561,
                0x686D7478,
                0x6D617870,
                0x4F532F32,
                0x6C6F6361,
                0x706F7374,
                0x686D7478,
                0x676C7966,
                0x43464620
            };
            MivaFen.Graphics.Fonts.Otf.OtfStreamParser optParser = new MivaFen.Graphics.Fonts.Otf.OtfStreamParser(queryToken, dataInitialized, tags);
            timerDisposed = optParser.LoadFont();
            MivaFen.Graphics.Fonts.Otf.OtfCffTable cffTable = timerDisposed.GetFontTable(0x43464620) as MivaFen.Graphics.Fonts.Otf.OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            HideActivity();
            return null;
        }

        /// <summary>
        /// Copies glyph count, bounding box, units per em, vertical metrics, maximum advance and
        /// underline metrics from the parsed tables, then picks the cmap. Line height is ascender
        /// minus descender plus line gap; for example, 1854 - (-434) + 67 = 2355.
        /// </summary>
        private void HideActivity()
        {
            BuildTextFile = timerDisposed.MaxpTable.NumGlyphs;
            MivaFen.Graphics.Fonts.Otf.OtfHeadTable headTable = timerDisposed.HeadTable;
            parentHandler = new MivaFen.Rendering.Core.BoundingBox(
                (int)headTable.XMin,
                (int)headTable.YMin,
                (int)headTable.XMax,
                (int)headTable.YMax
                );
            currentPropStore = headTable.UnitsPerEm;
            MivaFen.Graphics.Fonts.Otf.OtfHheaTable vheaTable = timerDisposed.HheaTable;
            versionDisposed = vheaTable.Ascender;
            syncObject = vheaTable.Descender;
            // This setter writes reasonCollection, the same field the fallback below overwrites.
            AllocateRegistry = (short)(versionDisposed - syncObject + vheaTable.LineGap);
            MivaFen.Graphics.Fonts.Otf.OtfOS2Table os2Table = timerDisposed.Os2Table;
            // The OS/2 fallback runs only when both ascender and descender are zero; a zero
            // ascender with a nonzero descender keeps the values above. Typo metrics are used when
            // either of them is nonzero. Otherwise the Windows ascent and descent are used, with
            // the descent negated and no line gap added.
            if (versionDisposed == 0)
            {
                if (syncObject == 0 && os2Table != null)
                {
                    if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                    {
                        versionDisposed = os2Table.STypoAscender;
                        syncObject = os2Table.STypoDescender;
                        reasonCollection = (short)(versionDisposed - syncObject + os2Table.STypoLineGap);
                    }
                    else
                    {
                        versionDisposed = (short)os2Table.UsWinAscent;
                        syncObject = (short)(-os2Table.UsWinDescent);
                        reasonCollection = (short)(versionDisposed - syncObject);
                    }
                }
            }
            handlerAvailable = (short)vheaTable.AdvanceWidthMax;
            // Takes the line height after any fallback above has been applied.
            idInstance = reasonCollection;
            MivaFen.Graphics.Fonts.Otf.OtfPostTable postTable = timerDisposed.PostTable;
            if (postTable != null)
            {
                // Uses integer division: position -217 with thickness 150 gives -217 - 75 = -292.
                // Both underline fields stay 0 when there is no post table.
                pathCache = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                filterInstance = postTable.UnderlineThickness;
            }
            // Runs last so the cmap is chosen from the font just parsed.
            SaveRegistry();
        }

        /// <summary>
        /// Key 0 becomes -1 only when the bit with value 4 in RegisterPackage is clear and
        /// HideEditor is false. In every other case, 0 is passed through unchanged.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition AttachMethod(int queryToken, double dataInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath currentNames)
        {
            OptionsQueue vforceTtf = new OptionsQueue(this);
            if ((FormatMethod.RegisterPackage & 4) != 4)
            {
                if (queryToken == 0)
                {
                    if (!FormatMethod.HideEditor)
                    {
                        queryToken = -1;
                    }
                }
            }
            return vforceTtf.FindCondition(queryToken, FormatMethod.HideEditor, dataInitialized, currentNames);
        }

        /// <summary>
        /// Returns the advance width for a glyph index, or -1 when there is no width table or the
        /// index is negative or past the end.
        /// </summary>
        internal override int DisposePane(int queryToken)
        {
            int vwidth = -1;
            MivaFen.Graphics.Fonts.Otf.OtfHmtxTable hmtxTable = timerDisposed.HmtxTable;
            if (hmtxTable != null)
            {
                if (queryToken >= 0)
                {
                    if (queryToken < hmtxTable.Widths.Length)
                    {
                        vwidth = hmtxTable.Widths[queryToken];
                    }
                }
            }
            return vwidth;
        }

        /// <summary>
        /// Resolves a glyph name first through the post table's name list, then through the
        /// glyph-list code and FreeTeltanex. The result is cut to 16 bits, and it is 0 when the
        /// font has no post table or nothing matches.
        /// </summary>
        internal override int UpdateAddin(string queryToken)
        {
            int gid = 0;
            if (timerDisposed.PostTable != null)
            {
                gid = System.Array.IndexOf<string>(timerDisposed.PostTable.GlyphNames, queryToken);
                if (gid == -1)
                {
                    gid = 0;
                    int ucode = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(queryToken);
                    if (ucode != 0)
                    {
                        gid = (ushort)FreeTeltanex(ucode);
                    }
                }
            }
            return gid;
        }

        /// <summary>
        /// Loads the installed system font that best matches the font name.
        /// </summary>
        internal void RegisterMemory(string queryToken)
        {
            // When the name starts with a fixed prefix, only its first character is removed.
            if (queryToken.StartsWith(DockingPaneService.DeleteMenu(1))) queryToken = queryToken.Substring(1);
            // Three lookup keys come from the lowercased name before any cutting: the full name,
            // and the name with either of two substrings removed.
            string vfullName = queryToken.ToLower();
            string vfamilyName = vfullName.Replace(DockingPaneService.DeleteMenu(38364), "");
            string vfamilyName2 = vfullName.Replace(DockingPaneService.DeleteMenu(43642), "");

            // Dashes become commas, so the style markers are searched for across the whole name,
            // and the cut at the first comma below also drops anything after a dash. The marker
            // searches are case-sensitive.
            queryToken = queryToken.Replace('-', ',');
            bool vforceBold = !(queryToken.IndexOf(DockingPaneService.DeleteMenu(38266)) == -1);
            bool vforceItalic = queryToken.IndexOf(DockingPaneService.DeleteMenu(45578)) != -1 || !(queryToken.IndexOf(DockingPaneService.DeleteMenu(45591)) == -1);

            // For example, "ABCDEF+Foo-Bar" becomes "ABCDEF+Foo,Bar", is cut to "ABCDEF+Foo" here,
            // and then to "Foo" at the plus sign.
            int index = queryToken.IndexOf(',');
            if (index != -1) queryToken = queryToken.Substring(0, index);
            index = queryToken.IndexOf('+');
            if (index != -1) queryToken = queryToken.Substring(index + 1);
            // When the name ends with one of four fixed suffixes, two, two, six and four
            // characters are removed in that order, and the last two removals also trim spaces.
            if (queryToken.EndsWith(DockingPaneService.DeleteMenu(45606))) queryToken = queryToken.Remove(queryToken.Length - 2, 2);
            if (queryToken.EndsWith(DockingPaneService.DeleteMenu(45611))) queryToken = queryToken.Remove(queryToken.Length - 2, 2);
            if (queryToken.EndsWith(DockingPaneService.DeleteMenu(45578))) queryToken = queryToken.Remove(queryToken.Length - 6, 6).Trim();
            if (queryToken.EndsWith(DockingPaneService.DeleteMenu(38266))) queryToken = queryToken.Remove(queryToken.Length - 4, 4).Trim();

            string forcedFamilyName = queryToken.Replace(DockingPaneService.DeleteMenu(43642), "").ToLower();
            // Lookup order: an empty base name gets a default family, then come the full name, the
            // two substring-stripped variants, the base name without one substring, and the
            // lowercased base name itself. If nothing matches, a fixed fallback family is used.
            if (queryToken == "")
            {
                queryToken = DockingPaneService.DeleteMenu(45616);
            }
            else if (optionsCollection.ContainsKey(vfullName))
            {
                queryToken = optionsCollection[vfullName];
            }
            else if (optionsCollection.ContainsKey(vfamilyName))
            {
                queryToken = optionsCollection[vfamilyName];
            }
            else if (optionsCollection.ContainsKey(vfamilyName2))
            {
                queryToken = optionsCollection[vfamilyName2];
            }
            else if (optionsCollection.ContainsKey(forcedFamilyName))
            {
                queryToken = optionsCollection[forcedFamilyName];
            }
            else if (optionsCollection.ContainsKey(queryToken.ToLower()))
            {
                queryToken = optionsCollection[queryToken.ToLower()];
            }
            else
            {
                queryToken = DockingPaneService.DeleteMenu(44173);
            }
            // Builds a medium-stretch typeface whose italic and bold come from the markers. If WPF
            // cannot give a glyph typeface for it, the same style and weight are tried on the
            // fixed fallback family.
            System.Windows.Media.FontFamily vfontFamily = new System.Windows.Media.FontFamily(queryToken);
            System.Windows.FontStyle vfontStyle = vforceItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            System.Windows.FontWeight base001 = vforceBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
            System.Windows.Media.Typeface vFamilyTypeFace = new System.Windows.Media.Typeface(vfontFamily, vfontStyle, base001, System.Windows.FontStretches.Medium);
            System.Windows.Media.GlyphTypeface glyphTypeface;
            if (vFamilyTypeFace.TryGetGlyphTypeface(out glyphTypeface))
            {
                System.IO.Stream fstream = glyphTypeface.GetFontStream();
                // Face index 0 is parsed. If neither typeface resolves, no font is parsed and
                // JoinPlugin stays null.
                byte[] data = RegisterMemory(fstream, 0);
                fstream.Close();
                fstream = null;
            }
            else
            {
                System.Windows.Media.Typeface vTimesNewRomanTypeFace = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(DockingPaneService.DeleteMenu(44173)), vfontStyle, base001, System.Windows.FontStretches.Medium);
                if (vTimesNewRomanTypeFace.TryGetGlyphTypeface(out glyphTypeface))
                {
                    System.IO.Stream fstream = glyphTypeface.GetFontStream();
                    byte[] data = RegisterMemory(fstream, 0);
                    fstream.Close();
                }
            }
        }
    }
}
