/*
 * Base class for loaded fonts: plain get/set values, a cache of glyph outlines by index, and the
 * code-to-glyph table in logSet. ChangePath is the factory. With a stream, it probes the content
 * to choose PageSite, ClientSettings or BookmarkLoader, or falls back on the name in childManager.
 * Without one, it uses the name and the file path in firstId. PublishMemory and InsertConnection
 * map character codes to glyph indices through logSet, which ProcessImage picks from EditView.
 * InsertDirectory returns outlines from ToggleReference and caches them in fontCount.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    internal partial class FormDesigner
    {
        /// <summary>
        /// Last ConfigEditor passed to InsertDirectory, exposed by SelectRegistry.
        /// </summary>
        private ConfigEditor childQuery;

        protected WindowResolver parentUri;

        private int filterHandle;

        private int valuesHeader;

        private int categoryID;

        private int handlerLength;

        private int previousPropStore;

        private string uriID;

        private string parentQuery;

        private int currentQuery;

        protected OtfEncodingRecordTable logSet;

        protected string[] rootHandler;

        protected BoundingBox currentVariable;

        protected ushort dataInstance;

        protected short captionCount;

        protected short previousHandler;

        protected short firstName;

        protected short currentId;

        protected short logID;

        protected short variableLength;

        protected short dataHandle;

        /// <summary>
        /// Cache for InsertDirectory, keyed by glyph index; entries are never removed here.
        /// </summary>
        private Dictionary<int, GlyphDefinition> fontCount;
        
        internal FormDesigner()
        {
            this.fontCount = new Dictionary<int, GlyphDefinition>();
        }

        internal ConfigEditor SelectRegistry
        {
            get { return this.childQuery; }
        }

        internal WindowResolver CheckOutline
        {
            get { return this.parentUri; }
        }

        internal int QuoteBuilder
        {
            get { return this.filterHandle; }
            set { this.filterHandle = value; }
        }

        internal int SelectToolbox
        {
            get { return this.valuesHeader; }
            set { this.valuesHeader = value; }
        }

        internal int DisconnectContext
        {
            get { return this.categoryID; }
            set { this.categoryID = value; }
        }

        internal int ChangeTemplate
        {
            get { return this.handlerLength; }
            set { this.handlerLength = value; }
        }

        internal int CheckPage
        {
            get { return this.previousPropStore; }
            set { this.previousPropStore = value; }
        }

        internal string CleanPlugin
        {
            get { return this.uriID; }
            set { this.uriID = value; }
        }

        internal string ConnectPartition
        {
            get { return this.parentQuery; }
            set { this.parentQuery = value; }
        }

        internal int JoinDomain
        {
            get { return this.currentQuery; }
            set { this.currentQuery = value; }
        }

        internal virtual OtfEncodingRecordTable BuildStub
        {
            get { return this.logSet; }
            set { this.logSet = value; }
        }

        internal virtual string[] NavigateStore
        {
            get { return this.rootHandler; }
            set { this.rootHandler = value; }
        }

        internal BoundingBox ExitDatabase
        {
            get { return this.currentVariable; }
            set { this.currentVariable = value; }
        }

        internal ushort SearchBitmap
        {
            get { return this.dataInstance; }
            set { this.dataInstance = value; }
        }

        internal short FindFunction
        {
            get { return this.captionCount; }
            set { this.captionCount = value; }
        }

        internal short EnableOptions
        {
            get { return this.previousHandler; }
            set { this.previousHandler = value; }
        }

        internal short TestResource
        {
            get { return this.firstName; }
            set { this.firstName = value; }
        }

        internal short UncheckPlugin
        {
            get { return this.currentId; }
            set { this.currentId = value; }
        }

        internal short DeleteCommand
        {
            get { return this.logID; }
            set { this.logID = value; }
        }

        internal short CloneCondition
        {
            get { return this.variableLength; }
            set { this.variableLength = value; }
        }

        internal short TestWindow
        {
            get { return this.dataHandle; }
            set { this.dataHandle = value; }
        }

        /// <summary>
        /// Returns null only on the stream branch, when PageSite.EditNetwork returns null and the
        /// PageSite lacks a valid table for that tag; every other branch yields an instance.
        /// </summary>
        internal static FormDesigner ChangePath(System.IO.Stream previousWindow, string childManager, string firstId, int categoryToken, bool activeFont, bool versionEnabled)
        {
            FormDesigner formDesigner = null;
            if (previousWindow != null)
            {
                // Each probe reads from the stream, so the start position is saved and restored
                // before the chosen parser runs.
                long position = previousWindow.Position;
                if (PageSite.InsertPath(previousWindow))
                {
                    previousWindow.Position = position;
                    PageSite otfFormatSfntFontGlyphSource = new PageSite();
                    // A null result keeps the PageSite itself. Non-null bytes are parsed instead
                    // as a ClientSettings read from a MemoryStream over them.
                    byte[] array = otfFormatSfntFontGlyphSource.EditNetwork(previousWindow, categoryToken);
                    if (array == null)
                    {
                        OtfTable fontTable = otfFormatSfntFontGlyphSource.BuildDatabase.GetFontTable(0x6C6F6361);
                        if ((object)fontTable != null && fontTable.IsValid)
                        {
                            formDesigner = otfFormatSfntFontGlyphSource;
                        }
                    }
                    else
                    {
                        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(array);
                        ClientSettings cff1FontWrapper = new ClientSettings();
                        cff1FontWrapper.EditNetwork(memoryStream, true);
                        formDesigner = cff1FontWrapper;
                    }
                }
                else
                {
                    previousWindow.Position = position;
                    if (BookmarkLoader.ReducePartition(previousWindow))
                    {
                        previousWindow.Position = position;
                        BookmarkLoader t1Font = new BookmarkLoader();
                        t1Font.EditNetwork(previousWindow);
                        formDesigner = t1Font;
                    }
                    else if (childManager == MenuLayout.AllocateConnection(0xA02A) || 
                        childManager == MenuLayout.AllocateConnection(0xA047) || 
                        childManager == MenuLayout.AllocateConnection(0xA056))
                    {
                        previousWindow.Position = position;
                        ClientSettings cff1FontWrapper = new ClientSettings();
                        cff1FontWrapper.EditNetwork(previousWindow, true);
                        formDesigner = cff1FontWrapper;
                    }
                    else if (childManager == MenuLayout.AllocateConnection(0xA069))
                    {
                        previousWindow.Position = position;
                        BookmarkLoader t1Font = new BookmarkLoader();
                        t1Font.EditNetwork(previousWindow);
                        formDesigner = t1Font;
                    }
                    else
                    {
                        // This fallback ignores the stream and loads from the path in firstId. The
                        // VectorFactory is returned whether or not EditNetwork reports success.
                        VectorFactory trueTypeFont = new VectorFactory();
                        bool isValidFont = trueTypeFont.EditNetwork(firstId);
                        formDesigner = trueTypeFont;
                    }
                }
            }
            else if (childManager == MenuLayout.AllocateConnection(0x6FEA))
            {
                formDesigner = new QueueHelper();
            }
            else if ((ComponentContext.AttachRegistry(firstId) && !activeFont && childManager != MenuLayout.AllocateConnection(0x6FD7)) & versionEnabled)
            {
                ComponentContext otfFormatCffFont = new ComponentContext();
                otfFormatCffFont.EditNetwork(firstId);
                formDesigner = otfFormatCffFont;
            }
            else
            {
                VectorFactory trueTypeFont = new VectorFactory();
                bool isValidFont = trueTypeFont.EditNetwork(firstId);
                // A non-null ClientSettings from ClearTemplate replaces the VectorFactory as the
                // result.
                ClientSettings rawCffFont = trueTypeFont.ClearTemplate();
                if (rawCffFont != null)
                {
                    formDesigner = rawCffFont;
                }
                else
                {
                    formDesigner = trueTypeFont;
                }
            }

            return formDesigner;
        }

        /// <summary>
        /// The base class returns 0 for every name; subclasses may override.
        /// </summary>
        internal virtual int UncheckStream(string previousWindow)
        {
            return 0;
        }

        internal int PublishMemory(int previousWindow)
        {
            // Lookup order: the code itself, then 0xF000 + code, then 0x2026 for code 0x22EF only.
            // 0 means not found at each step: if 0x41 is missing and 0xF041 is present, the second
            // lookup gives the glyph.
            int num = this.InsertConnection(previousWindow);
            if (num == 0)
            {
                num = this.InsertConnection(0xF000 + previousWindow);
            }
            if (num == 0 && previousWindow == 0x22EF)
            {
                num = this.InsertConnection(0x2026);
            }
            return num;
        }

        /// <summary>
        /// Looks up logSet.EncodingMap with the code cut to ushort, so 65601 looks up 65. Codes 150
        /// and 151 fall back to 8211 and 8212. The result is 0 when logSet is null or nothing
        /// matches.
        /// </summary>
        internal virtual int InsertConnection(int previousWindow)
        {
            int num = 0;
            if ((object)this.logSet != null)
            {
                if (this.logSet.EncodingMap.ContainsKey((ushort)previousWindow))
                {
                    num = this.logSet.EncodingMap[(ushort)previousWindow];
                }
                else if (previousWindow == 150 && this.logSet.EncodingMap.ContainsKey(8211))
                {
                    num = this.logSet.EncodingMap[8211];
                }
                else if (previousWindow == 151 && this.logSet.EncodingMap.ContainsKey(8212))
                {
                    num = this.logSet.EncodingMap[8212];
                }
            }
            return num;
        }

        
        internal GlyphDefinition InsertDirectory(int previousWindow, ConfigEditor childManager, double firstId, ExtensibleGraphicPath categoryToken)
        {
            // childQuery is set on every call, cache hits included, so SelectRegistry reflects the
            // latest caller.
            this.childQuery = childManager;
            // Results are cached per glyph index, empty ones too. firstId and categoryToken only
            // affect the first request for an index, and later calls return the same object.
            if (this.fontCount.ContainsKey(previousWindow))
            {
                return fontCount[previousWindow];
            }

            GlyphDefinition glyphDefinition = ToggleReference(previousWindow, firstId, categoryToken);
            fontCount[previousWindow] = glyphDefinition;
            
            return glyphDefinition;
        }

        
        internal virtual int NavigatePath(int previousWindow)
        {
            // The base class returns -1 for every input.
            return -1;
        }

        internal void ProcessImage()
        {
            // Two passes from the end of EditView, so a later entry wins. The first accepts only
            // Unicode tables with PlatformID 3 and EncodingID 10, or PlatformID 0 and EncodingID
            // 4, that have a non-empty map. The second takes any Unicode table with a non-empty
            // map. If neither finds one, logSet keeps its previous value.
            if (this.EditView != null)
            {
                for (int i = this.EditView.Length - 1; i >= 0; i--)
                {
                    if ((object)this.EditView[i] != null)
                    {
                        if (this.EditView[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode)
                        {
                            if (
                                (
                                (this.EditView[i].PlatformID != 3 || this.EditView[i].EncodingID != 10) && 
                                (this.EditView[i].PlatformID != 0 || this.EditView[i].EncodingID != 4)
                                ) || 
                                this.EditView[i].EncodingMap.Count <= 0 
                                )
                            {
                                continue;
                            }
                            this.logSet = this.EditView[i];
                            return;
                        }
                    }
                }
                for (int j = this.EditView.Length - 1; j >= 0; j--)
                {
                    if ((object)this.EditView[j] != null && this.EditView[j].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode && this.EditView[j].EncodingMap.Count > 0)
                    {
                        this.logSet = this.EditView[j];
                        break;
                    }
                }
            }
        }
    }
}
