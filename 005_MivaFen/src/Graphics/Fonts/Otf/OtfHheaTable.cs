/*
 * Parses a font metrics header from a stream and keeps a divisor, given at construction, that
 * scales seven of its values to a 1000-unit grid. CopyTreeNode creates the instance with that
 * divisor, optionally checks the table length against the stream, and fills the fields with a
 * fixed sequence of reads whose order defines the layout. Every raw field has a get/set property;
 * the seven scaled ones also have a get-only companion that computes raw * 1000 / divisor in
 * integer arithmetic on each access, so changing a raw value through its setter changes its scaled
 * form too.
 */
using System.IO;
using System.ComponentModel;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHheaTable : OtfTable
    {
        /// <summary>
        /// Divisor for every scaled property; set only by the constructor and never read from the
        /// stream, so a value of 0 makes each scaled getter throw DivideByZeroException.
        /// </summary>
        private int variableToken;
        private ushort nodeInitialized;
        private ushort nextData;
        private short fontToken;
        private short currentNames;
        private short timerID;
        private ushort propStoreList;
        private short queryList;
        private short rootUserData;
        private short versionHandle;
        private short handlerID;
        private short parentData;
        private short handlerInitialized;
        private short captionHeader;
        private short lockCache;
        private short dataHeader;
        private short colorCount;
        private short currentOptions;
        /// <summary>
        /// Last value read and the only ushort after propStoreList; it has no scaled form.
        /// </summary>
        private ushort firstVersion;

        internal OtfHheaTable(int designInitialized)
            : base()
        {
            // Stores the fixed tag for this table in the inherited field.
            this.tag = 1751672161u;
            // CopyTreeNode passes its classEntry argument here, so the divisor is whatever the
            // caller supplies.
            this.variableToken = designInitialized;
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

        /// <summary>
        /// Public like Descender, LineGap and AdvanceWidthMax; the setter updates the raw value
        /// that PublishNode scales.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short Ascender
        {
            get
            {
                return this.fontToken;
            }
            set
            {
                this.fontToken = value;
            }
        }

        internal int PublishNode
        {
            get
            {
                // Integer division truncates toward zero: 1638 with a divisor of 2048 gives
                // 1,638,000 / 2048 = 799.8, returned as 799. A short times 1000 stays within int
                // range, so the product cannot overflow.
                return this.fontToken * 1000 / this.variableToken;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short Descender
        {
            get
            {
                return this.currentNames;
            }
            set
            {
                this.currentNames = value;
            }
        }

        internal int EnableToolbar
        {
            get
            {
                // For negative values truncation moves toward zero, not down: -410 with a divisor
                // of 2048 gives -200.2, returned as -200 rather than -201.
                return this.currentNames * 1000 / this.variableToken;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short LineGap
        {
            get
            {
                return this.timerID;
            }
            set
            {
                this.timerID = value;
            }
        }

        internal int DisableServer
        {
            get
            {
                // Recomputed on every get, not cached, so it always follows the current LineGap
                // value and divisor.
                return this.timerID * 1000 / this.variableToken;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort AdvanceWidthMax
        {
            get
            {
                return this.propStoreList;
            }
            set
            {
                this.propStoreList = value;
            }
        }

        internal int CloneLine
        {
            get
            {
                // The unsigned source still fits: 65535 * 1000 = 65,535,000, below int.MaxValue; a
                // negative divisor flips the sign of the result.
                return this.propStoreList * 1000 / this.variableToken;
            }
        }

        internal short UnregisterResource
        {
            get
            {
                return this.queryList;
            }
            set
            {
                this.queryList = value;
            }
        }

        internal int FindPlugin
        {
            get
            {
                // Same formula as the others; because the result is an int it can exceed the short
                // range of the raw value when the divisor is below 1000.
                return this.queryList * 1000 / this.variableToken;
            }
        }

        internal short QuotePartition
        {
            get
            {
                return this.rootUserData;
            }
            set
            {
                this.rootUserData = value;
            }
        }

        internal int ProcessIcon
        {
            get
            {
                return this.rootUserData * 1000 / this.variableToken;
            }
        }

        internal short SortComponent
        {
            get
            {
                return this.versionHandle;
            }
            set
            {
                this.versionHandle = value;
            }
        }

        internal int QuoteReference
        {
            get
            {
                return this.versionHandle * 1000 / this.variableToken;
            }
        }

        /// <summary>
        /// SplitConnection through BuildMethod have no scaled companion and return the raw values
        /// as read.
        /// </summary>
        internal short SplitConnection
        {
            get
            {
                return this.handlerID;
            }
            set
            {
                this.handlerID = value;
            }
        }

        internal short GenerateAddin
        {
            get
            {
                return this.parentData;
            }
            set
            {
                this.parentData = value;
            }
        }

        internal short CheckConnection
        {
            get
            {
                return this.handlerInitialized;
            }
            set
            {
                this.handlerInitialized = value;
            }
        }

        internal short UpdateNetwork
        {
            get
            {
                return this.captionHeader;
            }
            set
            {
                this.captionHeader = value;
            }
        }

        internal short GenerateDomain
        {
            get
            {
                return this.lockCache;
            }
            set
            {
                this.lockCache = value;
            }
        }

        internal short ShowClient
        {
            get
            {
                return this.dataHeader;
            }
            set
            {
                this.dataHeader = value;
            }
        }

        internal short CleanPage
        {
            get
            {
                return this.colorCount;
            }
            set
            {
                this.colorCount = value;
            }
        }

        internal short PrintSelection
        {
            get
            {
                return this.currentOptions;
            }
            set
            {
                this.currentOptions = value;
            }
        }

        internal ushort BuildMethod
        {
            get
            {
                return this.firstVersion;
            }
            set
            {
                this.firstVersion = value;
            }
        }

        /// <summary>
        /// Parses from the stream's current position, so the caller must seek to the table start
        /// first. classEntry becomes the divisor for the scaled properties; index, when non-zero,
        /// is the table length checked against the stream.
        /// </summary>
        internal static OtfHheaTable CopyTreeNode(Stream filterInitialized, uint index, int classEntry)
        {
            long tableStart = filterInitialized.Position;
            OtfHheaTable otfHheaTable = new OtfHheaTable(classEntry);
            if (index > 0u)
            {
                // Example: start 200, index 36 and stream length 230 give 236 > 230, so IsValid is
                // false; parsing goes on in both cases, and with index 0 the check is skipped.
                otfHheaTable.IsValid = (tableStart + (long)((ulong)index) <= filterInitialized.Length);
            }

            // The order fixes the layout: ProcessEditor fills ushort fields and ClearResource
            // short ones, so swapping calls would misread signed and unsigned values and shift
            // every later field. isValid goes by reference so each read can update it.
            otfHheaTable.nodeInitialized = OtfTable.ProcessEditor(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.nextData = OtfTable.ProcessEditor(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.fontToken = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.currentNames = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.timerID = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.propStoreList = OtfTable.ProcessEditor(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.queryList = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.rootUserData = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.versionHandle = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.handlerID = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.parentData = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.handlerInitialized = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.captionHeader = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.lockCache = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.dataHeader = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.colorCount = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            otfHheaTable.currentOptions = OtfTable.ClearResource(filterInitialized, ref otfHheaTable.isValid);
            // After this read the stream sits just past the fixed record, not at tableStart +
            // index.
            otfHheaTable.firstVersion = OtfTable.ProcessEditor(filterInitialized, ref otfHheaTable.isValid);
            return otfHheaTable;
        }
    }
}
