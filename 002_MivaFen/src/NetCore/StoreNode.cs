using System;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
    /// <summary>
    /// One encoded node: the tag plus a window of length bytes that begins at offset within a
    /// shared buffer.
    /// </summary>
    internal class StoreNode
    {
        private int length;
        private int offset;
        private int tag;
        private byte[] data;
        private List<StoreNode> children;

        internal StoreNode(int tag, int length, int offset, byte[] data)
        {
            this.tag = tag;
            this.length = length;
            this.offset = offset;
            this.data = data;

            children = new List<StoreNode>();
        }

        internal int CloseNode
        {
            get { return tag; }
        }

        /// <summary>
        /// Returns the whole shared buffer, not only this node's bytes.
        /// </summary>
        internal byte[] InsertPath
        {
            get { return data; }
        }

        internal byte[] ShowFile
        {
            get
            {
                // Copies just this node's bytes, so callers can change the result without touching
                // the shared buffer; it throws if offset plus length runs past the end of the
                // data.
                byte[] value = new byte[length];
                Array.Copy(data, offset, value, 0, length);

                return value;
            }
        }

        internal List<StoreNode> ClearConnection
        {
            get { return children; }
        }
    }
}
