/*
 * Builds a font object from a stream or a name, maps character codes to glyph indices through one
 * chosen encoding table, and caches glyph definitions per code. CleanPane probes the stream with
 * BitmapDesigner.CloneDrive and ClientTable.RemovePage, then falls back on the subtype string, to
 * choose which concrete type to build. With no stream, it chooses by subtype and name alone.
 * ReduceDatabase picks pathPosition from CleanResource, and JoinNetwork and ExitXmlFile read it,
 * so code lookups return 0 until a table has been set. BatchBuildOptions records the
 * MenuItemService it is given and fills activeMessage through DisableActivity.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal partial class MethodInfo
    {
        /// <summary>
        /// Overwritten by every BatchBuildOptions call, so PublishOutline returns the service from
        /// the most recent call, or null before the first one.
        /// </summary>
        private MenuItemService urlPosition;
        protected TeltanexInfo valuesInstance;
        private int lastKeywords;
        private int wrapperMap;
        private int reasonLength;
        private int messageCollection;
        private int timerID;
        private string userDataCount;
        private string userDataID;
        private int urlDisposed;
        /// <summary>
        /// Encoding table used by JoinNetwork. While it is null, every lookup yields 0. It is set
        /// through ResolveSymbol or chosen by ReduceDatabase.
        /// </summary>
        protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable pathPosition;
        protected string[] filterEnabled;
        protected MivaFen.Rendering.Core.BoundingBox propStoreSet;
        protected ushort dataHandle;
        protected short lastHandler;
        protected short namesToken;
        protected short previousId;
        protected short windowList;
        protected short syncObjectCount;
        protected short addressPosition;
        protected short urlMap;

        /// <summary>
        /// Glyph cache keyed only by code. It is filled by BatchBuildOptions and never cleared
        /// here, so the first result for a code is reused whatever size or path later calls pass.
        /// </summary>
        private Dictionary<int, Rendering.Core.Fonts.GlyphDefinition> activeMessage;

        internal MethodInfo()
        {
            activeMessage = new Dictionary<int, Rendering.Core.Fonts.GlyphDefinition>();
        }

        internal MenuItemService PublishOutline => urlPosition;
        internal TeltanexInfo ToggleComponent => valuesInstance;

        internal int AddNode
        {
            get => lastKeywords;

            set => lastKeywords = value;
        }

        internal int ToggleAction
        {
            get => wrapperMap;

            set => wrapperMap = value;
        }

        internal int NavigateFunction
        {
            get => reasonLength;

            set => reasonLength = value;
        }

        internal int DetachStream
        {
            get => messageCollection;

            set => messageCollection = value;
        }

        internal int LoadSolution
        {
            get => timerID;

            set => timerID = value;
        }

        internal string CopyXmlFile
        {
            get => userDataCount;

            set => userDataCount = value;
        }

        internal string BatchBuildQueue
        {
            get => userDataID;

            set => userDataID = value;
        }

        internal int ReduceStub
        {
            get => urlDisposed;

            set => urlDisposed = value;
        }

        internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable ResolveSymbol
        {
            get => pathPosition;

            set => pathPosition = value;
        }

        internal virtual string[] CopyPage
        {
            get => filterEnabled;

            set => filterEnabled = value;
        }

        internal MivaFen.Rendering.Core.BoundingBox FreeImage
        {
            get => propStoreSet;

            set => propStoreSet = value;
        }

        internal ushort ExitDeployment
        {
            get => dataHandle;

            set => dataHandle = value;
        }

        internal short FreePlugin
        {
            get => lastHandler;

            set => lastHandler = value;
        }

        internal short DeleteBuilder
        {
            get => namesToken;

            set => namesToken = value;
        }

        internal short ChangeDirectory
        {
            get => previousId;

            set => previousId = value;
        }

        internal short SearchView
        {
            get => windowList;

            set => windowList = value;
        }

        internal short ConnectActivity
        {
            get => syncObjectCount;

            set => syncObjectCount = value;
        }

        internal short QuoteResource
        {
            get => addressPosition;

            set => addressPosition = value;
        }

        internal short AllocateDrive
        {
            get => urlMap;

            set => urlMap = value;
        }

        /// <summary>
        /// Returns null only when a stream is given, CloneDrive accepts it, IncreaseFile returns no
        /// bytes, and the table fetched afterwards is missing or invalid. Every stream-less call
        /// returns an object. The subtype string is matched exactly, using ordinal, case-sensitive
        /// string equality.
        /// </summary>
        internal static MethodInfo CleanPane(System.IO.Stream keywordsSet, string handlerInstance, string wrapperCollection, int pathInitialized, bool sessionLength, bool messageList)
        {
            MethodInfo rtnValue = null;

            if (keywordsSet != null)
            {
                // Each probe reads from the stream, so the start offset is saved here. It is
                // restored before every parser, so each one starts reading at the same position.
                var dispatchNode = keywordsSet.Position;

                if (BitmapDesigner.CloneDrive(keywordsSet))
                {
                    keywordsSet.Position = dispatchNode;

                    var testFile = new BitmapDesigner();
                    // A non-null byte result is parsed again as a BitmapInvoker from memory. A
                    // null result keeps the BitmapDesigner itself, but only if the table fetched
                    // below exists and reports IsValid.
                    var engineOutput = testFile.IncreaseFile(keywordsSet, pathInitialized);

                    if (engineOutput == null)
                    {
                        // The numeric argument is passed through unchanged as the table key.
                        var ptTable = testFile.DisposeOutline.GetFontTable(1819239265);
                        if (ptTable != null)
                        {
                            if (ptTable.IsValid)
                            {
                                rtnValue = testFile;
                            }
                        }
                    }
                    else
                    {
                        var ms = new System.IO.MemoryStream(engineOutput);

                        var ttFonts = new BitmapInvoker();
                        ttFonts.IncreaseFile(ms, true);

                        rtnValue = ttFonts;
                    }
                }
                else
                {
                    keywordsSet.Position = dispatchNode;

                    // RemovePage is a second probe, tried only after CloneDrive has rejected the
                    // stream.
                    if (ClientTable.RemovePage(keywordsSet))
                    {
                        keywordsSet.Position = dispatchNode;

                        var ttFonts = new ClientTable();
                        ttFonts.IncreaseFile(keywordsSet);

                        rtnValue = ttFonts;
                    }
                    else if (handlerInstance == "/CIDFontType0C" || handlerInstance == "/Type1C" || handlerInstance == "/OpenType")
                    {
                        keywordsSet.Position = dispatchNode;

                        var cffFonts = new BitmapInvoker();
                        cffFonts.IncreaseFile(keywordsSet, true);

                        rtnValue = cffFonts;
                    }
                    else if (handlerInstance == "/CIDFontType0")
                    {
                        keywordsSet.Position = dispatchNode;

                        var cffFonts = new ClientTable();
                        cffFonts.IncreaseFile(keywordsSet);

                        rtnValue = cffFonts;
                    }
                    else
                    {
                        // The stream is ignored on this path: the font is built from the name in
                        // wrapperCollection only, so the position is not restored.
                        var ptFonts = new RegistryStack();
                        ptFonts.IncreaseFile(wrapperCollection);

                        rtnValue = ptFonts;
                    }
                }
            }
            else
            {
                // Without a stream, the subtype and the name alone decide the type.
                if (handlerInstance == "/Type3")
                {
                    rtnValue = new ComponentType();
                }
                else if (BookmarkToken.InsertIcon(wrapperCollection) && sessionLength == false && handlerInstance != "/TrueType" && messageList == true)
                {
                    var ms = new BookmarkToken();
                    ms.IncreaseFile(wrapperCollection);

                    rtnValue = ms;
                }
                else
                {
                    var msPos = new RegistryStack();
                    msPos.IncreaseFile(wrapperCollection);

                    // ShowAssembly may supply a replacement object. When it returns null, the
                    // RegistryStack itself is returned.
                    var ptFonts = msPos.ShowAssembly();
                    if (ptFonts != null)
                    {
                        rtnValue = ptFonts;
                    }
                    else
                    {
                        rtnValue = msPos;
                    }
                }
            }

            return rtnValue;
        }

        /// <summary>
        /// Base version returns 0 for any name. Being virtual, derived types may return a real
        /// value.
        /// </summary>
        internal virtual int TestConnection(string keywordsSet)
        {
            return 0;
        }

        /// <summary>
        /// Tries the code as given, then applies up to two fallbacks. For example, 0x41 with no
        /// entry is retried as 0xF041. 0x22EF skips the first fallback because it is not below
        /// 0x1000, and is retried as 8230. Negative codes also pass the first test: -1 becomes
        /// 0xEFFF.
        /// </summary>
        internal int ExitXmlFile(int keywordsSet)
        {
            int glyphIndex = JoinNetwork(keywordsSet);

            if (glyphIndex == 0 && keywordsSet < 0x1000)
            {
                glyphIndex = JoinNetwork(0xF000 + keywordsSet);
            }

            if (glyphIndex == 0 && keywordsSet == 0x22EF)
            {
                glyphIndex = JoinNetwork(8230);
            }

            return glyphIndex;
        }

        /// <summary>
        /// Returns 0 when there is no table or no entry. Codes 150 and 151 fall back to the entries
        /// at 0x2013 and 0x2014, and only when they have no entry of their own.
        /// </summary>
        internal virtual int JoinNetwork(int keywordsSet)
        {
            int glyphIndex = 0;

            if (pathPosition != null)
            {
                if (pathPosition.EncodingMap.ContainsKey(keywordsSet))
                {
                    glyphIndex = pathPosition.EncodingMap[keywordsSet];
                }
                else if (keywordsSet == 150)
                {
                    if (pathPosition.EncodingMap.ContainsKey(0x2013))
                    {
                        glyphIndex = pathPosition.EncodingMap[0x2013];
                    }
                }
                else if (keywordsSet == 151)
                {
                    if (pathPosition.EncodingMap.ContainsKey(0x2014))
                    {
                        glyphIndex = pathPosition.EncodingMap[0x2014];
                    }
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Returns the cached definition for the code when one exists. Otherwise it builds one with
        /// DisableActivity, using the size and path arguments, stores it, and returns it.
        /// </summary>
        internal Rendering.Core.Fonts.GlyphDefinition BatchBuildOptions(int keywordsSet, MenuItemService handlerInstance, double wrapperCollection, MivaFen.Rendering.Core.ExtensibleGraphicPath pathInitialized)
        {
            // Assigned before the cache check, so a cache hit still replaces the stored service.
            urlPosition = handlerInstance;

            if (activeMessage.ContainsKey(keywordsSet) == true)
            {
                return activeMessage[keywordsSet];
            }
            else
            {
                var gDef = DisableActivity(keywordsSet, wrapperCollection, pathInitialized);
                // The indexer stores the result even when DisableActivity returns null, so a null
                // result is also cached and returned on later calls.
                activeMessage[keywordsSet] = gDef;

                return gDef;
            }
        }

        /// <summary>
        /// Base version returns -1 for any input, and derived types may override it.
        /// </summary>
        internal virtual int RegisterDrive(int keywordsSet)
        {
            return -1;
        }

        /// <summary>
        /// Scans CleanResource from its last element to its first in both passes, so a later
        /// qualifying table wins over an earlier one. Null entries are skipped. When CleanResource
        /// itself is null, pathPosition is left unchanged.
        /// </summary>
        internal void ReduceDatabase()
        {
            if (CleanResource != null)
            {
                for (int i = CleanResource.Length - 1; i >= 0; i--)
                {
                    if (CleanResource[i] != null)
                    {
                        if (CleanResource[i].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
                        {
                            // && binds tighter than ||, so this reads as (platform 3, encoding 10)
                            // or (platform 0, encoding 4). Both checks also need the Unicode
                            // encoding and a non-empty map.
                            if (CleanResource[i].PlatformID == 3 && CleanResource[i].EncodingID == 10 || CleanResource[i].PlatformID == 0 && CleanResource[i].EncodingID == 4)
                            {
                                // A matching table with an empty map is passed over, so it never
                                // becomes pathPosition.
                                if (CleanResource[i].EncodingMap.Count > 0)
                                {
                                    pathPosition = CleanResource[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                // Second pass, reached only when no table matched the platform/encoding pair. It
                // takes the last non-empty Unicode table of any platform. If none qualifies,
                // pathPosition keeps its earlier value.
                for (int i = CleanResource.Length - 1; i >= 0; i--)
                {
                    if (CleanResource[i] != null)
                    {
                        if (CleanResource[i].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
                        {
                            if (CleanResource[i].EncodingMap.Count > 0)
                            {
                                // The first qualifying table found from the end becomes
                                // pathPosition, and the method returns at once.
                                pathPosition = CleanResource[i];
                                return;
                            }
                        }
                    }
                }
            }
        }

    }
}
