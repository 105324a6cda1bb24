/*
 * A plain mutable record of public fields, mostly 32-bit unsigned with two 16-bit ones, plus a
 * byte buffer. It has no methods, so callers fill and read the fields directly.
 */
namespace MivaFen.Inspector
{
    class ConditionFactoryAspectDesigner
    {
        public uint firstContainer;
        public uint activeAddress;
        public uint userDataDisposed;
        public ushort currentNode;
        public ushort addressSet;
        public uint queryHeader;
        public uint addressMap;
        public uint timer;
        public uint managerInstance;
        /// <summary>
        /// A new array is allocated for each instance at construction, with its length given by
        /// PaneScopeAspectDesigner.HideSolution, so instances never share a buffer.
        /// </summary>
        public byte[] valuesPosition = new byte[PaneScopeAspectDesigner.HideSolution(2975285)];

        public uint previousContainer;
        public uint generatorCache;
        public uint userDataID;
        public uint handler;
        public uint lockAvailable;
        public uint lastColor;
        public uint managerLength;
        public uint nameSet;
        public uint outputLength;
        public uint colorMap;
        public uint parentFont;
        public uint colorSet;
        public uint queryMap;
        public uint lastTimer;
    }
}
