/*
 * Gives typed access to a portfolio collection dictionary: its View name, and its Sort, Schema and
 * Folders entries through wrapper objects. Each wrapper setter stores the wrapper in a field and
 * writes that wrapper's dictionary into the matching entry, or null when the wrapper is null, so
 * field and entry stay in step. The loading constructor builds wrappers only for entries that are
 * dictionaries, and both constructors end with a default folder present. CurrentDocument is held
 * only in a field and never reaches the dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Uwp
{
	internal class ProcessDictionary
	{
		private PdfCosDictionary dictionary;
		private PdfPortfolioItem currentDocument;
		private PdfPortfolioSortInformation sortInformation;
		private PdfPortfolioAttributeDefinitions schema;
		private PdfPortfolioFolder defaultFolder;
		
		internal ProcessDictionary()
		{
			this.dictionary = new PdfCosDictionary();
			this.dictionary[PdfNames.Type] = PdfNames.Collection;
			// Goes through the property so the new folder's dictionary is also written to the
			// Folders entry.
			this.DefaultFolder = new PdfPortfolioFolder();
		}

		internal ProcessDictionary(PdfCosDictionary cosDictionary)
		{
			this.dictionary = cosDictionary;

			PdfCosDictionary cosSort = cosDictionary[PdfNames.Sort] as PdfCosDictionary;
			if (cosSort != null)
			{
				this.sortInformation = new PdfPortfolioSortInformation(cosSort);
			}

			PdfCosDictionary cosSchema = cosDictionary[PdfNames.Schema] as PdfCosDictionary;
			if (cosSchema != null)
			{
				this.schema = new PdfPortfolioAttributeDefinitions(cosSchema);
			}

			PdfCosDictionary cosFolders = cosDictionary[PdfNames.Folders] as PdfCosDictionary;
			if (cosFolders != null)
			{
				// Sets the field directly because the entry already holds this dictionary.
				this.defaultFolder = new PdfPortfolioFolder(cosFolders);
			}
			else
			{
				// Goes through the property so the missing Folders entry is filled in.
				this.DefaultFolder = new PdfPortfolioFolder();
			}
		}

		internal PdfCosDictionary RebuildActivity
		{
			get
			{
				return this.dictionary;
			}
		}

		internal PdfPortfolioDisplayMode Mode
		{
			get
			{
				PdfPortfolioDisplayMode mode = PdfPortfolioDisplayMode.Details;
				// Any value other than the three names below leaves the result as Details.
				switch (this.dictionary.JoinForm("/View", "/D"))
				{
					case "/D":
						mode = PdfPortfolioDisplayMode.Details;
						break;
					case "/T":
						mode = PdfPortfolioDisplayMode.Tile;
						break;
					case "/H":
						mode = PdfPortfolioDisplayMode.Hidden;
						break;
				}

				return mode;
			}
			set
			{
				// Takes the enum member's first letter, for example Tile gives "/T", which matches
				// the getter's cases only while the members start with D, T and H.
				string viewMode = "/" + value.ToString().Substring(0, 1);
				this.dictionary[PdfNames.View] = PdfNames.GetMatchingName(viewMode);
			}
		}

		internal PdfPortfolioItem CurrentDocument
		{
			get
			{
				return this.currentDocument;
			}
			set
			{
				// Only the field changes; nothing is written to the dictionary.
				this.currentDocument = value;
			}
		}

		internal PdfPortfolioSortInformation Info
		{
			get
			{
				return this.sortInformation;
			}
			set
			{
				// Compares references, so reassigning the same instance writes nothing.
				if (this.sortInformation != value)
				{
					this.sortInformation = value;

					if (this.sortInformation != null)
					{
						this.dictionary[PdfNames.Sort] = this.sortInformation.UnregisterClient;
					}
					else
					{
						this.dictionary[PdfNames.Sort] = null;
					}
				}
			}
		}

		internal PdfPortfolioAttributeDefinitions Schema
		{
			get
			{
				return this.schema;
			}
			set
			{
				if (this.schema != value)
				{
					this.schema = value;

					if (this.schema != null)
					{
						this.dictionary[PdfNames.Schema] = this.schema.EnableClient;
					}
					else
					{
						this.dictionary[PdfNames.Schema] = null;
					}
				}
			}
		}

		internal PdfPortfolioFolder DefaultFolder
		{
			get
			{
				return this.defaultFolder;
			}
			set
			{
				// Same rule as Info: a null folder writes null to the Folders entry.
				if (this.defaultFolder != value)
				{
					this.defaultFolder = value;

					if (this.defaultFolder != null)
					{
						this.dictionary[PdfNames.Folders] = this.defaultFolder.RebuildActivity;
					}
					else
					{
						this.dictionary[PdfNames.Folders] = null;
					}
				}
			}
		}
	}
}
