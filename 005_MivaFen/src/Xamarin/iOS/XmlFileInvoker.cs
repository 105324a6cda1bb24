/*
 * Wraps a file specification dictionary. The name is read from UF with F as the fallback and is
 * written to both. The description lives under Desc. The EF sub-dictionary is held as an
 * AspectResolver, which its setter keeps in step with the EF entry.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class XmlFileInvoker
	{
		PdfCosDictionary cosDictionary;
		AspectResolver embeddedFiles;

		internal XmlFileInvoker()
			: this(new PdfCosDictionaryContainer())
		{
			cosDictionary[PdfNames.Type] = PdfNames.Filespec;
		}

		internal XmlFileInvoker(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;

			// embedded file streams

			PdfCosDictionary embeddedFilesCosDictionary = cosDictionary[PdfNames.EF] as PdfCosDictionary;

			if (embeddedFilesCosDictionary != null)
			{
				embeddedFiles = new AspectResolver(embeddedFilesCosDictionary);
			}
		}

		internal PdfCosDictionary DisconnectForm { get { return cosDictionary; } }

		internal string ResolveServer
		{
			get
			{
				// UF is preferred; F is read only when ReplaceContext gives null for UF.
				string info = cosDictionary.ReplaceContext("UF", null);

				if (info == null)
				{
					info = cosDictionary.ReplaceContext("F", "");
				}

				return info;
			}

			set
			{
				// Null and empty names throw. The same text goes to both F and UF, so either
				// lookup in the getter finds it.
				if (string.IsNullOrEmpty(value)) { throw new ArgumentNullException("value"); }

				cosDictionary[PdfNames.F] = new PdfCosString(value);
				cosDictionary[PdfNames.UF] = new PdfCosString(value);
			}
		}

		internal string EditAspect
		{
			get { return cosDictionary.ReplaceContext("Desc", ""); }
			set
			{
				if (value != null)
				{
					cosDictionary[PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					cosDictionary[PdfNames.Desc] = null;
				}
			}
		}

		internal AspectResolver DeleteAddin
		{
			get { return embeddedFiles; }
			set
			{
				embeddedFiles = value;

				if (embeddedFiles != null)
				{
					cosDictionary[PdfNames.EF] = embeddedFiles.DisconnectForm;
				}
				else
				{
					cosDictionary[PdfNames.EF] = null;
				}
			}
		}
	}
}
