/*
 * Keeps a portfolio collection dictionary in step with typed wrappers for its sort, schema and
 * folder entries. One constructor builds a new dictionary typed as a collection. The other wraps
 * an existing dictionary and turns any sort, schema and folders sub-dictionaries into wrapper
 * objects. The wrapper setters write the wrapper's own dictionary, or null, back under the
 * matching key. The view mode is read from and written to the dictionary on every access, while
 * the initial item lives only in its field.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Represents a portfolio collection.
	/// </summary>
	internal class DriveHelper
	{
		/// <summary>
		/// Assigning through PrintDisk rather than the field also stores the new folder's
		/// dictionary under the Folders key, so a fresh collection starts with an empty root folder
		/// entry.
		/// </summary>
		internal DriveHelper()
		{
			this.dictionary = new MivaFen.Core.Cos.PdfCosDictionary();
			this.dictionary[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Collection;
			this.PrintDisk = new MivaFen.Portfolios.PdfPortfolioFolder();
		}


		/// <summary>
		/// Sort and schema are assigned to the fields directly, so their entries are read but not
		/// rewritten. An entry that is missing or is not a dictionary leaves the field null.
		/// </summary>
		internal DriveHelper(MivaFen.Core.Cos.PdfCosDictionary collectionDictionary)
		{
			this.dictionary = collectionDictionary;

			MivaFen.Core.Cos.PdfCosDictionary sortDictionary = this.dictionary[MivaFen.Core.PdfNames.Sort] as MivaFen.Core.Cos.PdfCosDictionary;
			if (sortDictionary != null)
			{
				this.sortInformation = new MivaFen.Portfolios.PdfPortfolioSortInformation(sortDictionary);
			}

			MivaFen.Core.Cos.PdfCosDictionary schemaDictionary = this.dictionary[MivaFen.Core.PdfNames.Schema] as MivaFen.Core.Cos.PdfCosDictionary;
			if (schemaDictionary != null)
			{
				this.schema = new MivaFen.Portfolios.PdfPortfolioAttributeDefinitions(schemaDictionary);
			}

			MivaFen.Core.Cos.PdfCosDictionary foldersDictionary = this.dictionary[MivaFen.Core.PdfNames.Folders] as MivaFen.Core.Cos.PdfCosDictionary;
			if (foldersDictionary != null)
			{
				this.folder = new MivaFen.Portfolios.PdfPortfolioFolder(foldersDictionary);
			}
			else
			{
				// With no folders dictionary present, the setter adds an empty folder to the
				// caller's dictionary, so wrapping an existing collection can change it.
				this.PrintDisk = new MivaFen.Portfolios.PdfPortfolioFolder();
			}
		}


		private MivaFen.Core.Cos.PdfCosDictionary dictionary;


		/// <summary>
		/// Returns the live dictionary, so edits made through it do not update the wrapper fields.
		/// </summary>
		internal MivaFen.Core.Cos.PdfCosDictionary ShowCondition
		{
			get { return this.dictionary; }
		}


		/// <summary>
		/// Gets or sets the collection initial view mode.
		/// </summary>
		/// <remarks>The initial view mode of the collection.</remarks>
		internal MivaFen.Portfolios.PdfPortfolioDisplayMode ProcessAssistant
		{
			get
			{
				// Details is the fallback for two cases. A missing entry yields the default passed
				// to ReduceStore, which is the first code tested. An unrecognised code matches no
				// branch.
				MivaFen.Portfolios.PdfPortfolioDisplayMode displayMode = MivaFen.Portfolios.PdfPortfolioDisplayMode.Details; // default;

				string viewModeAbbreviation = this.dictionary.ReduceStore(MivaFen.FunctionContext.SearchEditor(26051), MivaFen.FunctionContext.SearchEditor(23570));

				if (viewModeAbbreviation == MivaFen.FunctionContext.SearchEditor(23570))
				{
					displayMode = MivaFen.Portfolios.PdfPortfolioDisplayMode.Details;
				}
				else if (viewModeAbbreviation == MivaFen.FunctionContext.SearchEditor(23575))
				{
					displayMode = MivaFen.Portfolios.PdfPortfolioDisplayMode.Tile;
				}
				else if (viewModeAbbreviation == MivaFen.FunctionContext.SearchEditor(26062))
				{
					displayMode = MivaFen.Portfolios.PdfPortfolioDisplayMode.Hidden;
				}

				return displayMode;
			}
			set
			{
				// The stored name is a fixed prefix plus the first letter of the enum member name:
				// Tile adds "T" and Hidden adds "H". GetMatchingName then turns that text into the
				// name object.
				string viewModeAbbreviation = MivaFen.FunctionContext.SearchEditor(202) + value.ToString().Substring(0, 1);

				this.dictionary[MivaFen.Core.PdfNames.View] = MivaFen.Core.PdfNames.GetMatchingName(viewModeAbbreviation);
			}
		}


		/// <summary>
		/// Held only in memory; nothing here writes it to the collection dictionary.
		/// </summary>
		private MivaFen.Portfolios.PdfPortfolioItem initialItem;


		/// <summary>
		/// Gets or sets the initial component.
		/// </summary>
		internal MivaFen.Portfolios.PdfPortfolioItem PublishComponent
		{
			get { return this.initialItem; }
			set { this.initialItem = value; }
		}


		private MivaFen.Portfolios.PdfPortfolioSortInformation sortInformation;


		/// <summary>
		/// Gets or sets the sort control of the collection.
		/// </summary>
		internal MivaFen.Portfolios.PdfPortfolioSortInformation BatchBuildPage
		{
			get { return this.sortInformation; }
			set
			{
				// The reference comparison skips the write when the same wrapper is assigned
				// again. Assigning null puts null under the Sort key.
				if (this.sortInformation != value)
				{
					this.sortInformation = value;

					if (this.sortInformation != null)
					{
						this.dictionary[MivaFen.Core.PdfNames.Sort] = this.sortInformation.SearchEditor;
					}
					else
					{
						this.dictionary[MivaFen.Core.PdfNames.Sort] = null;
					}
				}
			}
		}


		private MivaFen.Portfolios.PdfPortfolioAttributeDefinitions schema;


		/// <summary>
		/// Gets or sets the collection schema.
		/// </summary>
		internal MivaFen.Portfolios.PdfPortfolioAttributeDefinitions SelectControl
		{
			get { return this.schema; }
			set
			{
				// Follows the same pattern as the sort setter, storing the schema's SortAddin
				// dictionary under the Schema key.
				if (this.schema != value)
				{
					this.schema = value;

					if (this.schema != null)
					{
						this.dictionary[MivaFen.Core.PdfNames.Schema] = schema.SortAddin;
					}
					else
					{
						this.dictionary[MivaFen.Core.PdfNames.Schema] = null;
					}
				}
			}
		}


		private MivaFen.Portfolios.PdfPortfolioFolder folder;


		/// <summary>
		/// Gets or sets the folders of the collection.
		/// </summary>
		internal MivaFen.Portfolios.PdfPortfolioFolder PrintDisk
		{
			get { return this.folder; }
			set
			{
				if (this.folder != value)
				{
					this.folder = value;

					if (this.folder != null)
					{
						this.dictionary[MivaFen.Core.PdfNames.Folders] = this.folder.ShowCondition;
					}
					else
					{
						this.dictionary[MivaFen.Core.PdfNames.Folders] = null;
					}
				}
			}
		}
	}
}
