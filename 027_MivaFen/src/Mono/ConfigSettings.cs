using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	/// <summary>
	/// Represents PDF file specification dictionary.
	/// </summary>
	internal class ConfigSettings
	{
		private PdfCosDictionary dictionary;
		private SymbolDictionary embeddedFiles;
		/// <summary>
		/// Initializes new instance of class ConfigSettings.
		/// </summary>
		internal ConfigSettings()
			: this(new PdfCosDictionaryContainer())
		{
			// Only the parameterless path sets Type to Filespec; a dictionary passed to the other
			// constructor keeps whatever Type it already has.
			dictionary[PdfNames.Type] = PdfNames.Filespec;
		}

		/// <summary>
		/// Initializes new instance of class ConfigSettings from file specification dictionary.
		/// </summary>
		/// <param name="dictionary">File specification dictionary.</param>
		internal ConfigSettings(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;

            // EF is wrapped only when it is a dictionary; if it is absent or another kind of
            // object, ListPage starts as null.
            PdfCosDictionary embeddedFilesDictionary = dictionary[PdfNames.EF] as PdfCosDictionary;
			if (embeddedFilesDictionary != null)
			{
				this.embeddedFiles = new SymbolDictionary(embeddedFilesDictionary);
			}
		}

		/// <summary>
		/// Gets dictionary encapsulated by current object.
		/// </summary>
		internal PdfCosDictionary Register
		{
			get
			{
				return dictionary;
			}
		}

		/// <summary>
		/// Gets or sets full path to the file. The path must be absolute and UNIX-style (forward slashes (/) for separating elements).
		/// </summary>
		internal string DeployDatabase
		{
			get
			{
                // The first lookup yields null when its key is absent, so a second key is tried,
                // and the getter returns an empty string rather than null when neither is present.
                string filePath = dictionary.ViewCommand(ClientSettings.CloneDirectory(456), null);
                if (filePath == null)
                {
                    filePath = dictionary.ViewCommand(ClientSettings.CloneDirectory(463), "");
                }

                return filePath;
			}

			set
			{
                if (string.IsNullOrEmpty(value))
				{
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(468));
				}

                // F and UF always receive the same path, so readers of either entry see it.
                dictionary[PdfNames.F] = new PdfCosString(value);
                dictionary[PdfNames.UF] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets description of a file.
		/// </summary>
		internal string AddOutline
		{
			get
			{
                return dictionary.ViewCommand(ClientSettings.CloneDirectory(485), "");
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

		/// <summary>
		/// Gets or sets external stream dictionary.
		/// </summary>
		internal SymbolDictionary ListPage
		{
			get
			{
				return embeddedFiles;
			}

			set
			{
				embeddedFiles = value;

				// The EF entry is rewritten on every set so it stays in step with the wrapper,
				// including writing null when the wrapper is null.
				if (embeddedFiles != null)
				{
					dictionary[PdfNames.EF] = embeddedFiles.Register;
				}
				else
				{
					dictionary[PdfNames.EF] = null;
				}
			}
		}
	}
}
