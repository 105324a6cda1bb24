using System;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
    /// <summary>
    /// One encoded node: the tag plus a window of length bytes that begins at offset within a
    /// shared buffer.
    /// </summary>
    internal class Asn1TreeNode
    {
        private int length;
        private int offset;
        private int tag;
        private byte[] data;
        private List<Asn1TreeNode> children;

        internal Asn1TreeNode(int tag, int length, int offset, byte[] data)
        {
            this.tag = tag;
            this.length = length;
            this.offset = offset;
            this.data = data;

            children = new List<Asn1TreeNode>();
        }

        internal int Tag
        {
            get { return tag; }
        }

        /// <summary>
        /// Returns the whole shared buffer, not only this node's bytes.
        /// </summary>
        internal byte[] Data
        {
            get { return data; }
        }

        internal byte[] Value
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

        internal List<Asn1TreeNode> Children
        {
            get { return children; }
        }
    }
}
