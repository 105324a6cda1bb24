/*
 * A node with an integer tag that points into a shared byte buffer by offset and length, plus a
 * list of child nodes. One accessor returns the whole shared buffer, and another returns a fresh
 * copy of just this node's slice.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class OutlineCollection
    {
        private int length;
        private int offset;
        private int tag;
        private byte[] data;
        private List<OutlineCollection> children;

        internal OutlineCollection(int tag, int length, int offset, byte[] data)
        {
            this.tag = tag;
            this.length = length;
            this.offset = offset;
            this.data = data;

            // Children start as an empty list, never null, so callers can add to it at once.
            children = new List<OutlineCollection>();
        }

        internal int CleanAspect
        {
            get { return tag; }
        }

        internal byte[] UnregisterNetwork
        {
            get { return data; }
        }

        internal byte[] FormatDomain
        {
            get
            {
                // Copies only the slice of `length` bytes from `offset`, so changing the result
                // leaves the shared buffer alone. Array.Copy throws if offset plus length runs
                // past the end of data.
                byte[] value = new byte[length];
                Array.Copy(data, offset, value, 0, length);

                return value;
            }
        }

        internal List<OutlineCollection> CopyDeployment
        {
            get { return children; }
        }
    }
}
