/*
 * Holds per-font state for rendering: metrics, a selected character-to-glyph map and a per-code
 * cache of glyph outlines. The static DisableDeployment picks which subclass to build from a
 * stream, names and flags, and the subclass then loads its own data. Lookups go from a character
 * code through FindReference and EnableAssistant into the map held in parentUrl, which
 * UpdatePackage or BuildTeltanex must set first, or every lookup gives 0. JoinServer then turns a
 * code into a GlyphDefinition and caches it.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class PluginOptions
    {
        private PluginAttribute previousName;
        protected CommandTree previousHandler;
        private int rootData;
        private int nodeSet;
        private int captionID;
        private int valuesHandle;
        private int fontMap;
        private string parentLine;
        private string variableDisposed;
        private int captionHeader;

        protected OtfEncodingRecordTable parentUrl;
        protected string[] parentFont;

        protected BoundingBox pathPosition;
        protected ushort nextCaption;
        protected short parentLog;
        protected short versionCollection;
        protected short firstUrl;
        protected short firstContainer;
        protected short messageDisposed;
        protected short containerToken;
        protected short lineDisposed;

        /// <summary>
        /// Glyph cache keyed by the code passed to JoinServer; it is filled on first request and
        /// never cleared here.
        /// </summary>
        private Dictionary<int, GlyphDefinition> lastHandler;

        internal PluginOptions()
        {
            lastHandler = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// Holds whatever attribute the most recent JoinServer call passed, including calls
        /// answered from the cache.
        /// </summary>
        internal PluginAttribute JoinVector => previousName;
        internal CommandTree FormatPane => previousHandler;

        internal int FreeIcon { get => rootData; set => rootData = value; }
        internal int EnableConnection { get => nodeSet; set => nodeSet = value; }
        internal int NavigateResource { get => captionID; set => captionID = value; }
        internal int UnregisterTeltanex { get => valuesHandle; set => valuesHandle = value; }
        internal int AddView { get => fontMap; set => fontMap = value; }
        internal string ReduceBuilder { get => parentLine; set => parentLine = value; }
        internal string OrderDevice { get => variableDisposed; set => variableDisposed = value; }
        internal int UpdateGroup { get => captionHeader; set => captionHeader = value; }

        internal virtual OtfEncodingRecordTable BuildTeltanex { get => parentUrl; set => parentUrl = value; }

        internal virtual string[] PublishAssembly { get => parentFont; set => parentFont = value; }

        internal BoundingBox CheckPlugin { get => pathPosition; set => pathPosition = value; }

        internal ushort CloseComponent { get => nextCaption; set => nextCaption = value; }
        internal short BatchBuildQueue { get => parentLog; set => parentLog = value; }
        internal short BuildCommand { get => versionCollection; set => versionCollection = value; }
        internal short ResolveRegistry { get => firstUrl; set => firstUrl = value; }
        internal short SortDirectory { get => firstContainer; set => firstContainer = value; }
        internal short TestEditor { get => messageDisposed; set => messageDisposed = value; }
        internal short InsertDatabase { get => containerToken; set => containerToken = value; }
        internal short UnregisterFunction { get => lineDisposed; set => lineDisposed = value; }

        /// <summary>
        /// Factory that returns a subclass chosen by probing the stream or, with no stream, by the
        /// name and flags; it can return null when the EditorOptions path yields neither bytes nor
        /// a valid table.
        /// </summary>
        internal static PluginOptions DisableDeployment(Stream firstFilter, string activeUrl, string variableSet, int valuesInitialized, bool propStoreList, bool namesPosition)
        {
            PluginOptions pluginOptions = null;
            if (firstFilter != null)
            {
                // Each probe reads from the stream, so the start position is saved here and
                // restored before every reader runs.
                long propertyIndex = firstFilter.Position;
                if (EditorOptions.PublishPlugin(firstFilter))
                {
                    firstFilter.Position = propertyIndex;

                    EditorOptions tFont = new EditorOptions();
                    byte[] activeDirectory = tFont.ViewActivator(firstFilter, valuesInitialized);

                    // A null byte result means EditorOptions parsed the font itself; a non-null
                    // array is handed to ToolboxConverter instead.
                    if (activeDirectory == null)
                    {
                        OtfTable glyfTable = tFont.ConnectStub.GetFontTable(0x6C6F6361); // 'loca'
                        // If the table is missing or invalid, pluginOptions stays null and the
                        // method returns null.
                        if (glyfTable != null && glyfTable.IsValid)
                        {
                            pluginOptions = tFont;
                        }
                    }
                    else
                    {
                        // The returned bytes are wrapped in a new stream, so the original stream's
                        // position no longer matters for this reader.
                        MemoryStream attributeName = new MemoryStream(activeDirectory);
                        ToolboxConverter toolboxConverter = new ToolboxConverter();
                        toolboxConverter.ViewActivator(attributeName, true);
                        pluginOptions = toolboxConverter;
                    }
                }
                else
                {
                    firstFilter.Position = propertyIndex;
                    // Tested before the name comparisons, so recognized stream contents win over
                    // any name match.
                    if (FunctionHelper.CopyMenu(firstFilter))
                    {
                        firstFilter.Position = propertyIndex;
                        FunctionHelper fontFile = new FunctionHelper();
                        fontFile.ViewActivator(firstFilter);
                        pluginOptions = fontFile;
                    }
                    else if (activeUrl == TemplateDesigner.AllocateStore(41855) || activeUrl == TemplateDesigner.AllocateStore(41884) || activeUrl == TemplateDesigner.AllocateStore(41899))
                    {
                        // This name match parses the stream with the same ToolboxConverter reader
                        // used for extracted bytes above.
                        firstFilter.Position = propertyIndex;
                        ToolboxConverter tFont = new ToolboxConverter();
                        tFont.ViewActivator(firstFilter, true);
                        pluginOptions = tFont;
                    }
                    else if (activeUrl == TemplateDesigner.AllocateStore(41918))
                    {
                        firstFilter.Position = propertyIndex;
                        FunctionHelper fontFile = new FunctionHelper();
                        fontFile.ViewActivator(firstFilter);
                        pluginOptions = fontFile;
                    }
                    else
                    {
                        // With a stream present but nothing recognized, the font is built from
                        // variableSet alone, and RebuildPackage is not tried, unlike the no-stream
                        // fallback below.
                        ProcessToken builtInFont = new ProcessToken();
                        builtInFont.ViewActivator(variableSet);
                        pluginOptions = builtInFont;
                    }
                }
            }
            else if (activeUrl == TemplateDesigner.AllocateStore(3225))
            {
                // Without a stream, a name equal to this value gives an empty LineEventArgs with
                // no loading call.
                pluginOptions = new LineEventArgs();
            }
            else if (ViewConverter.SortEmulator(variableSet) && !propStoreList && activeUrl != TemplateDesigner.AllocateStore(3206) && namesPosition)
            {
                // Used only when SortEmulator accepts variableSet, propStoreList is false,
                // namesPosition is true and the name is not the excluded value.
                ViewConverter typefaceTable = new ViewConverter();
                typefaceTable.ViewActivator(variableSet);
                pluginOptions = typefaceTable;
            }
            else
            {
                ProcessToken standardFont = new ProcessToken();
                standardFont.ViewActivator(variableSet);
                // A non-null ToolboxConverter from RebuildPackage takes the place of the
                // ProcessToken it came from.
                ToolboxConverter cffTable = standardFont.RebuildPackage();
                if (cffTable != null)
                {
                    pluginOptions = cffTable;
                }
                else
                {
                    pluginOptions = standardFont;
                }
            }

            return pluginOptions;
        }

        /// <summary>
        /// Base default returning 0; subclasses may override it.
        /// </summary>
        internal virtual int AllocateEmulator(string firstFilter)
        {
            return 0;
        }

        /// <summary>
        /// Tries up to three keys and returns the first non-zero glyph: the code, then the code
        /// plus 0xF000, then 0x2026 only for 0x22EF. For example, 0x41 with no entry is retried as
        /// 0xF041.
        /// </summary>
        internal int FindReference(int firstFilter)
        {
            int prefetchThumbnail = EnableAssistant(firstFilter);
            if (prefetchThumbnail == 0)
            {
                // EnableAssistant casts to ushort, so for codes above 0x0FFF this sum wraps around
                // to a low key.
                prefetchThumbnail = EnableAssistant(0xF000 + firstFilter);
            }

            if (prefetchThumbnail == 0 && firstFilter == 0x22EF)
            {
                prefetchThumbnail = EnableAssistant(0x2026);
            }

            return prefetchThumbnail;
        }

        /// <summary>
        /// Returns the glyph mapped to the code in parentUrl, or 0 when no map is set or no entry
        /// matches.
        /// </summary>
        internal virtual int EnableAssistant(int firstFilter)
        {
            int prefetch = 0;
            if (parentUrl != null)
            {
                // The cast keeps only the low 16 bits, so codes above 0xFFFF hit the key of their
                // low half.
                if (parentUrl.EncodingMap.ContainsKey((ushort)firstFilter))
                {
                    prefetch = parentUrl.EncodingMap[(ushort)firstFilter];
                }
                else if (firstFilter == 150)
                {
                    // Codes 150 and 151 are retried as 0x2013 and 0x2014 only when they have no
                    // entry of their own.
                    if (parentUrl.EncodingMap.ContainsKey(0x2013))
                    {
                        prefetch = parentUrl.EncodingMap[0x2013];
                    }
                }
                else if (firstFilter == 151)
                {
                    if (parentUrl.EncodingMap.ContainsKey(0x2014))
                    {
                        prefetch = parentUrl.EncodingMap[0x2014];
                    }
                }
            }

            return prefetch;
        }

        /// <summary>
        /// Returns the cached GlyphDefinition for the code, or builds one with CleanPlugin and
        /// caches it.
        /// </summary>
        internal GlyphDefinition JoinServer(int firstFilter, PluginAttribute activeUrl, double variableSet, ExtensibleGraphicPath valuesInitialized)
        {
            previousName = activeUrl;

            // On a hit, variableSet and valuesInitialized are ignored, so the first size and path
            // passed for a code decide the cached result.
            if (lastHandler.ContainsKey(firstFilter))
            {
                return lastHandler[firstFilter];
            }

            GlyphDefinition processCommand = CleanPlugin(firstFilter, variableSet, valuesInitialized);
            // A null result is stored as well, and ContainsKey then returns it without calling
            // CleanPlugin again.
            lastHandler[firstFilter] = processCommand;

            return processCommand;
        }

        /// <summary>
        /// Base default of -1; subclasses may override it.
        /// </summary>
        internal virtual int ExitGroup(int firstFilter)
        {
            return -1;
        }

        /// <summary>
        /// Chooses parentUrl from the records in DeleteServer; if none qualifies, or DeleteServer
        /// is null, parentUrl keeps its old value.
        /// </summary>
        internal void UpdatePackage()
        {
            if (DeleteServer != null)
            {
                // Scans from the last record to the first, so a later record beats an earlier one
                // that qualifies equally.
                for (int imageIndex = DeleteServer.Length - 1; imageIndex >= 0; imageIndex--)
                {
                    if (DeleteServer[imageIndex] != null)
                    {
                        if (DeleteServer[imageIndex].Encoding == PdfFontEncoding.MicrosoftUnicode)
                        {
                            // Only MicrosoftUnicode records with platform 3 and encoding 10, or
                            // platform 0 and encoding 4, pass this first pass; all others are
                            // skipped.
                            if (DeleteServer[imageIndex].PlatformID != 3 || DeleteServer[imageIndex].EncodingID != 10)
                            {
                                if (DeleteServer[imageIndex].PlatformID != 0)
                                {
                                    continue;
                                }

                                if (DeleteServer[imageIndex].EncodingID != 4)
                                {
                                    continue;
                                }
                            }

                            // A record whose map is empty is passed over, so the scan keeps
                            // looking at earlier records.
                            if (DeleteServer[imageIndex].EncodingMap.Count > 0)
                            {
                                parentUrl = DeleteServer[imageIndex];
                                return;
                            }
                        }
                    }
                }

                // Fallback pass: any MicrosoftUnicode record with a non-empty map, again taking
                // the last one. For example, records (3,1) and (3,10, empty) yield (3,1) here.
                for (int apiptions = DeleteServer.Length - 1; apiptions >= 0; apiptions--)
                {
                    if (DeleteServer[apiptions] != null)
                    {
                        if (DeleteServer[apiptions].Encoding == PdfFontEncoding.MicrosoftUnicode)
                        {
                            if (DeleteServer[apiptions].EncodingMap.Count > 0)
                            {
                                parentUrl = DeleteServer[apiptions];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
