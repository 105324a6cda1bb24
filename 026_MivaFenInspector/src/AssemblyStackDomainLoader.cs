namespace MivaFen.Inspector
{
    /// <summary>
    /// Plain field record. uriCount is allocated per instance with a fixed length, so each instance
    /// has its own buffer.
    /// </summary>
    internal class AssemblyStackDomainLoader
    {
        #region Fields

        public uint logID;
        public uint firstContainer;
        public uint nodeInstance;
        public ushort valuesID;
        public ushort windowList;
        public uint idCache;
        public uint lineEnabled;
        public uint variableLength;
        public uint lastFilter;
        public uint logMap;
        public uint rootAddress;
        public uint lineLength;
        public uint cancelEnabled;
        public uint valuesSet;
        public uint filterCollection;
        public uint logCache;
        public uint rootWrapper;
        public uint managerPosition;
        public uint firstLog;
        public uint childCancel;
        public uint filterCache;
        public uint wrapperEnabled;
        public uint currentQuery;
        public byte[] uriCount = new byte[ConfigSetDomainLoader.ReplaceFile(2742454)];

        #endregion

        #region Ordinary Methods

        #endregion
    }
}
