/*
 * Base type for font sources. NavigateBuilder inspects a stream or a name to choose and open one
 * of several VectorSet types. The instance then maps character codes to glyph indices through one
 * selected encoding table and hands out glyph definitions. ResolveView picks that table from
 * CheckProject, and ExtractView and PublishImage read it. UnregisterMenuItem caches each glyph
 * built by the overridable BuildDevice, keyed by index. The plain properties expose fields that
 * subclasses and callers fill in.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class VectorSet
    {
        /// <summary>
        /// Last serializer passed to UnregisterMenuItem. Each call overwrites it, whether or not
        /// the glyph was cached.
        /// </summary>
        private MemorySerializer parentAddress;

        protected NetworkResolver messageMap;

        private int previousTimer;

        private int dataList;

        private int rootReason;

        private int propStorePosition;

        private int namesToken;

        private string parentLock;

        private string lastPath;

        private int namesCache;

        /// <summary>
        /// Encoding table used for lookups. While it is null, ExtractView returns 0 for every code.
        /// </summary>
        protected OtfEncodingRecordTable nameMap;

        protected string[] userDataDisposed;

        protected BoundingBox queryMap;

        protected ushort pathToken;

        protected short containerInitialized;

        protected short lockAvailable;

        protected short pathMap;

        protected short optionsMap;

        protected short lastLog;

        protected short categoryHandle;

        protected short activeSyncObject;

        /// <summary>
        /// Glyph definitions already built, keyed by glyph index only.
        /// </summary>
        private Dictionary<int, GlyphDefinition> reasonList;

        internal VectorSet()
        {
            reasonList = new Dictionary<int, GlyphDefinition>();
        }

        internal MemorySerializer ShowAction
        {
            get
            {
                return parentAddress;
            }
        }

        internal NetworkResolver QuoteOutline
        {
            get
            {
                return messageMap;
            }
        }

        internal int QuoteQueue
        {
            get
            {
                return previousTimer;
            }
            set
            {
                previousTimer = value;
            }
        }

        internal int FormatPath
        {
            get
            {
                return dataList;
            }
            set
            {
                dataList = value;
            }
        }

        internal int GenerateAssistant
        {
            get
            {
                return rootReason;
            }
            set
            {
                rootReason = value;
            }
        }

        internal int CleanCondition
        {
            get
            {
                return propStorePosition;
            }
            set
            {
                propStorePosition = value;
            }
        }

        internal int DisconnectResource
        {
            get
            {
                return namesToken;
            }
            set
            {
                namesToken = value;
            }
        }

        internal string DisposeNetwork
        {
            get
            {
                return parentLock;
            }
            set
            {
                parentLock = value;
            }
        }

        internal string DetachFunction
        {
            get
            {
                return lastPath;
            }
            set
            {
                lastPath = value;
            }
        }

        internal int UpdateFile
        {
            get
            {
                return namesCache;
            }
            set
            {
                namesCache = value;
            }
        }

        /// <summary>
        /// The base getter throws, so ResolveView works only on types that override this property.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] CheckProject
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        internal virtual OtfEncodingRecordTable ToggleConfig
        {
            get
            {
                return nameMap;
            }
            set
            {
                nameMap = value;
            }
        }

        internal virtual string[] BuildOutline
        {
            get
            {
                return userDataDisposed;
            }
            set
            {
                userDataDisposed = value;
            }
        }

        internal BoundingBox DeleteReference
        {
            get
            {
                return queryMap;
            }
            set
            {
                queryMap = value;
            }
        }

        internal ushort SavePane
        {
            get
            {
                return pathToken;
            }
            set
            {
                pathToken = value;
            }
        }

        internal short UnregisterTextFile
        {
            get
            {
                return containerInitialized;
            }
            set
            {
                containerInitialized = value;
            }
        }

        internal short CopyClient
        {
            get
            {
                return lockAvailable;
            }
            set
            {
                lockAvailable = value;
            }
        }

        internal short DeleteStub
        {
            get
            {
                return pathMap;
            }
            set
            {
                pathMap = value;
            }
        }

        internal short ResolveCommand
        {
            get
            {
                return optionsMap;
            }
            set
            {
                optionsMap = value;
            }
        }

        internal short RegisterPlugin
        {
            get
            {
                return lastLog;
            }
            set
            {
                lastLog = value;
            }
        }

        internal short HideAssistant
        {
            get
            {
                return categoryHandle;
            }
            set
            {
                categoryHandle = value;
            }
        }

        internal short ProcessStore
        {
            get
            {
                return activeSyncObject;
            }
            set
            {
                activeSyncObject = value;
            }
        }

        /// <summary>
        /// Chooses the reader. With a stream, it probes the content first and then falls back on
        /// the name in colorHeader. Without a stream, it decides by colorHeader, the string in
        /// versionSet and the two flags. The stream position is saved and restored before each
        /// reader opens the stream, because the probes consume bytes. The result is null only when
        /// the TreeNodeOptions path returns no data and its table check fails.
        /// </summary>
        internal static VectorSet NavigateBuilder(Stream activeNames, string colorHeader, string versionSet, int idCount, bool previousKeywords, bool logInitialized)
        {
            VectorSet vectorSet = null;
            if (activeNames != null)
            {
                long position = activeNames.Position;
                if (TreeNodeOptions.BuildComponent(activeNames))
                {
                    activeNames.Position = position;
                    TreeNodeOptions treeNodeOptions = new TreeNodeOptions();
                    // A null array means TreeNodeOptions parsed the stream itself. A non-null
                    // array is further font data, parsed from memory as a ToolboxDictionary
                    // instead.
                    byte[] array = treeNodeOptions.OpenFunction(activeNames, idCount);
                    if (array == null)
                    {
                        // The TreeNodeOptions is kept only if the font table requested with this
                        // tag exists and reports IsValid.
                        OtfTable fontTable = treeNodeOptions.CloneEmulator.GetFontTable(1819239265);
                        if ((object)fontTable != null && fontTable.IsValid)
                        {
                            vectorSet = treeNodeOptions;
                        }
                    }
                    else
                    {
                        MemoryStream memoryStream = new MemoryStream(array);
                        ToolboxDictionary toolboxDictionary = new ToolboxDictionary();
                        toolboxDictionary.OpenFunction(memoryStream, true);
                        vectorSet = toolboxDictionary;
                    }
                }
                else
                {
                    activeNames.Position = position;
                    if (ActivitySerializer.ViewWindow(activeNames))
                    {
                        activeNames.Position = position;
                        ActivitySerializer activitySerializer = new ActivitySerializer();
                        activitySerializer.OpenFunction(activeNames);
                        vectorSet = activitySerializer;
                    }
                    else if (colorHeader == ToolbarConverter.UncheckBookmark(41855) || (colorHeader == ToolbarConverter.UncheckBookmark(41884) || colorHeader == ToolbarConverter.UncheckBookmark(41899)))
                    {
                        activeNames.Position = position;
                        ToolboxDictionary toolboxDictionary2 = new ToolboxDictionary();
                        toolboxDictionary2.OpenFunction(activeNames, true);
                        vectorSet = toolboxDictionary2;
                    }
                    else if (colorHeader == ToolbarConverter.UncheckBookmark(41918))
                    {
                        activeNames.Position = position;
                        ActivitySerializer activitySerializer2 = new ActivitySerializer();
                        activitySerializer2.OpenFunction(activeNames);
                        vectorSet = activitySerializer2;
                    }
                    else
                    {
                        // No probe or name matched, so the stream is not used and the reader is
                        // opened from versionSet alone.
                        StubManager stubManager = new StubManager();
                        stubManager.OpenFunction(versionSet);
                        vectorSet = stubManager;
                    }
                }
            }
            else if (colorHeader == ToolbarConverter.UncheckBookmark(3225))
            {
                vectorSet = new BookmarkList();
            }
            else if ((MenuAttribute.InsertOptions(versionSet) && !previousKeywords && colorHeader != ToolbarConverter.UncheckBookmark(3206)) & logInitialized)
            {
                MenuAttribute menuAttribute = new MenuAttribute();
                menuAttribute.OpenFunction(versionSet);
                vectorSet = menuAttribute;
            }
            else
            {
                StubManager stubManager2 = new StubManager();
                stubManager2.OpenFunction(versionSet);
                // A StubManager may yield a ToolboxDictionary, which is then returned in its
                // place.
                ToolboxDictionary toolboxDictionary3 = stubManager2.GenerateTextFile();
                if (toolboxDictionary3 != null)
                {
                    vectorSet = toolboxDictionary3;
                }
                else
                {
                    vectorSet = stubManager2;
                }
            }
            return vectorSet;
        }

        /// <summary>
        /// Types without their own lookup by name get 0.
        /// </summary>
        internal virtual int DetachAspect(string activeNames)
        {
            return 0;
        }

        /// <summary>
        /// Looks the code up through ExtractView, then tries fallbacks while the result is still 0.
        /// Codes below 4096 are retried at 61440 + code (65 becomes 61505), and 8943 is retried as
        /// 8230. A result of 0 means no glyph was found.
        /// </summary>
        internal int PublishImage(int activeNames)
        {
            int num = ExtractView(activeNames);
            if (num == 0 && activeNames < 4096)
            {
                num = ExtractView(61440 + activeNames);
            }
            if (num == 0 && activeNames == 8943)
            {
                num = ExtractView(8230);
            }
            return num;
        }

        /// <summary>
        /// Reads nameMap's EncodingMap. Codes 150 and 151, when absent, are retried as 8211 and
        /// 8212. Returns 0 when nameMap is null or no mapping exists.
        /// </summary>
        internal virtual int ExtractView(int activeNames)
        {
            int result = 0;
            if (nameMap != null)
            {
                if (nameMap.EncodingMap.ContainsKey(activeNames))
                {
                    result = nameMap.EncodingMap[activeNames];
                }
                else if (activeNames == 150)
                {
                    if (nameMap.EncodingMap.ContainsKey(8211))
                    {
                        result = nameMap.EncodingMap[8211];
                    }
                }
                else if (activeNames == 151 && nameMap.EncodingMap.ContainsKey(8212))
                {
                    result = nameMap.EncodingMap[8212];
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the cached glyph for activeNames, or builds it with BuildDevice and caches it.
        /// The cache key ignores versionSet and idCount, so later calls for the same index get the
        /// first result whatever they pass.
        /// </summary>
        internal GlyphDefinition UnregisterMenuItem(int activeNames, MemorySerializer colorHeader, double versionSet, ExtensibleGraphicPath idCount)
        {
            parentAddress = colorHeader;
            if (reasonList.ContainsKey(activeNames))
            {
                return reasonList[activeNames];
            }
            GlyphDefinition result = BuildDevice(activeNames, versionSet, idCount);
            reasonList[activeNames] = result;
            return result;
        }

        /// <summary>
        /// Subclasses supply glyph building. The base throws, and nothing is cached when it does.
        /// </summary>
        protected virtual GlyphDefinition BuildDevice(int activeNames, double colorHeader, ExtensibleGraphicPath versionSet)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Types that don't override this return -1.
        /// </summary>
        internal virtual int ResolveAssistant(int activeNames)
        {
            return -1;
        }

        /// <summary>
        /// Sets nameMap from CheckProject, scanning from the last record back. The first pass takes
        /// a Unicode record for platform 3 encoding 10 or platform 0 encoding 4 whose map is not
        /// empty. If there is none, the second pass takes the last Unicode record with any entries.
        /// If neither pass matches, nameMap keeps its previous value.
        /// </summary>
        internal void ResolveView()
        {
            if (CheckProject != null)
            {
                for (int num = CheckProject.Length - 1; num >= 0; num--)
                {
                    OtfEncodingRecordTable otfEncodingRecordTable = CheckProject[num];
                    if ((object)otfEncodingRecordTable != null)
                    {
                        if (otfEncodingRecordTable.Encoding == PdfFontEncoding.Unicode)
                        {
                            if ((otfEncodingRecordTable.PlatformID != 3 || otfEncodingRecordTable.EncodingID != 10) && (otfEncodingRecordTable.PlatformID != 0 || otfEncodingRecordTable.EncodingID != 4))
                            {
                                continue;
                            }
                            if (otfEncodingRecordTable.EncodingMap.Count > 0)
                            {
                                nameMap = otfEncodingRecordTable;
                                return;
                            }
                        }
                    }
                }
                for (int num2 = CheckProject.Length - 1; num2 >= 0; num2--)
                {
                    OtfEncodingRecordTable otfEncodingRecordTable2 = CheckProject[num2];
                    if ((object)otfEncodingRecordTable2 != null && otfEncodingRecordTable2.Encoding == PdfFontEncoding.Unicode && otfEncodingRecordTable2.EncodingMap.Count > 0)
                    {
                        nameMap = otfEncodingRecordTable2;
                        break;
                    }
                }
            }
        }
    }
}
