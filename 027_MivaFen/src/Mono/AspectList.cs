/*
 * Reads a table of per-axis segment maps: four 16-bit header fields, the last of them the axis
 * count, then one ConnectionLoader per axis, each of which reads its own DriveInfo pairs. Reading
 * is strictly sequential with no seeking, so the stream must sit at the table start and the axis
 * maps must directly follow the header.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class AspectList : OtfTable
    {
        // Fields.
        private ushort syncObjectHandle;
        private ushort firstNode;
        private ushort nodeInstance;
        private ushort handlerID;
        private ConnectionLoader[] nodeID;

        // The constructor.
        internal AspectList()
            : base()
        {
            // Every instance carries this fixed tag, set before any data is read.
            tag = 0x61766172;
        }

        // Gets or sets major version.
        internal ushort ClearFile
        {
            get
            {
                return syncObjectHandle;
            }
            set
            {
                syncObjectHandle = value;
            }
        }

        // Gets or sets minor version.
        internal ushort ClearQueue
        {
            get
            {
                return firstNode;
            }
            set
            {
                firstNode = value;
            }
        }

        // Gets or sets the reserved field.
        internal ushort PrintGroup
        {
            get
            {
                return nodeInstance;
            }
            set
            {
                nodeInstance = value;
            }
        }

        // Gets or sets the axis count.
        internal ushort PublishAddin
        {
            get
            {
                return handlerID;
            }
            set
            {
                handlerID = value;
            }
        }

        // Gets or sets the segment maps, one per axis.
        internal ConnectionLoader[] CloneIcon
        {
            get
            {
                return nodeID;
            }
            set
            {
                nodeID = value;
            }
        }

        // Read table from file.
        internal static AspectList AllocateMenu(Stream syncObjectHandle, uint firstNode)
        {
            AspectList aspectList = new AspectList();
            if (firstNode > 0)
            {
                // A non-zero firstNode is checked as a byte count from the current position, e.g.
                // position 500 with 64 needs a stream of at least 564 bytes; reading goes ahead
                // either way.
                aspectList.IsValid = syncObjectHandle.Position + firstNode <= syncObjectHandle.Length;
            }
            // Four 16-bit header values are read in this order; only the fourth, handlerID,
            // affects reading, since it sizes nodeID.
            aspectList.syncObjectHandle = JoinImage(syncObjectHandle, ref aspectList.isValid);
            aspectList.firstNode = JoinImage(syncObjectHandle, ref aspectList.isValid);
            aspectList.nodeInstance = JoinImage(syncObjectHandle, ref aspectList.isValid);
            aspectList.handlerID = JoinImage(syncObjectHandle, ref aspectList.isValid);
            // An axis count of zero gives an empty array and ends reading after the header.
            aspectList.nodeID = new ConnectionLoader[aspectList.handlerID];
            for (int i = 0; i < aspectList.handlerID; i++)
            {
                // Passing 0 skips each map's own length check; each map leaves the stream where
                // the next one begins.
                aspectList.nodeID[i] = ConnectionLoader.AllocateMenu(syncObjectHandle, 0);
            }
            return aspectList;
        }
    }
}
