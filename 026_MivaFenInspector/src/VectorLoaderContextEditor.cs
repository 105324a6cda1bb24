using System.Windows.Forms;
namespace MivaFen.Inspector
{
    /// <summary>
    /// No constructor, so the three byte arrays are null until set. Callers must check for null
    /// before reading them.
    /// </summary>
    internal class VectorLoaderContextEditor
    {
        public uint lineAvailable;
        public uint managerInitialized;
        public long activeMessage;
        public byte[] lastPropStore;
        public int childVariable;
        public uint messageCollection;
        public byte[] activeManager;
        public uint addressAvailable;
        public byte[] lockMap;
        public uint rootUri; } }
