/*
 * Wraps another PDF object so it can be given its own object number and written once per writing
 * pass. A pass is identified by FunctionContext.DisposeMethod. Separate remembered ids guard
 * numbering (handlerID), writing (nodeID) and ProcessObject (lastCaption), so repeated calls
 * within one pass do nothing. Numbering must come first, because writing uses the stored number
 * rather than the one passed in.
 */
using System.ComponentModel;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class LineSite : PdfCosObject, DeviceTree
    {
        private PdfCosObject syncObjectHandle;
        private long firstNode;
        private long nodeInstance;
        private int handlerID;
        private int nodeID;
        private int lastCaption;

        internal LineSite(PdfCosObject syncObjectHandle)
        {
            nodeHandle = PdfCosObjectType.CosContainer;
            this.syncObjectHandle = syncObjectHandle;
        }

        internal PdfCosObject FreeServer
        {
            get { return this.syncObjectHandle; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number 
        {
            get { return CopyTreeNode; }
            set { }
        }

        internal long CopyTreeNode
        {
            get { return firstNode; }
            set { firstNode = value; }
        }

        internal long EnableToolbox
        {
            get { return nodeInstance; }
            set { nodeInstance = value; }
        }

        /// <summary>
        /// Takes firstNode as this object's number and returns the next free number, but only for a
        /// new pass; otherwise it returns the input unchanged. Example: pass 7 with 10 stores 10
        /// and returns 11; pass 7 again with 11 returns 11.
        /// </summary>
        internal long AddWindow(FunctionContext syncObjectHandle, long firstNode)
        {
            if (syncObjectHandle.DisposeMethod != handlerID)
            {
                handlerID = syncObjectHandle.DisposeMethod;

                this.firstNode = firstNode;
                firstNode++;
            }

            return firstNode;
        }

        public bool ProcessObject(object saveContext)
        {
            FunctionContext save = saveContext as FunctionContext;
            // True for the first call in each pass and false for repeats within the same pass.
            bool result = !(lastCaption == save.DisposeMethod);
            lastCaption = save.DisposeMethod;

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return AddWindow(saveContext as FunctionContext, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Renumbers regardless of the pass and records the pass, so a later AssignObjectNumber
            // in the same pass keeps this number.
            FunctionContext save = saveContext as FunctionContext;

            handlerID = save.DisposeMethod;
            firstNode = objectNumber;

            return ++objectNumber;
        }

        internal override void OpenMenuItem(FunctionContext syncObjectHandle, long firstNode)
        {
            if (syncObjectHandle.DisposeMethod != nodeID)
            {
                nodeID = syncObjectHandle.DisposeMethod;

                // Records the output position under this object's number before anything is
                // written. It then writes the keywordsInitialized bytes, the wrapped object under
                // the same number, and the sessionMap bytes, in that order.
                syncObjectHandle.DeleteNode[this.firstNode] = syncObjectHandle.SelectTreeNode.Position;

                BookmarkInvoker.DeployDatabase(syncObjectHandle.SelectTreeNode, new long[] { this.firstNode });

                syncObjectHandle.SelectTreeNode.Write(keywordsInitialized, 0, firstManager);
                FreeServer.OpenMenuItem(syncObjectHandle, this.firstNode);
                syncObjectHandle.SelectTreeNode.Write(sessionMap, 0, parentFilter);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            OpenMenuItem(saveContext as FunctionContext, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
        {
            OpenMenuItem(saveContext as FunctionContext, objectNumber);
        }
    }
}
