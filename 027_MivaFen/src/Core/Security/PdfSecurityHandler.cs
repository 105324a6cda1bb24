/*
 * Defines the base security handler: it holds the document ID, exposed through SortTemplate, plus
 * virtual hooks that subclasses override. In this base class every hook except ReduceResource does
 * nothing or returns null. ReduceResource writes the given bytes to the stream unchanged.
 */
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Security
{
    public abstract class PdfSecurityHandler
    {
        #region Fields

        /// <summary>
        /// Document ID bytes; the standard handler hashes them into its file key and its user
        /// entry.
        /// </summary>
        protected byte[] documentID;

        #endregion

        #region Methods

        public PdfSecurityHandler()
        {
        }

        #endregion

        #region Properties

        internal byte[] SortTemplate
        {
            get => documentID;
            set => documentID = value;
        }

        #endregion

        #region Other

        internal virtual void HideTeltanex()
        {
        }

        internal virtual byte[] SortBuilder(byte[] syncObjectHandle, int firstNode, int nodeInstance)
        {
            return null;
        }

        internal virtual byte[] ClearServer(byte[] syncObjectHandle, int firstNode, int nodeInstance)
        {
            return null;
        }

        internal virtual void AttachConfig(int syncObjectHandle, int firstNode)
        {
        }

        /// <summary>
        /// Writes nodeInstance bytes, starting at offset firstNode, unchanged; an override can
        /// transform them before writing.
        /// </summary>
        internal virtual void ReduceResource(byte[] syncObjectHandle, int firstNode, int nodeInstance, Stream handlerID)
        {
            handlerID.Write(syncObjectHandle, firstNode, nodeInstance);
        }

        internal virtual void Enable(Stream syncObjectHandle)
        {
        }

        internal virtual void ResolveAspect(Stream syncObjectHandle, Stream firstNode, int nodeInstance, int handlerID)
        {
        }

        internal virtual Stream SortBuilder(Stream syncObjectHandle, int firstNode, int nodeInstance)
        {
            return null;
        }

        internal virtual Stream ClearServer(Stream syncObjectHandle, int firstNode, int nodeInstance)
        {
            return null;
        }

        /// <summary>
        /// The base returns null; the standard handler builds its encryption dictionary here.
        /// </summary>
        internal virtual PdfCosDictionaryContainer CloseDockingPane()
        {
            return null;
        }

        #endregion
    }
}
