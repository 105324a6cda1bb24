/*
 * Models an action that jumps to a destination in another file, stored as a COS dictionary with S
 * set to GoToR. When loading, the D entry is read once: an array becomes a page-number
 * destination, a string becomes the named destination, and anything else leaves both unset.
 * FileName and NewWindow read and write the F, UF and NewWindow entries directly, so no cached
 * state stands between them and the dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
	public class PdfRemoteGoToAction : PdfAction
	{
		string namedDestination;
		PdfPageNumberDestination destination;

		public PdfRemoteGoToAction ()
			: base (PdfActionType.RemoteGoTo)
		{
			this.CosAction [PdfNames.S] = PdfNames.GoToR;
		}

		internal PdfRemoteGoToAction (PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
			: base (PdfActionType.RemoteGoTo, dictionary, loadedActions)
		{
			var pdfCosArray = dictionary [PdfNames.D] as PdfCosArray;
			if (pdfCosArray != null) 
			{
				this.destination = new PdfPageNumberDestination (pdfCosArray);
			} 
			else 
			{
				var pdfCosString = dictionary [PdfNames.D] as PdfCosString;
				if (pdfCosString != null) 
				{
					this.namedDestination = pdfCosString.Value;
				}
			}
		}

		internal string DisposeMethod
		{
			get
			{
				return this.namedDestination;
			}
		}

		public PdfPageNumberDestination Destination
		{
			get
			{
				return this.destination;
			}
			set
			{
				// The comparison is by reference, so assigning the same destination object again
				// writes nothing.
				if (this.destination != value) 
				{
					this.destination = value;
					if (this.destination == null) 
					{
						this.CosAction [PdfNames.D] = (PdfCosObject)null;
					} 
					else 
					{
						this.CosAction [PdfNames.D] = this.destination.ListPage;
					}
				}
			}
		}

		public string FileName
		{
			get
			{
				// UF wins over F at either level; for example, a plain string F of "a.pdf" with no
				// UF is found by the second lookup on the action itself.
				var str = "";
				var pdfCosDictionary = this.CosAction [PdfNames.F] as PdfCosDictionary;
				if (pdfCosDictionary != null) 
				{
					str = pdfCosDictionary.GetKeyValueAsString (PdfNames.UF, "");
					if (str == "") 
					{
						str = pdfCosDictionary.GetKeyValueAsString (PdfNames.F, "");
					}
				} 
				else 
				{					
					str = this.CosAction.GetKeyValueAsString (PdfNames.UF, "");
					if (str == "") 
					{
						str = this.CosAction.GetKeyValueAsString (PdfNames.F, "");
					}
				}

				return str;
			}
			set
			{
				// A plain-string F is replaced by a new Filespec dictionary, and the same text
				// goes into both F and UF so that either lookup in the getter finds it.
				var pdfCosDictionary = this.CosAction [PdfNames.F] as PdfCosDictionary;
				if (pdfCosDictionary == null) 
				{
					pdfCosDictionary = new PdfCosDictionary ();
					pdfCosDictionary [PdfNames.Type] = PdfNames.Filespec;
					this.CosAction [PdfNames.F] = pdfCosDictionary;
				}
					
				pdfCosDictionary [PdfNames.F] = new PdfCosString (value);
				pdfCosDictionary [PdfNames.UF] = new PdfCosString (value);
			}
		}

		public bool NewWindow
		{
			get
			{
				return this.CosAction.ViewDomain ("NewWindow", false);
			}
			set
			{
				this.CosAction [PdfNames.NewWindow] = new PdfCosBoolean (value);
			}
		}
	}
}
