/*
 * Holds an ordered list of ASN.1 objects and encodes them as one constructed element. WriteTo
 * writes the tag with 0x20 set, then a length summed from each item's GetEncodedLength, then each
 * item's own WriteTo, so nested sequences encode recursively. The list members pass straight
 * through to items.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 Sequence and Sequence of.
    /// </summary>
    public class Asn1Sequence : Asn1Object, IList<Asn1Object>
    {
        /// <summary>
        /// Items can be any Asn1Object, including other sequences; the order here is the written
        /// order.
        /// </summary>
        protected List<Asn1Object> items;

        internal Asn1Sequence()
        {
            tag = Asn1Tag.Sequence;
            items = new List<Asn1Object>();
        }

        internal List<Asn1Object> Items { get { return this.items; } }

        public int Count
        {
            get { return ((ICollection<Asn1Object>)items).Count; }
        }

        public bool IsReadOnly
        {
            get { return ((ICollection<Asn1Object>)items).IsReadOnly; }
        }

        public Asn1Object this[int index]
        {
            get
            {
                return ((IList<Asn1Object>)items)[index];
            }
            set
            {
                ((IList<Asn1Object>)items)[index] = value;
            }
        }

        /// <summary>
        /// Always writes from the current items rather than from derEncoded, so items added after
        /// construction are included.
        /// </summary>
        internal override void WriteTo(Stream stream)
        {
            stream.WriteByte((byte)((byte)tag | 0x20));

            int length = GetContentLength();

            byte[] lengthBytes = GetLengthBytes(length);

            stream.Write(lengthBytes, 0, lengthBytes.Length);

            for (int i = 0; i < items.Count; ++i)
            {
                items[i].WriteTo(stream);
            }
        }

        /// <summary>
        /// Adds the content, its length bytes and one tag byte: an Asn1Null (2 bytes) and an
        /// Asn1Integer of 5 (3 bytes) give 5 + 1 + 1 = 7.
        /// </summary>
        internal override int GetEncodedLength()
        {
            int length = GetContentLength();
            length += GetLengthBytes(length).Length + 1;
            return length;
        }

        /// <summary>
        /// Sizes the MemoryStream from GetEncodedLength, then reuses WriteTo. Once GetDerEncoded
        /// has called this, the base marks the object encoded and returns these bytes, so items
        /// added later are missing from that result.
        /// </summary>
        protected override void DerEncode()
        {
            MemoryStream stream = new MemoryStream(GetEncodedLength());
            WriteTo(stream);

            derEncoded = stream.ToArray();
        }

        /// <summary>
        /// Recomputed on every call by walking items; nested sequences recurse through their own
        /// GetEncodedLength.
        /// </summary>
        private int GetContentLength()
        {
            int length = 0;

            for (int i = 0; i < items.Count; ++i)
            {
                length += items[i].GetEncodedLength();
            }

            return length;
        }

        public int IndexOf(Asn1Object item)
        {
            return ((IList<Asn1Object>)items).IndexOf(item);
        }

        public void Insert(int index, Asn1Object item)
        {
            ((IList<Asn1Object>)items).Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            ((IList<Asn1Object>)items).RemoveAt(index);
        }

        public void Add(Asn1Object item)
        {
            ((ICollection<Asn1Object>)items).Add(item);
        }

        public void Clear()
        {
            ((ICollection<Asn1Object>)items).Clear();
        }

        public bool Contains(Asn1Object item)
        {
            return ((ICollection<Asn1Object>)items).Contains(item);
        }

        public void CopyTo(Asn1Object[] array, int arrayIndex)
        {
            ((ICollection<Asn1Object>)items).CopyTo(array, arrayIndex);
        }

        public bool Remove(Asn1Object item)
        {
            return ((ICollection<Asn1Object>)items).Remove(item);
        }

        public IEnumerator<Asn1Object> GetEnumerator()
        {
            return ((IEnumerable<Asn1Object>)items).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)this.items).GetEnumerator();
        }
    }
}
