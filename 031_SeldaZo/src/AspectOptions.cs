/*
 * Holds the shared state for fonts and chooses which font reader to build from a font stream or
 * from name strings. SearchVector picks the reader from format checks on the stream, or from
 * string comparisons when there is no stream. After loading, SelectOutline picks one encoding
 * table from ExtractStore and stores it in categoryInstance. ExitAction and ExtractPartition then
 * turn character codes into glyph indices through that table. RegisterPage keeps one
 * GlyphDefinition per index in a cache, so RegisterStream runs once per index for each instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.ICC;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    /// <summary>
    /// Represents a base class for fonts.
    /// </summary>
    internal partial class AspectOptions
    {

        /// <summary>
        /// Represents font owner.
        /// </summary>
        private DeviceDesigner reasonCount = null;

        /// <summary>
        /// Represents font file source.
        /// </summary>
        protected ConfigList nameAvailable;

        /// <summary>
        /// Represents font file offset.
        /// </summary>
        private int sessionEnabled = 0;

        /// <summary>
        /// Represents font file length.
        /// </summary>
        private int lineToken;

        /// <summary>
        /// Represents art font file length.
        /// </summary>
        private int generator = 0;

        /// <summary>
        /// Represents art font file offset.
        /// </summary>
        private int nodeHandle = 0;

        /// <summary>
        /// Represents subset enabled.
        /// </summary>
        private int nextColor = 0;

        /// <summary>
        /// Represents name.
        /// </summary>
        private string uriLength;

        private string colorMap;

        private int nodeHeader = 0;

        /// <summary>
        /// The encoding table used for all character-to-glyph lookups; it stays null until
        /// SelectOutline or the GenerateReference setter assigns it, and while null every lookup
        /// returns 0.
        /// </summary>
        protected OtfEncodingRecordTable categoryInstance = null;

        protected string[] managerPosition = null;

        protected BoundingBox firstVersion;


        protected ushort childLog;
        protected short lastId = 0;
        protected short nextLock = 0;
        protected short lastReason = 0;
        protected short wrapperHeader = 0;

        /// <summary>
        /// Represents missing width.
        /// </summary>
        protected short lastLock;
        protected short lineDisposed = 0;
        protected short nextUrl = 0;

        /// <summary>
        /// Per-instance cache of built glyphs keyed only by the integer passed to RegisterPage;
        /// entries are never removed here.
        /// </summary>
        private Dictionary<int, GlyphDefinition> captionEnabled;

        /// <summary>
        /// Represents the base font.
        /// </summary>
        internal AspectOptions()
        {
            // The cache is created here so RegisterPage can use it without a null check; field
            // initializers above already set the remaining defaults.
            this.captionEnabled = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// Gets font owner.
        /// </summary>
        internal DeviceDesigner ClearMenu
        {
            get { return this.reasonCount; }
        }


        /// <summary>
        /// Gets font file source.
        /// </summary>
        internal ConfigList BuildView
        {
            get { return this.nameAvailable; }
        }

        /// <summary>
        /// Gets or sets font file offset.
        /// </summary>
        internal int FormatConnection
        {
            get { return this.sessionEnabled; }
            set { this.sessionEnabled = value; }
        }

        /// <summary>
        /// Gets or sets font file length.
        /// </summary>
        internal int InsertOutline
        {
            get { return this.lineToken; }
            set { this.lineToken = value; }
        }


        /// <summary>
        /// Gets art font file length.
        /// </summary>
        internal int CheckVector
        {
            get { return this.generator; }
            set { this.generator = value; }
        }

        /// <summary>
        /// Gets art font file offset.
        /// </summary>
        internal int CloseForm
        {
            get { return this.nodeHandle; }
            set { this.nodeHandle = value; }
        }

        /// <summary>
        /// Gets subset enabled.
        /// </summary>
        internal int RemoveForm
        {
            get { return this.nextColor; }
            set { this.nextColor = value; }
        }

        /// <summary>
        /// Gets name.
        /// </summary>
        internal string FormatGroup
        {
            get { return this.uriLength; }
            set { this.uriLength = value; }
        }

        internal string RebuildFile
        {
            get { return this.colorMap; }
            set { this.colorMap = value; }
        }

        internal int EditGroup
        {
            get { return nodeHeader; }
            set { nodeHeader = value; }
        }

        /// <summary>
        /// Virtual so derived readers can supply or compute their own encoding table; the base
        /// simply exposes categoryInstance, which ExitAction reads directly rather than through
        /// this property.
        /// </summary>
        internal virtual OtfEncodingRecordTable GenerateReference
        {
            get { return categoryInstance; }
            set { categoryInstance = value; }
        }

        internal virtual string[] UncheckTreeNode
        {
            get { return managerPosition; }
            set { managerPosition = value; }
        }

        internal BoundingBox ReduceActivity
        {
            get { return this.firstVersion; }
            set { this.firstVersion = value; }
        }

        internal ushort UnregisterPlugin
        {
            get { return childLog; }
            set { childLog = value; }
        }

        internal short ReduceQueue
        {
            get { return lastId; }
            set { lastId = value; }
        }

        internal short SaveWindow
        {
            get { return nextLock; }
            set { nextLock = value; }
        }

        internal short CheckPath
        {
            get { return lastReason; }
            set { lastReason = value; }
        }

        internal short SortProcess
        {
            get { return wrapperHeader; }
            set { wrapperHeader = value; }
        }

        /// <summary>
        /// Gets or sets missing width.
        /// </summary>
        internal short DeployControl
        {
            get { return lastLock; }
            set { lastLock = value; }
        }

        internal short BatchBuildDrive
        {
            get { return lineDisposed; }
            set { lineDisposed = value; }
        }

        internal short TestTreeNode
        {
            get { return nextUrl; }
            set { nextUrl = value; }
        }


        /// <summary>
        /// Returns base font for specified base font file data.
        /// </summary>
        /// <returns>Font structure.</returns>
        internal static AspectOptions SearchVector(Stream uriInitialized, string generatorDisposed, string childVersion, int previousCaption, bool activeSession, bool variableID)
        {
            // Stays null if the stream is recognised by StubResolver but yields no subset and
            // fails the table check below, so callers may receive null.
            AspectOptions result = null;

            if (uriInitialized != null)
            {
                // The starting offset is saved because each format probe may move the stream;
                // every branch restores it so the chosen reader parses from the caller's original
                // position.
                long currentPosition = uriInitialized.Position;

                bool isTtc = StubResolver.ConnectGroup(uriInitialized);

                if (isTtc)
                {
                    uriInitialized.Position = currentPosition;

                    StubResolver toc = new StubResolver();

                    // A null result means the data is used through the StubResolver itself; a
                    // non-null byte array is a separate font image that is parsed on its own.
                    byte[] subset = toc.RegisterProcess(uriInitialized, previousCaption);

                    if (subset == null)
                    {
                        // The StubResolver is returned only when the table with this numeric tag
                        // is present and reports itself valid; otherwise result remains null.
                        OtfTable cff = toc.BuildToolbox.GetFontTable(1819239265);

                        if (cff != null)
                        {
                            if (cff.IsValid)
                            {
                                result = toc;
                            }
                        }
                    }
                    else
                    {
                        // The extracted bytes are wrapped in a new in-memory stream, so the
                        // Project reader works independently of the caller's stream and its
                        // position.
                        MemoryStream sfntStream = new MemoryStream(subset);

                        Project w = new Project();

                        w.RegisterProcess(sfntStream, true);

                        result = w;
                    }
                }
                else
                {
                    uriInitialized.Position = currentPosition;

                    // Second probe: only reached when the first check failed, and again from the
                    // restored offset.
                    bool isType42 = TreeNodeSettings.SortRegistry(uriInitialized);

                    if (isType42)
                    {
                        uriInitialized.Position = currentPosition;

                        TreeNodeSettings result42 = new TreeNodeSettings();

                        result42.RegisterProcess(uriInitialized);

                        result = result42;
                    }
                    else
                    {
                        // Without a format match, the format name in generatorDisposed decides:
                        // three names lead to Project, one to TreeNodeSettings, and any other
                        // value falls through to Builder.
                        if (generatorDisposed == StubSettings.RegisterTemplate(42818) || generatorDisposed == StubSettings.RegisterTemplate(42847) || generatorDisposed == StubSettings.RegisterTemplate(42862))
                        {
                            uriInitialized.Position = currentPosition;

                            Project w = new Project();

                            w.RegisterProcess(uriInitialized, true);

                            result = w;
                        }
                        else if (generatorDisposed == StubSettings.RegisterTemplate(42881))
                        {
                            uriInitialized.Position = currentPosition;

                            TreeNodeSettings result42 = new TreeNodeSettings();

                            result42.RegisterProcess(uriInitialized);

                            result = result42;
                        }
                        else
                        {
                            // Here the Builder is driven by the name string childVersion rather
                            // than by the stream, and it is returned whether or not its
                            // RegisterProcess call succeeded.
                            Builder cff = new Builder();

                            bool isCff = cff.RegisterProcess(childVersion);

                            result = cff;
                        }
                    }
                }
            }
            else
            {
                // With no stream, only the name strings are available, so the choice rests on
                // generatorDisposed, childVersion and the two flags.
                if (generatorDisposed == StubSettings.RegisterTemplate(3225))
                {
                    result = new TemplateAttribute();
                }
                else if (TextFileSerializer.CloneConfig(childVersion) && !activeSession && generatorDisposed != StubSettings.RegisterTemplate(3206) && variableID)
                {
                    TextFileSerializer w = new TextFileSerializer();

                    w.RegisterProcess(childVersion);

                    result = w;
                }
                else
                {
                    Builder cff = new Builder();

                    bool isCff = cff.RegisterProcess(childVersion);

                    // If the Builder can yield a Project, that Project is returned instead of the
                    // Builder; a null from ListRegistry keeps the Builder as the result.
                    Project openType = cff.ListRegistry();

                    if (openType != null)
                    {
                        result = openType;
                    }
                    else
                    {
                        result = cff;
                    }
                }
            }

            return result;
        }

        internal virtual int RegisterMethod(string uriInitialized)
        {
            // Base default of 0; derived readers may override it to resolve a glyph from a string.
            return 0;
        }

        /// <summary>
        /// Wraps ExitAction with two retries, each made only after a lookup returned 0.
        /// </summary>
        internal int ExtractPartition(int uriInitialized)
        {
            int result = this.ExitAction(uriInitialized);

            // Codes below 0x1000 are retried in the 0xF000 block; for example 0x41 fails, then
            // 0xF041 is tried, and its glyph is returned if the table has it.
            if (result == 0 && uriInitialized < 0x1000)
            {
                result = this.ExitAction(0xF000 + uriInitialized);
            }

            // 0x22EF gets one more try as 0x2026; if that also fails the result is still 0.
            if (result == 0 && uriInitialized == 0x22EF)
            {
                result = this.ExitAction(0x2026);
            }

            return result;
        }

        /// <summary>
        /// Returns 0 when there is no table or no match, so glyph index 0 and a failed lookup
        /// cannot be told apart. The cast to ushort keeps only the low 16 bits, so 0x1F600 is
        /// looked up as 0xF600.
        /// </summary>
        internal virtual int ExitAction(int uriInitialized)
        {
            int result = 0;

            if (this.categoryInstance != null)
            {
                if (this.categoryInstance.EncodingMap.ContainsKey((ushort)uriInitialized))
                {
                    result = this.categoryInstance.EncodingMap[(ushort)uriInitialized];
                }
                else if (uriInitialized == 0x96)
                {
                    if (this.categoryInstance.EncodingMap.ContainsKey(0x2013))
                    {
                        result = this.categoryInstance.EncodingMap[0x2013];
                    }
                }
                else if (uriInitialized == 0x97)
                {
                    if (this.categoryInstance.EncodingMap.ContainsKey(0x2014))
                    {
                        result = this.categoryInstance.EncodingMap[0x2014];
                    }
                }
            }

            return result;
        }

        internal GlyphDefinition RegisterPage(int uriInitialized, DeviceDesigner generatorDisposed, Double childVersion, ExtensibleGraphicPath previousCaption)
        {
            // The owner is replaced on every call, even on a cache hit, so ClearMenu reports the
            // designer from the most recent request.
            this.reasonCount = generatorDisposed;

            // The cache key is only the index, so on a hit childVersion and previousCaption are
            // ignored and the glyph built by the first call is returned.
            if (this.captionEnabled.ContainsKey(uriInitialized))
            {
                return this.captionEnabled[uriInitialized];
            }
            else
            {
                // RegisterStream builds the glyph on a miss; whatever it returns, null included,
                // is cached and returned for later calls with the same index.
                GlyphDefinition glyphDefinition = this.RegisterStream(uriInitialized, childVersion, previousCaption);

                this.captionEnabled[uriInitialized] = glyphDefinition;

                return glyphDefinition;
            }
        }

        internal virtual int PrintPane(int uriInitialized)
        {
            // Base default of -1; derived readers may override it.
            return -1;
        }

        /// <summary>
        /// Leaves categoryInstance unchanged when ExtractStore is null or no entry qualifies.
        /// </summary>
        internal void SelectOutline()
        {
            if (this.ExtractStore != null)
            {
                // Both passes walk the array from the end, so among entries that qualify equally
                // the one with the highest index wins.
                for (int i = this.ExtractStore.Length - 1; i >= 0; i--)
                {
                    if (this.ExtractStore[i] != null)
                    {
                        if (this.ExtractStore[i].Encoding == PdfFontEncoding.MicrosoftUnicode)
                        {
                            // First pass: only entries with platform 3 and encoding 10, or
                            // platform 0 and encoding 4, are accepted, and only if their map is
                            // non-empty; any other combination is skipped.
                            if ((this.ExtractStore[i].PlatformID != 3 || this.ExtractStore[i].EncodingID != 10) && (this.ExtractStore[i].PlatformID != 0 || this.ExtractStore[i].EncodingID != 4))
                            {
                                continue;
                            }
                            else if (this.ExtractStore[i].EncodingMap.Count > 0)
                            {
                                this.categoryInstance = this.ExtractStore[i];
                                return;
                            }
                        }
                    }
                }

                // Fallback pass: takes the last MicrosoftUnicode entry with a non-empty map,
                // whatever its platform and encoding IDs.
                for (int i = this.ExtractStore.Length - 1; i >= 0; i--)
                {
                    if (this.ExtractStore[i] != null)
                    {
                        if (this.ExtractStore[i].Encoding == PdfFontEncoding.MicrosoftUnicode)
                        {
                            if (this.ExtractStore[i].EncodingMap.Count > 0)
                            {
                                this.categoryInstance = this.ExtractStore[i];
                                return;
                            }
                        }
                    }
                }
            }
        }

    }

}
