/*
 * Picks and builds the glyph source for a font, then maps character codes to glyph indices and
 * caches glyph outlines. DisposeGroup is the entry point: it probes the stream, or uses the name
 * and flags when there is no stream, and returns one of several OptionsLoader subclasses.
 * TestProject then chooses which encoding record in RemoveDevice becomes wrapperToken.
 * ReplaceContext and RebuildControl read that record to turn a code into a glyph index.
 * ExtractTextFile returns outlines from keywordsCache, or builds them through the overridable
 * DisconnectComponent.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class OptionsLoader
    {
        /// <summary>
        /// Set by every call to ExtractTextFile, cache hit or miss, and read back through
        /// InsertView.
        /// </summary>
        private ProcessEditor userDataCache;

        /// <summary>
        /// Not assigned in this class; DisableCondition returns whatever a subclass stores here.
        /// </summary>
        protected MemoryOptions keywordsID;

        private int previousReason;

        private int outputCollection;

        private int parentKeywords;

        private int session;

        private int rootSession;

        private string currentCancel;

        private string messageID;

        private int syncObjectCount;

        /// <summary>
        /// The encoding record that RebuildControl reads. TestProject chooses it, or callers set it
        /// through ShowAction. While it is null, every lookup returns 0.
        /// </summary>
        protected OtfEncodingRecordTable wrapperToken;

        protected string[] reasonHeader;

        protected BoundingBox nameEnabled;

        protected ushort parentName;

        protected short sessionDisposed;

        protected short captionInitialized;

        protected short colorMap;

        protected short optionsDisposed;

        protected short lineList;

        protected short currentContainer;

        protected short fontSet;

        /// <summary>
        /// Keyed by the code passed to ExtractTextFile. Null results are stored too, so a code that
        /// produced no glyph is not built again.
        /// </summary>
        private Dictionary<int, GlyphDefinition> keywordsCache;

        internal OptionsLoader()
        {
            this.keywordsCache = new Dictionary<int, GlyphDefinition>();
        }

        internal ProcessEditor InsertView
        {
            get
            {
                return this.userDataCache;
            }
        }

        internal MemoryOptions DisableCondition
        {
            get
            {
                return this.keywordsID;
            }
        }

        internal int FreeActivity
        {
            get
            {
                return this.previousReason;
            }

            set
            {
                this.previousReason = value;
            }
        }

        internal int ToggleDirectory
        {
            get
            {
                return this.outputCollection;
            }

            set
            {
                this.outputCollection = value;
            }
        }

        internal int UpdateOutline
        {
            get
            {
                return this.parentKeywords;
            }

            set
            {
                this.parentKeywords = value;
            }
        }

        internal int BatchBuildDomain
        {
            get
            {
                return this.session;
            }

            set
            {
                this.session = value;
            }
        }

        internal int RemoveComponent
        {
            get
            {
                return this.rootSession;
            }

            set
            {
                this.rootSession = value;
            }
        }

        internal string ShowDisk
        {
            get
            {
                return this.currentCancel;
            }

            set
            {
                this.currentCancel = value;
            }
        }

        internal string LoadFile
        {
            get
            {
                return this.messageID;
            }

            set
            {
                this.messageID = value;
            }
        }

        internal int JoinDockingPane
        {
            get
            {
                return this.syncObjectCount;
            }

            set
            {
                this.syncObjectCount = value;
            }
        }

        /// <summary>
        /// The base returns null, which makes TestProject do nothing; subclasses that have encoding
        /// records override it.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] RemoveDevice
        {
            get
            {
                return null;
            }
        }

        internal virtual OtfEncodingRecordTable ShowAction
        {
            get
            {
                return this.wrapperToken;
            }

            set
            {
                this.wrapperToken = value;
            }
        }

        internal virtual string[] GenerateWindow
        {
            get
            {
                return this.reasonHeader;
            }

            set
            {
                this.reasonHeader = value;
            }
        }

        internal BoundingBox HideTeltanex
        {
            get
            {
                return this.nameEnabled;
            }

            set
            {
                this.nameEnabled = value;
            }
        }

        internal ushort TogglePackage
        {
            get
            {
                return this.parentName;
            }

            set
            {
                this.parentName = value;
            }
        }

        internal short SaveFile
        {
            get
            {
                return this.sessionDisposed;
            }

            set
            {
                this.sessionDisposed = value;
            }
        }

        internal short TestDevice
        {
            get
            {
                return this.captionInitialized;
            }

            set
            {
                this.captionInitialized = value;
            }
        }

        internal short SaveToolbar
        {
            get
            {
                return this.colorMap;
            }

            set
            {
                this.colorMap = value;
            }
        }

        internal short ToggleTreeNode
        {
            get
            {
                return this.optionsDisposed;
            }

            set
            {
                this.optionsDisposed = value;
            }
        }

        internal short CloneToolbox
        {
            get
            {
                return this.lineList;
            }

            set
            {
                this.lineList = value;
            }
        }

        internal short RemoveProcess
        {
            get
            {
                return this.currentContainer;
            }

            set
            {
                this.currentContainer = value;
            }
        }

        internal short FreeForm
        {
            get
            {
                return this.fontSet;
            }

            set
            {
                this.fontSet = value;
            }
        }

        /// <summary>
        /// A stream is tried first: a ConditionConverter probe, then a SelectionSite probe, then a
        /// match on urlDisposed, and finally a Server built from keywordsMap. With no stream,
        /// urlDisposed and the two flags choose among DeviceSet, FunctionProvider and a Server
        /// fallback.
        /// </summary>
        internal static OptionsLoader DisposeGroup(Stream activeValues, string urlDisposed, string keywordsMap, int versionSet, bool valuesLength, bool nextData)
        {
            OptionsLoader loader = null;
            if (activeValues != null)
            {
                // Each probe may move the stream, so the start is saved and restored before every
                // parse. Without this, a parser would begin partway through the data.
                long startPosition = activeValues.Position;
                if (ConditionConverter.ExitBuilder(activeValues) == true)
                {
                    activeValues.Position = startPosition;
                    ConditionConverter converter = new ConditionConverter();
                    // A null result means no conversion took place, and the converter itself is
                    // kept as the loader only if the table fetched by that tag number exists and
                    // is valid. Otherwise loader stays null and the method returns null.
                    byte[] convertedData = converter.EditCommand(activeValues, versionSet);
                    if (convertedData == null)
                    {
                        OtfTable locaTable = converter.SplitOutline.GetFontTable(1819239265);
                        if (locaTable != null)
                        {
                            if (locaTable.IsValid == true)
                            {
                                loader = converter;
                            }
                        }
                    }
                    else
                    {
                        // The converted bytes are parsed as a separate stream by a NodeEditor; the
                        // original stream is not read again.
                        MemoryStream convertedStream = new MemoryStream(convertedData);
                        NodeEditor convertedEditor = new NodeEditor();
                        convertedEditor.EditCommand(convertedStream, true);
                        loader = convertedEditor;
                    }
                }
                else
                {
                    activeValues.Position = startPosition;
                    if (SelectionSite.RebuildResource(activeValues) == true)
                    {
                        activeValues.Position = startPosition;
                        SelectionSite detectedSite = new SelectionSite();
                        detectedSite.EditCommand(activeValues);
                        loader = detectedSite;
                    }
                    else if (urlDisposed == ActivitySettings.TestLine(41855) || urlDisposed == ActivitySettings.TestLine(41884) || urlDisposed == ActivitySettings.TestLine(41899))
                    {
                        // Three names route an unprobed stream to NodeEditor, and a fourth routes
                        // it to SelectionSite without the probe having matched.
                        activeValues.Position = startPosition;
                        NodeEditor streamEditor = new NodeEditor();
                        streamEditor.EditCommand(activeValues, true);
                        loader = streamEditor;
                    }
                    else if (urlDisposed == ActivitySettings.TestLine(41918))
                    {
                        activeValues.Position = startPosition;
                        SelectionSite namedSite = new SelectionSite();
                        namedSite.EditCommand(activeValues);
                        loader = namedSite;
                    }
                    else
                    {
                        // In this branch the stream is not read at all; the Server is built from
                        // keywordsMap alone.
                        Server streamServer = new Server();
                        streamServer.EditCommand(keywordsMap);
                        loader = streamServer;
                    }
                }
            }
            else if (urlDisposed == ActivitySettings.TestLine(3225))
            {
                // The DeviceSet is returned without any EditCommand call.
                loader = new DeviceSet();
            }
            else if (FunctionProvider.EnableRegistry(keywordsMap) == true && valuesLength == false && urlDisposed != ActivitySettings.TestLine(3206) && nextData == true)
            {
                // Used only when all four conditions hold: keywordsMap passes EnableRegistry,
                // valuesLength is false, nextData is true and urlDisposed is not the excluded
                // name.
                FunctionProvider provider = new FunctionProvider();
                provider.EditCommand(keywordsMap);
                loader = provider;
            }
            else
            {
                Server fallbackServer = new Server();
                fallbackServer.EditCommand(keywordsMap);
                // If HideFile yields a NodeEditor, that replaces the Server as the result;
                // otherwise the Server itself is returned.
                NodeEditor substitute = fallbackServer.HideFile();
                if (substitute != null)
                {
                    loader = substitute;
                }
                else
                {
                    loader = fallbackServer;
                }
            }

            // Can be null, but only from the ConditionConverter branch when its table check fails.
            return loader;
        }

        /// <summary>
        /// The base returns 0 for any string; subclasses may override it.
        /// </summary>
        internal virtual int GenerateSelection(string activeValues)
        {
            return 0;
        }

        /// <summary>
        /// Tries the code as given, then two retries. For a code below 4096, 61440 is added: 65
        /// misses and 61505 is tried. If 8943 misses, 8230 is tried. Because 8943 is not below
        /// 4096, only the second retry applies to it. Codes of 4096 and above, other than 8943, get
        /// no retry.
        /// </summary>
        internal int ReplaceContext(int activeValues)
        {
            int glyphIndex = this.RebuildControl(activeValues);
            if (glyphIndex == 0 && activeValues < 4096)
            {
                glyphIndex = this.RebuildControl(61440 + activeValues);
            }

            if (glyphIndex == 0 && activeValues == 8943)
            {
                glyphIndex = this.RebuildControl(8230);
            }

            return glyphIndex;
        }

        /// <summary>
        /// Returns 0 when there is no map or no entry. Callers treat 0 as "not found", so a glyph
        /// that is really at index 0 looks like a miss. The code is used at its full width, so
        /// 65601 is looked up as 65601.
        /// </summary>
        internal virtual int RebuildControl(int activeValues)
        {
            int glyphIndex = 0;

            if (this.wrapperToken != null)
            {
                if (this.wrapperToken.EncodingMap.ContainsKey(activeValues))
                {
                    glyphIndex = this.wrapperToken.EncodingMap[activeValues];
                }
                else if (activeValues == 150)
                {
                    // The 150 and 151 fallbacks are used only when the code itself is absent from
                    // the map. If the substitute is also absent, the result stays 0.
                    if (this.wrapperToken.EncodingMap.ContainsKey(8211))
                    {
                        glyphIndex = this.wrapperToken.EncodingMap[8211];
                    }
                }
                else if (activeValues == 151)
                {
                    if (this.wrapperToken.EncodingMap.ContainsKey(8212))
                    {
                        glyphIndex = this.wrapperToken.EncodingMap[8212];
                    }
                }
            }

            return glyphIndex;
        }

        internal GlyphDefinition ExtractTextFile(int activeValues, ProcessEditor urlDisposed, double keywordsMap, ExtensibleGraphicPath versionSet)
        {
            // Stored before the cache check, so even a hit replaces the stored editor.
            this.userDataCache = urlDisposed;
            if (this.keywordsCache.ContainsKey(activeValues))
            {
                // A hit returns the stored glyph without using keywordsMap or versionSet, so the
                // first call's arguments decide the glyph for that code.
                return this.keywordsCache[activeValues];
            }

            // The base DisconnectComponent returns null, so without an override every code caches
            // null.
            var glyph = this.DisconnectComponent(activeValues, keywordsMap, versionSet);
            this.keywordsCache[activeValues] = glyph;
            return glyph;
        }

        /// <summary>
        /// Builds the outline for one code; the base builds nothing and returns null.
        /// </summary>
        protected virtual GlyphDefinition DisconnectComponent(int activeValues, double urlDisposed, ExtensibleGraphicPath keywordsMap)
        {
            return null;
        }

        /// <summary>
        /// The base returns -1 for any input.
        /// </summary>
        internal virtual int ViewQueue(int activeValues)
        {
            return -1;
        }

        /// <summary>
        /// Does nothing when RemoveDevice is null, and leaves wrapperToken unchanged when no record
        /// qualifies. The first pass accepts only Unicode_BmpOnly records with platform/encoding
        /// pair (3,10) or (0,4). The second pass accepts any Unicode_BmpOnly record. Both passes
        /// skip null records and records with an empty map. For records [X(3,1), Y(3,10) empty,
        /// Z(0,4)], the first pass reaches Z first and picks it.
        /// </summary>
        internal void TestProject()
        {
            if (this.RemoveDevice != null)
            {
                // Scanning from the end means the last qualifying record wins, not the first.
                for (int i = this.RemoveDevice.Length - 1; i >= 0; i--)
                {
                    if (this.RemoveDevice[i] != null)
                    {
                        if (this.RemoveDevice[i].Encoding == PdfFontEncoding.Unicode_BmpOnly)
                        {
                            // Skips the record unless its pair is exactly (3,10) or (0,4). A
                            // platform of 3 with any other encoding, such as (3,1), fails both
                            // checks.
                            if (this.RemoveDevice[i].PlatformID != 3 || this.RemoveDevice[i].EncodingID != 10)
                            {
                                if (this.RemoveDevice[i].PlatformID != 0 || this.RemoveDevice[i].EncodingID != 4)
                                {
                                    continue;
                                }
                            }

                            // A preferred pair with an empty map is passed over in this pass, and
                            // the scan continues toward the front.
                            if (this.RemoveDevice[i].EncodingMap.Count > 0)
                            {
                                this.wrapperToken = this.RemoveDevice[i];
                                return;
                            }
                        }
                    }
                }

                // Runs only when the first pass found nothing. It drops the platform/encoding
                // test, so for example a (3,1) record with a non-empty map can be chosen here.
                for (int j = this.RemoveDevice.Length - 1; j >= 0; j--)
                {
                    if (this.RemoveDevice[j] != null)
                    {
                        if (this.RemoveDevice[j].Encoding == PdfFontEncoding.Unicode_BmpOnly)
                        {
                            if (this.RemoveDevice[j].EncodingMap.Count > 0)
                            {
                                this.wrapperToken = this.RemoveDevice[j];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
