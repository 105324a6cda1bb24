/*
 * Wraps a PDF COS dictionary of type Collection and exposes its view mode and its sort, schema and
 * folder sub-dictionaries as typed objects. A new dictionary can be built, or an existing one
 * adopted. Each typed setter writes the matching sub-dictionary back into that same dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Xamarin.iOS
{
	internal class MemoryLoader
	{
		private PdfCosDictionary uriCollection;

		private PdfPortfolioItem containerCache;

		private PdfPortfolioSortInformation filterInitialized;

		private PdfPortfolioAttributeDefinitions nextVersion;

		private PdfPortfolioFolder addressMap;

		internal PdfCosDictionary OpenStream => uriCollection;

		internal PdfPortfolioDisplayMode CloneActivator
		{
			get
			{
				// Details is the result for the first compared string and for any value that
				// matches none of the three.
				PdfPortfolioDisplayMode result = PdfPortfolioDisplayMode.Details;
				string text = uriCollection.Test(ComponentService.CheckConnection(26103), ComponentService.CheckConnection(23907));
				if (!(text == ComponentService.CheckConnection(23907)))
				{
					if (text == ComponentService.CheckConnection(23912))
					{
						result = PdfPortfolioDisplayMode.Tile;
					}
					else if (text == ComponentService.CheckConnection(26114))
					{
						result = PdfPortfolioDisplayMode.Hidden;
					}
				}
				else
				{
					result = PdfPortfolioDisplayMode.Details;
				}
				return result;
			}
			set
			{
				// The name is a fixed prefix plus the first letter of the enum member name. For
				// example, Tile adds "T" and Hidden adds "H", so members must start with distinct
				// letters.
				string tempVar = ComponentService.CheckConnection(131) + value.ToString().Substring(0, 1);
				uriCollection[PdfNames.View] = PdfNames.GetMatchingName(tempVar);
			}
		}

		/// <summary>
		/// This value is held only in memory; unlike the other properties, it writes nothing into
		/// the dictionary.
		/// </summary>
		internal PdfPortfolioItem NavigateAssembly
		{
			get
			{
				return containerCache;
			}
			set
			{
				containerCache = value;
			}
		}

		internal PdfPortfolioSortInformation SearchTreeNode
		{
			get
			{
				return filterInitialized;
			}
			set
			{
				// The entry is rewritten only when a different object is assigned, and assigning
				// null clears the Sort entry. Schema and Folders below follow the same pattern.
				if (filterInitialized != value)
				{
					filterInitialized = value;
					if (filterInitialized != null)
					{
						uriCollection[PdfNames.Sort] = filterInitialized.CheckConnection;
					}
					else
					{
						uriCollection[PdfNames.Sort] = null;
					}
				}
			}
		}

		internal PdfPortfolioAttributeDefinitions FreePane
		{
			get
			{
				return nextVersion;
			}
			set
			{
				if (nextVersion != value)
				{
					nextVersion = value;
					if (nextVersion != null)
					{
						uriCollection[PdfNames.Schema] = nextVersion.SavePartition;
					}
					else
					{
						uriCollection[PdfNames.Schema] = null;
					}
				}
			}
		}

		internal PdfPortfolioFolder ConnectPage
		{
			get
			{
				return addressMap;
			}
			set
			{
				if (addressMap != value)
				{
					addressMap = value;
					if (addressMap != null)
					{
						uriCollection[PdfNames.Folders] = addressMap.OpenStream;
					}
					else
					{
						uriCollection[PdfNames.Folders] = null;
					}
				}
			}
		}

		internal MemoryLoader()
		{
			// The root folder is assigned through the property, so its dictionary is stored under
			// Folders.
			uriCollection = new PdfCosDictionary();
			uriCollection[PdfNames.Type] = PdfNames.Collection;
			ConnectPage = new PdfPortfolioFolder();
		}

		internal MemoryLoader(PdfCosDictionary uriCollection)
		{
			this.uriCollection = uriCollection;
			// Fields are set directly here, so the existing Sort and Schema entries are wrapped
			// without being written back.
			PdfCosDictionary pdfCosDictionary = uriCollection[PdfNames.Sort] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				filterInitialized = new PdfPortfolioSortInformation(pdfCosDictionary);
			}
			PdfCosDictionary pdfCosDictionary2 = uriCollection[PdfNames.Schema] as PdfCosDictionary;
			if (pdfCosDictionary2 != null)
			{
				nextVersion = new PdfPortfolioAttributeDefinitions(pdfCosDictionary2);
			}
			PdfCosDictionary pdfCosDictionary3 = uriCollection[PdfNames.Folders] as PdfCosDictionary;
			if (pdfCosDictionary3 != null)
			{
				addressMap = new PdfPortfolioFolder(pdfCosDictionary3);
			}
			else
			{
				// With no Folders entry, a new root folder is created through the property, which
				// adds it to the passed-in dictionary.
				ConnectPage = new PdfPortfolioFolder();
			}
		}
	}
}
