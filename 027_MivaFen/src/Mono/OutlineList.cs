namespace MivaFen.Mono
{
    internal class OutlineList
    {
        /// <summary>
        /// All eight fields are assigned only in the constructor, so every getter returns a value
        /// fixed at construction.
        /// </summary>
        private int syncObjectHandle;
        private int firstNode;
        private int nodeInstance;
        private int handlerID;
        private int nodeID;
        private int lastCaption;
        private int optionsLength;
        private int outputList;

        internal OutlineList(
            int syncObjectHandle,
            int firstNode,
            int nodeInstance,
            int handlerID,
            int nodeID,
            int lastCaption,
            int optionsLength,
            int outputList)
        {
            this.syncObjectHandle = syncObjectHandle;
            this.firstNode = firstNode;
            this.nodeInstance = nodeInstance;
            this.handlerID = handlerID;
            this.nodeID = nodeID;
            this.lastCaption = lastCaption;
            this.optionsLength = optionsLength;
            this.outputList = outputList;
        }

        internal int DisposeMethod
        {
            get { return syncObjectHandle; }
        }

        internal int SelectTreeNode
        {
            get { return firstNode; }
        }

        internal int UncheckNode
        {
            // Integer division truncates toward zero, and a handlerID of zero throws
            // DivideByZeroException; for example, syncObjectHandle 17 and handlerID 5 give (17 -
            // 10) / 5 = 1.
            get { return (syncObjectHandle - 2 * handlerID) / handlerID; }
        }

        internal int DeleteNode
        {
            // Same formula as UncheckNode but on firstNode and nodeInstance; for example,
            // firstNode 9 and nodeInstance 2 give (9 - 4) / 2 = 2, and a zero nodeInstance throws.
            get { return (firstNode - 2 * nodeInstance) / nodeInstance; }
        }

        internal int CloneTextFile
        {
            get { return nodeInstance; }
        }

        internal int ReplaceGroup
        {
            get { return handlerID; }
        }
        internal int ResolveActivity
        {
            // Multiplying the truncated quotient back rounds toward zero to a multiple of
            // handlerID; with 17 and 5 this gives 1 * 5 = 5, not the exact 7.
            get { return UncheckNode * handlerID; }
        }
        internal int UncheckGroup
        {
            // Rounds firstNode minus twice nodeInstance toward zero to a multiple of nodeInstance;
            // with 9 and 2 this gives 2 * 2 = 4.
            get { return DeleteNode * nodeInstance; }
        }
        internal int FindPlugin
        {
            get { return nodeID; }
        }
        internal int DisableDevice
        {
            get { return lastCaption; }
        }
        internal int NavigateLine
        {
            get { return optionsLength; }
        }
        internal int ExitActivity
        {
            get { return outputList; }
        }
    }
}
