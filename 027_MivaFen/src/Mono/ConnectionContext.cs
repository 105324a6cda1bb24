/*
 * Holds eight byte values fixed at construction and exposes them through read-only getters, one of
 * which combines three of them arithmetically. Nothing in the class writes the fields after the
 * constructor, so each property is constant for an instance's life.
 */
namespace MivaFen.Mono
{
    class ConnectionContext
    {
        /// <summary>
        /// Read by both DisposeMethod and UncheckNode, so changing how it is set affects two
        /// properties.
        /// </summary>
        byte syncObjectHandle;
        byte firstNode;
        byte nodeInstance;
        byte handlerID;
        byte nodeID;
        byte lastCaption;
        byte optionsLength;
        byte outputList;
        /// <summary>
        /// Every parameter is a byte, so swapping two arguments at a call site still compiles; each
        /// is stored into the field of the same name.
        /// </summary>
        public ConnectionContext(byte syncObjectHandle, byte firstNode, byte nodeInstance, byte handlerID, byte nodeID, byte lastCaption, byte optionsLength, byte outputList)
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
        public byte DisposeMethod
        {
            get
            {
                return syncObjectHandle;
            }
        }
        public byte SelectTreeNode
        {
            get
            {
                return firstNode;
            }
        }
        public byte UncheckNode
        {
            get
            {
                // Byte operands are promoted to int, so the product cannot overflow before the
                // subtraction; in an unchecked context the cast keeps the low eight bits, e.g.
                // 20*15-4 = 296 becomes 40, and 0*15-5 = -5 becomes 251.
                return (byte)(syncObjectHandle * firstNode - nodeInstance);
            }
        }
        public byte DeleteNode
        {
            get
            {
                return nodeInstance;
            }
        }
        public byte CloneTextFile
        {
            get
            {
                return handlerID;
            }
        }
        public byte ReplaceGroup
        {
            get
            {
                return nodeID;
            }
        }
        public byte ResolveActivity
        {
            get
            {
                return lastCaption;
            }
        }
        public byte UncheckGroup
        {
            get
            {
                return optionsLength;
            }
        }
        public byte FindPlugin
        {
            get
            {
                return outputList;
            }
        }
    }
}
