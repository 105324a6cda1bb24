/*
 * Serves as the base for font readers. A static factory picks a concrete reader from a stream or a
 * string and returns it loaded. RemoveStub then chooses the encoding table that PrintView and
 * EnableContext use to turn character codes into glyph indices. BatchBuildView records the
 * caller's AssemblyDesigner before calling the overridable SortResource, and caches the result per
 * glyph key. The base class supplies neutral defaults: no tables, zero indices, null glyphs and -1
 * from CopyBuilder.
 */
namespace MivaFen.Render.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class BitmapTree
    {
        /// <summary>
        /// Set by BatchBuildView on every call, cache hits included, and read by subclasses through
        /// JoinClient while they build a glyph.
        /// </summary>
        private AssemblyDesigner previousNode;
        protected EmulatorList keywordsCount;

        /// <summary>
        /// Values supplied by callers and held only for the read-write properties below; nothing in
        /// this class derives or checks them.
        /// </summary>
        private int containerToken;
        private int sessionCollection;
        private int handler;
        private int windowList;
        private int cancelHeader;
        private string childKeywords;
        private string activeWrapper;
        private int rootWrapper;

        /// <summary>
        /// Encoding table that PrintView uses for lookups. It stays null until set through
        /// UpdateAssembly or chosen by RemoveStub, and while it is null PrintView returns 0 for
        /// every code.
        /// </summary>
        protected OtfEncodingRecordTable keywordsHeader;
        protected string[] previousValues;
        protected BoundingBox uriHeader;
        protected ushort namesInitialized;
        protected short keywordsMap;
        protected short reasonToken;
        protected short addressDisposed;
        protected short wrapperDisposed;
        protected short logSet;
        protected short reasonHeader;
        protected short logCache;

        /// <summary>
        /// Glyph cache keyed by the key passed to BatchBuildView; nothing in this class ever
        /// removes an entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, GlyphDefinition> messageInstance;

        internal BitmapTree()
        {
            this.messageInstance = new System.Collections.Generic.Dictionary<int, GlyphDefinition>();
        }

        internal AssemblyDesigner JoinClient
        {
            get { return this.previousNode; }
        }

        internal EmulatorList OrderBuilder
        {
            get { return this.keywordsCount; }
        }

        internal int InsertLine
        {
            get { return this.containerToken; }
            set { this.containerToken = value; }
        }

        internal int ReduceView
        {
            get { return this.sessionCollection; }
            set { this.sessionCollection = value; }
        }

        internal int RemoveAssistant
        {
            get { return this.handler; }
            set { this.handler = value; }
        }

        internal int HideToolbox
        {
            get { return this.windowList; }
            set { this.windowList = value; }
        }

        internal int PrintSelection
        {
            get { return this.cancelHeader; }
            set { this.cancelHeader = value; }
        }

        internal string AttachClient
        {
            get { return this.childKeywords; }
            set { this.childKeywords = value; }
        }

        internal string DisableTreeNode
        {
            get { return this.activeWrapper; }
            set { this.activeWrapper = value; }
        }

        internal int SearchForm
        {
            get { return this.rootWrapper; }
            set { this.rootWrapper = value; }
        }

        /// <summary>
        /// Candidate encoding tables scanned by RemoveStub; the base returns null, which makes
        /// RemoveStub do nothing.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] UncheckGroup
        {
            get { return null; }
        }

        internal virtual OtfEncodingRecordTable UpdateAssembly
        {
            get { return this.keywordsHeader; }
            set { this.keywordsHeader = value; }
        }

        internal virtual string[] CloseAssistant
        {
            get { return this.previousValues; }
            set { this.previousValues = value; }
        }

        internal BoundingBox RegisterCommand
        {
            get { return this.uriHeader; }
            set { this.uriHeader = value; }
        }

        internal ushort TestPage
        {
            get { return this.namesInitialized; }
            set { this.namesInitialized = value; }
        }

        internal short JoinMenuItem
        {
            get { return this.keywordsMap; }
            set { this.keywordsMap = value; }
        }

        internal short CopyCondition
        {
            get { return this.reasonToken; }
            set { this.reasonToken = value; }
        }

        internal short ListWindow
        {
            get { return this.addressDisposed; }
            set { this.addressDisposed = value; }
        }

        internal short CloneProject
        {
            get { return this.wrapperDisposed; }
            set { this.wrapperDisposed = value; }
        }

        internal short LoadOutline
        {
            get { return this.logSet; }
            set { this.logSet = value; }
        }

        internal short PrintNetwork
        {
            get { return this.reasonHeader; }
            set { this.reasonHeader = value; }
        }

        internal short ViewContext
        {
            get { return this.logCache; }
            set { this.logCache = value; }
        }

        /// <summary>
        /// Returns a loaded reader. With a stream it is chosen by probing the stream's format;
        /// without one, by the queryList selector and the lastReason string. The stream position is
        /// saved first and restored before each parser reads, because each probe advances it. The
        /// result is null only when the ComponentHelper probe succeeds, that reader returns no
        /// bytes, and its table tagged 0x6C6F6361 is missing or invalid.
        /// </summary>
        internal static BitmapTree ClearRegistry(Stream filterInstance, string queryList, string lastReason, int firstGenerator, bool currentWrapper, bool previousUrl)
        {
            BitmapTree secondaryGenerator = null;

            if (filterInstance != null)
            {
                long secondGenerator = filterInstance.Position;
                if (ComponentHelper.CheckDomain(filterInstance))
                {
                    filterInstance.Position = secondGenerator;
                    var fourthGenerator = new ComponentHelper();
                    // A non-null result is a separate byte payload; it is parsed by a
                    // ToolbarInvoker below, and this ComponentHelper is dropped.
                    byte[] thirdGenerator = fourthGenerator.InsertAssembly(filterInstance, firstGenerator);

                    if (thirdGenerator == null)
                    {
                        // With no payload, the ComponentHelper is kept only if its table tagged
                        // 0x6C6F6361 exists and reports IsValid.
                        OtfTable sixthGenerator = fourthGenerator.ListVector.GetFontTable(0x6C6F6361);
                        if (sixthGenerator != null)
                        {
                            if (sixthGenerator.IsValid)
                            {
                                secondaryGenerator = fourthGenerator;
                            }
                        }
                    }
                    else
                    {
                        var fifthGenerator = new MemoryStream(thirdGenerator);
                        var embeddedParser = new ToolbarInvoker();
                        embeddedParser.InsertAssembly(fifthGenerator, true);
                        secondaryGenerator = embeddedParser;
                    }
                }
                else
                {
                    filterInstance.Position = secondGenerator;
                    if (SelectionSite.DetachPane(filterInstance))
                    {
                        filterInstance.Position = secondGenerator;
                        var detectedParser = new SelectionSite();
                        detectedParser.InsertAssembly(filterInstance);
                        secondaryGenerator = detectedParser;
                    }
                    else if (queryList == RegistryManager.OrderActivator(41002) || queryList == RegistryManager.OrderActivator(41031) || queryList == RegistryManager.OrderActivator(41046))
                    {
                        filterInstance.Position = secondGenerator;
                        var compactParser = new ToolbarInvoker();
                        compactParser.InsertAssembly(filterInstance, true);
                        secondaryGenerator = compactParser;
                    }
                    else if (queryList == RegistryManager.OrderActivator(41065))
                    {
                        filterInstance.Position = secondGenerator;
                        var typeOneParser = new SelectionSite();
                        typeOneParser.InsertAssembly(filterInstance);
                        secondaryGenerator = typeOneParser;
                    }
                    else
                    {
                        // Here the stream is ignored and the reader is loaded from the lastReason
                        // string instead.
                        var fallbackParser = new EmulatorScope();
                        fallbackParser.InsertAssembly(lastReason);
                        secondaryGenerator = fallbackParser;
                    }
                }
            }
            else if (queryList == RegistryManager.OrderActivator(28650))
            {
                secondaryGenerator = new ResourceResolver();
            }
            else if (EditorList.InsertPath(lastReason) && !currentWrapper && queryList != RegistryManager.OrderActivator(28631) && previousUrl)
            {
                var pathParser = new EditorList();
                pathParser.InsertAssembly(lastReason);
                secondaryGenerator = pathParser;
            }
            else
            {
                var systemParser = new EmulatorScope();
                systemParser.InsertAssembly(lastReason);
                // If the loaded data holds table 0x43464620, the ToolbarInvoker parsed from that
                // table is returned in place of the EmulatorScope.
                ToolbarInvoker compactTableParser = systemParser.CloseMemory();
                if (compactTableParser != null)
                {
                    secondaryGenerator = compactTableParser;
                }
                else
                {
                    secondaryGenerator = systemParser;
                }
            }

            return secondaryGenerator;
        }

        /// <summary>
        /// The base returns 0 for any name; subclasses override it with a real lookup.
        /// </summary>
        internal virtual int ChangeBookmark(string filterInstance)
        {
            return 0;
        }

        /// <summary>
        /// Tries three lookups in turn: the code itself, then 0xF000 plus the code, then 0x2026 but
        /// only when the code is 0x22EF. For example, if code 0x41 is not in the map, the second
        /// lookup uses 0xF041. A result of 0 still means not found.
        /// </summary>
        internal int EnableContext(int filterInstance)
        {
            int firstGenerator = this.PrintView(filterInstance);
            if (firstGenerator == 0)
                firstGenerator = this.PrintView(0xF000 + filterInstance);

            if ((firstGenerator == 0) && (filterInstance == 0x22EF))
                firstGenerator = this.PrintView(0x2026);

            return firstGenerator;
        }

        /// <summary>
        /// Returns 0 when the code is not found. The code is cast to ushort, so values above 0xFFFF
        /// wrap: 0x10041 is looked up as 0x41. If 0x96 or 0x97 is absent, the lookup falls back to
        /// 0x2013 or 0x2014.
        /// </summary>
        internal virtual int PrintView(int filterInstance)
        {
            int firstGenerator = 0;

            if (this.keywordsHeader != null)
            {
                if (this.keywordsHeader.EncodingMap.ContainsKey((ushort)filterInstance))
                {
                    firstGenerator = this.keywordsHeader.EncodingMap[(ushort)filterInstance];
                }
                else if (filterInstance == 0x96)
                {
                    if (this.keywordsHeader.EncodingMap.ContainsKey(0x2013))
                    {
                        firstGenerator = this.keywordsHeader.EncodingMap[0x2013];
                    }
                }
                else if (filterInstance == 0x97)
                {
                    if (this.keywordsHeader.EncodingMap.ContainsKey(0x2014))
                    {
                        firstGenerator = this.keywordsHeader.EncodingMap[0x2014];
                    }
                }
            }

            return firstGenerator;
        }

        /// <summary>
        /// Builds the glyph for filterInstance once through SortResource and then serves it from
        /// the cache. The cache is keyed only by filterInstance, so a later call with a different
        /// size or path returns the first result. A null from SortResource is cached too, because
        /// the check uses ContainsKey.
        /// </summary>
        internal GlyphDefinition BatchBuildView(int filterInstance, AssemblyDesigner queryList, double lastReason, ExtensibleGraphicPath firstGenerator)
        {
            // Stored before the cache check so that overrides of SortResource can read the current
            // caller through JoinClient.
            this.previousNode = queryList;

            if (this.messageInstance.ContainsKey(filterInstance))
            {
                return this.messageInstance[filterInstance];
            }

            GlyphDefinition secondGenerator = this.SortResource(filterInstance, lastReason, firstGenerator);
            this.messageInstance[filterInstance] = secondGenerator;
            return secondGenerator;
        }

        /// <summary>
        /// The base builds nothing; overrides produce the glyph that BatchBuildView caches.
        /// </summary>
        protected virtual GlyphDefinition SortResource(int filterInstance, double queryList, ExtensibleGraphicPath lastReason)
        {
            return null;
        }

        /// <summary>
        /// The base reports -1 for every input.
        /// </summary>
        internal virtual int CopyBuilder(int filterInstance)
        {
            return -1;
        }

        /// <summary>
        /// Makes two passes over UncheckGroup, each starting from the end, so the last match in the
        /// array wins. The first pass wants a Unicode table with platform 3 / encoding 10 or
        /// platform 0 / encoding 4 and a non-empty map. The second pass takes any Unicode table
        /// with a non-empty map. If nothing matches, keywordsHeader keeps its previous value.
        /// </summary>
        internal void RemoveStub()
        {
            if (this.UncheckGroup != null)
            {
                for (int thirdGenerator = this.UncheckGroup.Length - 1; thirdGenerator >= 0; thirdGenerator--)
                {
                    if (this.UncheckGroup[thirdGenerator] != null)
                    {
                        if (this.UncheckGroup[thirdGenerator].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.UnicodeEncoding)
                        {
                            // Only the pairs (3, 10) and (0, 4) get through; any other pair moves
                            // on to the next table.
                            if ((this.UncheckGroup[thirdGenerator].PlatformID != 3) || (this.UncheckGroup[thirdGenerator].EncodingID != 10))
                            {
                                if (this.UncheckGroup[thirdGenerator].PlatformID != 0)
                                    continue;

                                if (this.UncheckGroup[thirdGenerator].EncodingID != 4)
                                    continue;
                            }

                            // Empty maps are skipped, so a table with no entries never becomes the
                            // lookup table.
                            if (this.UncheckGroup[thirdGenerator].EncodingMap.Count > 0)
                            {
                                this.keywordsHeader = this.UncheckGroup[thirdGenerator];
                                return;
                            }
                        }
                    }
                }

                for (int fourthGenerator = this.UncheckGroup.Length - 1; fourthGenerator >= 0; fourthGenerator--)
                {
                    if (this.UncheckGroup[fourthGenerator] != null)
                    {
                        if (this.UncheckGroup[fourthGenerator].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.UnicodeEncoding)
                        {
                            if (this.UncheckGroup[fourthGenerator].EncodingMap.Count > 0)
                            {
                                this.keywordsHeader = this.UncheckGroup[fourthGenerator];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
