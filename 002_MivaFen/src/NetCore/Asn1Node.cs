/*
 * A parsed ASN.1 element that points into a shared buffer by offset and length instead of owning
 * its bytes; Children starts empty for the tree builder to fill.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
    internal class Asn1Node
    {
        private int length;
        private int offset;
        private int tag;
        private byte[] data;
        private List<Asn1Node> children;

        internal Asn1Node(int tag, int length, int offset, byte[] data)
        {
            this.tag = tag;
            this.length = length;
            this.offset = offset;
            this.data = data;
            this.children = new List<Asn1Node>();
        }

        internal int Tag { get { return this.tag; } }

        internal byte[] Data { get { return this.data; } }

        internal byte[] Value
        {
            get
            {
                // Copies length bytes starting at offset, so each call returns a fresh array; Data
                // gives the whole buffer.
                byte[] value = new byte[this.length];

                Array.Copy(this.data, this.offset, value, 0, this.length);

                return value;
            }
        }

        internal List<Asn1Node> Children { get { return this.children; } }
    }
}
