/*
 * Reads bits most-significant first from bytes supplied by either a MemoryStream or a
 * ToolboxStack, as chosen by the constructor and recorded in pathInstance. lastData holds the
 * current byte and colorInitialized its count of unread bits. After a 0xFF byte the next byte is
 * fetched at once into currentData and later supplies only its low seven bits.
 */
namespace MivaFen.Uwp {
    using global::System;
    using global::System.IO;

    internal class ProjectStream {
        internal MemoryStream versionID;
        internal int lastData;
        internal int colorInitialized;
        internal ToolboxStack reasonHeader;
        internal int currentData;
        internal bool pathInstance;

        internal ProjectStream(ToolboxStack versionID) {
            reasonHeader = versionID;
            pathInstance = false;
        }

        internal ProjectStream(MemoryStream versionID) {
            this.versionID = versionID;
            pathInstance = true;
        }

        /// <summary>
        /// Refills only when no bits remain, then decrements the count and returns that bit; e.g. a
        /// fresh byte 0xB5 sets the count to 8 and the call returns bit 7, which is 1.
        /// </summary>
        internal int ExtractResource() {
            if (colorInitialized == 0) {
                if (lastData != 255) {
                    lastData = pathInstance ? versionID.ReadByte() : reasonHeader.BatchBuildDatabase();
                    colorInitialized = 8;
                    if (lastData == 255) {
                        currentData = pathInstance ? versionID.ReadByte() : reasonHeader.BatchBuildDatabase();
                    }
                } else {
                    lastData = currentData;
                    colorInitialized = 7;
                }
            }
            int c = lastData;
            var expressionOfSize = this;
            var bitIndex = colorInitialized - 1;
            expressionOfSize.colorInitialized = bitIndex;
            return c >> bitIndex & 1;
        }

        /// <summary>
        /// Takes n bits straight from the current byte when enough remain; otherwise the loop
        /// drains the leftover bits, refills, and repeats. Example: with 3 bits left of 0xB5 and
        /// n=5, it takes 101, refills 8 bits, then appends the new byte's top two bits.
        /// </summary>
        internal int Allocate(int versionID) {
            if (versionID <= colorInitialized) {
                return lastData >> (colorInitialized -= versionID) & (1 << versionID) - 1;
            }
            var attributePositional = 0;
            do {
                attributePositional <<= colorInitialized;
                versionID -= colorInitialized;
                attributePositional |= Allocate(colorInitialized);
                if (lastData != 255) {
                    lastData = pathInstance ? this.versionID.ReadByte() : reasonHeader.BatchBuildDatabase();
                    colorInitialized = 8;
                    if (lastData == 255) {
                        currentData = pathInstance ? this.versionID.ReadByte() : reasonHeader.BatchBuildDatabase();
                    }
                } else {
                    lastData = currentData;
                    colorInitialized = 7;
                }
            } while (versionID > colorInitialized);
            attributePositional <<= versionID;
            attributePositional |= lastData >> (colorInitialized -= versionID) & (1 << versionID) - 1;
            return attributePositional;
        }

        /// <summary>
        /// Setting lastData to zero rather than leaving 0xFF means the next read takes a full 8-bit
        /// byte and ignores any prefetched currentData.
        /// </summary>
        internal virtual void RegisterView() {
            lastData = 0;
            colorInitialized = 0;
        }
    }
}
