using System;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Core;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represends <see cref="PdfDocumentSecurityStoreItem"/> class.
    /// </summary>
    public class PdfDocumentSecurityStoreItem
    {
        #region Instance variables
        PdfCosStream _cosValueStream;
        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Initialize a new instance of <see cref="PdfDocumentSecurityStoreItem"/>.
        /// </summary>
        public PdfDocumentSecurityStoreItem(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(Strings.DataIsNull);
            }

            _cosValueStream = new PdfCosStream();
            _cosValueStream.InternalStream = new PdfBlockStream();
            _cosValueStream.InternalStream.Write(data, 0, data.Length);
            // The encoded stream replaces the raw one, and the filter entry below must agree with
            // it so readers can decode it.
            _cosValueStream.InternalStream = Pdf.Core.Filters.Filter.EncodeStream(_cosValueStream.InternalStream);
            _cosValueStream[PdfNames.Filter] = PdfNames.FlateDecode;

        }

        internal PdfDocumentSecurityStoreItem(PdfCosStream cosValueStream)
        {
            _cosValueStream = cosValueStream;
        }
        #endregion

        #region Properties
        internal PdfCosStream CosValueStream
        {
            get { return _cosValueStream; }
        }

        /// <summary>
        /// Gets <see cref="Stream"/> that represends embedded data.
        /// </summary>
        public Stream Data
        {
            // Decoding happens on each read; the stream kept in the document stays compressed.
            get { return _cosValueStream.DecodedStream; }
        }
        #endregion
    }

    /// <summary>
    /// Represends list of <see cref="PdfDocumentSecurityStoreItem"/>.
    /// </summary>
    public class PdfDocumentSecurityStoreItemCollection : Collection<PdfDocumentSecurityStoreItem>
    {
        #region Instance variables
        PdfCosArray _cosArray;
        #endregion

        #region Constructor and destructor
        /// <summary>
        /// Initialize new instance of <see cref="PdfDocumentSecurityStoreItemCollection"/>.
        /// </summary>
        public PdfDocumentSecurityStoreItemCollection()
        {
            _cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Loads the existing entries through base.InsertItem, which skips the override, so the COS
        /// array is not filled a second time. Entries that are not streams end up as items wrapping
        /// null.
        /// </summary>
        internal PdfDocumentSecurityStoreItemCollection(PdfCosArray cosArray)
        {
            _cosArray = cosArray;
            for (int i = 0; i < cosArray.Length; i++)
            {
                base.InsertItem(i, new PdfDocumentSecurityStoreItem(cosArray[i] as PdfCosStream));
            }
        }
        #endregion

        #region Properties
        internal PdfCosArray CosArray
        {
            get { return _cosArray; }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// Insets <see cref="PdfDocumentSecurityStoreItem"/> into the list at the given position.
        /// </summary>
        protected override void InsertItem(int index, PdfDocumentSecurityStoreItem newItem)
        {
            // An item that is already present is ignored, so one instance appears only once and
            // the list and COS array stay the same length.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                _cosArray.Insert(index, newItem.CosValueStream);
            }
        }

        /// <summary>
        /// Replaces the <see cref="PdfDocumentSecurityStoreItem"/> at the given position.
        /// </summary>
        protected override void SetItem(int index, PdfDocumentSecurityStoreItem newItem)
        {
            // The COS array is updated by index, which keeps it in step with the list.
            base.SetItem(index, newItem);
            _cosArray[index] = newItem.CosValueStream;
        }

        /// <summary>
        /// Removes the <see cref="PdfDocumentSecurityStoreItem"/> at the given position.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _cosArray.RemoveAt(index);
        }

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            _cosArray.Clear();
        }
        #endregion
    }
}
