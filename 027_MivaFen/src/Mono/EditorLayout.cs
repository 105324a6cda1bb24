/*
 * Wraps a PDF file-specification dictionary and exposes its file name, description and
 * embedded-file entry as properties that write straight back into that dictionary. The
 * parameterless constructor creates a new dictionary typed as Filespec. The other constructor
 * adopts an existing dictionary and wraps its EF entry in a PageStream when that entry is a
 * dictionary.
 */
using System;

namespace MivaFen.Mono
{
	internal class EditorLayout
	{
		#region Fields

		private Core.Cos.PdfCosDictionary dictionary;

		private PageStream embeddedFiles;

		#endregion

		#region Constructors

		internal EditorLayout() : this(new Core.Cos.PdfCosDictionaryContainer())
		{
			dictionary[Core.PdfNames.Type] = Core.PdfNames.Filespec;
		}

		internal EditorLayout(Core.Cos.PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			var dict = dictionary[Core.PdfNames.EF] as Core.Cos.PdfCosDictionary;
			if (dict != null)
				embeddedFiles = new PageStream(dict);
		}

		#endregion

		internal Core.Cos.PdfCosDictionary ClearPlugin
		{
			get { return dictionary; }
		}

		internal string OpenPackage
		{
			get
			{
				// Looks up one key first and falls back to a second key, which defaults to an
				// empty string, when the first is missing.
				var filename = dictionary.ReplaceSolution(EmulatorEventArgs.EditComponent(456), null);
				if (filename == null) filename = dictionary.ReplaceSolution(EmulatorEventArgs.EditComponent(463), "");
				return filename;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException(EmulatorEventArgs.EditComponent(468));
				// The same name is written to both F and UF so the two entries stay equal.
				dictionary[Core.PdfNames.F] = new Core.Cos.PdfCosString(value);
				dictionary[Core.PdfNames.UF] = new Core.Cos.PdfCosString(value);
			}
		}

		internal string FormatActivity
		{
			get { return dictionary.ReplaceSolution(EmulatorEventArgs.EditComponent(485), ""); }
			set
			{
				if (value != null)
				{
					dictionary[Core.PdfNames.Desc] = new Core.Cos.PdfCosString(value);
				}
				else
				{
					dictionary[Core.PdfNames.Desc] = null;
				}
			}
		}

		internal PageStream SearchTemplate
		{
			get { return embeddedFiles; }
			set
			{
				embeddedFiles = value;
				// Keeps the EF entry in step with the wrapper; a null value sets the entry to
				// null.
				if (embeddedFiles != null)
					dictionary[Core.PdfNames.EF] = embeddedFiles.ClearPlugin;
				else
					dictionary[Core.PdfNames.EF] = null;
			}
		}
	}
}
