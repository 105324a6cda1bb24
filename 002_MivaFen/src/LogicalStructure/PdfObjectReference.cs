using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a structure content item that references COS object (most likely for XObject based content).
	/// </summary>
	public class PdfObjectReference : IPdfStructureElementContent
	{
		private PdfCosDictionary dictionary;
		private PdfPage page;

		/// <summary>
		/// Initializes new instance of <see cref="PdfObjectReference"/> class.
		/// </summary>
		public PdfObjectReference()
		{
			// New references carry Type set to OBJR; the internal constructor keeps whatever
			// dictionary it is given.
			dictionary = new PdfCosDictionaryContainer();
			dictionary[PdfNames.Type] = PdfNames.OBJR;
		}

		internal PdfObjectReference(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		/// <summary>
		/// Returns underlying COS object.
		/// </summary>
		public PdfCosObject CosContent
		{
			get
			{
				return dictionary;
			}
		}

		/// <summary>
		/// Gets or sets optional <see cref="PdfPage"/> associated with the object reference.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				// Returns only the page set through this property; a reference built from an
				// existing dictionary starts with null even if Pg is present.
				return page;
			}
			set
			{
				page = value;
				// Setting null stores null under Pg and also clears the cached page.
				dictionary[PdfNames.Pg] = page?.CosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets <see cref="PdfCosDictionaryContainer"/> that contains referenced object.
		/// </summary>
		public PdfCosDictionaryContainer Stream
		{
			get
			{
				// Yields null both when Obj is absent and when it holds another object type.
				return dictionary[PdfNames.Obj] as PdfCosDictionaryContainer;
			}
			set
			{
				dictionary[PdfNames.Obj] = value;
			}
		}
	}
}
