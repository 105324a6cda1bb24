/*
 * Defines unsigned constants and nothing else. Most are single powers of two from 0x1 up to
 * 0x80000000, so they can be combined with bitwise OR and tested with AND. A few set more than one
 * bit, and later groups restart at 0x1, so equal values occur under different names and a combined
 * value cannot tell those names apart.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MivaFen.Inspector
{
    internal class MenuItemResolverAspectDesigner
    {
        public const uint firstContainer = 0x1;
        public const uint activeAddress = 0x2;
        public const uint userDataDisposed = 0x4;
        public const uint currentNode = 0x8;
        public const uint addressSet = 0x10;
        public const uint queryHeader = 0x20;
        public const uint addressMap = 0x40;
        public const uint timer = 0x80;
        public const uint managerInstance = 0x100;
        public const uint previousContainer = 0x200;
        public const uint generatorCache = 0x400;
        public const uint userDataID = 0x800;
        public const uint handler = 0x1000;
        public const uint lockAvailable = 0x2000;
        public const uint lastColor = 0x4000;
        public const uint managerLength = 0x8000;
        public const uint valuesPosition = 0x10000;
        public const uint nameSet = 0x20000;
        public const uint outputLength = 0x40000;
        /// <summary>
        /// 0x12 sets the 0x10 and 0x2 bits together, so it overlaps addressSet and activeAddress
        /// rather than being a flag of its own.
        /// </summary>
        public const uint colorMap = 0x12;
        public const uint parentFont = 0x80000;
        /// <summary>
        /// 0x13 sets the 0x10, 0x2 and 0x1 bits; versionCollection below has the same value.
        /// </summary>
        public const uint colorSet = 0x13;
        public const uint queryMap = 0x100000;
        public const uint lastTimer = 0x200000;
        public const uint versionToken = 0x400000;
        /// <summary>
        /// 0x16 sets the 0x10, 0x4 and 0x2 bits, overlapping three of the single-bit constants
        /// above.
        /// </summary>
        public const uint reasonInstance = 0x16;
        public const uint userDataCount = 0x800000;
        public const uint reasonHeader = 0x1000000;
        public const uint childId = 0x2000000;
        public const uint variableInstance = 0x4000000;
        public const uint log = 0x8000000;
        public const uint rootUserData = 0x10000000;
        public const uint timerID = 0x20000000;
        public const uint lockDisposed = 0x40000000;
        public const uint generatorCollection = 0x80000000;
        /// <summary>
        /// 0x1F covers the lowest five bits, so ANDing a value with it is nonzero if any of the
        /// first five flags is set.
        /// </summary>
        public const uint containerHandle = 0x1F;
        /// <summary>
        /// A second group restarts at 0x1, reusing the bit values of the first group under new
        /// names.
        /// </summary>
        public const uint currentLog = 0x1;
        public const uint cancelCache = 0x2;
        public const uint currentFont = 0x4;
        public const uint nextData = 0x8;
        public const uint previousLock = 0x10;
        public const uint previousNode = 0x20;
        public const uint handlerCount = 0x40;
        public const uint nextNames = 0x80;
        public const uint fontSet = 0x100;
        /// <summary>
        /// 0x1EF is every bit from 0x1 to 0x100 except 0x10.
        /// </summary>
        public const uint generatorInstance = 0x1EF;
        /// <summary>
        /// nodeID, handlerList and timerLength equal parentFont, queryMap and lastTimer.
        /// </summary>
        public const uint nodeID = 0x80000;
        public const uint versionCollection = 0x13;
        public const uint handlerList = 0x100000;
        public const uint timerLength = 0x200000;
        public const uint uriMap = 0x400000;
        /// <summary>
        /// A third group restarts at 0x1 and runs up to 0x80.
        /// </summary>
        public const uint addressList = 0x1;
        public const uint userDataToken = 0x2;
        public const uint outputPosition = 0x4;
        public const uint managerPosition = 0x8;
        public const uint childVersion = 0x10;
        public const uint sessionInstance = 0x20;
        public const uint reasonSet = 0x40;
        public const uint versionMap = 0x80;
    }
}
