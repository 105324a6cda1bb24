/*
 * Forms the base font object for this renderer. A static factory picks and loads a concrete font
 * type from a stream or a name, while instance members map character codes to glyph ids through a
 * selected encoding table and build glyph outlines on demand. ProcessIcon chooses that table from
 * IncreaseOutline, which subclasses supply, and FindActivity and RegisterAction then read it.
 * LoadStream caches each built GlyphDefinition by code and delegates the building to the virtual
 * CopyActivity, which subclasses such as DomainQueue override. The remaining properties are plain
 * storage for values the subclasses fill in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{


    internal class ToolbarToken
    {
        /// <summary>
        /// Set by every LoadStream call, cache hits included, and exposed through NavigateDatabase.
        /// </summary>
        private ConditionStack urlInitialized;


        protected PathService dataCache;

        private int handlerPosition;

        private int currentReason;
        private int previousVersion;
        private int messageAvailable;
        private int colorMap;
        private string nextFilter;
        private string timerPosition;
        private int userData;
        /// <summary>
        /// Encoding table read by FindActivity. It is null until ProcessIcon or ViewBookmark
        /// assigns one, and while it is null every lookup yields 0.
        /// </summary>
        protected OtfEncodingRecordTable optionsMap;
        protected string[] activeTimer;
        protected BoundingBox windowSet;
        protected ushort captionLength;
        protected short dataDisposed;
        protected short wrapperID;
        protected short variableAvailable;
        protected short queryHandle;
        protected short lastValues;
        protected short currentMessage;
        protected short captionToken;

        /// <summary>
        /// Glyph cache keyed by character code and filled by LoadStream.
        /// </summary>
        private Dictionary<int, GlyphDefinition> activeCategory;

        internal ToolbarToken()
        {
            activeCategory = new Dictionary<int, GlyphDefinition>();
        }

        internal ConditionStack NavigateDatabase
        {
            get
            {
                return urlInitialized;
            }
        }




        internal PathService ExtractVector
        {
            get
            {
                return dataCache;
            }
        }

        internal int IncreaseImage
        {
            get
            {
                return handlerPosition;
            }
            set
            {
                handlerPosition = value;
            }
        }
        internal int SplitSymbol
        {
            get
            {
                return currentReason;
            }
            set
            {
                currentReason = value;
            }
        }
        internal int PrintProcess
        {
            get
            {
                return previousVersion;
            }
            set
            {
                previousVersion = value;
            }
        }
        internal int CopyView
        {
            get
            {
                return messageAvailable;
            }
            set
            {
                messageAvailable = value;
            }
        }
        internal int PublishAspect
        {
            get
            {
                return colorMap;
            }
            set
            {
                colorMap = value;
            }
        }
        internal string FormatDirectory
        {
            get
            {
                return nextFilter;
            }
            set
            {
                nextFilter = value;
            }
        }
        internal string DetachPath
        {
            get
            {
                return timerPosition;
            }
            set
            {
                timerPosition = value;
            }
        }
        internal int FreeEmulator
        {
            get
            {
                return userData;
            }
            set
            {
                userData = value;
            }
        }


        /// <summary>
        /// Candidate encoding tables for ProcessIcon. The base returns null, so ProcessIcon does
        /// nothing unless a subclass overrides this property.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] IncreaseOutline
        {
            get
            {
                return null;
            }
        }

        internal virtual OtfEncodingRecordTable ViewBookmark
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
        internal virtual string[] FreePage
        {
            get
            {
                return activeTimer;
            }
            set
            {
                activeTimer = value;
            }
        }
        internal BoundingBox CloneImage
        {
            get
            {
                return windowSet;
            }
            set
            {
                windowSet = value;
            }
        }
        /// <summary>
        /// DomainQueue fills the backing field from its wrapped service's FreeMenuItem.
        /// </summary>
        internal ushort FreeMenuItem
        {
            get
            {
                return captionLength;
            }
            set
            {
                captionLength = value;
            }
        }
        internal short ConnectSymbol
        {
            get
            {
                return dataDisposed;
            }
            set
            {
                dataDisposed = value;
            }
        }




        internal short RemoveSymbol
        {
            get
            {
                return wrapperID;
            }
            set
            {
                wrapperID = value;
            }
        }
        internal short FreeNode
        {
            get
            {
                return variableAvailable;
            }
            set
            {
                variableAvailable = value;
            }
        }
        internal short UnregisterTemplate
        {
            get
            {
                return queryHandle;
            }
            set
            {
                queryHandle = value;
            }
        }
        internal short BatchBuildDeployment
        {
            get
            {
                return lastValues;
            }
            set
            {
                lastValues = value;
            }
        }
        internal short CloseVector
        {
            get
            {
                return currentMessage;
            }
            set
            {
                currentMessage = value;
            }
        }
        internal short TestAspect
        {
            get
            {
                return captionToken;
            }
            set
            {
                captionToken = value;
            }
        }



        /// <summary>
        /// Returns a loaded font or null. Bytes that ToolboxInvoker recognises are loaded as that
        /// type; if it hands back extracted data, that data is reloaded as a DialogSerializer
        /// instead. Otherwise QueueSite detection wins, then the name in categoryInitialized picks
        /// DialogSerializer or QueueSite. Any other name falls back to a DomainQueue built from
        /// activeWindow.
        /// </summary>
        internal static ToolbarToken CloseImage(Stream activeContainer, string categoryInitialized, string activeWindow, int lastVariable, bool timerDisposed, bool firstCancel)
        {
            ToolbarToken result = null;
            if (activeContainer != null)
            {
                // The start position is kept so the stream can be rewound before each probe or
                // load, because probing moves it. The stream must therefore be seekable.
                long beforePos = activeContainer.Position;
                if (ToolboxInvoker.FormatCondition(activeContainer))
                {
                    activeContainer.Position = beforePos;
                    ToolboxInvoker cffFont = new ToolboxInvoker();
                    byte[] cffData = cffFont.CopyPartition(activeContainer, lastVariable);
                    // When no data is extracted, the ToolboxInvoker itself is returned only if
                    // that table exists and is valid; otherwise the result stays null.
                    if (cffData == null)
                    {
                        OtfTable table = cffFont.DisableDrive.GetFontTable(0x6C6F6361); // 'loca'
                        if (table != null)
                        {
                            if (table.IsValid == true)
                            {
                                result = cffFont;
                            }
                        }
                    }
                    else
                    {
                        // The extracted bytes are reloaded from memory as a DialogSerializer, and
                        // the ToolboxInvoker is dropped.
                        Stream cffStream = new MemoryStream(cffData);
                        DialogSerializer type1Font = new DialogSerializer();
                        type1Font.CopyPartition(cffStream, true);
                        result = type1Font;
                    }
                }
                else
                {
                    activeContainer.Position = beforePos;
                    // QueueSite is checked only after ToolboxInvoker has rejected the data, and
                    // the stream is rewound again because that first check read from it.
                    if (QueueSite.BuildAssembly(activeContainer) == true)
                    {
                        activeContainer.Position = beforePos;
                        QueueSite otfFont = new QueueSite();
                        otfFont.CopyPartition(activeContainer);
                        result = otfFont;
                    }
                    else if (categoryInitialized == OutlineScope.UnregisterTextFile(41855) || categoryInitialized == OutlineScope.UnregisterTextFile(41884) || categoryInitialized == OutlineScope.UnregisterTextFile(41899))
                    {
                        activeContainer.Position = beforePos;
                        DialogSerializer type1Font = new DialogSerializer();
                        type1Font.CopyPartition(activeContainer, true);
                        result = type1Font;
                    }
                    else if (categoryInitialized == OutlineScope.UnregisterTextFile(41918))
                    {
                        activeContainer.Position = beforePos;
                        QueueSite otfFont = new QueueSite();
                        otfFont.CopyPartition(activeContainer);
                        result = otfFont;
                    }
                    else
                    {
                        // The stream is not used here; the font is loaded by the name in
                        // activeWindow.
                        DomainQueue embeddedFont = new DomainQueue();
                        embeddedFont.CopyPartition(activeWindow);
                        result = embeddedFont;
                    }
                }
            }
            else
            {
                // Without a stream, one fixed name selects FunctionManager. A NetworkService is
                // loaded directly only when JoinDevice accepts activeWindow, timerDisposed is
                // false, firstCancel is true and the name differs from a second fixed value. All
                // other cases go through DomainQueue.
                if (categoryInitialized == OutlineScope.UnregisterTextFile(3469))
                {
                    result = new FunctionManager();
                }
                else
                {
                    if (NetworkService.JoinDevice(activeWindow) == true && timerDisposed == false && categoryInitialized != OutlineScope.UnregisterTextFile(3450) && firstCancel == true)
                    {
                        NetworkService sfntFont = new NetworkService();
                        sfntFont.CopyPartition(activeWindow);
                        result = sfntFont;
                    }
                    else
                    {
                        DomainQueue embeddedFont = new DomainQueue();
                        embeddedFont.CopyPartition(activeWindow);
                        DialogSerializer convertedType1Font = embeddedFont.DeleteSelection();
                        if (convertedType1Font != null)
                        {
                            result = convertedType1Font;
                        }
                        else
                        {
                            result = embeddedFont;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Default for subclasses without their own implementation; DomainQueue forwards this call
        /// to its NetworkService.
        /// </summary>
        internal virtual int ReduceAddin(string activeContainer)
        {
            return 0;
        }

        /// <summary>
        /// Looks a code up in up to three steps and stops at the first nonzero glyph id. It tries
        /// the code itself, then the code plus 0xF000 (0x41 becomes 0xF041), then one fixed
        /// substitute for 0x22EF. A result of zero means the code was not found.
        /// </summary>
        internal int RegisterAction(int activeContainer)
        {
            int gid = FindActivity(activeContainer);

            if (gid == 0)
            {
                gid = FindActivity(0xF000 + activeContainer);
            }

            if (gid == 0)
            {
                if (activeContainer == 0x22EF)
                {
                    gid = FindActivity(0x2026);
                }
            }

            return gid;
        }

        /// <summary>
        /// Returns 0 when no table is selected or the code is absent. Keys are 16-bit, so the cast
        /// keeps only the low 16 bits of larger codes: 0x1F600 is looked up as 0xF600. Codes 0x96
        /// and 0x97 fall back to 0x2013 and 0x2014 when they are missing.
        /// </summary>
        internal virtual int FindActivity(int activeContainer)
        {
            int gid = 0;
            if (optionsMap != null)
            {
                if (optionsMap.EncodingMap.ContainsKey((ushort)activeContainer) == true)
                {
                    gid = optionsMap.EncodingMap[(ushort)activeContainer];
                }
                else
                {
                    if (activeContainer == 0x96)
                    {
                        if (optionsMap.EncodingMap.ContainsKey(0x2013) == true)
                        {
                            gid = optionsMap.EncodingMap[0x2013];
                        }
                    }
                    else if (activeContainer == 0x97)
                    {
                        if (optionsMap.EncodingMap.ContainsKey(0x2014) == true)
                        {
                            gid = optionsMap.EncodingMap[0x2014];
                        }
                    }
                }
            }
            return gid;
        }

        /// <summary>
        /// Stores categoryInitialized before the cache check. The cache key is the code alone, so a
        /// later call with another activeWindow value or path returns the first result and leaves
        /// that path untouched. CopyActivity runs once per code per instance, and a null result is
        /// cached too.
        /// </summary>
        internal GlyphDefinition LoadStream(int activeContainer, ConditionStack categoryInitialized, double activeWindow, ExtensibleGraphicPath lastVariable)
        {
            urlInitialized = categoryInitialized;
            if (activeCategory.ContainsKey(activeContainer) == true)
            {
                return activeCategory[activeContainer];
            }
            GlyphDefinition currentGlyphDefinition = CopyActivity(activeContainer, activeWindow, lastVariable);
            activeCategory[activeContainer] = currentGlyphDefinition;
            return currentGlyphDefinition;
        }

        /// <summary>
        /// Override point for glyph building; the base returns null, and LoadStream still caches
        /// that null.
        /// </summary>
        protected virtual GlyphDefinition CopyActivity(int activeContainer, double categoryInitialized, ExtensibleGraphicPath activeWindow)
        {
            return null;
        }

        /// <summary>
        /// Default of -1 for subclasses that do not override this method.
        /// </summary>
        internal virtual int FreeBookmark(int activeContainer)
        {
            return -1;
        }

        /// <summary>
        /// Picks optionsMap from IncreaseOutline in two passes, each scanning from the last table
        /// to the first so that later tables win. The first pass accepts only non-empty
        /// Unicode-semantics tables with platform/encoding pair (3,10) or (0,4), the OpenType cmap
        /// pairs for full-range Unicode. The second pass accepts any non-empty Unicode-semantics
        /// table. With tables [(3,1), (3,10)], the first pass takes index 1; with only (3,1)
        /// tables, the second pass takes the last one. If neither pass finds a table, optionsMap
        /// keeps its previous value.
        /// </summary>
        internal void ProcessIcon()
        {
            if (IncreaseOutline != null)
            {
                for (int index = IncreaseOutline.Length - 1; index >= 0; index--)
                {
                    if (IncreaseOutline[index] != null)
                    {
                        if (IncreaseOutline[index].Encoding == PdfFontEncoding.UnicodeSemantics) //UnicodeSemantics
                        {
                            if ((IncreaseOutline[index].PlatformID == 3 && IncreaseOutline[index].EncodingID == 10) || (IncreaseOutline[index].PlatformID == 0 && IncreaseOutline[index].EncodingID == 4))
                            {
                                if (IncreaseOutline[index].EncodingMap.Count > 0)
                                {
                                    optionsMap = IncreaseOutline[index];
                                    return;
                                }
                            }
                        }
                    }
                }

                for (int index = IncreaseOutline.Length - 1; index >= 0; index--)
                {
                    if (IncreaseOutline[index] != null)
                    {
                        if (IncreaseOutline[index].Encoding == PdfFontEncoding.UnicodeSemantics) //UnicodeSemantics
                        {
                            if (IncreaseOutline[index].EncodingMap.Count > 0)
                            {
                                optionsMap = IncreaseOutline[index];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
