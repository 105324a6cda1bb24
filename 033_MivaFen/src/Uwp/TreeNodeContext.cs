/*
 * Holds eight byte values given to the constructor and exposes them through read-only properties.
 * Eight properties return a field unchanged, while ClearStub computes a value from three fields on
 * each read.
 */
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Uwp {
    internal class TreeNodeContext {
        private byte versionID;
        private byte lastData;
        private byte colorInitialized;
        private byte reasonHeader;
        private byte currentData;
        private byte pathInstance;
        private byte firstOptions;
        private byte userDataAvailable;

        /// <summary>
        /// Arguments map to fields by position, so swapping two arguments at a call site swaps what
        /// their properties return.
        /// </summary>
        public TreeNodeContext(byte versionID, byte lastData, byte colorInitialized, byte reasonHeader, byte currentData, byte pathInstance, byte firstOptions, byte userDataAvailable) {
            this.versionID = versionID;
            this.lastData = lastData;
            this.colorInitialized = colorInitialized;
            this.reasonHeader = reasonHeader;
            this.currentData = currentData;
            this.pathInstance = pathInstance;
            this.firstOptions = firstOptions;
            this.userDataAvailable = userDataAvailable;
        }

        public byte Allocate {
            get { return versionID; }
        }

        public byte RemoveProject {
            get { return lastData; }
        }

        public byte ClearStub {
            // The bytes are promoted to int, so the arithmetic does not wrap; the cast then keeps
            // the low 8 bits in an unchecked context. For example, 20*13-4 = 256 becomes 0, and
            // 2*3-10 = -4 becomes 252.
            get { return (byte) (versionID*lastData - colorInitialized); }
        }

        public byte SelectBitmap {
            get { return colorInitialized; }
        }

        public byte SelectLine {
            get { return reasonHeader; }
        }

        public byte BatchBuildDrive {
            get { return currentData; }
        }

        public byte UnregisterStub {
            get { return pathInstance; }
        }

        public byte ReduceComponent {
            get { return firstOptions; }
        }

        public byte SortImage {
            get { return userDataAvailable; }
        }
    }
}
