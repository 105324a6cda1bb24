/*
 * Wraps a PDF rich media activation dictionary and exposes its /Condition entry and its
 * configuration as typed properties. The public constructor builds a new dictionary with explicit
 * activation and an embedded presentation whose four flags are false. The internal constructor
 * wraps a dictionary that already exists. Setters write straight into that dictionary, and
 * EnableClient hands the same dictionary to other code in the assembly.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	public class PdfRichMediaActivation
	{
		private PdfCosDictionary dictionary;

		private PdfRichMediaConfiguration configuration;

		internal PdfCosDictionary EnableClient => dictionary;

		public PdfRichMediaActivationCondition ActivationCondition
		{
			get
			{
				PdfRichMediaActivationCondition result = PdfRichMediaActivationCondition.ExplicitActivation;
				// Any /Condition value other than /PO or /PV yields ExplicitActivation, and so
				// does the /XA passed as the second argument.
				switch (dictionary.JoinForm("/Condition", "/XA"))
				{
					case "/XA":
						result = PdfRichMediaActivationCondition.ExplicitActivation;
						break;
					case "/PO":
						result = PdfRichMediaActivationCondition.PageOpen;
						break;
					case "/PV":
						result = PdfRichMediaActivationCondition.PageVisible;
						break;
				}
				return result;
			}
			set
			{
				switch (value)
				{
					case PdfRichMediaActivationCondition.ExplicitActivation:
						dictionary[PdfNames.Condition] = PdfNames.XA;
						break;
					case PdfRichMediaActivationCondition.PageOpen:
						dictionary[PdfNames.Condition] = PdfNames.PO;
						break;
					case PdfRichMediaActivationCondition.PageVisible:
						dictionary[PdfNames.Condition] = PdfNames.PV;
						break;
				}
			}
		}

		public PdfRichMediaConfiguration Configuration
		{
			get
			{
				return configuration;
			}
			set
			{
				configuration = value;
				// The wrapper object is kept in the field for the getter, while the dictionary
				// receives the configuration's own EnableClient dictionary. The getter never reads
				// /Configuration back, so an instance made by the internal constructor reports
				// null until this is set.
				dictionary[PdfNames.Configuration] = ((configuration == null) ? null : configuration.EnableClient);
			}
		}

		public PdfRichMediaActivation()
		{
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[PdfNames.NavigationPane] = PdfCosBoolean.False;
			pdfCosDictionary[PdfNames.PassContextClick] = PdfCosBoolean.False;
			pdfCosDictionary[PdfNames.Toolbar] = PdfCosBoolean.False;
			pdfCosDictionary[PdfNames.Transparent] = PdfCosBoolean.False;
			pdfCosDictionary[PdfNames.Style] = PdfNames.Embedded;
			dictionary = new PdfCosDictionary();
			dictionary[PdfNames.Condition] = PdfNames.XA;
			dictionary[PdfNames.Presentation] = pdfCosDictionary;
			dictionary[PdfNames.Type] = PdfNames.RichMediaActivation;
		}

		internal PdfRichMediaActivation(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}
	}
}
