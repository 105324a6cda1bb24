/*
 * Models a document security store dictionary with three optional arrays of streams: certificates,
 * OCSPs and CRLs. Each collection keeps its managed list and its backing PdfCosArray in the same
 * order and length. The store's setters place that same array object into the dictionary, so later
 * edits to a collection reach the dictionary. Each item wraps one stream.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Mono;

namespace MivaFen.DigitalSignatures
{
	public class PdfDocumentSecurityStore
	{
		private PdfCosDictionary cosDictionary;
		private PdfDocumentSecurityStoreItemCollection certificates;
		private PdfDocumentSecurityStoreItemCollection ocsps;
		private PdfDocumentSecurityStoreItemCollection crls;

		public PdfDocumentSecurityStore()
		{
			cosDictionary = new PdfCosDictionaryContainer();
			// A new store starts with only its Type entry; all three collections stay null until
			// assigned.
			cosDictionary[PdfNames.Type] = PdfNames.DSS;
		}

		public PdfDocumentSecurityStore(PdfCosDictionary cosDocumentSecurityStore)
		{
			cosDictionary = cosDocumentSecurityStore;
			// On load, an array that is missing or of another type leaves its collection null.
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

		internal PdfCosDictionary AddOutline
		{
			get
			{
				return cosDictionary;
			}
		}

		public PdfDocumentSecurityStoreItemCollection Certificates
		{
			get
			{
				return certificates;
			}
			// Assigning null sets the Certs entry to null. Assigning a collection links its own
			// array, not a copy of it.
			set
			{
				certificates = value;
				if (certificates == null)
				{
					cosDictionary[PdfNames.Certs] = null;
					return;
				}

				cosDictionary[PdfNames.Certs] = certificates.CloneDirectory;
			}
		}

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
					cosDictionary[PdfNames.OCSPs] = null;
					return;
				}

				cosDictionary[PdfNames.OCSPs] = ocsps.CloneDirectory;
			}
		}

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
					cosDictionary[PdfNames.CRLs] = null;
					return;
				}

				cosDictionary[PdfNames.CRLs] = crls.CloneDirectory;
			}
		}
	}

	public class PdfDocumentSecurityStoreItem
	{
		private PdfCosStream cosStream;

		public PdfDocumentSecurityStoreItem(byte[] data)
		{
			if (data == null)
			{
				throw new System.ArgumentNullException(ClientSettings.CloneDirectory(84601));
			}

			cosStream = new PdfCosStream();
			cosStream.InternalStream = new PdfBlockStream();
			cosStream.InternalStream.Write(data, 0, data.Length);
			// The written bytes pass through Filter.UncheckNode, and the stream is marked
			// FlateDecode. Data then reads them back through DecodedStream.
			cosStream.InternalStream = Filter.UncheckNode(cosStream.InternalStream);
			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
		}

		internal PdfDocumentSecurityStoreItem(PdfCosStream cosStream)
		{
			this.cosStream = cosStream;
		}

		internal PdfCosStream CloneDirectory
		{
			get
			{
				return cosStream;
			}
		}

		public System.IO.Stream Data
		{
			get
			{
				return cosStream.DecodedStream;
			}
		}
	}

	public class PdfDocumentSecurityStoreItemCollection : Collection<PdfDocumentSecurityStoreItem>
	{
		private PdfCosArray cosArray;

		public PdfDocumentSecurityStoreItemCollection()
		{
			cosArray = new PdfCosArray();
		}

		internal PdfDocumentSecurityStoreItemCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;
			for (int i = 0; i < cosArray.Length; i++)
			{
				// Calls base.InsertItem so that the override does not insert the stream into
				// cosArray a second time.
				base.InsertItem(i, new PdfDocumentSecurityStoreItem(cosArray[i] as PdfCosStream));
			}
		}

		internal PdfCosArray CloneDirectory
		{
			get
			{
				return cosArray;
			}
		}

		protected override void InsertItem(int index, PdfDocumentSecurityStoreItem newItem)
		{
			// An item already in the list is ignored, so adding the same item twice keeps one
			// entry in both the list and the array.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);
				cosArray.Insert(index, newItem.CloneDirectory);
			}
		}

		protected override void SetItem(int index, PdfDocumentSecurityStoreItem newItem)
		{
			// Replacement does not check for duplicates.
			base.SetItem(index, newItem);
			cosArray[index] = newItem.CloneDirectory;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			cosArray.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			cosArray.Clear();
		}
	}
}
