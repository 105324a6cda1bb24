/*
 * Holds eight byte values fixed at construction and exposes each through a read-only property,
 * plus AddContext, which is derived from three of them. There are no setters, so nothing changes
 * after construction.
 */
namespace MivaFen.Uwp
{
    internal class LineQueue
    {
        private byte parentLine;
        private byte childLock;
        private byte currentUrl;
        private byte filterSet;
        private byte nextName;
        private byte nextReason;
        private byte optionsCache;
        private byte managerCollection;

        public LineQueue(byte parentLine, byte childLock, byte currentUrl, byte filterSet, byte nextName, byte nextReason, byte optionsCache, byte managerCollection)
        {
            // The first two arguments are stored crosswise: DetachActivator returns the
            // constructor's second argument and IncreaseStub its first.
            this.parentLine = childLock;
            this.childLock = parentLine;
            this.currentUrl = currentUrl;
            this.filterSet = filterSet;
            this.nextName = nextName;
            this.nextReason = nextReason;
            this.optionsCache = optionsCache;
            this.managerCollection = managerCollection;
        }

        public byte DetachActivator
        {
            get
            {
                return this.parentLine;
            }
        }

        public byte IncreaseStub
        {
            get
            {
                return this.childLock;
            }
        }

        public byte AddContext
        {
            get
            {
                // Computes the product of the first two stored values minus the third as an int,
                // then keeps the low 8 bits in an unchecked context. For example, 10 * 12 - 20
                // gives 100, 20 * 20 - 0 = 400 wraps to 144, and 1 * 1 - 3 = -2 becomes 254.
                return (byte)(this.parentLine * this.childLock - this.currentUrl);
            }
        }

        /// <summary>
        /// From here, each property returns one stored field in constructor order, starting with
        /// the third argument.
        /// </summary>
        public byte OpenDrive
        {
            get
            {
                return this.currentUrl;
            }
        }

        public byte BuildTemplate
        {
            get
            {
                return this.filterSet;
            }
        }

        public byte TestProcess
        {
            get
            {
                return this.nextName;
            }
        }

        public byte BatchBuildBitmap
        {
            get
            {
                return this.nextReason;
            }
        }

        public byte SortConfig
        {
            get
            {
                return this.optionsCache;
            }
        }

        public byte SplitCondition
        {
            get
            {
                return this.managerCollection;
            }
        }
    }
}
