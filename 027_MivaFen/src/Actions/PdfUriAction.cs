/*
 * Models a URI action: the constructors set S to URI, and the URI property reads and writes the
 * URI string entry.
 */
using System;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;

namespace MivaFen.Actions
{
	public class PdfUriAction : PdfAction
	{
		public PdfUriAction ()
			: base (PdfActionType.Uri)
		{
			this.CosAction [PdfNames.S] = PdfNames.URI;
		}

		public PdfUriAction (string uri)
			: this ()
		{
			this.URI = uri;
		}

		internal PdfUriAction (PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
			: base (PdfActionType.Uri, dictionary, loadedActions)
		{
		}

		public string URI
		{
			get
			{
				string str = "";
				// Binary string content is decoded as UTF-8, and a missing or non-string entry
				// yields an empty string.
				var pdfCosString = this.CosAction [PdfNames.URI] as PdfCosString;
				if (pdfCosString != null) 
				{
					if (pdfCosString.BinaryValue != null) 
					{
						str = Encoding.UTF8.GetString (pdfCosString.BinaryValue, 0, pdfCosString.BinaryValue.Length);
					} 
					else 
					{
						str = pdfCosString.Value;
					}
				}

				return str;
			}
			set
			{
				// Null is rejected rather than removing the entry, so the entry can only hold a
				// string.
				if (value == null) 
				{
					throw new ArgumentNullException ("URI");
				}
					
				this.CosAction [PdfNames.URI] = new PdfCosString (value);
			}
		}
	}
}
