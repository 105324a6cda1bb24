/*
 * Int32 constants with many shared values: 7 appears three times, 16 three times and 2 twice. Code
 * that receives the number cannot tell which name produced it. handler, at 64, is the largest,
 * followed by managerInstance at 32.
 */
using System;

namespace MivaFen.Inspector {
    internal static class ProjectSerializerAspectDesigner {
        public const Int32 firstContainer = 2;
        public const Int32 activeAddress = 7;
        public const Int32 userDataDisposed = 7;
        public const Int32 currentNode = 16;
        public const Int32 addressSet = 5;
        public const Int32 queryHeader = 4;
        public const Int32 addressMap = 7;
        public const Int32 timer = 16;
        public const Int32 managerInstance = 32;
        public const Int32 previousContainer = 8;
        public const Int32 generatorCache = 16;
        public const Int32 userDataID = 2;
        public const Int32 handler = 64;
    }
}
