/*
 * Chooses a font reader and maps character codes to glyph codes. PublishActivator picks one
 * DirectoryResolver subclass, either by probing a font stream or, without a stream, from a subtype
 * name and a data string. ConfigList.SaveAssistant wraps that call so that a failed parse leaves
 * only an empty resolver slot. On a resolver, ListServer selects the character map that SaveAspect
 * and EnableMemory read. BuildCondition caches each glyph by character code and hands building to
 * AttachTeltanex, which a subclass has to supply.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Carries a font resolver together with flags, an array of rectangle points, bounding boxes
    /// and an int array. Apart from HideBitmap and SaveAssistant, every member is a plain accessor
    /// over the matching field.
    /// </summary>
    internal class ConfigList
    {
        private DirectoryResolver d;
        private bool exclusive, convex;
        private bool charity;
        private double[] rectPoints;
        private bool closePaths;
        private BoundingBox[] clipPath;
        private int[] fill_lnk;
        public ConfigList() {}
        internal DirectoryResolver SplitDirectory
        {
            get
            {
                return d;
            }
            set
            {
                d = value;
            }
        }
        internal bool JoinDeployment
        {
            get
            {
                return exclusive;
            }
            set
            {
                exclusive = value;
            }
        }
        internal bool ListDirectory
        {
            get
            {
                return convex;
            }
            set
            {
                convex = value;
            }
        }
        internal bool DetachAspect
        {
            get
            {
                return charity;
            }
            set
            {
                charity = value;
            }
        }
        internal double[] ListRegistry
        {
            get
            {
                return rectPoints;
            }
            set
            {
                rectPoints = value;
            }
        }
        internal bool PublishConnection
        {
            get
            {
                return closePaths;
            }
            set
            {
                closePaths = value;
            }
        }
        internal BoundingBox[] DisposeProject
        {
            get
            {
                return clipPath;
            }
            set
            {
                clipPath = value;
            }
        }
        internal int[] AddActivity
        {
            get
            {
                return fill_lnk;
            }
            set
            {
                fill_lnk = value;
            }
        }
        /// <summary>
        /// Transforms a copy of rectPoints, so the stored points stay untouched. The incoming
        /// clipPath and s are not read. rectPoints must be set through ListRegistry first, or Clone
        /// is called on null.
        /// </summary>
        internal double[] HideBitmap(int s, PdfMatrix matrix, double[] clipPath)
        {
            clipPath = (double[])rectPoints.Clone();
            matrix.TransformPoints(clipPath);
            return clipPath;
        }
        /// <summary>
        /// Any exception from PublishActivator is swallowed and leaves SplitDirectory null.
        /// PublishConnection is set either way, so callers must check the resolver before using it.
        /// </summary>
        internal static ConfigList SaveAssistant(System.IO.Stream s, String pDataProfileName, String pIccData, int length, bool pAlwaysUseProfile, bool pUseLanguageLevel2, bool validate)
        {
            ConfigList instance = new ConfigList();

            try
            {
                instance.SplitDirectory = DirectoryResolver.PublishActivator(s, pDataProfileName, pIccData, length, pUseLanguageLevel2, validate);
            }
            catch {}
            
            instance.PublishConnection = pAlwaysUseProfile;

            return instance;
        }
    }

    /// <summary>
    /// Base font resolver holding plain properties, a glyph cache and overridable lookups. The base
    /// throws from RegisterTreeNode and AttachTeltanex, so ListServer and any uncached
    /// BuildCondition call need a subclass that overrides them.
    /// </summary>
    internal class DirectoryResolver
    {
        private StoreFactory currentMap;
        protected PartitionInfo rootLoader;
        private int modelClass;
        private int captionInitialized;
        private int handlerMargin;
        private int usingRoot;
        private int lastName;
        private string lockHeader;
        private string wrapperSet;
        private int managerMap;
        protected OtfEncodingRecordTable valuesDisposed;
        protected string[] logLength;
        protected BoundingBox logSet;
        protected ushort parentName;
        protected short childVariable;
        protected short activeCancel;
        protected short messageMap;
        protected short firstContainer;
        protected short categoryDisposed;
        protected short previousNames;
        protected short lineCollection;

        /// <summary>
        /// Glyphs already built, keyed by character code alone.
        /// </summary>
        private Dictionary<int, GlyphDefinition> glyphCounters;

        internal DirectoryResolver()
        {
            glyphCounters = new Dictionary<int, GlyphDefinition>();
        }

        internal StoreFactory ClonePlugin
        {
            get
            {
                return currentMap;
            }
        }

        internal PartitionInfo AllocateMemory
        {
            get
            {
                return rootLoader;
            }
        }

        internal int BuildMethod
        {
            get
            {
                return modelClass;
            }
            set
            {
                modelClass = value;
            }
        }

        internal int ListClient
        {
            get
            {
                return captionInitialized;
            }
            set
            {
                captionInitialized = value;
            }
        }

        internal int CheckMethod
        {
            get
            {
                return handlerMargin;
            }
            set
            {
                handlerMargin = value;
            }
        }

        internal int ConnectStream
        {
            get
            {
                return usingRoot;
            }
            set
            {
                usingRoot = value;
            }
        }

        internal int LoadNode
        {
            get
            {
                return lastName;
            }
            set
            {
                lastName = value;
            }
        }

        internal string FindPage
        {
            get
            {
                return lockHeader;
            }
            set
            {
                lockHeader = value;
            }
        }

        internal string UnregisterTemplate
        {
            get
            {
                return wrapperSet;
            }
            set
            {
                wrapperSet = value;
            }
        }

        internal int RegisterForm
        {
            get
            {
                return managerMap;
            }
            set
            {
                managerMap = value;
            }
        }

        internal virtual OtfEncodingRecordTable[] RegisterTreeNode
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        internal virtual OtfEncodingRecordTable ConnectQueue
        {
            get
            {
                return valuesDisposed;
            }
            set
            {
                valuesDisposed = value;
            }
        }

        internal virtual string[] BatchBuildActivator
        {
            get
            {
                return logLength;
            }
            set
            {
                logLength = value;
            }
        }

        internal BoundingBox ReplacePane
        {
            get
            {
                return logSet;
            }
            set
            {
                logSet = value;
            }
        }

        internal ushort SortWindow
        {
            get
            {
                return parentName;
            }
            set
            {
                parentName = value;
            }
        }

        internal short ResolveConfig
        {
            get
            {
                return childVariable;
            }
            set
            {
                childVariable = value;
            }
        }

        internal short RegisterAddin
        {
            get
            {
                return activeCancel;
            }
            set
            {
                activeCancel = value;
            }
        }

        internal short DisconnectDirectory
        {
            get
            {
                return messageMap;
            }
            set
            {
                messageMap = value;
            }
        }

        internal short LoadTextFile
        {
            get
            {
                return firstContainer;
            }
            set
            {
                firstContainer = value;
            }
        }

        internal short OpenOptions
        {
            get
            {
                return categoryDisposed;
            }
            set
            {
                categoryDisposed = value;
            }
        }

        internal short DetachNetwork
        {
            get
            {
                return previousNames;
            }
            set
            {
                previousNames = value;
            }
        }

        internal short EnableDrive
        {
            get
            {
                return lineCollection;
            }
            set
            {
                lineCollection = value;
            }
        }

        /// <summary>
        /// Returns null in one case only: StreamResolver recognises the stream, SplitClient returns
        /// no data, and the font has no valid 'loca' table. Every other branch assigns a reader.
        /// The stream position is saved once and restored before each further probe or parse,
        /// because probing may move it.
        /// </summary>
        internal static DirectoryResolver PublishActivator(System.IO.Stream s, String pDataProfileName, String pIccData, int length, bool pUseLanguageLevel2, bool validate)
        {
            DirectoryResolver result = null;

            if (s != null)
            {
                long sPosition = s.Position;
                if (StreamResolver.OpenDeployment(s))
                {
                    s.Position = sPosition;
                    StreamResolver fileFont = new StreamResolver();
                    // A null result keeps this reader, but only if its 'loca' table exists and is
                    // valid. A non-null array is parsed from memory as a separate font instead.
                    byte[] cffData = fileFont.SplitClient(s, length);
                    if (cffData == null)
                    {
                        OtfTable locaTable = fileFont.DeployTemplate.GetFontTable(0x6C6F6361); // 'loca'
                        if (locaTable != null)
                        {
                            if (locaTable.IsValid)
                            {
                                result = fileFont;
                            }
                        }
                    }
                    else
                    {
                        System.IO.MemoryStream cffDataStream = new System.IO.MemoryStream(cffData);
                        DriveEditor cffFont = new DriveEditor();
                        cffFont.SplitClient(cffDataStream, true);
                        result = cffFont;
                    }
                }
                else
                {
                    // When the first probe fails, the stream is tested as another format. After
                    // that, the choice falls to pDataProfileName compared with strings from
                    // DiskCollection.
                    s.Position = sPosition;
                    if (BuilderContext.UncheckReference(s))
                    {
                        s.Position = sPosition;
                        BuilderContext truetypeFont = new BuilderContext();
                        truetypeFont.SplitClient(s);
                        result = truetypeFont;
                    }
                    else if (pDataProfileName == DiskCollection.ToggleOptions(41662) || (pDataProfileName == DiskCollection.ToggleOptions(41691) || pDataProfileName == DiskCollection.ToggleOptions(41706)))
                    {
                        s.Position = sPosition;
                        DriveEditor openTypeFont = new DriveEditor();
                        openTypeFont.SplitClient(s, true);
                        result = openTypeFont;
                    }
                    else if (pDataProfileName == DiskCollection.ToggleOptions(41725))
                    {
                        s.Position = sPosition;
                        BuilderContext truetypeFont = new BuilderContext();
                        truetypeFont.SplitClient(s);
                        result = truetypeFont;
                    }
                    else
                    {
                        // This last fallback parses pIccData, not the stream.
                        GroupTree t1FontFile = new GroupTree();
                        t1FontFile.SplitClient(pIccData);
                        result = t1FontFile;
                    }
                }
            }
            else
            {
                // Without a stream, the choice rests on the name and pIccData alone. The single &
                // in the next test is evaluated after the short-circuit chain, and all four
                // conditions must hold to reach the PluginService path.
                if (pDataProfileName == DiskCollection.ToggleOptions(3091))
                {
                    result = new DomainQueue();
                }
                else if ((PluginService.ClearVector(pIccData) && !pUseLanguageLevel2 && (pDataProfileName != DiskCollection.ToggleOptions(3072))) & validate)
                {
                    PluginService truetypeCollection = new PluginService();
                    truetypeCollection.SplitClient(pIccData);
                    result = truetypeCollection;
                }
                else
                {
                    GroupTree t1FontFile = new GroupTree();
                    t1FontFile.SplitClient(pIccData);
                    // The Type 1 reader is tried first. If CloseWindow yields a DriveEditor, that
                    // reader is returned; otherwise the Type 1 reader itself is returned.
                    DriveEditor pfbFontFile = t1FontFile.CloseWindow();
                    if (pfbFontFile != null)
                    {
                        result = pfbFontFile;
                    }
                    else
                    {
                        result = t1FontFile;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Default hooks: name lookup yields 0 and IncreaseEmulator yields -1 until a subclass
        /// overrides them.
        /// </summary>
        internal virtual int ProcessMemory(string glyphName)
        {           
            return 0;
        }

        /// <summary>
        /// Looks the code up in three steps. First it tries the code itself. For codes below 0x1000
        /// it then tries the same code offset by 0xF000, into the private use area, so 0x41 becomes
        /// 0xF041. Finally it tries 0x2026 for 0x22EF. The result is 0 if every step misses.
        /// </summary>
        internal int EnableMemory(int uc)
        {
            int code = SaveAspect(uc);
            if (code == 0 && uc < 0x1000)
            {
                code = SaveAspect(0xf000 + uc);
            }
            if (code == 0 && uc == 0x22ef)
            {
                code = SaveAspect(0x2026);
            }
            return code;
        }

        /// <summary>
        /// Reads the selected character map. The result is 0 when no map is selected or the code is
        /// absent. Codes 0x96 and 0x97 fall back to 0x2013 and 0x2014 when the map lacks them.
        /// </summary>
        internal virtual int SaveAspect(int uc)
        {
            int code = 0;
            if (valuesDisposed != null)
            {
                if (valuesDisposed.EncodingMap.ContainsKey(uc))
                {
                    code = valuesDisposed.EncodingMap[uc];
                }
                else if (uc == 0x0096)
                {
                    if (valuesDisposed.EncodingMap.ContainsKey(0x2013)) // ndash
                    {
                        code = valuesDisposed.EncodingMap[0x2013];
                    }
                }
                else if (uc == 0x0097)
                {
                    if (valuesDisposed.EncodingMap.ContainsKey(0x2014)) // mdash
                    {
                        code = valuesDisposed.EncodingMap[0x2014];
                    }
                }
            }
            return code;
        }

        /// <summary>
        /// currentMap is replaced on every call, cache hits included. The cache ignores pointSize,
        /// so a later call for the same code at another size returns the glyph built by the first
        /// call.
        /// </summary>
        internal GlyphDefinition BuildCondition(int uc, StoreFactory currentMap, double pointSize)
        {
            this.currentMap = currentMap;

            if (glyphCounters.ContainsKey(uc))
            {
                return glyphCounters[uc];
            }
            else
            {
                GlyphDefinition renderedGlyph = AttachTeltanex(uc, pointSize);
                glyphCounters[uc] = renderedGlyph;
                return renderedGlyph;
            }
        }

        /// <summary>
        /// The base has no glyph builder, so a subclass must override this for uncached lookups to
        /// succeed.
        /// </summary>
        protected virtual GlyphDefinition AttachTeltanex(int uc, double pointSize)
        {
            throw new NotSupportedException();
        }

        internal virtual int IncreaseEmulator(int uc)
        {
            return -1;
        }

        /// <summary>
        /// Picks the character map that SaveAspect reads, scanning from the last entry back. The
        /// first pass takes a Unicode table with a non-empty map whose platform and encoding are 3
        /// and 10, or 0 and 4. The second pass accepts any Unicode table with a non-empty map. If
        /// neither pass finds one, valuesDisposed keeps its previous value.
        /// </summary>
        internal void ListServer()
        {
            if (RegisterTreeNode != null)
            {
                for (int i = RegisterTreeNode.Length - 1; i >= 0; i--)
                {
                    if (RegisterTreeNode[i] != null)
                    {
                        if (RegisterTreeNode[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            // Windows platform, Unicode full repertoire
                            if (!((RegisterTreeNode[i].PlatformID == 3) && (RegisterTreeNode[i].EncodingID == 10)))
                            {
                                // Unicode platform, full repertoire
                                if (!((RegisterTreeNode[i].PlatformID == 0) && (RegisterTreeNode[i].EncodingID == 4)))
                                {
                                    continue;
                                }
                            }

                            if (RegisterTreeNode[i].EncodingMap.Count > 0)
                            {
                                valuesDisposed = RegisterTreeNode[i];
                                return;
                            }
                        }
                    }
                }

                // Fallback pass: any Unicode-encoded table with entries qualifies, and later
                // entries are again preferred.
                for (int i = RegisterTreeNode.Length - 1; i >= 0; i--)
                {
                    if (RegisterTreeNode[i] != null)
                    {
                        if (RegisterTreeNode[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (RegisterTreeNode[i].EncodingMap.Count > 0)
                            {
                                valuesDisposed = RegisterTreeNode[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
