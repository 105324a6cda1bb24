/*
 * Keeps a Document Security Store dictionary and its Certs, OCSPs and CRLs arrays in step with
 * three item collections. The reading constructor wraps arrays already in the dictionary. The
 * parameterless one sets only Type and leaves all three collections null. Assigning a property
 * writes the collection's own PdfCosArray into the dictionary, or sets the key to null. Each
 * collection mirrors inserts, replacements, removals and clears onto that array at the same index,
 * so edits made after assignment reach the dictionary.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.NetCore;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Document Security Store dictionary.
    /// </summary>
    public class PdfDocumentSecurityStore
    {
        private PdfCosDictionary dssDictionary;
        private PdfDocumentSecurityStoreItemCollection certificates;
        private PdfDocumentSecurityStoreItemCollection ocsps;
        private PdfDocumentSecurityStoreItemCollection crls;

        /// <summary>
        /// Init default class instance.
        /// </summary>
        public PdfDocumentSecurityStore()
        {
            dssDictionary = new PdfCosDictionaryContainer();
            dssDictionary[PdfNames.Type] = PdfNames.DSS;
        }

        /// <summary>
        /// Initializes class instance with PDF dictionary.
        /// </summary>
        /// <param name="cosDocumentSecurityStore">PDF cos dictionary.</param>
        public PdfDocumentSecurityStore(PdfCosDictionary cosDocumentSecurityStore)
        {
            dssDictionary = cosDocumentSecurityStore;

            // A key that is missing or does not hold an array leaves the matching collection null;
            // the same applies to all three keys.
            PdfCosArray certsArray = cosDocumentSecurityStore[PdfNames.Certs] as PdfCosArray;
            if (certsArray != null)
            {
                certificates = new PdfDocumentSecurityStoreItemCollection(certsArray);
            }

            PdfCosArray ocspsArray = cosDocumentSecurityStore[PdfNames.OCSPs] as PdfCosArray;
            if (ocspsArray != null)
            {
                ocsps = new PdfDocumentSecurityStoreItemCollection(ocspsArray);
            }

            PdfCosArray crlsArray = cosDocumentSecurityStore[PdfNames.CRLs] as PdfCosArray;
            if (crlsArray != null)
            {
                crls = new PdfDocumentSecurityStoreItemCollection(crlsArray);
            }
        }

        internal PdfCosDictionary DssDictionary
        {
            get
            {
                return dssDictionary;
            }
        }

        /// <summary>
        /// Collection of certificates.
        /// </summary>
        public PdfDocumentSecurityStoreItemCollection Certificates
        {
            get
            {
                return certificates;
            }
            set
            {
                certificates = value;
                if (certificates == null)
                {
                    // Setting the property to null assigns null to the key rather than keeping an
                    // empty array.
                    dssDictionary[PdfNames.Certs] = null;
                }
                else
                {
                    // The dictionary holds the collection's array itself, so later Add or Remove
                    // calls on the collection change the dictionary.
                    dssDictionary[PdfNames.Certs] = certificates.Array;
                }
            }
        }

        /// <summary>
        /// Collection of ocsp responses.
        /// </summary>
        public PdfDocumentSecurityStoreItemCollection OCSPs
        {
            get
            {
                return ocsps;
            }
            set
            {
                ocsps = value;
                if (ocsps == null)
                {
                    dssDictionary[PdfNames.OCSPs] = null;
                }
                else
                {
                    dssDictionary[PdfNames.OCSPs] = ocsps.Array;
                }
            }
        }

        /// <summary>
        /// Collection of crl's.
        /// </summary>
        public PdfDocumentSecurityStoreItemCollection CertificateRevocationLists
        {
            get
            {
                return crls;
            }
            set
            {
                crls = value;
                if (crls == null)
                {
                    dssDictionary[PdfNames.CRLs] = null;
                }
                else
                {
                    dssDictionary[PdfNames.CRLs] = crls.Array;
                }
            }
        }
    }

    /// <summary>
    /// Class represents PDF certificate/ocsp/crl data.
    /// </summary>
    public class PdfDocumentSecurityStoreItem
    {
        private PdfCosStream streamObject;

        /// <summary>
        /// Initializes instance of the class.
        /// </summary>
        /// <param name="data">certificate/ocsp/crl raw data.</param>
        public PdfDocumentSecurityStoreItem(byte[] data)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data");
            }

            // The bytes are written into a new block stream. That stream is then replaced by its
            // Flate-encoded form, and the Filter entry is set to FlateDecode to match.
            streamObject = new PdfCosStream();
            streamObject.InternalStream = new PdfBlockStream();
            streamObject.InternalStream.Write(data, 0, data.Length);
            streamObject.InternalStream = StreamFilters.FlateEncode(streamObject.InternalStream);
            streamObject[PdfNames.Filter] = PdfNames.FlateDecode;
        }

        /// <summary>
        /// Wraps a stream read from a document without re-encoding it.
        /// </summary>
        internal PdfDocumentSecurityStoreItem(PdfCosStream streamObject)
        {
            this.streamObject = streamObject;
        }

        internal PdfCosStream StreamObject
        {
            get
            {
                return streamObject;
            }
        }

        /// <summary>
        /// Data stream.
        /// </summary>
        public System.IO.Stream Data
        {
            get
            {
                return streamObject.DecodedStream;
            }
        }
    }

    /// <summary>
    /// Class represents PDF DSS certs/ocsp/crl collection.
    /// </summary>
    public class PdfDocumentSecurityStoreItemCollection : Collection<PdfDocumentSecurityStoreItem>
    {
        /// <summary>
        /// The array is kept at the same length and order as the items, so index i holds item i's
        /// stream.
        /// </summary>
        private PdfCosArray array;

        /// <summary>
        /// Initializes instance of the class.
        /// </summary>
        public PdfDocumentSecurityStoreItemCollection()
        {
            array = new PdfCosArray();
        }

        internal PdfDocumentSecurityStoreItemCollection(PdfCosArray array)
        {
            this.array = array;

            for (int i = 0; i < array.Length; ++i)
            {
                // base.InsertItem is called directly because the streams are already in the array;
                // the overridden InsertItem would insert each one a second time. An element that
                // is not a PdfCosStream becomes an item with a null stream.
                base.InsertItem(i, new PdfDocumentSecurityStoreItem(array[i] as PdfCosStream));
            }
        }

        internal PdfCosArray Array
        {
            get
            {
                return array;
            }
        }

        protected override void InsertItem(int index, PdfDocumentSecurityStoreItem newItem)
        {
            // An item instance already in the collection is ignored without error, and the array
            // is left unchanged. The class does not override Equals, so IndexOf compares
            // references.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                array.Insert(index, newItem.StreamObject);
            }
        }

        protected override void SetItem(int index, PdfDocumentSecurityStoreItem newItem)
        {
            // The item and its stream are both written at index. Unlike InsertItem, no duplicate
            // check is made.
            base.SetItem(index, newItem);
            array[index] = newItem.StreamObject;
        }

        protected override void RemoveItem(int index)
        {
            // Removal and clearing are applied to both lists so their indexes stay aligned.
            base.RemoveItem(index);
            array.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            array.Clear();
        }
    }
}
