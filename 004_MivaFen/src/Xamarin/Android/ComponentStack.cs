/*
 * Wraps a PDF dictionary describing a file specification and exposes its file name, description
 * and embedded-file subdictionary as properties that read and write the dictionary's entries
 * directly. The parameterless constructor creates a new dictionary typed as a file specification.
 * The other constructor adopts an existing dictionary and wraps any EF subdictionary it already
 * holds.
 */
namespace MivaFen.Xamarin.Android
{
	using System;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal class ComponentStack
	{
		private PdfCosDictionary dictionary;

		private TemplateInvoker embeddedFiles;

		internal ComponentStack()
			: this(new PdfCosDictionaryContainer())
		{
			// The chained constructor has already assigned dictionary, and a new dictionary has no
			// EF entry, so embeddedFiles stays null.
			this.dictionary[PdfNames.Type] = PdfNames.Filespec;
		}

		internal ComponentStack(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			PdfCosDictionary pdfCosDictionary = dictionary[PdfNames.EF] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				embeddedFiles = new TemplateInvoker(pdfCosDictionary);
			}
		}

		internal PdfCosDictionary FormatMethod
		{
			get
			{
				return dictionary;
			}
		}

		internal string EditActivator
		{
			get
			{
				string text = dictionary.FindAction(PaneSettings.FormatMethod(456), null);
				if (text == null)
				{
					// Falls back to a second key when the first is absent, and returns an empty
					// string if neither key exists.
					text = dictionary.FindAction(PaneSettings.FormatMethod(463), "");
				}
				return text;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(PaneSettings.FormatMethod(468));
				}
				// The same name is written to both F and UF.
				dictionary[PdfNames.F] = new PdfCosString(value);
				dictionary[PdfNames.UF] = new PdfCosString(value);
			}
		}

		internal string ExitConfig
		{
			get
			{
				return dictionary.FindAction(PaneSettings.FormatMethod(485), "");
			}
			set
			{
				if (value != null)
				{
					dictionary[PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					dictionary[PdfNames.Desc] = null;
				}
			}
		}

		internal TemplateInvoker SplitTemplate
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
					dictionary[PdfNames.EF] = embeddedFiles.FormatMethod;
				}
				else
				{
					dictionary[PdfNames.EF] = null;
				}
			}
		}
	}
}
