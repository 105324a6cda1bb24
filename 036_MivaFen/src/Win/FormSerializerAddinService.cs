/*
 * Wraps a PDF file specification dictionary: its file name, description and embedded-files entry.
 * The parameterless constructor creates a new dictionary typed Filespec. The other constructor
 * wraps an existing dictionary and builds a StubManagerAddinService when EF is a dictionary.
 * Setters write straight into the dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class FormSerializerAddinService
	{
		private PdfCosDictionary dictionary;
		private StubManagerAddinService embeddedFiles;

		internal FormSerializerAddinService()
			: this(new PdfCosDictionaryContainer())
		{
			dictionary[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Filespec;
		}

		internal FormSerializerAddinService(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			PdfCosDictionary embeddedFilesDictionary = dictionary[MivaFen.Core.PdfNames.EF] as PdfCosDictionary;
			if (embeddedFilesDictionary != null)
			{
				embeddedFiles = new StubManagerAddinService(embeddedFilesDictionary);
			}
		}

		internal PdfCosDictionary QuoteMenu
		{
			get
			{
				return dictionary;
			}
		}

		internal string DisconnectForm
		{
			get
			{
				// null is passed as the default so that absence of the first entry can be
				// detected; the second entry is the fallback, and "" is returned when both are
				// missing.
				string file = dictionary.OpenDrive(VectorSiteAddinService.EditPlugin(141014), null);
				if (file == null)
				{
					file = dictionary.OpenDrive(VectorSiteAddinService.EditPlugin(173), "");
				}

				return file;
			}

			set
			{
				// Null and empty are both rejected, and a valid name is written to both F and UF.
				if (string.IsNullOrEmpty(value))
					throw new System.ArgumentNullException(VectorSiteAddinService.EditPlugin(198111));
				dictionary[MivaFen.Core.PdfNames.F] = new PdfCosString(value);
				dictionary[MivaFen.Core.PdfNames.UF] = new PdfCosString(value);
			}
		}

		internal string AddAddin
		{
			get
			{
				return dictionary.OpenDrive(VectorSiteAddinService.EditPlugin(134686), "");
			}

			set
			{
				// Assigning null removes the entry rather than storing an empty string.
				if (value != null)
				{
					dictionary[MivaFen.Core.PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					dictionary[MivaFen.Core.PdfNames.Desc] = null;
				}
			}
		}

		internal StubManagerAddinService ConnectPane
		{
			get
			{
				return embeddedFiles;
			}

			set
			{
				embeddedFiles = value;
				if (embeddedFiles != null)
				{
					dictionary[MivaFen.Core.PdfNames.EF] = embeddedFiles.QuoteMenu;
				}
				else
				{
					dictionary[MivaFen.Core.PdfNames.EF] = null;
				}
			}
		}
	}
}
