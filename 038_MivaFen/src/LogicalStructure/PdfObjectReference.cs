/*
 * Represents an object reference of type OBJR that points a structure element at a page and a PDF
 * object. Page keeps a PdfPage field next to the Pg entry, and the internal constructor does not
 * resolve Pg, so Page is null for a loaded reference until it is set. Stream reads straight from
 * the Obj entry and returns null whenever that entry is not a PdfCosDictionaryContainer.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
	public class PdfObjectReference : IPdfStructureElementContent
	{
        private PdfCosDictionary cosDictionary;
        private PdfPage page;

		public PdfObjectReference()
		{
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.Type] = PdfNames.OBJR;
		}

        internal PdfObjectReference(PdfCosDictionary cosDictionary)
		{
            this.cosDictionary = cosDictionary;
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

		public PdfCosDictionaryContainer Stream
		{
			get
			{
                return this.cosDictionary[PdfNames.Obj] as PdfCosDictionaryContainer;
			}
			set
			{
                this.cosDictionary[PdfNames.Obj] = value;
			}
		}
		#endregion
	}
}
