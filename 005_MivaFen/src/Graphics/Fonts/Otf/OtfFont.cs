/*
 * Holds the parsed tables of one TrueType/OpenType font and derives from them what a PDF writer
 * needs: glyph lookups, advance widths, glyph outlines, and font and font-descriptor dictionaries.
 * Character codes become glyph indexes in PublishLine, which tries several cmap subtables in a
 * fixed order and can then apply a substitution through childNames; JoinView does this for a whole
 * run and can apply ligatures. ExitWindow reads outlines from the glyf and loca tables, decoding
 * simple glyphs in FindHook and composite glyphs in PickActivity, and NavigateOptions scales each
 * contour to 1000 units per em. The generatorID map collects glyph-to-code entries through
 * UpdateVector and ReplaceStore, and FindTreeNode and UpdateAssistant consume it. ResolveAssistant
 * builds its Widths array from nodeID, which only ReplaceContext fills, and most metric code
 * divides by the HeadTable's UnitsPerEm without a null check, so those tables have to be set
 * first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Services;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class OtfFont
    {
        /// <summary>
        /// Recorded by ListActivator from its first argument and exposed read-only through
        /// InsertWindow.
        /// </summary>
        private bool nodeInitialized;
        private object nextData;
        /// <summary>
        /// 32-byte scratch buffer handed to every PdfNumberReader read in this class, so all
        /// big-endian reads of one instance share it.
        /// </summary>
        private byte[] childId;
        private PdfTrueTypeFontFeatures sessionLength;

        /// <summary>
        /// Font tables keyed by their four-byte tag packed into an int, as GetFontTable expects;
        /// for example, 'glyf' is 0x676C7966.
        /// </summary>
        private Dictionary<int, OtfTable> containerSet;
        private OtfMaxpTable syncObjectSet;
        private OtfHmtxTable userDataHeader;
        private OtfCmapTable valuesEnabled;
        private OtfHeadTable parentCancel;
        private OtfHheaTable parentAddress;
        private OtfOS2Table filterAvailable;
        private OtfPostTable parentSession;

        private MivaFen.Xamarin.iOS.AssistantSite valuesList;
        private MivaFen.Xamarin.iOS.DeviceResolver childNames;
        private MivaFen.Xamarin.iOS.ClientSerializer logID;
        private MivaFen.Xamarin.iOS.AssistantEditor rootNames;
        private bool lineHandle;
        /// <summary>
        /// Scale factor in 16.16 fixed point used by ExtractDirectory; the constructor sets it to
        /// 65536, which is 1.0.
        /// </summary>
        private long userDataInstance;
        /// <summary>
        /// Scale factor in 16.16 fixed point used by UncheckGroup, also starting at 65536 (1.0).
        /// </summary>
        private long currentCancel;
        /// <summary>
        /// Maps a glyph index to the character codes recorded for it; FindTreeNode and
        /// UpdateAssistant read it, and later writes to the same glyph replace earlier ones.
        /// </summary>
        private Dictionary<int, int[]> generatorID;
        /// <summary>
        /// Advance widths for single-byte codes 0 to 255, filled by ReplaceContext and emitted as
        /// the Widths array of the simple TrueType font.
        /// </summary>
        private double[] nodeID;

        internal OtfFont()
        {
            containerSet = new Dictionary<int, OtfTable>();
            childId = new byte[32];
            lineHandle = true;
            generatorID = new Dictionary<int, int[]>();
            // Glyph 0 is registered up front with the single code 0, so the map is never empty
            // even before any text is added.
            generatorID[0] = new int[] { 0x0000 };
            // 65536 is 1.0 in 16.16 fixed point, so Identify leaves values unscaled until these
            // are changed.
            userDataInstance = currentCancel = 65536;
        }

        /// <summary>
        /// True when the last ListActivator call asked for a generated name prefix.
        /// </summary>
        internal bool InsertWindow
        {
            get { return nodeInitialized; }
        }

        internal object ViewTreeNode
        {
            get { return nextData; }
            set { nextData = value; }
        }

        internal PdfTrueTypeFontFeatures CopyPartition
        {
            get { return sessionLength; }
            set { sessionLength = value; }
        }

        internal Dictionary<int, OtfTable> DisposeServer
        {
            get { return containerSet; }
            set { containerSet = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfMaxpTable MaxpTable
        {
            get { return syncObjectSet; }
            internal set { syncObjectSet = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHmtxTable HmtxTable
        {
            get { return userDataHeader; }
            internal set { userDataHeader = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfCmapTable CmapTable
        {
            get { return valuesEnabled; }
            internal set { valuesEnabled = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHeadTable HeadTable
        {
            get { return parentCancel; }
            internal set { parentCancel = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHheaTable HheaTable
        {
            get { return parentAddress; }
            internal set { parentAddress = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfOS2Table Os2Table
        {
            get { return filterAvailable; }
            internal set { filterAvailable = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfPostTable PostTable
        {
            get { return parentSession; }
            internal set { parentSession = value; }
        }

        internal MivaFen.Xamarin.iOS.AssistantSite HideTextFile
        {
            get { return valuesList; }
            set { valuesList = value; }
        }

        internal MivaFen.Xamarin.iOS.DeviceResolver SortContext
        {
            get { return childNames; }
            set { childNames = value; }
        }

        internal MivaFen.Xamarin.iOS.ClientSerializer ReduceOutline
        {
            get { return logID; }
            set { logID = value; }
        }

        internal MivaFen.Xamarin.iOS.AssistantEditor OpenPath
        {
            get { return rootNames; }
            set { rootNames = value; }
        }

        /// <summary>
        /// Uses the style string from the 'name' table when that table is present and of the
        /// expected type; otherwise it falls back to a fixed resource string.
        /// </summary>
        internal string RemoveCommand
        {
            get
            {
                MivaFen.Xamarin.iOS.PaneEventArgs psFontNameTable = GetFontTable(0x6E616D65) as MivaFen.Xamarin.iOS.PaneEventArgs; // 'name'
                if (psFontNameTable != null)
                {
                    return psFontNameTable.FormatWindow();
                }
                return MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(891);
            }
        }

        internal bool ReplaceStub
        {
            get { return lineHandle; }
            set { lineHandle = value; }
        }

        /// <summary>
        /// Both this and AttachIcon return the HeadTable's UnitsPerEm, so they need that table to
        /// be set.
        /// </summary>
        internal int DetachActivator
        {
            get { return parentCancel.UnitsPerEm; }
        }

        internal int AttachIcon
        {
            get { return parentCancel.UnitsPerEm; }
        }

        internal double EnableForm
        {
            get { return 0; }
        }

        internal double ProcessNetwork
        {
            get { return 0; }
        }

        internal bool EditActivity
        {
            get { return false; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfTable GetFontTable(int tableTag)
        {
            OtfTable table = null;
            containerSet.TryGetValue(tableTag, out table);
            return table;
        }

        /// <summary>
        /// Kerning value for a glyph pair. The key packs the left glyph into the high 16 bits and
        /// the right glyph into the low bits, so left 3 and right 5 give (3 &lt;&lt; 16) + 5 =
        /// 196613. The subtables in OrderCondition are searched in order and the first hit wins;
        /// when no subtable has the pair, the result is 0.
        /// </summary>
        internal short DeleteEmulator(int nodeInitialized, int nextData)
        {
            short stringIndex = 0;
            int characterCode = (nodeInitialized << 16) + nextData;
            MivaFen.Xamarin.iOS.AssistantEditor kernTable = GetFontTable(0x6B65726E) as MivaFen.Xamarin.iOS.AssistantEditor; // 'kern'
            for (int i = 0; i < kernTable.OrderCondition.Length; i++)
            {
                if (kernTable.OrderCondition[i].ResolveNetwork.TryGetValue(characterCode, out stringIndex))
                {
                    return stringIndex;
                }
            }
            return 0;
        }

        /// <summary>
        /// Advance width of a glyph from the UncheckSolution array of the hmtx data; negative or
        /// out-of-range indexes give 0 rather than an error.
        /// </summary>
        internal int JoinProject(int nodeInitialized)
        {
            int advanceWidth = 0;
            if (nodeInitialized >= 0)
            {
                if (nodeInitialized < userDataHeader.UncheckSolution.Length)
                {
                    advanceWidth = userDataHeader.UncheckSolution[nodeInitialized];
                }
            }
            return advanceWidth;
        }

        /// <summary>
        /// Replaces each glyph index in the array, in place, with its advance width, using the same
        /// range rule as JoinProject, so invalid indexes become 0.
        /// </summary>
        internal void SelectVector(int[] nodeInitialized)
        {
            for (int i = 0; i < nodeInitialized.Length; i++)
            {
                if (nodeInitialized[i] >= 0)
                {
                    if (nodeInitialized[i] < userDataHeader.UncheckSolution.Length)
                    {
                        nodeInitialized[i] = userDataHeader.UncheckSolution[nodeInitialized[i]];
                        continue;
                    }
                }
                nodeInitialized[i] = 0;
            }
        }

        /// <summary>
        /// Adds the offsets that DisconnectSolution computes for the glyph to the caller's running
        /// x and y values; ExtractDockingPane subtracts the same offsets, so the two undo each
        /// other.
        /// </summary>
        internal void ConnectStub(int nodeInitialized, ref int nextData, ref int childId)
        {
            int leftSideBearingAdvance = 0;
            int lsbAdvance = 0;
            DisconnectSolution(nodeInitialized, ref leftSideBearingAdvance, ref lsbAdvance);
            nextData += leftSideBearingAdvance;
            childId += lsbAdvance;
        }

        /// <summary>
        /// Same as ConnectStub but takes its offsets from Deploy, and DeployEmulator is its
        /// subtracting counterpart.
        /// </summary>
        internal void CheckToolbar(int nodeInitialized, ref int nextData, ref int childId)
        {
            int leftSideBearingAdvance = 0;
            int lsbAdvance = 0;
            Deploy(nodeInitialized, ref leftSideBearingAdvance, ref lsbAdvance);
            nextData += leftSideBearingAdvance;
            childId += lsbAdvance;
        }

        internal void ExtractDockingPane(int nodeInitialized, ref int nextData, ref int childId)
        {
            int leftSideBearingAdvance = 0;
            int lsbAdvance = 0;
            DisconnectSolution(nodeInitialized, ref leftSideBearingAdvance, ref lsbAdvance);
            nextData -= leftSideBearingAdvance;
            childId -= lsbAdvance;
        }

        internal void DeployEmulator(int nodeInitialized, ref int nextData, ref int childId)
        {
            int leftSideBearingAdvance = 0;
            int lsbAdvance = 0;
            Deploy(nodeInitialized, ref leftSideBearingAdvance, ref lsbAdvance);
            nextData -= leftSideBearingAdvance;
            childId -= lsbAdvance;
        }

        /// <summary>
        /// Tries IncreaseProcess first. Only if that fails and FreeToolbar succeeds is the FindLine
        /// offset (half the advance, and the ascender) subtracted from what FreeToolbar produced.
        /// </summary>
        internal void DisconnectSolution(int nodeInitialized, ref int nextData, ref int childId)
        {
            if (!IncreaseProcess(nodeInitialized, ref nextData, ref childId))
            {
                if (FreeToolbar(nodeInitialized, ref nextData, ref childId))
                {
                    int leftSideBearingAdvance = 0;
                    int lsbAdvance = 0;
                    FindLine(nodeInitialized, ref leftSideBearingAdvance, ref lsbAdvance);
                    nextData -= leftSideBearingAdvance;
                    childId -= lsbAdvance;
                }
            }
        }

        /// <summary>
        /// Mirror of DisconnectSolution with the two lookups tried in the opposite order. When
        /// FreeToolbar fails and IncreaseProcess succeeds, the FindLine offset is added instead of
        /// subtracted.
        /// </summary>
        internal void Deploy(int nodeInitialized, ref int nextData, ref int childId)
        {
            if (!FreeToolbar(nodeInitialized, ref nextData, ref childId))
            {
                if (IncreaseProcess(nodeInitialized, ref nextData, ref childId))
                {
                    int leftSideBearingAdvance = 0;
                    int lsbAdvance = 0;
                    FindLine(nodeInitialized, ref leftSideBearingAdvance, ref lsbAdvance);
                    nextData += leftSideBearingAdvance;
                    childId += lsbAdvance;
                }
            }
        }

        /// <summary>
        /// Produces a horizontal offset of half the advance and a vertical offset equal to the
        /// ascender; an advance of 1000 gives 500, using integer division.
        /// </summary>
        internal void FindLine(int nodeInitialized, ref int nextData, ref int childId)
        {
            nextData = JoinProject(nodeInitialized) / 2;
            childId = JoinQueue();
        }

        /// <summary>
        /// Prefers the OS/2 typographic ascender. Without an OS/2 table it uses 80 percent of units
        /// per em, truncated, so 2048 units give 1638.
        /// </summary>
        internal int JoinQueue()
        {
            if (filterAvailable == null)
            {
                return (int)(AttachIcon * 0.8);
            }
            return filterAvailable.STypoAscender;
        }

        /// <summary>
        /// Width lookup in the Widths array. An index of -1, or an empty array, gives 750, and an
        /// index past the end reuses the last entry rather than failing.
        /// </summary>
        internal int SortCondition(int nodeInitialized)
        {
            if (nodeInitialized == -1)
            {
                return 750;
            }
            if (nodeInitialized >= userDataHeader.Widths.Length)
            {
                if (userDataHeader.Widths.Length != 0)
                {
                    return userDataHeader.Widths[userDataHeader.Widths.Length - 1];
                }
                return 750;
            }
            return userDataHeader.Widths[nodeInitialized];
        }

        /// <summary>
        /// Same fallback rules as SortCondition but over the UncheckSolution array, with 1536 as
        /// the default.
        /// </summary>
        internal ushort OpenNetwork(int nodeInitialized)
        {
            if (nodeInitialized == -1)
            {
                return 1536;
            }
            if (nodeInitialized >= userDataHeader.UncheckSolution.Length)
            {
                if (userDataHeader.UncheckSolution.Length != 0)
                {
                    return userDataHeader.UncheckSolution[userDataHeader.UncheckSolution.Length - 1];
                }
                return 1536;
            }
            return userDataHeader.UncheckSolution[nodeInitialized];
        }

        internal int ExtractDirectory(short nodeInitialized)
        {
            return Identify(nodeInitialized, userDataInstance);
        }

        internal int UncheckGroup(short nodeInitialized)
        {
            return Identify(nodeInitialized, currentCancel);
        }

        /// <summary>
        /// Fixed-point multiply with rounding: the 16.16 product is offset by 32768 (0.5) before
        /// the shift. With a value of 3 and a factor of 98304 (1.5), this gives (294912 + 32768)
        /// &gt;&gt; 16 = 5, which is 4.5 rounded up.
        /// </summary>
        private int Identify(short nodeInitialized, long nextData)
        {
            return (int)(((long)nodeInitialized * nextData + 32768) >> 16);
        }

        private double Identify(short nodeInitialized, double nextData)
        {
            return nodeInitialized * nextData;
        }

        /// <summary>
        /// True when the code maps to any glyph through the cmap search, with no feature
        /// substitution applied.
        /// </summary>
        internal bool PublishToolbox(int nodeInitialized)
        {
            return PublishLine(nodeInitialized, null) != -1;
        }

        /// <summary>
        /// The char is widened to its int code before the cmap search.
        /// </summary>
        internal int TestPackage(char nodeInitialized, PdfTrueTypeFontFeatures nextData)
        {
            return PublishLine(nodeInitialized, nextData);
        }

        /// <summary>
        /// Returns -1 when there is no cmap or no subtable maps the code. Each later step runs only
        /// while glyphIndex is still -1, so the first subtable that contains the code decides the
        /// glyph.
        /// </summary>
        internal int PublishLine(int nodeInitialized, PdfTrueTypeFontFeatures nextData)
        {
            int glyphIndex = -1;

            if (valuesEnabled == null)
            {
                return glyphIndex;
            }

            // Platform 3, encoding 1 is the Windows Unicode BMP subtable, which is tried first.
            OtfEncodingRecordTable cmapTable30 = valuesEnabled.AddView(3, 1);
            if (cmapTable30 != null)
            {
                if (cmapTable30.EncodingMap.ContainsKey(nodeInitialized))
                {
                    glyphIndex = cmapTable30.EncodingMap[nodeInitialized];
                }
                else if (nodeInitialized < 256)
                {
                    char[] uni8char = MivaFen.Xamarin.iOS.ImageInfo.ReduceOutline.OrderForm(nodeInitialized);
                    if (cmapTable30.EncodingMap.ContainsKey(uni8char[0]))
                    {
                        glyphIndex = cmapTable30.EncodingMap[uni8char[0]];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Windows full-repertoire Unicode subtable (3,10), for codes the BMP subtable
                // lacked.
                OtfEncodingRecordTable cmapTable314 = valuesEnabled.AddView(3, 10);
                if (cmapTable314 != null)
                {
                    if (cmapTable314.EncodingMap.ContainsKey(nodeInitialized))
                    {
                        glyphIndex = cmapTable314.EncodingMap[nodeInitialized];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Windows symbol subtable (3,0), which EditForm also uses to decide whether the
                // font is symbolic.
                OtfEncodingRecordTable cmapTableSymbol = valuesEnabled.AddView(3, 0);
                if (cmapTableSymbol != null)
                {
                    if (cmapTableSymbol.EncodingMap.ContainsKey(nodeInitialized))
                    {
                        glyphIndex = cmapTableSymbol.EncodingMap[nodeInitialized];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Unicode platform subtable (0,3).
                OtfEncodingRecordTable cmapTable31 = valuesEnabled.AddView(0, 3);
                if (cmapTable31 != null)
                {
                    if (cmapTable31.EncodingMap.ContainsKey(nodeInitialized))
                    {
                        glyphIndex = cmapTable31.EncodingMap[nodeInitialized];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // The Macintosh subtable (1,0) is keyed by a converted code, so the char is first
                // passed through ProcessEventArgs.ReduceOutline.PrintControl.
                int macintoshUnicode = MivaFen.Xamarin.iOS.ProcessEventArgs.ReduceOutline.PrintControl((char)nodeInitialized);
                OtfEncodingRecordTable cmapTable10 = valuesEnabled.AddView(1, 0);
                if (cmapTable10 != null)
                {
                    if (cmapTable10.EncodingMap.ContainsKey(macintoshUnicode))
                    {
                        glyphIndex = cmapTable10.EncodingMap[macintoshUnicode];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Last resort: the array holds five platform/encoding pairs, and whichever
                // subtable CopyClient returns is searched with the raw code.
                OtfEncodingRecordTable symbol = valuesEnabled.CopyClient(new ushort[] { 3, 1, 3, 0, 1, 0, 0, 3, 3, 10 });
                if (symbol != null)
                {
                    if (symbol.EncodingMap.ContainsKey(nodeInitialized))
                    {
                        glyphIndex = symbol.EncodingMap[nodeInitialized];
                    }
                }
            }

            // At most one feature substitution is applied, in the order vertical, small caps for
            // uppercase, small caps for lowercase, then old-style figures, and only when
            // childNames is set.
            if (glyphIndex != -1)
            {
                if (nextData != null)
                {
                    if (nextData.EnableVerticalGlyphs && childNames != null)
                    {
                        glyphIndex = childNames.CheckComponent(glyphIndex);
                    }
                    else if (nextData.EnableSmallCapsForUppercase && childNames != null)
                    {
                        glyphIndex = childNames.CleanMemory(glyphIndex);
                    }
                    else if (nextData.EnableSmallCapsForLowercase && childNames != null)
                    {
                        glyphIndex = childNames.CloseMemory(glyphIndex);
                    }
                    else if (nextData.EnableOldStyleFigures && childNames != null)
                    {
                        glyphIndex = childNames.ConnectMethod(glyphIndex);
                    }
                }
            }
            return glyphIndex;
        }

        /// <summary>
        /// Maps each code separately, then optionally runs ligature substitution over the whole
        /// run. Glyph indexes are narrowed to ushort first, so an unmapped -1 becomes 65535.
        /// </summary>
        internal int[] JoinView(int[] nodeInitialized, PdfTrueTypeFontFeatures nextData)
        {
            int[] glyphIndexes = new int[nodeInitialized.Length];

            for (int i = 0; i < nodeInitialized.Length; i++)
            {
                glyphIndexes[i] = PublishLine(nodeInitialized[i], nextData);
            }

            if (nextData != null)
            {
                if (nextData.EnableStandardLigatures && childNames != null)
                {
                    ushort[] goids = new ushort[glyphIndexes.Length];
                    for (int i = 0; i < glyphIndexes.Length; i++)
                    {
                        goids[i] = (ushort)glyphIndexes[i];
                    }
                    goids = childNames.SearchDisk(goids);
                    // Ligatures can merge glyphs, so a result of a different length is copied into
                    // a new int array of that length.
                    if (goids.Length != glyphIndexes.Length)
                    {
                        glyphIndexes = new int[goids.Length];
                        for (int i = 0; i < glyphIndexes.Length; i++)
                        {
                            glyphIndexes[i] = goids[i];
                        }
                    }
                }
            }

            return glyphIndexes;
        }

        /// <summary>
        /// Marks a glyph with a fixed one-element code, replacing any codes recorded before; the
        /// array overload does the same for each index.
        /// </summary>
        internal void UpdateVector(int nodeInitialized)
        {
            generatorID[nodeInitialized] = new int[] { 0x002A };
        }

        internal void UpdateVector(int[] nodeInitialized)
        {
            for (int i = 0; i < nodeInitialized.Length; i++)
            {
                generatorID[nodeInitialized[i]] = new int[] { 0x002A };
            }
        }

        /// <summary>
        /// Records, for each glyph reached from the string, the code that produced it. Codes that
        /// find no glyph (-1) are skipped, and a later character mapping to the same glyph
        /// overwrites the earlier entry.
        /// </summary>
        internal void UpdateVector(string nodeInitialized, PdfTrueTypeFontFeatures nextData)
        {
            int[] uni8CharCodes;
            int[] unicodeCharCodes = MivaFen.Xamarin.iOS.ConditionTable.DisconnectForm(nodeInitialized);

            for (int i = 0; i < unicodeCharCodes.Length; i++)
            {
                int glyphIndex = PublishLine(unicodeCharCodes[i], nextData);
                if (glyphIndex >= 0)
                {
                    // Codes 0x80 to 0x9F are stored as the first char that
                    // ImageInfo.ReduceOutline.OrderForm returns for them rather than as the raw
                    // code.
                    if (unicodeCharCodes[i] >= 0x80 && unicodeCharCodes[i] < 0xA0)
                    {
                        char[] uni8 = MivaFen.Xamarin.iOS.ImageInfo.ReduceOutline.OrderForm(unicodeCharCodes[i]);
                        uni8CharCodes = new int[] { uni8[0] };
                    }
                    else
                    {
                        uni8CharCodes = new int[] { unicodeCharCodes[i] };
                    }
                    generatorID[glyphIndex] = uni8CharCodes;
                }
            }
        }

        /// <summary>
        /// Stores the code array as given for the glyph, replacing any earlier entry.
        /// </summary>
        internal void ReplaceStore(int nodeInitialized, int[] nextData)
        {
            generatorID[nodeInitialized] = nextData;
        }

        /// <summary>
        /// Runs an ActivatorDictionary over this font and the glyph-to-code map. lineHandle is
        /// handed in and read back afterwards, so whatever the run changes carries over to the next
        /// call. When the run produces ChangeResource, it is written to the supplied stream.
        /// </summary>
        internal PdfBlockStream FindTreeNode(PdfBlockStream nodeInitialized)
        {
            MivaFen.Xamarin.iOS.ActivatorDictionary decryptor = new MivaFen.Xamarin.iOS.ActivatorDictionary(this, generatorID);
            decryptor.OrderForm = lineHandle;
            PdfBlockStream os = decryptor.RemoveCommand();
            if (decryptor.ChangeResource != null)
            {
                decryptor.ChangeResource.WriteTo(nodeInitialized);
            }
            lineHandle = decryptor.OrderForm;
            return os;
        }

        /// <summary>
        /// Builds the outline of one glyph, or returns null when the font lacks glyf or loca data,
        /// the index is out of range, or the glyph's data is no longer than 10 bytes.
        /// </summary>
        internal PdfPath ExitWindow(int nodeInitialized)
        {
            PdfPath path = null;

            OtfGlyfTable glyfTable = GetFontTable(0x676C7966) as OtfGlyfTable; // 'glyf'
            OtfLocaTable locaTable = GetFontTable(0x6C6F6361) as OtfLocaTable; // 'loca'
            if (locaTable != null)
            {
                if (glyfTable != null)
                {
                    uint[] offsets = locaTable.Offsets;
                    try
                    {
                        // The index must leave room for offsets[index + 1], which marks where the
                        // glyph's data ends.
                        if (nodeInitialized >= 0 && offsets != null && nodeInitialized < offsets.Length - 1)
                        {
                            uint offset = offsets[nodeInitialized];
                            uint length = offsets[nodeInitialized + 1] - offset;
                            // Ten bytes is the glyph header (the contour count and four
                            // bounding-box shorts), so a glyph of 10 bytes or fewer has no outline
                            // data.
                            if (length > 10)
                            {
                                path = new PdfPath();
                                MemoryStream ms = new MemoryStream(glyfTable.TableData);
                                ms.Seek(offsets[nodeInitialized], SeekOrigin.Begin);
                                short numberOfContours = PdfNumberReader.ReadShort(ms, childId);
                                // A positive contour count means a simple glyph; zero or negative
                                // goes to the composite reader.
                                if (numberOfContours > 0)
                                {
                                    FindHook(ms, offsets, nodeInitialized, path, null);
                                }
                                else
                                {
                                    PickActivity(ms, offsets, path);
                                }
                            }
                        }
                    }
                    catch //Font issue (no detail)
                    {
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Decodes one simple glyph and appends its contours to the path passed in. A non-null
        /// matrix transforms the points first, which is how PickActivity places composite
        /// components. Indexes outside the offsets array, and contour counts outside 1 to 128, are
        /// ignored.
        /// </summary>
        private void FindHook(Stream nodeInitialized, uint[] nextData, int childId, PdfPath sessionLength, PdfMatrix containerSet)
        {
            if (childId < 0 || childId >= nextData.Length)
            {
                return;
            }
            nodeInitialized.Seek(nextData[childId], SeekOrigin.Begin);
            short numberOfContours = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }
            short xMin = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            // This read skips the second bounding-box value; only the stream position matters
            // here.
            PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            short xMax = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            short yMax = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            PdfPoint[] additionalPoints = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int i = 0;
            ushort[] endPtsOfContours = new ushort[numberOfContours];
            for (i = 0; i < numberOfContours; i++)
            {
                endPtsOfContours[i] = PdfNumberReader.ReadUShort(nodeInitialized, this.childId);
            }
            int instructionLength = PdfNumberReader.ReadUShort(nodeInitialized, this.childId);
            // Hinting instructions are skipped by seeking past them.
            nodeInitialized.Seek(instructionLength, SeekOrigin.Current);
            // The last end-point index gives the point count; end points 3 and 7 mean 8 points.
            int numberOfPoints = endPtsOfContours[endPtsOfContours.Length - 1] + 1;
            // Four extra slots are reserved for the points appended after decoding.
            PdfPoint[] points = new PdfPoint[numberOfPoints + 4];
            byte[] flags = new byte[numberOfPoints + 4];
            for (i = 0; i < numberOfPoints; i++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(nodeInitialized);
                flags[i] = flag;
                points[i] = new PdfPoint();
                // Bit 0x08 means the next byte is a repeat count for this flag. The inner loop
                // advances i itself, and the bounds check keeps a count running past the last
                // point from writing outside the arrays.
                if ((flags[i] & 0x08) == 0x08)
                {
                    byte repeat = (byte)PdfNumberReader.ReadByte(nodeInitialized);
                    while (repeat > 0)
                    {
                        i++;
                        if (i < numberOfPoints)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                        repeat--;
                    }
                }
            }
            int ifc = 0;
            int ic = 0;
            for (i = 0; i < numberOfPoints; i++)
            {
                ifc = 0;
                // X coordinates are deltas. With bit 0x02 set, one byte follows and bit 0x10 gives
                // its sign (set means positive), so flag 0x12 with byte 5 adds 5 while flag 0x02
                // adds -5. With 0x02 clear and 0x10 clear, a 16-bit delta follows; with 0x10 set,
                // the delta is 0.
                if ((flags[i] & 0x02) != 0)
                {
                    ifc = PdfNumberReader.ReadByte(nodeInitialized);
                    if ((flags[i] & 0x10) == 0)
                    {
                        ifc = -ifc;
                    }
                }
                else if ((flags[i] & 0x10) == 0)
                {
                    ifc = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
                }
                ic += ifc; points[i].X = ic;
                // Clears bits 0x02 and 0x10, leaving bit 0x01 as the only one of the low two bits
                // that NavigateOptions reads.
                flags[i] = (byte)(flags[i] & ~0x12);
            }
            ifc = 0;
            ic = 0;
            for (i = 0; i < numberOfPoints; i++)
            {
                ifc = 0;
                // Y coordinates follow the same scheme with bits 0x04 (one byte) and 0x20 (sign or
                // same), read only after all X values because the glyph stores them in that order.
                if ((flags[i] & 0x04) != 0)
                {
                    ifc = PdfNumberReader.ReadByte(nodeInitialized);
                    if ((flags[i] & 0x20) == 0)
                    {
                        ifc = -ifc;
                    }
                }
                else if ((flags[i] & 0x20) == 0)
                {
                    ifc = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
                }
                ic += ifc; points[i].Y = ic;
                flags[i] = (byte)(flags[i] & ~0x12);
            }
            // The four extra points go after the outline points; the contour end points never
            // reach them, so they do not change the drawn contours.
            Array.Copy(additionalPoints, 0, points, numberOfPoints, 4);
            numberOfPoints += 4;
            if (additionalPoints[0].X != 0.0)
            {
                double lfd = additionalPoints[0].X;
                for (i = 0; i < numberOfPoints; i++)
                {
                    points[i].X = points[i].X - lfd;
                }
            }
            // Component transform from PickActivity, applied before the points are turned into
            // path segments.
            if (containerSet != null)
            {
                containerSet.TransformPoints(points);
            }
            try
            {
                PdfPath pdfPath = NavigateOptions(endPtsOfContours, points, flags);
                // The contours are added to the path passed in by the caller, so several
                // components accumulate into one path.
                sessionLength.AddPath(pdfPath);
            }
            catch //Font issue (no details)
            {
            }
        }

        /// <summary>
        /// Reads a composite glyph as a list of component records, then draws each referenced glyph
        /// through FindHook into the same path with its own transform. The records must all be read
        /// first because they sit one after another in the stream, and FindHook seeks elsewhere.
        /// </summary>
        private void PickActivity(Stream nodeInitialized, uint[] nextData, PdfPath childId)
        {
            OtfCompositeGlyph compositeGlyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> compositeGlyphs = new List<OtfCompositeGlyph>();
            short xMin = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            short yMin = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            short xMax = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            short yMax = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
            do
            {
                compositeGlyph = new OtfCompositeGlyph();
                compositeGlyphs.Add(compositeGlyph);
                flags = PdfNumberReader.ReadUShort(nodeInitialized, this.childId);
                compositeGlyph.Flags = flags;
                compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(nodeInitialized, this.childId);
                compositeGlyph.XScale = 1.0;
                compositeGlyph.YScale = 1.0;
                // Bit 0x01 selects 16-bit arguments; otherwise each argument is one signed byte.
                if ((flags & 0x01) == 0x01)
                {
                    compositeGlyph.Argument1 = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
                    compositeGlyph.Argument2 = PdfNumberReader.ReadShort(nodeInitialized, this.childId);
                }
                else
                {
                    compositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(nodeInitialized);
                    compositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(nodeInitialized);

                }
                // Scale data is in F2Dot14 (2.14 fixed point). Bit 0x08 means one uniform scale,
                // bit 0x40 separate x and y scales, and bit 0x80, or flags equal to exactly
                // 0x110F, a full 2-by-2 matrix. The checks are exclusive, so only the first
                // matching form is read.
                if ((flags & 0x08) == 0x08)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.childId);
                    compositeGlyph.YScale = compositeGlyph.XScale;
                }
                else if ((flags & 0x40) == 0x40)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.childId);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.childId);
                }
                else if ((flags & 0x80) == 0x80 || flags == 0x110F)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.childId);
                    compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.childId);
                    compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.childId);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.childId);
                }
            }
            while ((flags & 0x20) != 0); //MORE_COMPONENTS

            double xScale = 1.0;
            double scale01 = 0.0;
            double scale10 = 0.0;
            double yScale = 1.0;
            double argument1 = 0.0;
            double argument2 = 0.0;

            // The offset and scale are reset for each component. A component whose arguments are
            // point numbers (bit 0x02 clear) gets no offset.
            for (int i = 0; i < compositeGlyphs.Count; i++)
            {
                compositeGlyph = compositeGlyphs[i];
                xScale = 1.0; scale01 = 0.0; scale10 = 0.0; yScale = 1.0; argument1 = 0.0; argument2 = 0.0;
                if ((compositeGlyph.Flags & 0x02) == 0x02)//ARGS_ARE_XY_VALUES 
                {
                    argument1 = compositeGlyph.Argument1;
                    argument2 = compositeGlyph.Argument2;
                }
                if ((compositeGlyph.Flags & 0x08) == 0x08 || (compositeGlyph.Flags & 0x40) == 0x40)
                {
                    xScale = compositeGlyph.XScale;
                    yScale = compositeGlyph.YScale;
                }
                // The 2-by-2 case overrides the simpler scale and always takes the arguments as an
                // offset, whatever bit 0x02 says.
                if ((compositeGlyph.Flags & 0x80) == 0x80 || compositeGlyph.Flags == 0x110F)
                {
                    argument1 = compositeGlyph.Argument1;
                    argument2 = compositeGlyph.Argument2;
                    xScale = compositeGlyph.XScale;
                    scale01 = compositeGlyph.Scale01;
                    scale10 = compositeGlyph.Scale10;
                    yScale = compositeGlyph.YScale;
                }
                // PdfMatrix receives the four scale terms followed by the two offsets.
                PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, argument1, argument2);
                FindHook(nodeInitialized, nextData, compositeGlyph.GlyphIndex, childId, matrix);
            }
        }

        /// <summary>
        /// Turns decoded contours into a path. Flag bit 0x01 marks on-curve points, each run of
        /// off-curve points is split at implied midpoints, and each contour is closed back to its
        /// start point.
        /// </summary>
        private PdfPath NavigateOptions(ushort[] nodeInitialized, PdfPoint[] nextData, byte[] childId)
        {
            PdfPath path = new PdfPath();
            double x, y, nx, ny, mx, my;
            int i = 0;
            for (int contourIndex = 0; contourIndex < nodeInitialized.Length; contourIndex++)
            {
                bool lf = true;
                int end = nodeInitialized[contourIndex];
                x = nextData[i].X;
                y = nextData[i].Y;
                nx = nextData[end].X;
                ny = nextData[end].Y;
                mx = x;
                my = y;
                // Only the low two flag bits are used to classify each point.
                byte flag = (byte)(childId[i] & 0x03);

                if (flag == 2)
                {
                    return null;
                }
                // A contour that starts off-curve needs an on-curve start. If its last point is
                // on-curve, that point becomes the start and drops out of the loop. Otherwise the
                // midpoint of the first and last points is used; first (0,100) and last (100,100)
                // give (50,100).
                if (flag == 0)
                {
                    if ((childId[end] & 0x03) == 1)
                    {
                        x = nx;
                        y = ny;
                        end--;
                    }
                    else
                    {
                        x = (x + nx) / 2;
                        y = (y + ny) / 2;
                        nx = x;
                        ny = y;
                    }
                    // Stepping back one lets the loop's i++ revisit the first point as a segment
                    // point.
                    i--;
                }
                // Coordinates are scaled from the font's units per em to 1000, so with 2048 units
                // a point at x = 1024 becomes 500.
                path.StartSubpath(x * 1000 / parentCancel.UnitsPerEm, y * 1000 / parentCancel.UnitsPerEm);

                while (i < end)
                {
                    i++;

                    flag = (byte)(childId[i] & 0x03);

                    if (flag == 1)
                    {
                        path.AddLineTo(nextData[i].X * 1000 / parentCancel.UnitsPerEm, nextData[i].Y * 1000 / parentCancel.UnitsPerEm);
                    }
                    else
                    {
                        // An off-curve point begins a quadratic run. Each following off-curve
                        // point ends a curve at the midpoint between the two controls, and an
                        // on-curve point ends the run with a final curve to it.
                        if (flag == 0)
                        {
                            bool loq = false;
                            mx = nextData[i].X;
                            my = nextData[i].Y;
                            while (i < end)
                            {
                                i++;
                                flag = (byte)(childId[i] & 0x03);
                                double xn = nextData[i].X;
                                double yn = nextData[i].Y;
                                if (flag == 1)
                                {
                                    path.OrderForm(mx * 1000 / parentCancel.UnitsPerEm, my * 1000 / parentCancel.UnitsPerEm, xn * 1000 / parentCancel.UnitsPerEm, yn * 1000 / parentCancel.UnitsPerEm);
                                    loq = true;
                                    break;
                                }
                                if (flag != 0)
                                {
                                    return null;
                                }
                                double mxn = (mx + xn) / 2;
                                double myn = (my + yn) / 2;
                                path.OrderForm(mx * 1000 / parentCancel.UnitsPerEm, my * 1000 / parentCancel.UnitsPerEm, mxn * 1000 / parentCancel.UnitsPerEm, myn * 1000 / parentCancel.UnitsPerEm);
                                mx = xn;
                                my = yn;
                            }
                            // The run ended on an on-curve point, so the contour continues with
                            // the next point.
                            if (loq)
                            {
                                continue;
                            }
                            // The contour ran out while still off-curve, so the last curve closes
                            // to the start point and the final line is skipped.
                            path.OrderForm(mx * 1000 / parentCancel.UnitsPerEm, my * 1000 / parentCancel.UnitsPerEm, x * 1000 / parentCancel.UnitsPerEm, y * 1000 / parentCancel.UnitsPerEm);
                            lf = false;
                            break;
                        }
                        else
                        {
                            // This branch needs the next point to carry flag 2; it takes two
                            // control points and the point after them, or the start point when the
                            // contour ends, as the end of a Bezier segment.
                            if (i + 1 > end || (childId[i + 1] & 0x03) != 2)
                            {
                                return null;
                            }
                            i += 2;

                            double x2 = nextData[i - 2].X;
                            double y2 = nextData[i - 2].Y;
                            double x3 = nextData[i - 1].X;
                            double y3 = nextData[i - 1].Y;
                            if (i <= end)
                            {
                                double ins = nextData[i].X;
                                double iny = nextData[i].Y;
                                path.AddBezierTo(x2 * 1000 / parentCancel.UnitsPerEm, y2 * 1000 / parentCancel.UnitsPerEm, x3 * 1000 / parentCancel.UnitsPerEm, y3 * 1000 / parentCancel.UnitsPerEm, ins * 1000 / parentCancel.UnitsPerEm, iny * 1000 / parentCancel.UnitsPerEm);
                            }
                            else
                            {
                                path.AddBezierTo(x2 * 1000 / parentCancel.UnitsPerEm, y2 * 1000 / parentCancel.UnitsPerEm, x3 * 1000 / parentCancel.UnitsPerEm, y3 * 1000 / parentCancel.UnitsPerEm, x * 1000 / parentCancel.UnitsPerEm, y * 1000 / parentCancel.UnitsPerEm);
                                lf = false;
                                break;
                            }
                        }
                    }
                }
                // Closes the contour with a straight line back to the start unless a closing curve
                // already did so.
                if (lf)
                {
                    { path.AddLineTo(x * 1000 / parentCancel.UnitsPerEm, y * 1000 / parentCancel.UnitsPerEm); }
                }
                // Resets i from the stored end point, because end may have been decremented for a
                // contour that started off-curve.
                i = nodeInitialized[contourIndex] + 1;
            }

            // CloseSubpath runs once, after all contours have been added.
            path.CloseSubpath();
            return path;
        }

        internal PdfCosStream UpdateAssistant()
        {
            // Builds a stream from the glyph-to-code map collected by UpdateVector and
            // ReplaceStore.
            return PdfFont.OpenNetwork(generatorID);
        }

        /// <summary>
        /// The first flag chooses between a generated name prefix and a fixed resource string. The
        /// second chooses between a Type0 font with a CID descendant (RegisterLine) and a simple
        /// TrueType font (ResolveAssistant). The style suffix comes from the 'name' table when
        /// present.
        /// </summary>
        internal PdfCosDictionaryContainer ListActivator(bool nodeInitialized, bool nextData)
        {
            string baseFontName = !nodeInitialized ? MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131) : InsertOptions();
            string style = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(891);
            MivaFen.Xamarin.iOS.PaneEventArgs nameTable = GetFontTable(0x6E616D65) as MivaFen.Xamarin.iOS.PaneEventArgs; // 'name'
            if (nameTable != null)
            {
                style = nameTable.FormatWindow();
            }

            PdfCosDictionaryContainer activator = nextData ? RegisterLine(baseFontName, style) : ResolveAssistant(baseFontName, style);
            this.nodeInitialized = nodeInitialized;

            return activator;
        }

        /// <summary>
        /// Makes six random capital letters and formats them with a resource format string. The
        /// seed mixes the tick count with the 16 GUID bytes weighted by 2^15 down to 2^0, so two
        /// calls within the same tick still differ.
        /// </summary>
        internal string InsertOptions()
        {
            byte[] guid = Guid.NewGuid().ToByteArray();
            int integerValue = 0;
            for (int i = 0; i < 16; i++)
            {
                integerValue += guid[i] * (1 << (15 - i));
            }
            Random random = new Random(Environment.TickCount + integerValue);
            int asciiA = 65;
            int asciiZ = 90;
            // Next(26) gives 0 to 25, so adding 65 gives codes 65 to 90, the letters A to Z.
            int c0 = random.Next(asciiZ - asciiA + 1) + asciiA;
            int c1 = random.Next(asciiZ - asciiA + 1) + asciiA;
            int c2 = random.Next(asciiZ - asciiA + 1) + asciiA;
            int c3 = random.Next(asciiZ - asciiA + 1) + asciiA;
            int c4 = random.Next(asciiZ - asciiA + 1) + asciiA;
            int c5 = random.Next(asciiZ - asciiA + 1) + asciiA;
            return string.Format(CultureInfo.InvariantCulture, MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(79212), (char)c0, (char)c1, (char)c2, (char)c3, (char)c4, (char)c5);
        }

        /// <summary>
        /// Fills the 256 single-byte widths used by ResolveAssistant, searching the cmap with
        /// default features. A code with no glyph takes the width of the space glyph, or 0 if the
        /// space has no glyph either.
        /// </summary>
        internal void ReplaceContext()
        {
            PdfTrueTypeFontFeatures features = new PdfTrueTypeFontFeatures();
            nodeID = new double[256];
            for (int i = 0; i < 256; i++)
            {
                int nvalue = TestPackage((char)i, features);
                if (nvalue != -1)
                {
                    nodeID[i] = SortCondition(nvalue);
                    continue;
                }
                nvalue = TestPackage('\x0020', features);
                nodeID[i] = nvalue == -1 ? 0 : SortCondition(nvalue);
            }
        }

        /// <summary>
        /// Builds a simple TrueType font dictionary with WinAnsiEncoding for codes 0 to 255 and its
        /// font descriptor. Metrics come from the OS/2 table when present, otherwise from the hhea
        /// ascender and descender with leading 0.
        /// </summary>
        private PdfCosDictionaryContainer ResolveAssistant(string nodeInitialized, string nextData)
        {
            short winAscent;
            short winDescent;
            short winAscender;
            short typoLeading = 0;
            if (filterAvailable != null)
            {
                winAscent = (short)filterAvailable.DisconnectServer;
                winAscender = (short)filterAvailable.STypoAscender;
                winDescent = (short)filterAvailable.STypoDescender;
                typoLeading = (short)filterAvailable.TypoLeading;
            }
            else
            {
                winAscent = parentAddress.Ascender;
                winAscender = parentAddress.Ascender;
                winDescent = parentAddress.Descender;
            }

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new PdfCosName(nodeInitialized + nextData);
            // Metrics are scaled to 1000 units per em through long arithmetic to avoid overflow;
            // an ascender of 1638 with 2048 units gives 1638000 / 2048 = 799 after truncation.
            // CapHeight is taken from winAscent.
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((int)(((long)winAscent * 1000) / parentCancel.UnitsPerEm));
            int ascent = (int)(((long)winAscender * 1000) / parentCancel.UnitsPerEm);
            // A typographic ascender of 0 falls back to winAscent.
            if (ascent == 0)
                ascent = (int)(((long)winAscent * 1000) / parentCancel.UnitsPerEm);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber((int)(((long)winDescent * 1000) / parentCancel.UnitsPerEm));
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber((int)(((long)typoLeading * 1000) / parentCancel.UnitsPerEm));
            // StemV is a fixed 80 because the font tables give no stem width.
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);
            if (parentSession != null)
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(parentSession.ClearDevice);
            else
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);
            // The bounding box comes from the head table, scaled the same way but kept as doubles.
            double[] rect = new double[] { parentCancel.XMin * 1000.0 / (double)parentCancel.UnitsPerEm, parentCancel.YMin * 1000.0 / (double)parentCancel.UnitsPerEm, parentCancel.XMax * 1000.0 / (double)parentCancel.UnitsPerEm, parentCancel.YMax * 1000.0 / (double)parentCancel.UnitsPerEm };
            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(rect);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(EditForm);
            fontDescriptor[PdfCustomNames.childId] = PdfCosVolatileNull.OrderActivator;

            PdfCosDictionaryContainer dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.Font;
            dictionary[PdfNames.Subtype] = PdfNames.TrueType;
            dictionary[PdfNames.BaseFont] = new PdfCosName(nodeInitialized + nextData);
            dictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            dictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
            dictionary[PdfNames.LastChar] = new PdfCosNumber(255);
            // Copies the widths from nodeID, so ReplaceContext has to have run first.
            PdfCosArray widths = new PdfCosArray(nodeID);
            dictionary[PdfNames.Widths] = widths;
            dictionary[PdfNames.FontDescriptor] = fontDescriptor;
            dictionary[PdfCustomNames.childId] = new MivaFen.Xamarin.iOS.VectorType(this);
            return dictionary;
        }

        /// <summary>
        /// Builds a Type0 font with Identity-H encoding around one CIDFontType2 descendant that
        /// uses an Identity CIDToGIDMap. The descriptor matches the one in ResolveAssistant, and
        /// the W array starts empty.
        /// </summary>
        private PdfCosDictionaryContainer RegisterLine(string nodeInitialized, string nextData)
        {
            short winAscent;
            short winDescent;
            short winAscender;
            short typoLeading = 0;
            if (filterAvailable != null)
            {
                winAscent = (short)filterAvailable.DisconnectServer;
                winAscender = (short)filterAvailable.STypoAscender;
                winDescent = (short)filterAvailable.STypoDescender;
                typoLeading = (short)filterAvailable.TypoLeading;
            }
            else
            {
                winAscent = parentAddress.Ascender;
                winAscender = parentAddress.Ascender;
                winDescent = parentAddress.Descender;
            }

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new PdfCosName(nodeInitialized + nextData);
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((int)(((long)winAscent * 1000) / parentCancel.UnitsPerEm));
            int ascent = (int)(((long)winAscender * 1000) / parentCancel.UnitsPerEm);
            if (ascent == 0)
                ascent = (int)(((long)winAscent * 1000) / parentCancel.UnitsPerEm);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber((int)(((long)winDescent * 1000) / parentCancel.UnitsPerEm));
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber((int)(((long)typoLeading * 1000) / parentCancel.UnitsPerEm));
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);
            if (parentSession != null)
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(parentSession.ClearDevice);
            else
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);
            double[] rect = new double[] { parentCancel.XMin * 1000.0 / parentCancel.UnitsPerEm, parentCancel.YMin * 1000.0 / parentCancel.UnitsPerEm, parentCancel.XMax * 1000.0 / parentCancel.UnitsPerEm, parentCancel.YMax * 1000.0 / parentCancel.UnitsPerEm };
            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(rect);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(EditForm);
            fontDescriptor[PdfCustomNames.childId] = PdfCosVolatileNull.OrderActivator;
            PdfCosDictionary cidSystemInfoDictionary = new PdfCosDictionary();
            cidSystemInfoDictionary[PdfNames.Registry] = new PdfCosString(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(67988));
            cidSystemInfoDictionary[PdfNames.Ordering] = new PdfCosString(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(130621));
            cidSystemInfoDictionary[PdfNames.Supplement] = new PdfCosNumber(0);

            PdfCosDictionaryContainer descendantsFont = new PdfCosDictionaryContainer();
            descendantsFont[PdfNames.Type] = PdfNames.Font;
            descendantsFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            descendantsFont[PdfNames.BaseFont] = new PdfCosName(nodeInitialized + nextData);
            descendantsFont[PdfNames.CIDToGIDMap] = PdfNames.Identity;
            descendantsFont[PdfNames.CIDSystemInfo] = cidSystemInfoDictionary;
            descendantsFont[PdfNames.FontDescriptor] = fontDescriptor;
            descendantsFont[PdfNames.W] = new PdfCosArray();
            descendantsFont[PdfCustomNames.childId] = new MivaFen.Xamarin.iOS.VectorType(this);

            PdfCosDictionaryContainer fontDic = new PdfCosDictionaryContainer();
            fontDic[PdfNames.Type] = PdfNames.Font;
            fontDic[PdfNames.Subtype] = PdfNames.Type0;
            fontDic[PdfNames.BaseFont] = new PdfCosName(nodeInitialized + nextData);
            fontDic[PdfNames.Encoding] = PdfNames.IdentityH;
            PdfCosArray descendantsFonts = new PdfCosArray();
            descendantsFonts.Add(descendantsFont);
            fontDic[PdfNames.DescendantFonts] = descendantsFonts;
            fontDic[PdfCustomNames.childId] = new MivaFen.Xamarin.iOS.VectorType(this);
            return fontDic;
        }

        /// <summary>
        /// PDF font-descriptor flags: 1 (FixedPitch) when the post table's CopyDatabase is
        /// non-zero, and 4 (Symbolic) when a (3,0) cmap subtable exists, otherwise 32
        /// (Nonsymbolic). Bit 2 of the head table's DisposePath adds 64 (Italic) and bit 1 adds
        /// 262144 (ForceBold). A font with a (3,0) subtable and DisposePath 2 gives 4 | 64 = 68.
        /// </summary>
        internal int EditForm
        {
            get
            {
                int flags = 0;
                if (parentSession != null)
                {
                    if (parentSession.CopyDatabase != 0)
                    {
                        flags = flags | 1;
                    }
                }
                bool symbolFont = valuesEnabled != null && valuesEnabled.AddView(3, 0) != null;
                flags = flags | (symbolFont ? 4 : 32);
                if ((parentCancel.DisposePath & 2) != 0)
                {
                    flags = flags | 64;
                }
                if ((parentCancel.DisposePath & 1) != 0)
                {
                    flags = flags | 262144;
                }
                return flags;
            }
        }
    }
}
