/*
 * Exposes the Marked, UserProperties and Suspects flags of the PDF mark information dictionary,
 * each reading as false when its entry is missing. Every setter writes an explicit boolean, so
 * setting false adds the entry rather than removing it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	public class PdfMarkInformation
	{
		private PdfCosDictionary dictionary;
		
		public PdfMarkInformation()
		{
			/// <summary>
			/// Creates a new instance of the PdfMarkInformation class.
			/// </summary>
			
			dictionary = new PdfCosDictionary();
		}
		
		
		internal PdfMarkInformation(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}
		
		
		internal PdfCosDictionary CloneDirectory
		{
			get
			{
				return dictionary;
			}
		}
		
		
		public bool IsTaggedPdf
		{
			get
			{
				return dictionary.GetKeyValueAsBool(PdfNames.Marked, false);
			}
			set
			{
				dictionary[PdfNames.Marked] = new PdfCosBoolean(value);
			}
		}
		
		
		public bool HasUserProperties
		{
			get
			{
				return dictionary.GetKeyValueAsBool(PdfNames.UserProperties, false);
			}
			set
			{
				dictionary[PdfNames.UserProperties] = new PdfCosBoolean(value);
			}
		}
		
		
		public bool HasTagSuspects
		{
			get
			{
				return dictionary.GetKeyValueAsBool(PdfNames.Suspects, false);
			}
			set
			{
				dictionary[PdfNames.Suspects] = new PdfCosBoolean(value);
			}
		}
	}
}
