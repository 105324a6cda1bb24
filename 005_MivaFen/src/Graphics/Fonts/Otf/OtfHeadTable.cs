/*
 * Parses a fixed-layout font header from a stream. The static CopyTreeNode creates an instance,
 * optionally checks that the declared table length fits in the stream, then fills the fields
 * through a fixed sequence of calls to the shared OtfTable readers, so the order of those calls
 * defines the record layout. The properties are plain get/set wrappers over the same fields;
 * UnitsPerEm and the XMin, YMin, XMax and YMax bounds are public but hidden from editor browsing,
 * and the rest are internal. The isValid flag inherited from OtfTable is passed by reference
 * through every read.
 */
using System.IO;
using System.ComponentModel;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// EditorBrowsableState.Never keeps the public type out of IntelliSense completion lists
    /// without restricting access to it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHeadTable : OtfTable
    {
        /// <summary>
        /// Which header value each field holds is set by where its assignment sits in CopyTreeNode,
        /// not by its name; the setters can overwrite any of them after parsing.
        /// </summary>
        private ushort nodeInitialized;
        private ushort nextData;
        /// <summary>
        /// Filled by ShowConnection, the only reader in the sequence whose result is stored as a
        /// double.
        /// </summary>
        private double activePath;
        private uint nextGenerator;
        private uint currentLine;
        private ushort cancelID;
        private ushort variableToken;
        private double syncObjectAvailable;
        private double categoryLength;
        private short timerMap;
        private short nameList;
        private short logCount;
        private short logAvailable;
        private ushort versionCache;
        private ushort syncObjectPosition;
        private short handlerSet;
        private short childLine;
        private short lockToken;

        internal OtfHeadTable()
          : base()
        {
            // Stores the fixed tag for this table in the inherited field; the constructor sets
            // nothing else, so every other field is zero until CopyTreeNode or a setter assigns
            // it.
            this.tag = 1751474532u;
        }

        internal ushort SortServer
        {
            get
            {
                return this.nodeInitialized;
            }
            set
            {
                this.nodeInitialized = value;
            }
        }

        internal ushort CloseReference
        {
            get
            {
                return this.nextData;
            }
            set
            {
                this.nextData = value;
            }
        }

        internal double RegisterServer
        {
            get
            {
                return this.activePath;
            }
            set
            {
                this.activePath = value;
            }
        }

        internal uint SaveBookmark
        {
            get
            {
                return this.nextGenerator;
            }
            set
            {
                this.nextGenerator = value;
            }
        }

        internal uint HideControl
        {
            get
            {
                return this.currentLine;
            }
            set
            {
                this.currentLine = value;
            }
        }

        internal ushort InsertSelection
        {
            get
            {
                return this.cancelID;
            }
            set
            {
                this.cancelID = value;
            }
        }

        /// <summary>
        /// Public so callers outside the assembly can read the value; the setter accepts any
        /// ushort, including 0, without checks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort UnitsPerEm
        {
            get
            {
                return this.variableToken;
            }
            set
            {
                this.variableToken = value;
            }
        }

        internal double RebuildSolution
        {
            get
            {
                return this.syncObjectAvailable;
            }
            set
            {
                this.syncObjectAvailable = value;
            }
        }

        internal double ExitNetwork
        {
            get
            {
                return this.categoryLength;
            }
            set
            {
                this.categoryLength = value;
            }
        }

        /// <summary>
        /// The four bounds are signed 16-bit values filled by ClearResource, so negative
        /// coordinates keep their sign.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short XMin
        {
            get
            {
                return this.timerMap;
            }
            set
            {
                this.timerMap = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short YMin
        {
            get
            {
                return this.nameList;
            }
            set
            {
                this.nameList = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short XMax
        {
            get
            {
                return this.logCount;
            }
            set
            {
                this.logCount = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short YMax
        {
            get
            {
                return this.logAvailable;
            }
            set
            {
                this.logAvailable = value;
            }
        }

        internal ushort DisposePath
        {
            get
            {
                return this.versionCache;
            }
            set
            {
                this.versionCache = value;
            }
        }

        internal ushort ExtractPane
        {
            get
            {
                return this.syncObjectPosition;
            }
            set
            {
                this.syncObjectPosition = value;
            }
        }

        internal short ConnectDirectory
        {
            get
            {
                return this.handlerSet;
            }
            set
            {
                this.handlerSet = value;
            }
        }

        internal short ResolveConfig
        {
            get
            {
                return this.childLine;
            }
            set
            {
                this.childLine = value;
            }
        }

        internal short BatchBuildIcon
        {
            get
            {
                return this.lockToken;
            }
            set
            {
                this.lockToken = value;
            }
        }

        /// <summary>
        /// Parses from the stream's current position, so the caller must seek to the table start
        /// first; tableStart records that position. index is the table's length: when it is 0 the
        /// length check is skipped and IsValid keeps its initial value.
        /// </summary>
        internal static OtfHeadTable CopyTreeNode(Stream filterInitialized, uint index)
        {
            long tableStart = filterInitialized.Position;
            OtfHeadTable otfHeadTable = new OtfHeadTable();
            if (index > 0u)
            {
                // Example: a table starting at 100 with index 54 in a 150-byte stream gives 154 >
                // 150, so IsValid is false. Parsing continues either way; the flag only records
                // the result for the caller.
                otfHeadTable.IsValid = (tableStart + (long)((ulong)index) <= filterInitialized.Length);
            }

            // Each reader takes isValid by reference, so any read can update the flag the caller
            // checks afterward; reordering these lines would give each field a neighbour's value.
            otfHeadTable.nodeInitialized = OtfTable.ProcessEditor(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.nextData = OtfTable.ProcessEditor(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.activePath = OtfTable.ShowConnection(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.nextGenerator = OtfTable.JoinLine(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.currentLine = OtfTable.JoinLine(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.cancelID = OtfTable.ProcessEditor(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.variableToken = OtfTable.ProcessEditor(filterInitialized, ref otfHeadTable.isValid);
            // Four JoinLine results are discarded; the calls still have to run so the next read
            // starts after those values.
            OtfTable.JoinLine(filterInitialized, ref otfHeadTable.isValid);
            OtfTable.JoinLine(filterInitialized, ref otfHeadTable.isValid);
            OtfTable.JoinLine(filterInitialized, ref otfHeadTable.isValid);
            OtfTable.JoinLine(filterInitialized, ref otfHeadTable.isValid);
            // ClearResource fills the short fields and ProcessEditor the ushort ones, so signed
            // and unsigned values alternate exactly as this sequence lists them.
            otfHeadTable.timerMap = OtfTable.ClearResource(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.nameList = OtfTable.ClearResource(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.logCount = OtfTable.ClearResource(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.logAvailable = OtfTable.ClearResource(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.versionCache = OtfTable.ProcessEditor(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.syncObjectPosition = OtfTable.ProcessEditor(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.handlerSet = OtfTable.ClearResource(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.childLine = OtfTable.ClearResource(filterInitialized, ref otfHeadTable.isValid);
            otfHeadTable.lockToken = OtfTable.ClearResource(filterInitialized, ref otfHeadTable.isValid);
            // The stream is left just after the last value read, not at tableStart + index.
            return otfHeadTable;
        }
    }
}
