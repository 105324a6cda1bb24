/*
 * Represents a marked-content reference as a COS dictionary of type MCR that ties structure
 * content to a page, an optional form stream and an MCID. Page and Stream each keep a managed
 * object next to the dictionary entry they write. When a reference is read from a document, only
 * the page is resolved back to a PdfPage, so Stream stays null for a loaded reference until it is
 * assigned.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
	public class PdfMarkedContentReference : IPdfStructureElementContent
	{
		PdfCosDictionary cosDictionary;
		PdfPage page;
		PdfFormXObject stream;

		public PdfMarkedContentReference()
		{
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Type] = PdfNames.MCR;
		}

		internal PdfMarkedContentReference(PdfCosDictionary cosDictionary, PdfFixedDocument document)
		{
			this.cosDictionary = cosDictionary;

			PdfCosDictionary pageDictionary = cosDictionary[PdfNames.Pg] as PdfCosDictionary;

			if (pageDictionary != null)
			{
				// JoinPlugin returns -1 when the dictionary is not one of the document's pages;
				// Page then stays null, while the Pg entry stays in the dictionary.
				int index = document.Pages.JoinPlugin(pageDictionary);

				if (index != -1)
				{
					this.page = document.Pages[index];
				}
			}
		}

		#region Public Properties

		public PdfCosObject CosContent
		{
			get
			{
				return this.cosDictionary;
			}
		}

		public PdfPage Page
		{
			get
			{
				return this.page;
			}
			set
			{
				this.page = value;
                this.cosDictionary[PdfNames.Pg] = this.page == null ? (PdfCosObject)null : this.page.CosDictionary;
			}
		}

		public PdfFormXObject Stream
		{
			get
			{
				return this.stream;
			}
			set
			{
				this.stream = value;
                this.cosDictionary[PdfNames.Stm] = this.stream == null ? (PdfCosObject)null : this.stream.CosDictionary;
			}
		}

		public int Identifier
		{
			get
			{
                // A missing MCID key reads as 0.
                return this.cosDictionary.OrderStub(PdfNames.MCID, 0);
			}
			set
			{
                this.cosDictionary[PdfNames.MCID] = new PdfCosNumber(value);
			}
		}
		#endregion
	}
}
