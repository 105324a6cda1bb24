/*
 * Wraps a file specification dictionary, giving access to its file name, description and
 * embedded-files entry, and writes each change straight into that dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp;
internal class TemplateDesigner
{
	private PdfCosDictionary cosDictionary;
	private SelectionHelper embeddedFiles;

	/// <summary>
	/// A newly created dictionary is tagged /Type /Filespec. The other constructor builds the
	/// embedded-files helper only when /EF holds a dictionary.
	/// </summary>
	internal TemplateDesigner() : this(new PdfCosDictionaryContainer())
	{
		cosDictionary[PdfNames.Type] = PdfNames.Filespec;
	}

	internal TemplateDesigner(PdfCosDictionary cosDictionary)
	{
		this.cosDictionary = cosDictionary;
		var ef = cosDictionary[PdfNames.EF] as PdfCosDictionary;

		if (ef != null)
		{
			this.embeddedFiles = new SelectionHelper(ef);
		}

	}

	internal PdfCosDictionary IncreaseFunction => cosDictionary;

	internal string DisconnectProject
	{
		get
		{
			// Prefers /UF, falls back to /F, then to an empty string. The setter rejects null or
			// empty input and writes both keys.
			return cosDictionary.ExitReference("/UF",
				cosDictionary.ExitReference("/F", ""));
		}
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException("FileName");
			}

			cosDictionary[PdfNames.F] = new PdfCosString(value);
			cosDictionary[PdfNames.UF] = new PdfCosString(value);
		}
	}

	internal string SaveIcon
	{
		get => cosDictionary.ExitReference("/Desc", "");
		set
		{
			if (value != null)
			{
				cosDictionary[PdfNames.Desc] = new PdfCosString(value);
			}
			else
			{
				// A null description is stored as null under /Desc.
				cosDictionary[PdfNames.Desc] = null;
			}

		}
	}

	internal SelectionHelper DeleteNetwork
	{
		get => this.embeddedFiles;
		set
		{
			// The field and /EF are always set together, so a null helper also puts null under
			// /EF.
			this.embeddedFiles = value;

			if (this.embeddedFiles != null)
			{
				cosDictionary[PdfNames.EF] = this.embeddedFiles.IncreaseFunction;
			}
			else
			{
				cosDictionary[PdfNames.EF] = null;
			}

		}
	}
}
