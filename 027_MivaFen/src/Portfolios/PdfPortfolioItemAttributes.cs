using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents item attributes object.
	/// </summary>
	public class PdfPortfolioItemAttributes
	{
		private PdfCosDictionary dictionary;

		/// <summary>
		/// Initializes new instance of PdfPortfolioItemAttributes class.
		/// </summary>
		public PdfPortfolioItemAttributes()
		{
			dictionary = new PdfCosDictionary();

			dictionary[PdfNames.Type] = PdfNames.CollectionItem;
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolioItemAttributes class.
		/// </summary>
		/// <param name="dictionary">Dictionary object.</param>
		internal PdfPortfolioItemAttributes(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		/// <summary>
		/// Gets the underlying dictionary.
		/// </summary>
		internal PdfCosDictionary CloneDirectory => dictionary;

		/// <summary>
		/// Gets of sets attribute value.
		/// </summary>
		/// <param name="attributeKey">Attribute key.</param>
		/// <returns>Attribute value.</returns>
		public PdfCosObject this[string attributeKey]

		{
			get
			{
				if (string.IsNullOrEmpty(attributeKey))
				{
					throw new ArgumentNullException("attributeKey", "attributeKey can't be null or empty string.");
				}

				// Same key encoding as the schema indexer, so item values line up with their
				// attribute definitions.
				attributeKey = "/" + ComponentTable.ListPage(attributeKey);

				return dictionary[attributeKey];
			}
			set
			{
				if (string.IsNullOrEmpty(attributeKey))
				{
					throw new ArgumentNullException("attributeKey", "attributeKey can't be null or empty string.");
				}

				// Guards the item dictionary's Type entry; checked before encoding.
				if (attributeKey == "Type")
				{
					throw new ArgumentException("attributeKey can't be equal to \"Type\"", "attributeKey");
				}

				attributeKey = "/" + ComponentTable.ListPage(attributeKey);

				if (value != null)
				{
					dictionary[attributeKey] = value;
				}
				else
				{
					// Assigning null deletes the attribute instead of storing a null value.
					dictionary.FindDeployment(attributeKey);
				}
			}
		}

		/// <summary>
		/// Gets all keys.
		/// </summary>
		public string[] Keys
		{
			get
			{
				List<string> result = new List<string>();
				string[] keys = dictionary.Keys;
				int i;
				for (i = 0; i < keys.Length; i++)
				{
					// Filters out the internal "/Type" key; any other key is
					// still returned.
					if (keys[i] != "/Type")
					{
						string item = ComponentTable.DisconnectFile(keys[i].Substring(1));
						result.Add(item);
					}
				}

				return result.ToArray();
			}
		}
	}
}
