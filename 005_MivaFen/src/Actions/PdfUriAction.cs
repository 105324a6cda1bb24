using System;
using System.Text;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF URI action.
	/// </summary>
	public class PdfUriAction : PdfAction
	{
		/// <summary>
		/// Creates new instance of PDF URI action.
		/// </summary>
		public PdfUriAction() : base(PdfActionType.Uri)
		{
			// set action type.
			CosAction[PdfNames.S] = PdfNames.URI;
		}

		/// <summary>
		/// Creates new instance of PDF URI action with specified URI. URI must be ASCII encoded.
		/// </summary>
		/// <param name="uri">URI of the URI action.</param>
		public PdfUriAction(string uri)
			: this()
		{
			// Goes through the property setter, so a null uri throws ArgumentNullException.
			URI = uri;
		}

		// internal contructor used for action construction from document.
		internal PdfUriAction(PdfCosDictionary nodeInitialized, Dictionary<PdfCosDictionary, PdfAction> nextData)
			: base(PdfActionType.Uri, nodeInitialized, nextData)
		{
		}

		/// <summary>
		/// Gets or sets URI of the action. URI must be ASCII encoded.
		/// </summary>
		public string URI
		{
			get
			{
				string result = "";
				PdfCosString uriStr = CosAction[PdfNames.URI] as PdfCosString;
				if (uriStr != null)
				{
					// When raw bytes exist they are decoded as UTF-8 instead of using the string
					// value.
					if (uriStr.BinaryValue != null)
					{
						result = Encoding.UTF8.GetString(uriStr.BinaryValue, 0, uriStr.BinaryValue.Length);
					}
					else
					{
						result = uriStr.Value;
					}
				}

				return result;
			}
			set 
			{
				if (value == null)
				{
					throw new ArgumentNullException("URI");
				}
				CosAction[PdfNames.URI] = new PdfCosString(value);
			}
		}
	}
}
