/*
 * Base type for loaded fonts. A static factory picks and parses the concrete font type, either
 * from a stream or, without one, from its string and flag arguments. Instances map character codes
 * to glyph numbers through one encoding table, which Deploy chooses from the font's encoding
 * records or AddAddin sets. PrintFunction adds fallbacks on top of HideMethod, which reads that
 * table. EditPane builds each glyph once per key and caches it. The remaining members hold plain
 * values (a bounding box, shorts, ints and strings) for subclasses and callers.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class LineDesigner
    {
        /// <summary>
        /// Probes the stream content first and only then compares the second argument with fixed
        /// strings. Returns null when the first probe succeeds but parsing neither returns bytes
        /// nor finds a valid table. The start position is saved once and restored before each later
        /// probe and parse, because each probe reads the stream and moves its position.
        /// </summary>
        internal static LineDesigner DisableAssistant(Stream userDataList, string currentNode, string addressCache, int captionEnabled, bool previousWrapper, bool uriToken)
        {
            LineDesigner newFont = null;

            if (userDataList != null)
            {
                long position = userDataList.Position;
                if (SolutionEventArgs.ShowTeltanex(userDataList))
                {
                    userDataList.Position = position;
                    var cff = new SolutionEventArgs();
                    // A non-null array is parsed as a ToolbarSettings font. On null the parsed
                    // object is used as it is, but only if the table below exists and is valid.
                    byte[] bytes = cff.NavigateResource(userDataList, captionEnabled);
                    if (bytes == null)
                    {
                        // 'loca' table tag
                        OtfTable cffOtfTable = cff.Clean.GetFontTable(1819239265);
                        if (cffOtfTable != null)
                        {
                            if (cffOtfTable.IsValid)
                            {
                                newFont = cff;
                            }
                        }
                    }
                    else
                    {
                        var ms = new MemoryStream(bytes);
                        var tt = new ToolbarSettings();
                        tt.NavigateResource(ms, true);
                        newFont = tt;
                    }
                }
                else
                {
                    // If the content probe fails, the name chooses between ToolbarSettings and
                    // MenuEditor parsing. Any other name loads from the third argument and leaves
                    // the stream unread.
                    userDataList.Position = position;
                    if (MenuEditor.EditAction(userDataList))
                    {
                        userDataList.Position = position;
                        var cff = new MenuEditor();
                        cff.NavigateResource(userDataList);
                        newFont = cff;
                    }
                    else if (currentNode == StreamSettings.UpdateDisk(41855) || currentNode == StreamSettings.UpdateDisk(41884) || currentNode == StreamSettings.UpdateDisk(41899))
                    {
                        userDataList.Position = position;
                        var tt = new ToolbarSettings();
                        tt.NavigateResource(userDataList, true);
                        newFont = tt;
                    }
                    else if (currentNode == StreamSettings.UpdateDisk(41918))
                    {
                        userDataList.Position = position;
                        var tt = new MenuEditor();
                        tt.NavigateResource(userDataList);
                        newFont = tt;
                    }
                    else
                    {
                        var pIndex = new RegistryType();
                        pIndex.NavigateResource(addressCache);
                        newFont = pIndex;
                    }
                }
            }
            else
            {
                // With no stream, the ActionFactory path needs all of: its check passing, the
                // fifth argument false, the sixth true, and the name not equal to the excluded
                // value.
                if (currentNode == StreamSettings.UpdateDisk(3469))
                {
                    newFont = new Template();
                }
                else if (ActionFactory.JoinVector(addressCache) == true && previousWrapper == false && currentNode != StreamSettings.UpdateDisk(3450) && uriToken == true)
                {
                    var opt = new ActionFactory();
                    opt.NavigateResource(addressCache);
                    newFont = opt;
                }
                else
                {
                    var tt = new RegistryType();
                    tt.NavigateResource(addressCache);
                    // When this yields a ToolbarSettings, that object is returned instead of the
                    // RegistryType that produced it.
                    ToolbarSettings ttf = tt.ExitStream();
                    if (ttf != null)
                    {
                        newFont = ttf;
                    }
                    else
                    {
                        newFont = tt;
                    }
                }
            }

            return newFont;
        }

        /// <summary>
        /// The base type returns 0 for any string.
        /// </summary>
        internal virtual int OrderSolution(string userDataList)
        {
            return 0;
        }

        /// <summary>
        /// Last value passed to EditPane, exposed through RebuildAction.
        /// </summary>
        private ConnectionEditor activeCaption;

        /// <summary>
        /// Set only by subclasses and read through HideStub.
        /// </summary>
        protected DomainTable queryInitialized;

        private int lastMessage;
        private int nodeID;
        private int versionMap;
        private int currentPropStore;
        private int nextMessage;
        private string filterList;
        private string activeOptions;
        private int generatorInstance;

        /// <summary>
        /// Maps a character code to a glyph number, where 0 means not found. If the plain code
        /// misses and is below 4096 (0x1000), it retries with the code plus 61440 (0xF000), the
        /// range that symbol cmaps use, and then one fixed substitute for a single code.
        /// </summary>
        internal int PrintFunction(int userDataList)
        {
            int gid = HideMethod(userDataList);

            // E.g. code 65 with no entry retries 61505. Codes of 4096 and above skip this retry.
            if (gid == 0 && userDataList < 4096)
            {
                gid = HideMethod(61440 + userDataList);
            }

            // Runs only after the earlier lookups found nothing.
            if (gid == 0 && userDataList == 8943)
            {
                gid = HideMethod(8230);
            }

            return gid;
        }

        /// <summary>
        /// Encoding table used by every code lookup. While it is null, every lookup returns 0.
        /// </summary>
        protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable lineDisposed;
        /// <summary>
        /// Returns the glyph number for a code from the active table, or 0 when there is no entry
        /// or no table. The key is cast to ushort, so only the low 16 bits of the code are used.
        /// </summary>
        internal virtual int HideMethod(int userDataList)
        {
            int gid = 0;

            if (this.lineDisposed != null)
            {
                if (this.lineDisposed.EncodingMap.ContainsKey((ushort)userDataList) == true)
                {
                    gid = this.lineDisposed.EncodingMap[(ushort)userDataList];
                }
                else
                {
                    // On a miss, codes 150 and 151 each get one retry with a fixed other code.
                    // Every other missing code returns 0.
                    if (userDataList == 150)
                    {
                        if (this.lineDisposed.EncodingMap.ContainsKey(8211) == true)
                        {
                            gid = this.lineDisposed.EncodingMap[8211];
                        }

                    }
                    else if (userDataList == 151)
                    {
                        if (this.lineDisposed.EncodingMap.ContainsKey(8212) == true)
                        {
                            gid = this.lineDisposed.EncodingMap[8212];
                        }
                    }
                }
            }

            return gid;
        }

        protected string[] nextName;
        protected MivaFen.Rendering.Core.BoundingBox nameLength;
        protected ushort activeGenerator;
        protected short currentOutput;
        protected short optionsDisposed;
        protected short previousCaption;
        protected short colorCollection;
        protected short categoryCount;
        protected short addressHandle;
        protected short lineToken;
        /// <summary>
        /// Glyph cache keyed by the number passed to EditPane. It is created in the constructor and
        /// never cleared here.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition> propStoreCount;

        internal LineDesigner()
        {
            propStoreCount = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// Stores the second argument on every call, cache hit or not. It then returns the cached
        /// glyph for the key, or builds one through AllocateDockingPane and caches it. The double
        /// and path arguments only matter on the first call for a key; later calls with other
        /// values get that first result.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition EditPane(int userDataList, ConnectionEditor currentNode, double addressCache, MivaFen.Rendering.Core.ExtensibleGraphicPath captionEnabled)
        {
            this.activeCaption = currentNode;
            if (this.propStoreCount.ContainsKey(userDataList) == true)
            {
                return this.propStoreCount[userDataList];
            }

            MivaFen.Rendering.Core.Fonts.GlyphDefinition gd = AllocateDockingPane(userDataList, addressCache, captionEnabled);
            this.propStoreCount[userDataList] = gd;
            return gd;
        }

        /// <summary>
        /// The base type returns -1 for every input.
        /// </summary>
        internal virtual int SelectMenuItem(int userDataList)
        {
            return -1;
        }

        internal ConnectionEditor RebuildAction
        {
            get { return this.activeCaption; }
        }

        /// <summary>
        /// These accessors pass straight through to the fields above, with no checks.
        /// </summary>
        internal int GenerateLine
        {
            get { return this.lastMessage; }
            set { this.lastMessage = value; }
        }

        internal int EditActivity
        {
            get { return this.nodeID; }
            set { this.nodeID = value; }
        }

        internal int ExtractStore
        {
            get { return this.versionMap; }
            set { this.versionMap = value; }
        }

        internal int InsertStore
        {
            get { return this.currentPropStore; }
            set { this.currentPropStore = value; }
        }

        internal int ReplaceAspect
        {
            get { return this.nextMessage; }
            set { this.nextMessage = value; }
        }

        internal string JoinNode
        {
            get { return this.filterList; }
            set { this.filterList = value; }
        }

        /// <summary>
        /// Setting this replaces the table Deploy picked, and subclasses may override both
        /// accessors.
        /// </summary>
        internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable AddAddin
        {
            get
            {
                return lineDisposed;
            }
            set
            {
                this.lineDisposed = value;
            }
        }

        internal virtual string[] LoadServer
        {
            get
            {
                return nextName;
            }
            set
            {
                nextName = value;
            }
        }

        internal MivaFen.Rendering.Core.BoundingBox CheckTeltanex
        {
            get { return this.nameLength; }
            set { this.nameLength = value; }
        }

        internal ushort FormatToolbox
        {
            get { return this.activeGenerator; }
            set { this.activeGenerator = value; }
        }

        internal short PrintEditor
        {
            get { return this.currentOutput; }
            set { this.currentOutput = value; }
        }

        internal short ViewBitmap
        {
            get { return this.optionsDisposed; }
            set { this.optionsDisposed = value; }
        }

        internal short NavigateSymbol
        {
            get { return this.previousCaption; }
            set { this.previousCaption = value; }
        }

        internal short SplitPane
        {
            get { return this.colorCollection; }
            set { this.colorCollection = value; }
        }

        internal short BatchBuildDockingPane
        {
            get { return this.categoryCount; }
            set { this.categoryCount = value; }
        }

        internal short ReduceResource
        {
            get { return this.addressHandle; }
            set { this.addressHandle = value; }
        }

        internal short ToggleActivator
        {
            get { return this.lineToken; }
            set { this.lineToken = value; }
        }

        /// <summary>
        /// Chooses the active table from JoinTeltanex in two passes. The first pass wants a record
        /// with Custom encoding, platform 3/encoding 10 or platform 0/encoding 4 (the full-range
        /// Unicode cmap subtables in OpenType), and a non-empty map. The second pass accepts any
        /// Custom record with a non-empty map. Both passes scan from the last entry, so later
        /// records win. If nothing matches, or JoinTeltanex is null, the current table is kept.
        /// </summary>
        internal void Deploy()
        {
            if (this.JoinTeltanex != null)
            {
                for (int i = this.JoinTeltanex.Length - 1; i >= 0; i--)
                {
                    if (this.JoinTeltanex[i] != null && this.JoinTeltanex[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Custom)
                    {
                        if ((this.JoinTeltanex[i].PlatformID == 3 && this.JoinTeltanex[i].EncodingID == 10) == true ||
                            (this.JoinTeltanex[i].PlatformID == 0 && this.JoinTeltanex[i].EncodingID == 4) == true)
                        {
                            if (this.JoinTeltanex[i].EncodingMap.Count > 0)
                            {
                                this.lineDisposed = this.JoinTeltanex[i];
                                return;
                            }
                        }
                    }
                }

                for (int i = this.JoinTeltanex.Length - 1; i >= 0; i--)
                {
                    if (this.JoinTeltanex[i] != null)
                    {
                        if (this.JoinTeltanex[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Custom)
                        {
                            if (this.JoinTeltanex[i].EncodingMap.Count > 0)
                            {
                                this.lineDisposed = this.JoinTeltanex[i];
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read-only here; only a subclass fills queryInitialized.
        /// </summary>
        internal DomainTable HideStub
        {
            get
            {
                return this.queryInitialized;
            }
        }

        internal string ResolveMethod
        {
            get { return this.activeOptions; }
            set { this.activeOptions = value; }
        }

        internal int RegisterDrive
        {
            get { return this.generatorInstance; }
            set { generatorInstance = value; }
        }
    }
}
