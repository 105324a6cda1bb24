/*
 * Holds one fixed-layout record that BuilderQueue.ProcessDrive fills field by field in declaration
 * order; FindBuilder then reads addressHeader, queryHandle, messageMap and lockHandle from it.
 */
namespace MivaFen.Mono
{
    internal class QueueStack
    {
        internal ushort rootPath;
        /// <summary>
        /// Filled with a 12-byte read by ProcessDrive.
        /// </summary>
        internal byte[] captionCollection;
        internal ushort addressHeader;
        internal ushort lockHandle;
        internal ushort nextWrapper;
        internal ushort queryHandle;
        internal short messageMap;
        internal short lineInitialized;
        internal short currentName;
        internal short addressInstance;
        internal short nodeID;
        internal short lockAvailable;
        internal short filterAvailable;

        public QueueStack()
        {
        }

    }
}
