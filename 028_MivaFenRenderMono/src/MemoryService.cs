/*
 * Chooses and loads a concrete service for a font source, then maps character codes to glyph
 * indices and caches glyph definitions. The static AddBookmark factory probes the stream or, when
 * there is none, the given names, and returns one of several derived services whose FindDevice
 * loads the data. After loading, CheckDeployment picks the active encoding table from
 * PrintTeltanex into variableSet. ExitPackage and DisposeForm then look codes up in that table's
 * EncodingMap, returning 0 when nothing matches. DisconnectAssistant memoizes ShowPackage results
 * per code in messageID and records the last ActionTree it was given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal partial class MemoryService
    {
        /// <summary>
        /// Overwritten by every DisconnectAssistant call, cache hit or not, and exposed through
        /// InsertStub.
        /// </summary>
        private ActionTree managerSet;
        protected BuilderService handlerInitialized;
        private int
            syncObjectHeader,
            firstUri,
            parentManager,
            categoryHeader,
            handlerAvailable;
        private string
            childVariable,
            lockAvailable;
        private int nextLine;

        /// <summary>
        /// Active encoding table read by DisposeForm. It stays null until CheckDeployment or the
        /// UnregisterResource setter assigns it, and while it is null every lookup yields 0.
        /// </summary>
        protected OtfEncodingRecordTable variableSet;
        protected string[] lastHandler;
        protected BoundingBox nextMessage;
        protected ushort variableCache;
        protected short
            idHeader,
            lastSyncObject,
            firstNames,
            wrapperPosition,
            handlerCache,
            colorInstance,
            queryAvailable;

        /// <summary>
        /// Glyph cache keyed by the code passed to DisconnectAssistant. Entries are never removed
        /// in this class, and a null result from ShowPackage is cached like any other.
        /// </summary>
        private Dictionary<int, GlyphDefinition> messageID;

        internal MemoryService()
        {
            // Created up front so DisconnectAssistant can use the cache without a null check.
            this.messageID = new Dictionary<int, GlyphDefinition>();
        }

        internal ActionTree InsertStub => this.managerSet;

        internal BuilderService FormatTreeNode => this.handlerInitialized;

        internal int RebuildAssembly
        {
            get { return this.syncObjectHeader; }
            set { this.syncObjectHeader = value; }
        }

        internal int ListStore
        {
            get { return this.firstUri; }
            set { this.firstUri = value; }
        }

        internal int HideRegistry
        {
            get { return this.parentManager; }
            set { this.parentManager = value; }
        }

        internal int ViewTeltanex
        {
            get { return this.categoryHeader; }
            set { this.categoryHeader = value; }
        }

        internal int GenerateReference
        {
            get { return this.handlerAvailable; }
            set { this.handlerAvailable = value; }
        }

        internal string CheckDockingPane
        {
            get { return this.childVariable; }
            set { this.childVariable = value; }
        }

        internal string HideStream
        {
            get { return this.lockAvailable; }
            set { this.lockAvailable = value; }
        }

        internal int SaveAddin
        {
            get { return this.nextLine; }
            set { this.nextLine = value; }
        }

        /// <summary>
        /// DisposeForm reads the variableSet field directly, so overriding this property does not
        /// change which table lookups use.
        /// </summary>
        internal virtual OtfEncodingRecordTable UnregisterResource
        {
            get { return this.variableSet; }
            set { this.variableSet = value; }
        }

        internal virtual string[] OrderResource
        {
            get { return this.lastHandler; }
            set { this.lastHandler = value; }
        }

        internal BoundingBox BatchBuildComponent
        {
            get { return this.nextMessage; }
            set { this.nextMessage = value; }
        }

        internal ushort DisconnectDialog
        {
            get { return this.variableCache; }
            set { this.variableCache = value; }
        }

        internal short RemoveWindow
        {
            get { return this.idHeader; }
            set { this.idHeader = value; }
        }

        internal short RegisterDomain
        {
            get { return this.lastSyncObject; }
            set { this.lastSyncObject = value; }
        }

        internal short RebuildFile
        {
            get { return this.firstNames; }
            set { this.firstNames = value; }
        }

        internal short ExitComponent
        {
            get { return this.wrapperPosition; }
            set { this.wrapperPosition = value; }
        }

        internal short GenerateMenuItem
        {
            get { return this.handlerCache; }
            set { this.handlerCache = value; }
        }

        internal short ExitXmlFile
        {
            get { return this.colorInstance; }
            set { this.colorInstance = value; }
        }

        internal short FindCommand
        {
            get { return this.queryAvailable; }
            set { this.queryAvailable = value; }
        }

        /// <summary>
        /// Returns a derived service chosen by probing the stream first and then comparing
        /// parentValues. With no stream, parentValues, nodeCache and the two flags decide.
        /// </summary>
        internal static MemoryService AddBookmark(Stream categoryList, string parentValues, string nodeCache, int variableID,
            bool syncObjectEnabled, bool pathCache)
        {
            MemoryService variableSyntax = null;

            if (categoryList != null)
            {
                // Each probe reads from the stream, so the starting position is kept and restored
                // before every later probe or load.
                var pointerList = categoryList.Position;

                if (ActivatorProvider.BatchBuildMethod(categoryList))
                {
                    categoryList.Position = pointerList;

                    var appName = new ActivatorProvider();

                    // A non-null result is handed to a DeploymentDesigner as a fresh stream and
                    // the provider is discarded. A null result keeps the provider, subject to the
                    // table check below.
                    var fileContents = appName.FindDevice(categoryList, variableID);

                    if (fileContents == null)
                    {
                        // The table tag is packed big-endian from the four characters, with the
                        // first character in the high byte: 'l' (0x6C) << 24 | 'o' << 16 | 'c' <<
                        // 8 | 'a' gives 0x6C6F6361. A missing or invalid table leaves the result
                        // null, which is the only path on which the factory returns null.
                        OtfTable locationID = appName.UncheckXmlFile.GetFontTable(Convert.ToUInt32("loca".ToCharArray()[3]) + (Convert.ToUInt32("loca".ToCharArray()[2]) << 8) + (Convert.ToUInt32("loca".ToCharArray()[1]) << 16) + (Convert.ToUInt32("loca".ToCharArray()[0]) << 24));

                        if (locationID != null)
                        {
                            if (locationID.IsValid)
                            {
                                variableSyntax = appName;
                            }
                        }
                    }
                    else
                    {
                        var nodeID = new MemoryStream(fileContents);

                        var lineSyntax = new DeploymentDesigner();

                        lineSyntax.FindDevice(nodeID, true);

                        variableSyntax = lineSyntax;
                    }
                }
                else
                {
                    // The first probe failed. The second probe and then the parentValues
                    // comparisons decide, and the final fallback ignores the stream and loads a
                    // LineSite from nodeCache.
                    categoryList.Position = pointerList;

                    if (ActivatorContext.CopyTreeNode(categoryList))
                    {
                        categoryList.Position = pointerList;

                        var appName = new ActivatorContext();

                        appName.FindDevice(categoryList);

                        variableSyntax = appName;
                    }
                    else if (parentValues == FormContext.CleanServer(40039) || parentValues == FormContext.CleanServer(40068) || parentValues == FormContext.CleanServer(40083))
                    {
                        categoryList.Position = pointerList;

                        var lineSyntax = new DeploymentDesigner();

                        lineSyntax.FindDevice(categoryList, true);

                        variableSyntax = lineSyntax;
                    }
                    else if (parentValues == FormContext.CleanServer(40102))
                    {
                        categoryList.Position = pointerList;

                        var appName = new ActivatorContext();

                        appName.FindDevice(categoryList);

                        variableSyntax = appName;
                    }
                    else
                    {
                        var messageID = new LineSite();

                        messageID.FindDevice(nodeCache);

                        variableSyntax = messageID;
                    }
                }
            }
            else
            {
                // Without a stream, the choice rests on parentValues, nodeCache and the two flags
                // alone.
                if (parentValues == FormContext.CleanServer(1027))
                {
                    variableSyntax = new FormInvoker();
                }
                else
                {
                    // DockingPaneSite is used only when all four conditions hold: DeployTemplate
                    // accepts nodeCache, syncObjectEnabled is false, parentValues differs from
                    // that value, and pathCache is true.
                    if (DockingPaneSite.DeployTemplate(nodeCache) && !syncObjectEnabled && parentValues != FormContext.CleanServer(1008) && pathCache)
                    {
                        var appName = new DockingPaneSite();

                        appName.FindDevice(nodeCache);

                        variableSyntax = appName;
                    }
                    else
                    {
                        var readTreeViewSyntax = new LineSite();

                        readTreeViewSyntax.FindDevice(nodeCache);

                        // TestConnection may supply a replacement service. The loaded LineSite is
                        // kept only when it returns null.
                        var inputQuery = readTreeViewSyntax.TestConnection();

                        if (inputQuery != null)
                        {
                            variableSyntax = inputQuery;
                        }
                        else
                        {
                            variableSyntax = readTreeViewSyntax;
                        }
                    }               
                }
            }

            return variableSyntax;
        }

        /// <summary>
        /// Base default: every string yields 0. Derived services may override it.
        /// </summary>
        internal virtual int EnableStore(string categoryList)
        {
            return 0;
        }

        /// <summary>
        /// Falls back through up to three lookups and returns the first non-zero glyph index. For
        /// code 0x41 with no direct entry, it tries 0xF041. For 0x22EF, it also tries 0x2026 when
        /// both earlier lookups give 0. A table entry that is itself 0 cannot be told apart from a
        /// miss, so the next fallback is tried.
        /// </summary>
        internal int ExitPackage(int categoryList)
        {
            int variableSet = this.DisposeForm(categoryList);

            if (variableSet == 0)
            {
                variableSet = this.DisposeForm(0xF000 + categoryList);
            }

            if (variableSet == 0 && categoryList == 0x22EF)
            {
                variableSet = this.DisposeForm(0x2026);
            }

            return variableSet;
        }

        /// <summary>
        /// Returns 0 when no table is set or no key matches. The code is cast to ushort, so only
        /// its low 16 bits are looked up; for example, 0x10041 reads key 0x0041.
        /// </summary>
        internal virtual int DisposeForm(int categoryList)
        {
            var variableSet = 0;

            if (this.variableSet != null)
            {
                if (this.variableSet.EncodingMap.ContainsKey((ushort)categoryList))
                {
                    variableSet = this.variableSet.EncodingMap[(ushort)categoryList];
                }
                else if (categoryList == 0x0096)
                {
                    if (this.variableSet.EncodingMap.ContainsKey(0x2013))
                    {
                        variableSet = this.variableSet.EncodingMap[0x2013];
                    }
                }
                else if (categoryList == 0x0097)
                {
                    if (this.variableSet.EncodingMap.ContainsKey(0x2014))
                    {
                        variableSet = this.variableSet.EncodingMap[0x2014];
                    }
                }
            }

            return variableSet;
        }

        /// <summary>
        /// Stores parentValues first, so InsertStub reflects the latest caller even on a cache hit.
        /// nodeCache and variableID affect only the first call for a given code. Later calls return
        /// the cached definition whatever values they pass.
        /// </summary>
        internal GlyphDefinition DisconnectAssistant(int categoryList, ActionTree parentValues, double nodeCache, ExtensibleGraphicPath variableID)
        {
            this.managerSet = parentValues;

            if (this.messageID.ContainsKey(categoryList))
            {
                return this.messageID[categoryList];
            }

            GlyphDefinition messageID = this.ShowPackage(categoryList, nodeCache, variableID);
            this.messageID[categoryList] = messageID;
            return messageID;
        }

        /// <summary>
        /// Base default of -1 for every input. Derived services may override it.
        /// </summary>
        internal virtual int Replace(int categoryList)
        {
            return -1;
        }

        /// <summary>
        /// Picks the encoding table for DisposeForm in two passes, each scanning PrintTeltanex from
        /// last to first, so later entries win. The first pass accepts only Custom tables with
        /// platform/encoding pair (3,10) or (0,4) and a non-empty map. If neither pass finds a
        /// table, or PrintTeltanex is null, variableSet keeps its previous value.
        /// </summary>
        internal void CheckDeployment()
        {
            if (this.PrintTeltanex != null)
            {
                for (var idx = this.PrintTeltanex.Length - 1; idx >= 0; --idx)
                {
                    if (this.PrintTeltanex[idx] != null)
                    {
                        if (this.PrintTeltanex[idx].Encoding == PdfFontEncoding.Custom)
                        {
                            if ((this.PrintTeltanex[idx].PlatformID == 3 && this.PrintTeltanex[idx].EncodingID == 10) || (this.PrintTeltanex[idx].PlatformID == 0 && this.PrintTeltanex[idx].EncodingID == 4))
                            {
                                if (this.PrintTeltanex[idx].EncodingMap.Count > 0)
                                {
                                    this.variableSet = this.PrintTeltanex[idx];
                                    return;
                                }
                            }
                        }
                    }
                }

                // Reached only when no preferred pair was found. This pass accepts any Custom
                // table with a non-empty map, and null entries and empty maps are skipped as
                // before.
                for (var idx = this.PrintTeltanex.Length - 1; idx >= 0; --idx)
                {
                    if (this.PrintTeltanex[idx] != null)
                    {
                        if (this.PrintTeltanex[idx].Encoding == PdfFontEncoding.Custom)
                        {
                            if (this.PrintTeltanex[idx].EncodingMap.Count > 0)
                            {
                                this.variableSet = this.PrintTeltanex[idx];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
