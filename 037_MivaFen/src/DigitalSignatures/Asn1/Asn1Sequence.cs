using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents an ASN.1 sequence.
    /// </summary>
    public class Asn1Sequence : Asn1Object, IList<Asn1Object>
    {
        /// <summary>
        /// Objects collection.
        /// </summary>
        protected List<Asn1Object> items;        

        internal Asn1Sequence()
        {
            tag = Asn1Tag.Sequence;
            items = new List<Asn1Object>();
        }

        internal List<Asn1Object> ShowDockingPane
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Gets a number of objects in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the collection is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return ((ICollection<Asn1Object>)items).IsReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        /// <param name="index">Index of the ASN.1 object in the collection.</param>
        /// <returns>ASN.1 object at the specified index.</returns>
        public Asn1Object this[int index]
        {
            get
            {
                return items[index];
            }

            set
            {
                items[index] = value;
            }
        }       

        internal override void LoadDisk(Stream stream)
        {
            // 0x20 sets the constructed bit, so a sequence tag is written as 0x30 and a set tag as
            // 0x31.
            stream.WriteByte((byte)((byte)tag | 0x20));
            // The length written is the sum of the children's full encoded sizes (tag, length and
            // contents for each), not a count of items.
            int length = CalculateEncodeLength();
            byte[] derLength = ReplaceFile(length);
            stream.Write(derLength, 0, derLength.Length);

            for (int i = 0; i < items.Count; i++)
            {
                items[i].LoadDisk(stream);
            }
        }
        
        /// <summary>
        /// The total size is the content length, plus the length-field bytes, plus one tag byte.
        /// Children are measured on every call, so changes to items are picked up.
        /// </summary>
        internal override int AttachEmulator()
        {
            int length = CalculateEncodeLength();
            byte[] derLength = ReplaceFile(length);
            length += derLength.Length + 1;
            return length;
        }
        
        protected override void DerEncode()
        {
            // Sizing the stream up front avoids reallocation. LoadDisk must write exactly
            // AttachEmulator() bytes for the result to be consistent.
            MemoryStream encodeStream = new MemoryStream(AttachEmulator());
            LoadDisk(encodeStream);
            derEncoded = encodeStream.ToArray();
        }

        private int CalculateEncodeLength()
        {
            int length = 0;

            for (int i = 0; i < items.Count; i++)
            {
                length += items[i].AttachEmulator();
            }

            return length;
        }

        /// <summary>
        /// Searches for the specified object and returns the index of the first occurrence within the entire collection.
        /// </summary>
        /// <param name="item">ASN.1 object to locate in the collection.</param>
        /// <returns>The zero-based index of the first occurrence of item within the entire collection, if found; otherwise, –1.</returns>
        public int IndexOf(Asn1Object item)
        {
            return items.IndexOf(item);
        }

        /// <summary>
        /// Inserts an ASN.1 object into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">ASN.1 object to insert.</param>
        public void Insert(int index, Asn1Object item)
        {
            items.Insert(index, item);
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        /// <summary>
        /// Adds an object to the end of the sequence.
        /// </summary>
        /// <param name="item">The object to be added to the end of the sequence.</param>
        public void Add(Asn1Object item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Removes all items from the sequence.
        /// </summary>
        public void Clear()
        {
            items.Clear();
        }

        /// <summary>
        /// Determines whether the collection contains a specific object.
        /// </summary>
        /// <param name="item">ASN.1 object to locate in the sequence.</param>
        /// <returns>true if item is found in the sequence; otherwise, false.</returns>
        public bool Contains(Asn1Object item)
        {
            return items.Contains(item);
        }

        /// <summary>
        /// Copies the entire sequence to a compatible one-dimensional array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from sequence. The array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Asn1Object[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific ASN.1 object from the sequence.
        /// </summary>
        /// <param name="item">The object to remove from the sequence.</param>
        /// <returns>true if item was successfully removed from the sequence; otherwise, false. This method also returns false if item is not found in the sequence.</returns>
        public bool Remove(Asn1Object item)
        {
            return items.Remove(item);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the sequence.
        /// </summary>
        /// <returns>An IEnumerator that can be used to iterate through the sequence.</returns>
        public IEnumerator<Asn1Object> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An Collections.IEnumerator that can be used to iterate through the collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
