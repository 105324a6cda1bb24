using MivaFen.Core.Cos;
using MivaFen.Core;
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Actions
{
	/// <summary>
	/// Specifies a PDF action that causes a specified uniform resource identifier (URI) to be resolved.
	/// </summary>
	public class PdfUriAction : PdfAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfUriAction"/> class.
		/// </summary>
		public PdfUriAction()
			: base(PdfActionType.Uri)
		{
			CosAction[PdfNames.S] = PdfNames.URI;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfUriAction"/> class.
		/// </summary>
		/// <param name="uri">URI.</param>
		/// <exception cref="System.ArgumentNullException"/>
		public PdfUriAction(string uri) : this()
		{
			// This goes through the URI setter, so a null argument throws after S has already been
			// written.
			this.URI = uri;
		}

		internal PdfUriAction(PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> rootContainer ): base(PdfActionType.Uri, dictionary, rootContainer){}

		/// <summary>
		/// Gets or sets the uniform resource identifier to resolve.
		/// </summary>
		/// <exception cref="System.ArgumentNullException"/>
		public string URI
		{
			get
			{
				var uri = "";

				var uriString = CosAction[PdfNames.URI] as PdfCosString;

				if (uriString != null)
				{
					// Raw bytes are decoded as UTF-8 in preference to Value. A missing or
					// non-string URI yields an empty string.
					if (uriString.BinaryValue != null)
					{
						uri = Encoding.UTF8.GetString(uriString.BinaryValue, 0, uriString.BinaryValue.Length);
					}
					else
					{
						uri = uriString.Value;
					}
				}

				return uri;
			}
			set
			{
				// Null is rejected rather than clearing the entry, so URI can never be removed
				// through this property.
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}

				CosAction[PdfNames.URI] = new PdfCosString(value);
			}
		}
	}
}
