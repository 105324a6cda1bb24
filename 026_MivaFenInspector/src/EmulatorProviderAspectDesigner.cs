/*
 * Holds the declarations and private constructor of a disposable partial class: fixed TIFF header
 * constants, option bit values, static layout and lookup tables, and many per-instance fields. The
 * constructor fills two fields from PaneScopeAspectDesigner.HideSolution, then calls
 * valuesPosition(), then creates format and, if still unset, toolbarList.
 */
using System;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
    internal partial class EmulatorProviderAspectDesigner : IDisposable
    {
        #region NAME

        private ToolbarListAspectDesigner toolbarList;
        private EmulatorProviderAspectDesigner.DockingPaneInfoAspectDesigner dockingPaneInfo;
        private static readonly PartitionLayoutAspectDesigner[] primaryLayouts;
        private static readonly PartitionLayoutAspectDesigner[] secondaryLayouts;

        /// <summary>
        /// 42 and 43 are the TIFF and BigTIFF magic numbers that follow the byte-order mark in a
        /// file header.
        /// </summary>
        private const int TiffMagic = 42;
        private const int BigTiffMagic = 43;
        /// <summary>
        /// 19789 is 0x4D4D ("MM", big-endian) and 18761 is 0x4949 ("II", little-endian); both bytes
        /// match, so each mark reads the same in either byte order.
        /// </summary>
        private const short MotorolaByteOrder = 19789;
        private const short IntelByteOrder = 18761;
        private const short AlternateByteOrder = 20549;
        private const float WhitePointX = 96.425f;
        private const float WhitePointY = 100f;
        private const float WhitePointZ = 82.468f;

        /// <summary>
        /// 8192 bytes is 8 KiB.
        /// </summary>
        internal const int DefaultBufferSize = 8192;
        /// <summary>
        /// A const of this type is only legal because SymbolTreeAspectDesigner is an enum, so
        /// lastColor is one of its members.
        /// </summary>
        internal const SymbolTreeAspectDesigner DefaultSymbolTree = SymbolTreeAspectDesigner.lastColor;
        internal const bool IsEnabledByDefault = true;
        internal const bool IsCachedByDefault = true;
        internal static readonly Encoding DefaultEncoding;

        internal string startupPath;
        internal int getImages;
        internal SymbolTreeAspectDesigner symbolTree;
        internal ulong result;
        internal QueueListAspectDesigner startOperation;
        internal int currentText;
        internal int maxFonts;
        internal int textScale;
        internal int viewMode;
        internal AssemblyDictionaryAspectDesigner offset;
        internal int showStatistics;
        internal byte[] image;
        internal int renderingMode;
        internal int status;
        internal int writeInt8;
        internal object followXmpReferences;
        internal ActionInfoAspectDesigner operation;
        internal XmlFileAttributeAspectDesigner options;
        ulong endOperation;
        ulong[] isKeyCompressionEnabled;
        int posReader;
        short isStarted;
        CommandListAspectDesigner reset;
        int[] isCreated;
        uint[] values;
        short isRunning;
        ulong getErrors;
        ulong startingOperation;
        short posToAdd;
        ulong setOperation;
        int isReady;
        bool stopRun;
        PartitionLayoutAspectDesigner[] getKeyOperationFlags;
        int isWriterAlive;
        PartitionLayoutAspectDesigner text;
        EmulatorProviderAspectDesigner.PageLayoutAspectDesigner isQuerying;
        AssemblyDictionaryAspectDesigner[] isQueryUnknown;
        EmulatorProviderAspectDesigner.DatabaseSiteAspectDesigner getKeyCompression;
        XmlFileAttributeAspectDesigner format;
        bool isSpawningHookThreadNeeded;
        System.IO.Stream stream;
        DirectoryManagerAspectDesigner highPriorityToolbar;

        private static readonly uint[] unsignedTable;
        private static readonly int[] firstIntTable;
        private static readonly int[] secondIntTable;
        private static readonly string[] firstNames;
        private static readonly string[] secondNames;

        private const int InvalidIndex = -1;
        private const int InvalidOffset = -1;
        /// <summary>
        /// Apart from OptionNone, each value is a distinct single bit (1, 2, 256, 512), so several
        /// can be OR'd into one int without overlap.
        /// </summary>
        internal const int OptionNone = 0;
        internal const int OptionEnabled = 1;
        internal const int OptionLarge = 256;
        internal const int OptionExtended = 512;
        internal const int OptionAlternate = 2;

        private static readonly byte[] firstBytes;
        private static readonly byte[] secondBytes;

        /// <summary>
        /// Being private, the constructor can only be called from code inside this class or its
        /// nested types.
        /// </summary>
        private EmulatorProviderAspectDesigner()
        {
            followXmpReferences = PaneScopeAspectDesigner.HideSolution(2745107);
            // The cast throws InvalidCastException if HideSolution returns a non-null object of
            // another type.
            operation = (ActionInfoAspectDesigner)PaneScopeAspectDesigner.HideSolution(2745111);

            valuesPosition();
            // format is assigned only after valuesPosition() returns, so any value that call gives
            // format is replaced here.
            format = new XmlFileAttributeAspectDesigner();

            // The null check keeps any toolbarList that valuesPosition() may have set and creates
            // one only when none exists.
            if (toolbarList == null) toolbarList = new ToolbarListAspectDesigner();
        }

        #endregion
    }
}
