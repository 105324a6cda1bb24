/*
 * Wraps a portfolio collection dictionary and keeps typed objects for its sort, schema and folder
 * entries in step with it. Each setter writes through to the dictionary only when the new object
 * differs by reference. For that reason, the constructor that reads an existing dictionary assigns
 * fields directly rather than rewriting entries already present.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Win
{
	internal class NodeDesigner
	{
		private PdfCosDictionary collectionDictionary;

		private PdfPortfolioItem initialItem;

		private PdfPortfolioSortInformation sortInformation;

		private PdfPortfolioAttributeDefinitions attributeDefinitions;

		private PdfPortfolioFolder rootFolder;

		/// <summary>
		/// Assigning through UncheckConnection rather than the field also stores the new folder's
		/// dictionary under Folders.
		/// </summary>
		internal NodeDesigner()
		{
			collectionDictionary = new PdfCosDictionary();
			collectionDictionary[PdfNames.Type] = PdfNames.Collection;

			UncheckConnection = new PdfPortfolioFolder();
		}

		internal NodeDesigner(PdfCosDictionary dictionary)
		{
			this.collectionDictionary = dictionary;

			var itemSortDictionary = dictionary[PdfNames.Sort] as PdfCosDictionary;
			if (itemSortDictionary != null)
			{
				sortInformation = new PdfPortfolioSortInformation(itemSortDictionary);
			}

			var itemSchemaDictionary = dictionary[PdfNames.Schema] as PdfCosDictionary;
			if (itemSchemaDictionary != null)
			{
				attributeDefinitions = new PdfPortfolioAttributeDefinitions(itemSchemaDictionary);
			}

			var folderDictionary = dictionary[PdfNames.Folders] as PdfCosDictionary;
			if (folderDictionary != null)
			{
				rootFolder = new PdfPortfolioFolder(folderDictionary);
			}
			else
			{
				// With no Folders entry, a new empty root folder is created and written into the
				// dictionary through the setter.
				UncheckConnection = new PdfPortfolioFolder();
			}
		}


		internal PdfCosDictionary ViewForm
		{
			get
			{
				return collectionDictionary;
			}
		}

		internal PdfPortfolioDisplayMode SearchContext
		{
			get
			{
				PdfPortfolioDisplayMode dstMode = PdfPortfolioDisplayMode.Details;

        // Reads the view entry with a fallback string; both the fallback and any value matching
        // none of the three cases resolve to Details.
        var srcMode = collectionDictionary.UnregisterTextFile(DeploymentList.DeleteControl(24461), DeploymentList.DeleteControl(23254));
        if (srcMode == DeploymentList.DeleteControl(23254))
				{
					dstMode = PdfPortfolioDisplayMode.Details;
				}
        else if (srcMode == DeploymentList.DeleteControl(23259))
				{
					dstMode = PdfPortfolioDisplayMode.Tile;
				}
        else if (srcMode == DeploymentList.DeleteControl(24472))
				{
					dstMode = PdfPortfolioDisplayMode.Hidden;
				}

				return dstMode;
			}
			set
			{
        // Builds the stored name from a fixed prefix plus the first letter of the enum member's
        // name, so Tile contributes "T" and Hidden contributes "H".
        var srcMode = DeploymentList.DeleteControl(525) + value.ToString().Substring(0, 1);
				collectionDictionary[PdfNames.View] = PdfNames.GetMatchingName(srcMode);
			}
		}

		/// <summary>
		/// Only held in the field; unlike the other properties it is never written into the
		/// dictionary.
		/// </summary>
		internal PdfPortfolioItem Allocate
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

		internal PdfPortfolioSortInformation EnableEmulator
		{
			get
			{
				return sortInformation;
			}
			set
			{
				// Reassigning the same instance does nothing; setting null assigns null to the
				// Sort entry.
				if (sortInformation != value)
				{
					sortInformation = value;
					if (sortInformation != null)
					{
						collectionDictionary[PdfNames.Sort] = sortInformation.DeleteControl;
					}
					else
					{
						collectionDictionary[PdfNames.Sort] = null;
					}
				}
			}
		}

		internal PdfPortfolioAttributeDefinitions CloseTextFile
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
						collectionDictionary[PdfNames.Schema] = attributeDefinitions.SelectConnection;
					}
					else
					{
						collectionDictionary[PdfNames.Schema] = null;
					}
				}
			}
		}

		internal PdfPortfolioFolder UncheckConnection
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
						collectionDictionary[PdfNames.Folders] = rootFolder.ViewForm;
					}
					else
					{
						collectionDictionary[PdfNames.Folders] = null;
					}
				}
			}
		}
	}
}
