using System.Windows.Forms;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Plain field holder with no logic. Nothing in this class checks ranges, lengths or nulls, so
    /// readers must validate values themselves.
    /// </summary>
    internal class DirectoryInvokerContextEditor
    {
        public uint lineAvailable;
        public int managerInitialized;
        public int[] activeMessage;
        public byte lastPropStore;
        public uint childVariable;
        public uint messageCollection;
        public uint activeManager;
        public uint addressAvailable; } }
