/*
 * Wraps a portfolio collection dictionary, either a new one typed as a collection or one read from
 * a document, and exposes its view mode, sort, schema and folder tree as objects. Sort, attribute
 * definitions and folders are cached in fields. Their setters replace the field and also write or
 * remove the matching dictionary entry, so the two stay in step. The initial document is held only
 * in its field.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	internal class PdfCollection
	{
		private PdfCosDictionary node;
		private PdfPortfolioItem initialDocument;
		private PdfPortfolioSortInformation sort;
		private PdfPortfolioAttributeDefinitions attributeDefinitions;
		private PdfPortfolioFolder folders;

		internal PdfCollection()
		{
			node = new PdfCosDictionary();
			node[PdfNames.Type] = PdfNames.Collection;

			// Goes through the setter so the new root folder's node is also stored under the
			// Folders entry.
			Folders = new PdfPortfolioFolder();
		}

		internal PdfCollection(PdfCosDictionary node)
		{
			this.node = node;
			PdfCosDictionary sortNode = node[PdfNames.Sort] as PdfCosDictionary;
			if (sortNode != null)
			{
				sort = new PdfPortfolioSortInformation(sortNode);
			}

			PdfCosDictionary schemaNode = node[PdfNames.Schema] as PdfCosDictionary;
			if (schemaNode != null)
			{
				attributeDefinitions = new PdfPortfolioAttributeDefinitions(schemaNode);
			}

			PdfCosDictionary foldersNode = node[PdfNames.Folders] as PdfCosDictionary;
			if (foldersNode != null)
			{
				// Assigned to the field directly because this dictionary already sits under
				// Folders in the node.
				folders = new PdfPortfolioFolder(foldersNode);
			}
			else
            {
				// A collection without a Folders entry gets an empty root folder, and the setter
				// adds it to the dictionary.
				Folders = new PdfPortfolioFolder();
			}
		}

		internal PdfCosDictionary Node
		{
			get
			{
				return node;
			}
		}

		internal PdfPortfolioDisplayMode DisplayMode
		{
			get
			{
				PdfPortfolioDisplayMode dispMode = PdfPortfolioDisplayMode.Details;

			    // A missing View entry reads as D, so both an absent entry and an unrecognised
			    // name come back as Details.
			    string nameValue = node.GetNameValue(PdfNames.View, PdfNames.D);
			    if (nameValue == PdfNames.D)
			    {
			        dispMode = PdfPortfolioDisplayMode.Details;
			    }
			    else if (nameValue == PdfNames.T)
			    {
			        dispMode = PdfPortfolioDisplayMode.Tile;
			    }
			    else if (nameValue == PdfNames.H)
			    {
			        dispMode = PdfPortfolioDisplayMode.Hidden;
			    }

			    return dispMode;
			}
			set
			{
				// Builds the name from the first letter of the enum member, so Tile gives the
				// prefix plus "T", which is the code the getter reads back.
				string val = PdfNames.NamePrefix + value.ToString().Substring(0, 1);
				node[PdfNames.View] = PdfNames.GetMatchingName(val);
			}
		}

		internal PdfPortfolioItem InitialDocument
		{
			get
			{
				return initialDocument;
			}
			set
			{
				initialDocument = value;
			}
		}

		internal PdfPortfolioSortInformation Sort
		{
			get
			{
				return sort;
			}
			set
			{
				// Assigning the same instance again does nothing, and null removes the Sort entry.
				if (sort != value)
				{
					sort = value;

					if (sort != null)
					{
						node[PdfNames.Sort] = sort.Node;
					}
					else
					{
						node[PdfNames.Sort] = null;
					}
				}
			}
		}

		internal PdfPortfolioAttributeDefinitions AttributeDefinitions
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
						node[PdfNames.Schema] = attributeDefinitions.Dictionary;
					}
					else
					{
						node[PdfNames.Schema] = null;
					}
				}
			}
		}

		internal PdfPortfolioFolder Folders
		{
			get
			{
				return folders;
			}
			set
			{
				if (folders != value)
				{
					folders = value;

					if (folders != null)
					{
						node[PdfNames.Folders] = folders.Node;
					}
					else
					{
						node[PdfNames.Folders] = null;
					}
				}
			}
		}
	}
}
