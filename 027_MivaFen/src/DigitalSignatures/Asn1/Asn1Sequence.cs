/*
 * Constructed ASN.1 container that holds child objects in a list and encodes them by streaming. It
 * writes the tag with bit 32 set, a length header for the summed child sizes, then each child's
 * own AddOutline output. Child sizes come from each child's DeployDatabase, so the header is known
 * before any child is written. DomainDesigner fills the list directly through CloneTextFile when
 * parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.DigitalSignatures.Asn1
{
    public class Asn1Sequence : Asn1Object, IList<Asn1Object>, ICollection<Asn1Object>, IEnumerable<Asn1Object>, IEnumerable
    {
        protected List<Asn1Object> items;
        internal Asn1Sequence()
        {
            this.tag = Asn1Tag.Sequence;
            this.items = new List<Asn1Object>();
        }
        /// <summary>
        /// Returns the field itself, so parsers append children straight into this sequence.
        /// </summary>
        internal List<Asn1Object> CloneTextFile
        {
            get
            {
                return this.items;
            }
        }

        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return ((IList<Asn1Object>)this.items).IsReadOnly;
            }
        }

        public Asn1Object this[int index]
        {
            get
            {
                return this.items[index];
            }
            set
            {
                this.items[index] = value;
            }
        }

        internal override void AddOutline(Stream stream)
        {
            // Bit 32 marks the encoding as constructed; the stored tag value does not carry that
            // bit.
            stream.WriteByte((byte)((byte)this.tag | 32));
            int contentLength = this.GetContentLength();
            byte[] lengthBytes = DeleteNode(contentLength);
            stream.Write(lengthBytes, 0, lengthBytes.Length);
            for (int i = 0; i < this.items.Count; i++)
            {
                this.items[i].AddOutline(stream);
            }
        }

        /// <summary>
        /// Whole encoded size is content plus header. Example: children of 3 and 5 bytes give 8,
        /// plus DeleteNode(8).Length, plus 1 for the tag byte.
        /// </summary>
        internal override int DeployDatabase()
        {
            int totalLength = this.GetContentLength();
            totalLength += DeleteNode(totalLength).Length + 1;
            return totalLength;
        }

        protected override void DerEncode()
        {
            // The stream is pre-sized to the exact encoded length, then the same AddOutline writer
            // produces the bytes.
            MemoryStream memoryStream = new MemoryStream(this.DeployDatabase());
            this.AddOutline(memoryStream);
            this.derEncoded = memoryStream.ToArray();
        }

        /// <summary>
        /// Sums the children's sizes; a nested sequence's DeployDatabase calls back into this
        /// method, so the sum is recursive. An empty list gives 0.
        /// </summary>
        private int GetContentLength()
        {
            int contentLength = 0;
            for (int i = 0; i < this.items.Count; i++)
            {
                contentLength += this.items[i].DeployDatabase();
            }
            return contentLength;
        }

        public int IndexOf(Asn1Object item)
        {
            return this.items.IndexOf(item);
        }

        public void Insert(int index, Asn1Object item)
        {
            this.items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public void Add(Asn1Object item)
        {
            this.items.Add(item);
        }

        public void Clear()
        {
            this.items.Clear();
        }

        public bool Contains(Asn1Object item)
        {
            return this.items.Contains(item);
        }

        public void CopyTo(Asn1Object[] array, int arrayIndex)
        {
            this.items.CopyTo(array, arrayIndex);
        }

        public bool Remove(Asn1Object item)
        {
            return this.items.Remove(item);
        }
        public IEnumerator<Asn1Object> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }
}
