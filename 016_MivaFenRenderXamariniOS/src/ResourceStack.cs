/*
 * Picks and loads a font-provider object from a font stream or, when there is no stream, from the
 * name in childId. It then maps character codes to glyph numbers through one chosen encoding
 * record. ToggleBookmark probes the stream with static checks and rewinds it before each load.
 * When the probes fail, it compares nextData with fixed strings from ToolbarService to choose a
 * loader. NavigateBuilder must first pick the encoding record into cancelHeader; after that,
 * DeployControl and UpdateProcess resolve codes through it, and AttachNetwork builds glyph
 * definitions once per code and caches them. Most other members are plain get/set properties over
 * the fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class ResourceStack
    {
        /// <summary>
        /// Protected and exposed only through the getter-only AllocateOutline, so only this class
        /// or a subclass can assign it.
        /// </summary>
        protected ProjectConverter currentCancel;
        private int generatorID;
        private int nodeID;
        private int reason;
        private int nodeDisposed;
        private int firstGenerator;
        private string wrapperDisposed;
        private string lineAvailable;
        private int lockSet;
        /// <summary>
        /// The encoding record that DeployControl reads. While it is null, every lookup returns 0.
        /// NavigateBuilder chooses it, and FindComponent can replace it directly.
        /// </summary>
        protected OtfEncodingRecordTable cancelHeader;
        protected string[] queryHeader;
        protected BoundingBox addressToken;
        protected ushort managerEnabled;
        protected short activeMessage;
        protected short timerHandle;
        protected short activeData;
        protected short firstHandler;
        protected short queryPosition;
        protected short categoryList;
        protected short lineToken;
        /// <summary>
        /// Glyph cache keyed by character code, filled lazily by AttachNetwork.
        /// </summary>
        private readonly Dictionary<int, GlyphDefinition> addressID;
        /// <summary>
        /// Holds the ConfigQueue last passed to AttachNetwork and is readable through UncheckView.
        /// It is null until the first call.
        /// </summary>
        private ConfigQueue userDataInstance;

        internal ResourceStack()
        {
            // Only the glyph cache is created here. Every other field keeps its default null or
            // zero until it is set.
            this.addressID = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// Returns null only on one path: SolutionAttribute recognises the stream and yields no
        /// extra bytes, and the table fetched as locaTable is missing or not valid. The
        /// containerSet and syncObjectSet flags matter only when the stream is null.
        /// </summary>
        internal static ResourceStack ToggleBookmark(Stream nodeInitialized,
                                                     string nextData,
                                                     string childId,
                                                     int sessionLength,
                                                     bool containerSet,
                                                     bool syncObjectSet)
        {
            ResourceStack fontProvider = null;

            if (nodeInitialized != null)
            {
                // Each probe below reads from the stream, so this start position is restored
                // before every load. That way the loader starts where the caller left the stream.
                long initialPosition = nodeInitialized.Position;

                if (SolutionAttribute.ToggleNetwork(nodeInitialized))
                {
                    nodeInitialized.Position = initialPosition;

                    var font = new SolutionAttribute();
                    // A non-null result is treated as a separate font image and is loaded through
                    // a StreamList below, in place of the SolutionAttribute.
                    byte[] pfbFont = font.AttachToolbar(nodeInitialized, sessionLength);

                    // With no extra bytes, the SolutionAttribute itself is kept only if its table
                    // check passes. Otherwise fontProvider stays null.
                    if (pfbFont == null)
                    {
                        OtfTable locaTable = font.CleanDevice.GetFontTable(0x6C6F6361);

                        if (locaTable != null)
                        {
                            if (locaTable.IsValid)
                            {
                                fontProvider = font;
                            }
                        }
                    }
                    else
                    {
                        var pfbStream = new MemoryStream(pfbFont);
                        var type1FontProvider = new StreamList();
                        type1FontProvider.AttachToolbar(pfbStream, true);

                        fontProvider = type1FontProvider;
                    }
                }
                else
                {
                    nodeInitialized.Position = initialPosition;

                    if (StoreStream.CloneDockingPane(nodeInitialized))
                    {
                        nodeInitialized.Position = initialPosition;

                        var cidFont = new StoreStream();
                        cidFont.AttachToolbar(nodeInitialized);

                        fontProvider = cidFont;
                    }
                    else if (nextData == ToolbarService.NavigateProcess(41855) ||
                             nextData == ToolbarService.NavigateProcess(41884) ||
                             nextData == ToolbarService.NavigateProcess(41899))
                    {
                        nodeInitialized.Position = initialPosition;

                        var type1FontProvider = new StreamList();
                        type1FontProvider.AttachToolbar(nodeInitialized, true);

                        fontProvider = type1FontProvider;
                    }
                    else if (nextData == ToolbarService.NavigateProcess(41918))
                    {
                        nodeInitialized.Position = initialPosition;

                        var cidFont = new StoreStream();
                        cidFont.AttachToolbar(nodeInitialized);

                        fontProvider = cidFont;
                    }
                    else
                    {
                        // This branch loads from childId, not from the stream, and does not
                        // restore the stream position first.
                        var ngFont = new AspectQueue();
                        ngFont.AttachToolbar(childId);

                        fontProvider = ngFont;
                    }
                }
            }
            else if (nextData == ToolbarService.NavigateProcess(3225))
            {
                fontProvider = new AddinResolver();
            }
            else if (ReferenceSettings.SplitWindow(childId) && !containerSet && nextData != ToolbarService.NavigateProcess(3206) && syncObjectSet)
            {
                var type1Font = new ReferenceSettings();
                type1Font.AttachToolbar(childId);

                fontProvider = type1Font;
            }
            else
            {
                var ngFont = new AspectQueue();
                ngFont.AttachToolbar(childId);

                // AspectQueue may hand back a StreamList. When it does, that replaces the
                // AspectQueue as the result.
                StreamList cidFont = ngFont.DeployCommand();

                if (cidFont != null)
                {
                    fontProvider = cidFont;
                }
                else
                {
                    fontProvider = ngFont;
                }
            }

            return fontProvider;
        }

        internal ConfigQueue UncheckView
        {
            get
            {
                return this.userDataInstance;
            }
        }

        internal ProjectConverter AllocateOutline
        {
            get
            {
                return this.currentCancel;
            }
        }

        /// <summary>
        /// This and the following properties are plain accessors with no validation. Setting them
        /// does not touch the glyph cache or the choice of encoding record.
        /// </summary>
        internal int DetachCondition
        {
            get
            {
                return this.generatorID;
            }

            set
            {
                this.generatorID = value;
            }
        }

        internal int ToggleSolution
        {
            get
            {
                return this.nodeID;
            }

            set
            {
                this.nodeID = value;
            }
        }

        internal int InsertPage
        {
            get
            {
                return this.reason;
            }

            set
            {
                this.reason = value;
            }
        }

        internal int NavigateImage
        {
            get
            {
                return this.nodeDisposed;
            }

            set
            {
                this.nodeDisposed = value;
            }
        }

        internal int FreeNode
        {
            get
            {
                return this.firstGenerator;
            }

            set
            {
                this.firstGenerator = value;
            }
        }

        internal string CopyPackage
        {
            get
            {
                return this.wrapperDisposed;
            }

            set
            {
                this.wrapperDisposed = value;
            }
        }

        internal string OrderToolbar
        {
            get
            {
                return this.lineAvailable;
            }

            set
            {
                this.lineAvailable = value;
            }
        }

        internal int ShowConfig
        {
            get
            {
                return this.lockSet;
            }

            set
            {
                this.lockSet = value;
            }
        }

        /// <summary>
        /// Assigning through this property bypasses the choice NavigateBuilder makes. Later
        /// DeployControl calls then use whatever record was set, and null makes every lookup return
        /// 0.
        /// </summary>
        internal virtual OtfEncodingRecordTable FindComponent
        {
            get
            {
                return this.cancelHeader;
            }

            set
            {
                this.cancelHeader = value;
            }
        }

        internal virtual string[] SearchToolbar
        {
            get
            {
                return this.queryHeader;
            }

            set
            {
                this.queryHeader = value;
            }
        }

        internal BoundingBox CleanReference
        {
            get
            {
                return this.addressToken;
            }

            set
            {
                this.addressToken = value;
            }
        }

        internal ushort QuoteBuilder
        {
            get
            {
                return this.managerEnabled;
            }

            set
            {
                this.managerEnabled = value;
            }
        }

        internal short GenerateXmlFile
        {
            get
            {
                return this.activeMessage;
            }

            set
            {
                this.activeMessage = value;
            }
        }

        internal short EditGroup
        {
            get
            {
                return this.timerHandle;
            }

            set
            {
                this.timerHandle = value;
            }
        }

        internal short HideProcess
        {
            get
            {
                return this.activeData;
            }

            set
            {
                this.activeData = value;
            }
        }

        internal short ClearConnection
        {
            get
            {
                return this.firstHandler;
            }

            set
            {
                this.firstHandler = value;
            }
        }

        internal short TestDevice
        {
            get
            {
                return this.queryPosition;
            }

            set
            {
                this.queryPosition = value;
            }
        }

        internal short SortConnection
        {
            get
            {
                return this.categoryList;
            }

            set
            {
                this.categoryList = value;
            }
        }

        internal short ClearFile
        {
            get
            {
                return this.lineToken;
            }

            set
            {
                this.lineToken = value;
            }
        }

        /// <summary>
        /// The base implementation answers 0 for every name.
        /// </summary>
        internal virtual int TestBookmark(string nodeInitialized)
        {
            return 0;
        }

        /// <summary>
        /// Maps a code to a glyph number and tries two fallbacks, each only when the previous
        /// lookup gave 0.
        /// </summary>
        internal int UpdateProcess(int nodeInitialized)
        {
            int chromaticRow = this.DeployControl(nodeInitialized);

            // Codes below 0x1000 are retried in the 0xF000 block. For example, 0x41 misses, then
            // 0xF041 is looked up. Negative codes also pass this test, so -1 becomes 0xEFFF.
            if (chromaticRow == 0 && nodeInitialized < 0x1000)
            {
                chromaticRow = this.DeployControl(0xF000 + nodeInitialized);
            }

            // This runs after the 0xF000 retry, which 0x22EF never takes because it is above
            // 0x1000.
            if (chromaticRow == 0 && nodeInitialized == 0x22EF)
            {
                chromaticRow = this.DeployControl(0x2026);
            }

            return chromaticRow;
        }

        /// <summary>
        /// Looks the code up in the chosen cmap. Returns 0 when no cmap is selected or the code is
        /// absent. The code is used at its full width. For example, 0x1F600 is looked up as
        /// 0x1F600.
        /// </summary>
        internal virtual int DeployControl(int nodeInitialized)
        {
            // Zero doubles as "not found", so a code truly mapped to glyph 0 looks like a miss to
            // UpdateProcess and triggers its retries.
            int chromaticRow = 0;

            if (this.cancelHeader != null)
            {
                if (this.cancelHeader.EncodingMap.ContainsKey(nodeInitialized))
                {
                    chromaticRow = this.cancelHeader.EncodingMap[nodeInitialized];
                }
                else if (nodeInitialized == 150)
                {
                    if (this.cancelHeader.EncodingMap.ContainsKey(0x2013))
                    {
                        chromaticRow = this.cancelHeader.EncodingMap[0x2013];
                    }
                }
                else if (nodeInitialized == 151)
                {
                    if (this.cancelHeader.EncodingMap.ContainsKey(0x2014))
                    {
                        chromaticRow = this.cancelHeader.EncodingMap[0x2014];
                    }
                }
            }

            return chromaticRow;
        }

        /// <summary>
        /// userDataInstance is overwritten on every call, cache hits included, before the lookup
        /// happens.
        /// </summary>
        internal GlyphDefinition AttachNetwork(int nodeInitialized, ConfigQueue nextData, double childId, ExtensibleGraphicPath sessionLength)
        {
            this.userDataInstance = nextData;

            // The cache key is the code alone. A later call with a different childId or
            // sessionLength still returns the definition built by the first call.
            if (this.addressID.ContainsKey(nodeInitialized))
            {
                return this.addressID[nodeInitialized];
            }

            GlyphDefinition fontChar = this.TestForm(nodeInitialized, childId, sessionLength);

            // The result is cached even when TestForm returns null, so later calls return that
            // null without calling TestForm again.
            this.addressID[nodeInitialized] = fontChar;

            return fontChar;
        }

        /// <summary>
        /// The base implementation returns -1 for every input.
        /// </summary>
        internal virtual int JoinDevice(int nodeInitialized)
        {
            return -1;
        }

        /// <summary>
        /// Chooses cancelHeader from DetachTeltanex in two passes. Both scan from the last entry
        /// back to the first, so a later matching entry wins over an earlier one. If the array is
        /// null or nothing qualifies, cancelHeader keeps its previous value.
        /// </summary>
        internal void NavigateBuilder()
        {
            if (this.DetachTeltanex != null)
            {
                for (int index = this.DetachTeltanex.Length - 1; index >= 0; index--)
                {
                    if (this.DetachTeltanex[index] != null)
                    {
                        if (this.DetachTeltanex[index].Encoding == PdfFontEncoding.Unicode)
                        {
                            // The first pass accepts only Unicode records with platform/encoding
                            // 3/10 or 0/4 and a non-empty map. Empty maps are skipped, so an
                            // earlier populated record can still be chosen.
                            if (this.DetachTeltanex[index].PlatformID == 3 && this.DetachTeltanex[index].EncodingID == 10)
                            {
                                if (this.DetachTeltanex[index].EncodingMap.Count > 0)
                                {
                                    this.cancelHeader = this.DetachTeltanex[index];
                                    return;
                                }
                            }
                            else if (this.DetachTeltanex[index].PlatformID == 0 && this.DetachTeltanex[index].EncodingID == 4)
                            {
                                if (this.DetachTeltanex[index].EncodingMap.Count > 0)
                                {
                                    this.cancelHeader = this.DetachTeltanex[index];
                                    return;
                                }
                            }
                        }
                    }
                }

                // The second pass is reached only when the first found nothing. It takes any
                // Unicode record with a non-empty map, whatever its platform and encoding. For
                // example, with [Unicode 3/1, Unicode 0/3], both populated, index 1 is chosen.
                for (int index = this.DetachTeltanex.Length - 1; index >= 0; index--)
                {
                    if (this.DetachTeltanex[index] != null)
                    {
                        if (this.DetachTeltanex[index].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (this.DetachTeltanex[index].EncodingMap.Count > 0)
                            {
                                this.cancelHeader = this.DetachTeltanex[index];
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
