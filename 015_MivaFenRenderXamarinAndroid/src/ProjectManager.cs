/*
 * Picks a font parser for a stream or a file name, then serves glyph lookups and cached glyph
 * outlines from whichever parser it built. BatchBuildPlugin reads the stream's first bytes to
 * choose a subclass. Without a stream, it chooses by the pathHeader value and the file checks.
 * DisableContext must run before any character lookup, because it sets timerHeader, the encoding
 * table that UncheckProject and PrintEditor read. FreeDirectory keeps each built outline in
 * lastPath, so later calls reuse it instead of building it again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ProjectManager
    {
        /// <summary>
        /// Set on every FreeDirectory call, including cache hits, so it always holds the service
        /// passed most recently.
        /// </summary>
        private AspectService activeKeywords;
        protected PluginInvoker reasonCollection;

        private int lastAddress;
        private int containerSet;
        private int currentColor;
        private int userDataCache;
        private int firstPath;
        private string firstWrapper;
        private string queryInitialized;
        private int propStore;

        /// <summary>
        /// The chosen character-to-glyph table. It stays null until DisableContext finds a
        /// non-empty Unicode 2.0 record, and while it is null every lookup returns 0.
        /// </summary>
        protected OtfEncodingRecordTable timerHeader;
        protected string[] queryPosition;

        protected BoundingBox logToken;
        protected ushort captionCollection;

        protected short addressCache;
        protected short firstManager;
        protected short reasonSet;
        protected short captionMap;
        protected short lastManager;
        protected short lineCache;
        protected short outputCache;

        /// <summary>
        /// Outline cache keyed only by the glyph id; the other FreeDirectory arguments are not part
        /// of the key.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, GlyphDefinition> lastPath;

        internal ProjectManager()
        {
            this.lastPath = new System.Collections.Generic.Dictionary<int, GlyphDefinition>();
        }
        internal AspectService UnregisterConnection
        {
            get { return this.activeKeywords; }
        }
        internal PluginInvoker ProcessDeployment
        {
            get { return this.reasonCollection; }
        }
        internal int ProcessVector
        {
            get { return this.lastAddress; }
            set { this.lastAddress = value; }
        }
        internal int EnableSolution
        {
            get { return this.containerSet; }
            set { this.containerSet = value; }
        }
        internal int ProcessNetwork
        {
            get { return this.currentColor; }
            set { this.currentColor = value; }
        }
        internal int DisconnectPage
        {
            get { return this.userDataCache; }
            set { this.userDataCache = value; }
        }
        internal int ListProcess
        {
            get { return this.firstPath; }
            set { this.firstPath = value; }
        }
        internal string ReplaceBitmap
        {
            get { return this.firstWrapper; }
            set { this.firstWrapper = value; }
        }
        internal string UnregisterAssistant
        {
            get { return this.queryInitialized; }
            set { this.queryInitialized = value; }
        }
        internal int EditVector
        {
            get { return this.propStore; }
            set { this.propStore = value; }
        }
        internal virtual OtfEncodingRecordTable OrderActivator
        {
            get { return this.timerHeader; }
            set { this.timerHeader = value; } 
        }
        internal virtual string[] AllocateTreeNode
        {
            get { return this.queryPosition; }
            set { this.queryPosition = value; }
        }
        internal BoundingBox AddResource
        {
            get { return this.logToken; }
            set { this.logToken = value; }
        }
        internal ushort ToggleNode
        {
            get { return this.captionCollection; }
            set { this.captionCollection = value; }
        }
        internal short ViewForm
        {
            get { return this.addressCache; }
            set { this.addressCache= value; }
        }
        internal short CloneAction
        {
            get { return this.firstManager; }
            set { this.firstManager= value; }
        }
        internal short ToggleDirectory
        {
            get { return this.reasonSet; }
            set { this.reasonSet= value; }
        }
        internal short SavePartition
        {
            get { return this.captionMap; }
            set { this.captionMap= value; }
        }
        internal short SaveDialog
        {
            get { return this.lastManager; }
            set { this.lastManager= value; }
        }
        internal short FormatQueue
        {
            get { return this.lineCache; }
            set { this.lineCache= value; }
        }
        internal short EnableDeployment
        {
            get { return this.outputCache; }
            set { this.outputCache= value; }
        }

        /// <summary>
        /// Returns null only when the stream branch finds the StoreToken format, EnableRegistry
        /// returns no bytes and the table checked below is missing or invalid. Every other branch
        /// assigns a parser.
        /// </summary>
        internal static ProjectManager BatchBuildPlugin(System.IO.Stream lockID, string pathHeader, string lastUri, int nextSyncObject, bool propStoreInitialized, bool nextWrapper)
        {
            ProjectManager fontParser = null;

            if (lockID != null)
            {
                // Each probe below may move the stream, so the start position is saved here and
                // restored before every parser reads.
                long pos = lockID.Position;

                if (StoreToken.BatchBuildAddin(lockID))
                {
                    lockID.Position = pos;
                    StoreToken cff = new StoreToken();

                    // A null result means the StoreToken object parsed the data itself. A byte
                    // array means the data has to be handed to a ToolbarList parser instead.
                    byte[] cffData = cff.EnableRegistry(lockID, nextSyncObject);
                    if (cffData == null)
                    {
                        // The StoreToken parser is accepted only if the table with this tag exists
                        // and reports itself valid.
                        OtfTable glyf = cff.ReduceProject.GetFontTable(0x6C6F6361); //loca
                        if (glyf != null && glyf.IsValid)
                        {
                            fontParser = cff;
                        }
                    }
                    else
                    {
                        // The returned bytes are wrapped in their own MemoryStream, so ToolbarList
                        // parses them apart from the caller's stream.
                        MemoryStream ms = new MemoryStream(cffData);
                        ToolbarList cffParser = new ToolbarList();
                        cffParser.EnableRegistry(ms, true);
                        fontParser = cffParser;
                    }
                }
                else
                {
                    lockID.Position = pos;
                    // The stream content is checked first. The pathHeader comparisons below run
                    // only when this check fails.
                    if (SolutionLayout.UnregisterDirectory(lockID))
                    {
                        lockID.Position = pos;
                        SolutionLayout ttf = new SolutionLayout();
                        ttf.EnableRegistry(lockID);
                        fontParser = ttf;
                    }
                    else if (pathHeader == LineSite.AllocateOptions(41855) || pathHeader == LineSite.AllocateOptions(41884) || pathHeader == LineSite.AllocateOptions(41899))
                    {
                        // Any one of three pathHeader values sends the raw stream to a ToolbarList
                        // parser.
                        lockID.Position = pos;
                        ToolbarList cffParser = new ToolbarList();
                        cffParser.EnableRegistry(lockID, true);
                        fontParser = cffParser;
                    }
                    else if (pathHeader == LineSite.AllocateOptions(41918))
                    {
                        lockID.Position = pos;
                        SolutionLayout truetype = new SolutionLayout();
                        truetype.EnableRegistry(lockID);
                        fontParser = truetype;
                    }
                    else
                    {
                        // This fallback reads from the lastUri file and not from the stream, even
                        // though a stream was given.
                        NetworkToken type1 = new NetworkToken();
                        type1.EnableRegistry(lastUri);
                        fontParser = type1;
                    }
                }
            }
            else if (pathHeader == LineSite.AllocateOptions(3469))
            {
                // This branch runs with no stream and builds a ServerContext without reading any
                // data.
                fontParser = new ServerContext();
            }
            else if (TextFileStream.FreeDisk(lastUri) == true && propStoreInitialized == false && pathHeader != LineSite.AllocateOptions(3450) && nextWrapper == true)
            {
                // All four conditions must hold: FreeDisk accepts lastUri, propStoreInitialized is
                // false, pathHeader differs from the excluded value, and nextWrapper is true.
                // Otherwise control falls to the last branch.
                TextFileStream pfbParser = new TextFileStream();
                pfbParser.EnableRegistry(lastUri);
                fontParser = pfbParser;
            }
            else
            {
                NetworkToken type1 = new NetworkToken();
                type1.EnableRegistry(lastUri);
                // When AddGroup yields a ToolbarList, that replaces the NetworkToken. If it
                // returns null, the NetworkToken that was already loaded is returned.
                ToolbarList cffFont = type1.AddGroup();
                if (cffFont != null)
                {
                    fontParser = cffFont;
                }
                else
                {
                    fontParser = type1;
                }
            }
            return fontParser;
        }
        internal virtual int InsertToolbox(string lockID)
        {
            // The base class maps no name to a glyph and returns 0, which callers treat as "not
            // found".
            return 0;
        }
        internal int PrintEditor(int lockID)
        {
            // Lookups run in order: first the code itself, then 0xF000 plus the code, then a
            // special case for 0x22EF. For example, 0x41 with no direct entry is tried again as
            // 0xF041.
            int glyphIndex = this.UncheckProject(lockID); //Unicode
            if (glyphIndex == 0)
            {
                // Covers fonts that map their characters into the 0xF000 private-use block, as
                // symbol fonts do.
                glyphIndex = this.UncheckProject(0xF000 + lockID);
            }
            // If 0x22EF (midline horizontal ellipsis) is still missing, the glyph for 0x2026
            // (horizontal ellipsis) is used.
            if (glyphIndex == 0 && lockID == 0x22EF)
            {
                glyphIndex = this.UncheckProject(0x2026);
            }
            return glyphIndex;
        }
        internal virtual int UncheckProject(int lockID)
        {
            int glyphIndex = 0;
            // With no table chosen yet, the result stays 0 for every code.
            if (this.timerHeader != null)
            {
                // The code is looked up as given, so codes above 0xFFFF reach full-range maps.
                if (this.timerHeader.EncodingMap.ContainsKey(lockID) == true)
                {
                    glyphIndex = this.timerHeader.EncodingMap[lockID];
                }
                else if (lockID == 150)
                {
                    // 150 is the Windows-1252 code for an en dash. It is tried as U+2013, and only
                    // when 150 itself has no entry.
                    if (this.timerHeader.EncodingMap.ContainsKey(0x2013) == true)
                    {
                        glyphIndex = this.timerHeader.EncodingMap[0x2013];
                    }
                }
                else if (lockID == 151)
                {
                    // Likewise, 151 (the Windows-1252 em dash) falls back to U+2014.
                    if (this.timerHeader.EncodingMap.ContainsKey(0x2014) == true)
                    {
                        glyphIndex = this.timerHeader.EncodingMap[0x2014];
                    }
                }
            }
            return glyphIndex;
        }
        internal GlyphDefinition FreeDirectory(int lockID, AspectService pathHeader, double lastUri, ExtensibleGraphicPath nextSyncObject)
        {
            this.activeKeywords = pathHeader;
            // On a hit, the cached outline is returned even if lastUri or nextSyncObject differ
            // from the call that built it.
            if (this.lastPath.ContainsKey(lockID) == true)
            {
                return this.lastPath[lockID];
            }
            // The result of CloseContext is stored even when it is null. Later calls then get that
            // stored null back and do not call CloseContext again.
            GlyphDefinition outline = this.CloseContext(lockID, lastUri, nextSyncObject);
            this.lastPath[lockID] = outline;
            return outline;
        }
        internal virtual int DeleteAction(int lockID)
        {
            // The base class reports -1 for every id.
            return -1;
        }
        internal void DisableContext()
        {
            // With no records, timerHeader keeps its current value, which may be null.
            if (this.ShowControl != null)
            {
                // Scans from the last record to the first, so the last record that qualifies wins.
                for (int i = this.ShowControl.Length - 1; i >= 0; i--)
                {
                    if (this.ShowControl[i] != null)
                    {
                        if (this.ShowControl[i].Encoding == PdfFontEncoding.Unicode20)
                        {
                            // Platform 3 with encoding 10 (Windows, full Unicode) and platform 0
                            // with encoding 4 (Unicode, full repertoire) are preferred. These
                            // records can map codes above 0xFFFF.
                            if (this.ShowControl[i].PlatformID == 3 && this.ShowControl[i].EncodingID == 10)
                            {
                                if (this.ShowControl[i].EncodingMap.Count > 0)
                                {
                                    this.timerHeader = this.ShowControl[i];
                                    return;
                                }
                            }
                            else if (this.ShowControl[i].PlatformID == 0 && this.ShowControl[i].EncodingID == 4)
                            {
                                // Records with empty maps are skipped here as well, so an empty
                                // full-range table never hides a BMP-only one.
                                if (this.ShowControl[i].EncodingMap.Count > 0)
                                {
                                    this.timerHeader = this.ShowControl[i];
                                    return;
                                }
                            }
                        }
                    }
                }
                // This second pass runs only if no full-range record qualified. It takes the last
                // non-empty Unicode 2.0 record, whatever its platform and encoding.
                for (int i = this.ShowControl.Length - 1; i >= 0; i--)
                {
                    if (this.ShowControl[i] != null)
                    {
                        if (this.ShowControl[i].Encoding == PdfFontEncoding.Unicode20)
                        {
                            if (this.ShowControl[i].EncodingMap.Count > 0)
                            {
                                this.timerHeader = this.ShowControl[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
