/*
 * Wraps a URI action. The public constructors write /S /URI and, optionally, the target string,
 * while the internal one wraps an existing dictionary. URI decodes the /URI string's BinaryValue
 * as UTF-8 when it is present and otherwise uses Value; a missing or non-string entry reads as
 * empty.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Actions
{
	public class PdfUriAction : PdfAction
	{
		public PdfUriAction()
			: base(MivaFen.Actions.PdfActionType.Uri)
		{
			CosAction[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.URI;
		}

		public PdfUriAction(string uri) : this()
		{
			this.URI = uri;
		}

		internal PdfUriAction(MivaFen.Core.Cos.PdfCosDictionary versionID,
							  System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosDictionary, MivaFen.Actions.PdfAction> lastData)
			: base(MivaFen.Actions.PdfActionType.Uri, versionID, lastData)
		{
		}

		public string URI
		{
			get
			{
				var data = "";
				var d = CosAction[MivaFen.Core.PdfNames.URI] as MivaFen.Core.Cos.PdfCosString;


				if(d != null)
				{
					if(d.BinaryValue != null)
					{
						data = System.Text.Encoding.UTF8.GetString(d.BinaryValue, 0, d.BinaryValue.Length);
					}
					else
					{
						data = d.Value;
					}
				}

				return data;
			}
			set
			{
				// Null is rejected, but an empty string is stored as given.
				if(value == null)
				{
					throw new System.ArgumentNullException("URI");
				}

				CosAction[MivaFen.Core.PdfNames.URI] = new MivaFen.Core.Cos.PdfCosString(value);
			}
		}
	}
}
