/*
 * Plain container of public fields; callers fill and read them directly.
 */
namespace MivaFen.Inspector
{
    internal class EditorStackAspectDesigner
    {
        public uint firstContainer;
        public uint activeAddress;
        public long userDataDisposed;
        public byte[] currentNode;
        public int addressSet;
        public uint queryHeader;
        public byte[] addressMap;
        public uint timer;
        public byte[] managerInstance;
        public uint previousContainer;
        /// <summary>
        /// Assigns nothing, so all three byte arrays start null and the numbers start at zero.
        /// </summary>
        public EditorStackAspectDesigner()
        {
        }
    }
}
