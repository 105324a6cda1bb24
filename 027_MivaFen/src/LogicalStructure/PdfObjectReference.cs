/*
 * Represents an object reference dictionary of Type OBJR, holding a page in Pg and the referenced
 * object in Obj.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	public class PdfObjectReference : IPdfStructureElementContent
	{
		private PdfCosDictionary dictionary;
		private PdfPage page;
		
		public PdfObjectReference()
		{
			/// <summary>
			/// Creates a new instance of the PdfObjectReference class.
			/// </summary>
			
			dictionary = new PdfCosDictionaryContainer();
			dictionary[PdfNames.Type] = PdfNames.OBJR;
		}
		
		
		internal PdfObjectReference(PdfCosDictionary dictionary)
		{
			// Only the dictionary is kept; Pg is not read, so Page returns null for a loaded
			// reference until it is assigned.
			this.dictionary = dictionary;
		}
		
		
		public PdfCosObject CosContent
		{
			get
			{
				return dictionary;
			}
		}
		
		
		public PdfPage Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
				dictionary[PdfNames.Pg] = page == null ? null : page.CosDictionary;
			}
		}
		
		
		public PdfCosDictionaryContainer Stream
		{
			get
			{
				// Reads Obj from the dictionary on every call, giving null when the entry is
				// missing or is not a PdfCosDictionaryContainer.
				return dictionary[PdfNames.Obj] as PdfCosDictionaryContainer;
			}
			set
			{
				dictionary[PdfNames.Obj] = value;
			}
		}
	}
}
