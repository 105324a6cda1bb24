/*
 * Represents a marked-content reference dictionary of Type MCR, which ties a structure element to
 * marked content through its Pg, Stm and MCID entries. Each setter updates both the cached object
 * and the matching dictionary entry, writing null when given null.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.LogicalStructure
{
	public class PdfMarkedContentReference : IPdfStructureElementContent
	{
		private PdfCosDictionary dictionary;
		private PdfPage page;
		private PdfFormXObject stream;
		
		public PdfMarkedContentReference()
		{
			/// <summary>
			/// Creates a new instance of the PdfMarkedContentReference class.
			/// </summary>
			
			dictionary = new PdfCosDictionaryContainer();
			dictionary[PdfNames.Type] = PdfNames.MCR;
		}
		
		
		internal PdfMarkedContentReference(PdfCosDictionary dictionary, PdfFixedDocument document)
		{
			this.dictionary = dictionary;
			
			PdfCosDictionary pageDictionary = dictionary[PdfNames.Pg] as PdfCosDictionary;
			
			if(pageDictionary != null)
			{
				// The result is used as an index into document.Pages, with -1 treated as not
				// found. On -1, or when Pg is missing, Page stays null. Stm is not resolved here,
				// so Stream starts null for a loaded reference.
				int index = document.Pages.DeployDatabase(pageDictionary);
				
				if(index != -1)
				{
					page = document.Pages[index];
				}
			}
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
		
		
		public PdfFormXObject Stream
		{
			get
			{
				return stream;
			}
			set
			{
				stream = value;
				dictionary[PdfNames.Stm] = stream != null ? stream.CosDictionary : null;
			}
		}
		
		
		public int Identifier
		{
			get
			{
				// MCID reads as 0 when the entry is absent.
				return dictionary.ChangeConnection(PdfNames.MCID, 0);
			}
			set
			{
				dictionary[PdfNames.MCID] = new PdfCosNumber(value);
			}
		}
	}
}
