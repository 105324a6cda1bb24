/*
 * Wraps a portfolio collection dictionary and keeps typed objects for its sort, schema and folder
 * entries in step with it. Each of those setters stores the object and writes its dictionary, or
 * null, under the matching key; assigning the same reference again does nothing. The view mode is
 * read and written straight from a name in the dictionary. EditNetwork lives only in its field and
 * is never written to the dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Win
{
	internal class StoreOptionsAddinService
	{
		private PdfCosDictionary collectionDictionary;

		private PdfPortfolioItem initialItem;

		private PdfPortfolioSortInformation sortInformation;

		private PdfPortfolioAttributeDefinitions attributeDefinitions;

		private PdfPortfolioFolder rootFolder;

		internal PdfCosDictionary ConnectPane => collectionDictionary;

		internal PdfPortfolioDisplayMode FormatConfig
		{
			get
			{
				PdfPortfolioDisplayMode result = PdfPortfolioDisplayMode.Details;
				// A missing entry falls back to the string from EditPlugin(193), the value tested
				// first, so it reads as Details; unrecognized names also give Details.
				string viewName = collectionDictionary.OpenDrive(VectorSiteAddinService.EditPlugin(141290), VectorSiteAddinService.EditPlugin(193));
				if (!(viewName == VectorSiteAddinService.EditPlugin(193)))
				{
					if (viewName == VectorSiteAddinService.EditPlugin(1227))
					{
						return PdfPortfolioDisplayMode.Tile;
					}
					if (viewName == VectorSiteAddinService.EditPlugin(4874))
					{
						return PdfPortfolioDisplayMode.Hidden;
					}
					return result;
				}
				return PdfPortfolioDisplayMode.Details;
			}
			set
			{
				// The stored name is the string from EditPlugin(340) plus the first letter of the
				// mode's name, so Tile gives that prefix plus "T".
				string viewName = VectorSiteAddinService.EditPlugin(340) + value.ToString().Substring(0, 1);
				collectionDictionary[PdfNames.View] = PdfNames.GetMatchingName(viewName);
			}
		}

		internal PdfPortfolioItem EditNetwork
		{
			get
			{
				return initialItem;
			}
			set
			{
				initialItem = value;
			}
		}

		internal PdfPortfolioSortInformation ChangeIcon
		{
			get
			{
				return sortInformation;
			}
			set
			{
				if (sortInformation != value)
				{
					sortInformation = value;
					if (sortInformation != null)
					{
						collectionDictionary[PdfNames.Sort] = sortInformation.EditPlugin;
					}
					else
					{
						collectionDictionary[PdfNames.Sort] = null;
					}
				}
			}
		}

		internal PdfPortfolioAttributeDefinitions Unregister
		{
			get
			{
				return attributeDefinitions;
			}
			set
			{
				if (attributeDefinitions != value)
				{
					attributeDefinitions = value;
					if (attributeDefinitions != null)
					{
						collectionDictionary[PdfNames.Schema] = attributeDefinitions.QuoteMenu;
					}
					else
					{
						collectionDictionary[PdfNames.Schema] = null;
					}
				}
			}
		}

		internal PdfPortfolioFolder ExitImage
		{
			get
			{
				return rootFolder;
			}
			set
			{
				if (rootFolder != value)
				{
					rootFolder = value;
					if (rootFolder != null)
					{
						collectionDictionary[PdfNames.Folders] = rootFolder.ConnectPane;
					}
					else
					{
						collectionDictionary[PdfNames.Folders] = null;
					}
				}
			}
		}

		/// <summary>
		/// A new dictionary gets Type Collection, and the root folder is assigned through ExitImage
		/// so that its dictionary is stored under Folders.
		/// </summary>
		internal StoreOptionsAddinService()
		{
			collectionDictionary = new PdfCosDictionary();
			collectionDictionary[PdfNames.Type] = PdfNames.Collection;
			ExitImage = new PdfPortfolioFolder();
		}

		internal StoreOptionsAddinService(PdfCosDictionary dictionary)
		{
			// Existing entries are wrapped directly into the fields without writing back; only a
			// missing Folders dictionary is created through ExitImage, which adds it.
			this.collectionDictionary = dictionary;
			if (dictionary[PdfNames.Sort] is PdfCosDictionary sortDictionary)
			{
				sortInformation = new PdfPortfolioSortInformation(sortDictionary);
			}
			if (dictionary[PdfNames.Schema] is PdfCosDictionary schemaDictionary)
			{
				attributeDefinitions = new PdfPortfolioAttributeDefinitions(schemaDictionary);
			}
			if (dictionary[PdfNames.Folders] is PdfCosDictionary folderDictionary)
			{
				rootFolder = new PdfPortfolioFolder(folderDictionary);
			}
			else
			{
				ExitImage = new PdfPortfolioFolder();
			}
		}
	}
}
