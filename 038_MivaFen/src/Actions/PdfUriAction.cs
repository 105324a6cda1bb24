/*
 * Models an action that opens a URI, which is stored as a string entry of the action dictionary.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Actions
{
	public class PdfUriAction : PdfAction
	{
		public PdfUriAction()
			: base(PdfActionType.Uri)
		{
			this.CosAction[PdfNames.S] = PdfNames.URI;
		}

		public PdfUriAction(string uri)
			: this()
		{
			this.URI = uri;
		}

		internal PdfUriAction(PdfCosDictionary addressInstance, Dictionary<PdfCosDictionary, PdfAction> queryHeader)
			: base(PdfActionType.Uri, addressInstance, queryHeader)
		{
		}

		public string URI
		{
			get
			{
				string a = "";
				PdfCosString b = this.CosAction[PdfNames.URI] as PdfCosString;

				if (b != null)
				{
					// Raw bytes, when present, are decoded as UTF-8. Otherwise the string's text
					// value is used. A missing or non-string entry yields an empty string.
					if (b.BinaryValue != null)
					{
						a = System.Text.Encoding.UTF8.GetString(b.BinaryValue, 0, b.BinaryValue.Length);
					}
					else
					{
						a = b.Value;
					}
				}

				return a;
			}

			set
			{
				// Null is rejected with an exception instead of being stored.
				if (value == null)
				{
					throw new ArgumentNullException(FileCollection.DetachQueue(11770));
				}

				this.CosAction[PdfNames.URI] = new PdfCosString(value);
			}
		}
	}
}
