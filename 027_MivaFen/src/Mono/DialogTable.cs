/*
 * Holds three unsigned 16-bit values that the constructor sets together, each readable and
 * replaceable through its own property.
 */
using System;

namespace MivaFen.Mono
{
    internal class DialogTable
    {

        private UInt16 syncObjectHandle;
        private UInt16 firstNode;
        private UInt16 nodeInstance;

        /// <summary>
        /// Arguments map in order to DeployDatabase, AddOutline and ListPage, and UInt16 limits
        /// each to 0..65535.
        /// </summary>
        internal DialogTable(UInt16 syncObjectHandle, UInt16 firstNode, UInt16 nodeInstance)
        {
            this.syncObjectHandle = syncObjectHandle;
            this.firstNode = firstNode;
            this.nodeInstance = nodeInstance;
        }

        internal System.UInt16 DeployDatabase
        {
            get { return syncObjectHandle; }
            set { syncObjectHandle = value; }
        }

        internal System.UInt16 AddOutline
        {
            get { return firstNode; }
            set { firstNode = value; }
        }

        internal System.UInt16 ListPage
        {
            get { return nodeInstance; }
            set { nodeInstance = value; }
        }
    }
}
