/*
 * Base font loader. It holds parsed metrics and strings in plain properties, maps character codes
 * to glyph indices through a selected encoding table, and caches glyph definitions per code.
 * PublishTextFile is the factory: it probes a stream or, when there is none, decides by its string
 * and flag arguments, and returns the matching subclass. SelectProcess picks lastWindow from the
 * subclass's SortContext list, and DisconnectComponent and DeployMethod then read its EncodingMap.
 * ReplaceQueue records the caller's ToolboxType and calls the virtual DetachAction for each code
 * not yet cached; the base virtuals return null, 0 or -1.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class DomainLoader
    {
        /// <summary>
        /// Set by ReplaceQueue on every call and read through CloseComponent.
        /// </summary>
        private ToolboxType pathCount;

        protected Aspect syncObjectHandle;
        private int lastLog;
        private int handlerInstance;
        private int lockLength;
        private int rootManager;
        private int rootQuery;
        private string nodeCount;
        private string activeWindow;
        private int handlerToken;
        protected OtfEncodingRecordTable lastWindow;
        protected string[] namesInstance;
        protected BoundingBox urlInitialized;
        /// <summary>
        /// Subclasses such as DockingPaneEditor fill this field and urlInitialized directly after
        /// parsing.
        /// </summary>
        protected ushort categoryCache;

        protected short sessionCollection;

        protected short activeCancel;

        protected short variableCache;

        protected short handlerDisposed;

        protected short fontEnabled;

        protected short versionCollection;

        protected short previousNames;

        /// <summary>
        /// Glyph definition cache keyed by character code; filled by ReplaceQueue and never cleared
        /// here.
        /// </summary>
        private Dictionary<int, GlyphDefinition> lockSet;

        internal DomainLoader()
        {
            this.lockSet = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// The ToolboxType last passed to ReplaceQueue; null before the first call.
        /// </summary>
        internal ToolboxType CloseComponent
        {
            get
            {
                return this.pathCount;
            }
        }

        internal Aspect DisposeMemory
        {
            get
            {
                return this.syncObjectHandle;
            }
        }

        internal int DeleteBitmap
        {
            get
            {
                return this.lastLog;
            }
            set { this.lastLog = value; }
        }

        internal int UncheckClient
        {
            get
            {
                return this.handlerInstance;
            }
            set { this.handlerInstance = value; }
        }

        internal int ConnectDirectory
        {
            get
            {
                return this.lockLength;
            }
            set { this.lockLength = value; }
        }

        internal int BatchBuildToolbox
        {
            get
            {
                return this.rootManager;
            }
            set { this.rootManager = value; }
        }

        internal int BuildContext
        {
            get
            {
                return this.rootQuery;
            }
            set { this.rootQuery = value; }
        }

        internal string ExtractEmulator
        {
            get
            {
                return this.nodeCount;
            }
            set { this.nodeCount = value; }
        }

        internal string DeleteSolution
        {
            get
            {
                return this.activeWindow;
            }
            set { this.activeWindow = value; }
        }

        internal int ConnectToolbar
        {
            get
            {
                return this.handlerToken;
            }
            set { this.handlerToken = value; }
        }

        /// <summary>
        /// Base loaders expose no encoding tables, so SelectProcess does nothing unless a subclass
        /// overrides this.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] SortContext
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The selected encoding table: SelectProcess assigns the backing field, and
        /// DisconnectComponent reads it.
        /// </summary>
        internal virtual OtfEncodingRecordTable DisposeComponent
        {
            get
            {
                return this.lastWindow;
            }
            set { this.lastWindow = value; }
        }

        internal virtual string[] TestPackage
        {
            get
            {
                return this.namesInstance;
            }
            set { this.namesInstance = value; }
        }

        internal BoundingBox FormatAssembly
        {
            get
            {
                return this.urlInitialized;
            }
            set { this.urlInitialized = value; }
        }

        internal ushort BatchBuildCommand
        {
            get
            {
                return this.categoryCache;
            }
            set { this.categoryCache = value; }
        }

        internal short FindCommand
        {
            get
            {
                return this.sessionCollection;
            }
            set { this.sessionCollection = value; }
        }

        internal short GenerateStore
        {
            get
            {
                return this.activeCancel;
            }
            set { this.activeCancel = value; }
        }

        internal short CleanConnection
        {
            get
            {
                return this.variableCache;
            }
            set { this.variableCache = value; }
        }

        internal short FreeStream
        {
            get
            {
                return this.handlerDisposed;
            }
            set { this.handlerDisposed = value; }
        }

        internal short CloseToolbar
        {
            get
            {
                return this.fontEnabled;
            }
            set { this.fontEnabled = value; }
        }

        internal short DisposeClient
        {
            get
            {
                return this.versionCollection;
            }
            set { this.versionCollection = value; }
        }

        internal short FormatOptions
        {
            get
            {
                return this.previousNames;
            }
            set { this.previousNames = value; }
        }

        /// <summary>
        /// Can return null, for example when ClientList accepts the stream but its parse returns no
        /// bytes and no valid 'loca' table exists.
        /// </summary>
        internal static DomainLoader PublishTextFile(Stream fontToken, string nextNode, string currentData, int parentId, bool syncObjectCache, bool propStoreInstance)
        {
            DomainLoader loader = null;

            if (fontToken != null)
            {
                // Each probe reads from the stream, so the start position is saved here and
                // restored before every probe and every parse.
                long p = fontToken.Position;

                if (ClientList.SortActivity(fontToken) == true)
                {
                    fontToken.Position = p;
                    ClientList lp = new ClientList();
                    // When the ClientList parse returns a byte array, that array is reparsed below
                    // as an XmlFileToken and the ClientList is dropped.
                    byte[] b = lp.ClearStub(fontToken, parentId);

                    if (b == null)
                    {
                        // 'loca' table
                        OtfTable ot = lp.AttachTextFile.GetFontTable(0x6C6F6361);
                        if (ot != null && ot.IsValid == true)
                        {
                            loader = lp;
                        }
                    }
                    else
                    {
                        MemoryStream s = new MemoryStream(b);
                        XmlFileToken d = new XmlFileToken();
                        d.ClearStub(s, true);
                        loader = d;
                    }
                }
                else
                {
                    fontToken.Position = p;
                    if (ConditionConverter.QuoteToolbox(fontToken) == true)
                    {
                        fontToken.Position = p;
                        ConditionConverter c = new ConditionConverter();
                        c.ClearStub(fontToken);
                        loader = c;
                    }
                    else if (nextNode == SolutionQueue.JoinBuilder(42625) || nextNode == SolutionQueue.JoinBuilder(42654) || nextNode == SolutionQueue.JoinBuilder(42669))
                    {
                        // Reached only when the ConditionConverter probe fails and the string
                        // matches one of three SolutionQueue.JoinBuilder values; the stream is
                        // rewound after that probe.
                        fontToken.Position = p;
                        XmlFileToken fontTable1 = new XmlFileToken();
                        fontTable1.ClearStub(fontToken, true);
                        loader = fontTable1;
                    }
                    else
                    {
                        if (nextNode == SolutionQueue.JoinBuilder(42688))
                        {
                            fontToken.Position = p;
                            ConditionConverter converterFont = new ConditionConverter();
                            converterFont.ClearStub(fontToken);
                            loader = converterFont;
                        }
                        else
                        {
                            // Last resort for a stream nothing matched: the stream is ignored and
                            // the loader is built from currentData instead.
                            DockingPaneEditor blackhole = new DockingPaneEditor();
                            bool set = blackhole.ClearStub(currentData);
                            loader = blackhole;
                        }
                    }
                }
            }
            else
            {
                if (nextNode == SolutionQueue.JoinBuilder(3091))
                {
                    // With no stream, a match on this JoinBuilder value selects FunctionLayout
                    // without any parsing.
                    loader = new FunctionLayout();
                }
                else if (DiskLayout.SearchProject(currentData) == true && syncObjectCache == false && nextNode != SolutionQueue.JoinBuilder(3072) && propStoreInstance == true)
                {
                    // DiskLayout is used only when SearchProject accepts currentData,
                    // syncObjectCache is false, propStoreInstance is true and nextNode differs
                    // from the JoinBuilder(3072) value.
                    DiskLayout member = new DiskLayout();
                    member.ClearStub(currentData);
                    loader = member;
                }
                else
                {
                    DockingPaneEditor builderToken = new DockingPaneEditor();
                    bool builder = builderToken.ClearStub(currentData);
                    XmlFileToken token = builderToken.FindDialog();

                    // If the font has a CFF table, the XmlFileToken built from it replaces the
                    // DockingPaneEditor as the result.
                    if (token != null)
                    {
                        loader = token;
                    }
                    else
                    {
                        loader = builderToken;
                    }
                }
            }

            return loader;
        }

        internal virtual int LoadConfig(string fontToken)
        {
            return 0;
        }

        /// <summary>
        /// Looks a code up with two fallbacks: if 0x41 finds nothing, 0xF041 is tried, and if
        /// 0x22EF still finds nothing, 0x2026 is tried. A result of 0 means no glyph.
        /// </summary>
        internal int DeployMethod(int fontToken)
        {
            int content = this.DisconnectComponent(fontToken);

            if (content == 0)
            {
                content = this.DisconnectComponent(0x0F000 + fontToken);
            }

            if (content == 0 && fontToken == 0x22EF)
            {
                content = this.DisconnectComponent(0x2026);
            }

            return content;
        }

        /// <summary>
        /// Returns 0 when no table is selected or the code is absent; casting the key to ushort
        /// keeps only the low 16 bits of the code.
        /// </summary>
        internal virtual int DisconnectComponent(int fontToken)
        {
            int glyphIndex = 0;

            if (this.lastWindow != null)
            {
                if (this.lastWindow.EncodingMap.ContainsKey((ushort)fontToken))
                {
                    glyphIndex = this.lastWindow.EncodingMap[(ushort)fontToken];
                }
                else if (fontToken == 0x96)
                {
                    // en-dash
                    if (this.lastWindow.EncodingMap.ContainsKey(0x2013))
                    {
                        glyphIndex = this.lastWindow.EncodingMap[0x2013];
                    }
                }
                else if (fontToken == 0x97)
                {
                    // em-dash
                    if (this.lastWindow.EncodingMap.ContainsKey(0x2014))
                    {
                        glyphIndex = this.lastWindow.EncodingMap[0x2014];
                    }
                }
            }

            return glyphIndex;
        }

        internal GlyphDefinition ReplaceQueue(int fontToken, ToolboxType nextNode, double currentData)
        {
            // Stored before the cache check, so CloseComponent reflects the latest caller even
            // when a cached definition is returned.
            this.pathCount = nextNode;
            if (this.lockSet.ContainsKey(fontToken) == true)
            {
                // A cache hit ignores currentData: the definition built on the first request for a
                // code is returned for every later request, and a null result is cached too.
                return this.lockSet[fontToken];
            }

            GlyphDefinition definition = this.DetachAction(fontToken, currentData);

            this.lockSet[fontToken] = definition;

            return definition;
        }

        /// <summary>
        /// Base loaders build no glyphs; subclasses override this, and ReplaceQueue caches whatever
        /// it returns.
        /// </summary>
        protected virtual GlyphDefinition DetachAction(int fontToken, double nextNode)
        {
            return null;
        }

        internal virtual int DeleteGroup(int fontToken)
        {
            return (-1);
        }

        /// <summary>
        /// Leaves lastWindow unchanged when SortContext is null or no entry qualifies.
        /// </summary>
        internal void SelectProcess()
        {
            if (this.SortContext != null)
            {
                // Scans from the end, so a later qualifying table wins over an earlier one.
                for (int i = this.SortContext.Length - 1; i >= 0; i--)
                {
                    if (this.SortContext[i] != null)
                    {
                        if (this.SortContext[i].Encoding == PdfFontEncoding.Builtin)
                        {
                            // The first pass accepts only Builtin tables with platform/encoding
                            // 3/10 or 0/4 that map at least one code.
                            if ((this.SortContext[i].PlatformID == 3 && this.SortContext[i].EncodingID == 10) || (this.SortContext[i].PlatformID == 0 && this.SortContext[i].EncodingID == 4))
                            {
                                if (this.SortContext[i].EncodingMap.Count > 0)
                                {
                                    this.lastWindow = this.SortContext[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                // The second pass accepts any Builtin table with a non-empty map.
                for (int i = this.SortContext.Length - 1; i >= 0; i--)
                {
                    if (this.SortContext[i] != null && this.SortContext[i].Encoding == PdfFontEncoding.Builtin)
                    {
                        if (this.SortContext[i].EncodingMap.Count > 0)
                        {
                            this.lastWindow = this.SortContext[i];
                            return;
                        }
                    }
                }
            }
        }
    }
}
