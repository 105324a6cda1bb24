using System.Windows.Forms;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds fields only. References and arrays start as null until assigned, and nothing here
    /// checks the lengths of activeMessage or logHeader.
    /// </summary>
    internal class BuilderInfoContextEditor
    {
        public uint lineAvailable;
        public IconStackContextEditor managerInitialized;
        public byte[] activeMessage;
        public uint lastPropStore;
        public uint childVariable;
        public uint messageCollection;
        public uint activeManager;
        public uint addressAvailable;
        public uint lockMap;
        public int rootUri;
        /// <summary>
        /// Only 64-bit field here. All the other counters are 32-bit, so keep the width when
        /// copying values across.
        /// </summary>
        public long currentName;
        public bool categoryEnabled;
        public uint childAddress;
        public uint[] logHeader;
        public uint sessionEnabled;
        public uint dataHeader;
        public uint categorySet;
        public uint nextWrapper;
        public uint managerEnabled; } }
