/*
 * Builds an ASN.1 sequence as an editable list of child objects whose DER bytes are produced on
 * demand rather than stored in the constructor. WriteDerEncodedToStream writes the tag with the
 * constructed bit set, then the total length of all children, then each child in list order.
 * GetDerEncodedLength and GetValueLength recompute sizes from the children on every call.
 * DerEncode fills derEncoded through a MemoryStream sized by that length. Items and the IList
 * members all act on the same list, so edits change later encodings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 sequence object
    /// </summary>
    public class Asn1Sequence : Asn1Object, IList<Asn1Object>
    {
        protected List<Asn1Object> items;

        internal Asn1Sequence()
        {
            tag = Asn1Tag.Sequence;

            items = new List<Asn1Object>();
        }

        internal List<Asn1Object> Items
        {
            get { return items; }
        }

        internal override void WriteDerEncodedToStream(Stream stream)
        {
            // 0x20 sets the constructed bit of the identifier octet, which marks content made of
            // nested encodings.
            stream.WriteByte((byte)((byte)tag | 0x20));

            int valueLength = GetValueLength();
            byte[] encodedLength = EncodeLength(valueLength);

            stream.Write(encodedLength, 0, encodedLength.Length);

            for (int i = 0; i < items.Count; i++)
            {
                items[i].WriteDerEncodedToStream(stream);
            }
        }

        internal override int GetDerEncodedLength()
        {
            int valueLength = GetValueLength();

            // Example: children totalling 10 bytes give 10, plus the size of the encoded length,
            // plus 1 for the tag.
            valueLength += EncodeLength(valueLength).Length + 1; // value length + encoded value length + 1 tag

            return valueLength;
        }

        protected override void DerEncode()
        {
            // The capacity is only a size hint; ms.ToArray returns exactly the bytes written.
            MemoryStream ms = new MemoryStream(GetDerEncodedLength());

            WriteDerEncodedToStream(ms);

            derEncoded = ms.ToArray();
        }

        /// <summary>
        /// Sums each child's full encoding, tag and length bytes included; for nested sequences
        /// this recurses into their children.
        /// </summary>
        private int GetValueLength()
        {
            int valueLength = 0;

            for (int i = 0; i < items.Count; i++)
            {
                valueLength += items[i].GetDerEncodedLength();
            }

            return valueLength;
        }

        #region IList

        public Asn1Object this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public int IndexOf(Asn1Object item)
        {
            return items.IndexOf(item);
        }

        public void Insert(int index, Asn1Object item)
        {
            items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            // A List<T> seen as IList<T> reports false, so the sequence is always editable.
            get { return (items as IList<Asn1Object>).IsReadOnly; }
        }

        public void Add(Asn1Object item)
        {
            items.Add(item);
        }

        public void Clear()
        {
            items.Clear();
        }

        public bool Contains(Asn1Object item)
        {
            return items.Contains(item);
        }

        public void CopyTo(Asn1Object[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public bool Remove(Asn1Object item)
        {
            return items.Remove(item);
        }

        public IEnumerator<Asn1Object> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion
    }
}
