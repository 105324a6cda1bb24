using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a collection of attributes associated with the embedded file object.
	/// </summary>
	public class PdfPortfolioItemAttributes
	{
		private PdfCosDictionary attributes;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPortfolioItemAttributes"/> class.
		/// </summary>
		public PdfPortfolioItemAttributes()
		{
			this.attributes = new PdfCosDictionary();
			this.attributes[PdfNames.Type] = PdfNames.CollectionItem;
		}

		internal PdfPortfolioItemAttributes(PdfCosDictionary cosAttributes)
		{
			this.attributes = cosAttributes;
		}

		internal PdfCosDictionary UnregisterClient
		{
			get
			{
				return this.attributes;
			}
		}

		/// <summary>
		/// Gets or sets value of the attribute with the specified key.
		/// </summary>
		/// <param name="attributeKey">Attribute key to get or set.</param>
		/// <returns>Value of the attribute with the specified key.</returns>
		public PdfCosObject this[string attributeKey]
		{
			get
			{
				if (string.IsNullOrEmpty(attributeKey))
				{
					throw new ArgumentNullException("attributeKey", "Attribute key cannot be null or empty.");
				}

				// The caller's key is encoded and prefixed with "/" to form a name key; Keys
				// reverses this step.
				attributeKey = "/" + TeltanexQueue.HideRegistry(attributeKey);

				return this.attributes[attributeKey];
			}
			set
			{
				if (string.IsNullOrEmpty(attributeKey))
				{
					throw new ArgumentNullException("attributeKey", "Attribute key cannot be null or empty.");
				}

				// Only the raw key "Type" is rejected, because the dictionary already uses /Type
				// to mark its own kind.
				if (attributeKey == "Type")
				{
					throw new ArgumentException("'Type' is a reserved key, it cannot be used as an attribute key.", "attributeKey");
				}

				attributeKey = "/" + TeltanexQueue.HideRegistry(attributeKey);

				if (value != null)
				{
					this.attributes[attributeKey] = value;
				}
				else
				{
					// Assigning null deletes the attribute rather than storing a null value.
					this.attributes.SaveConfig(attributeKey);
				}
			}
		}

		/// <summary>
		/// Gets attribute keys.
		/// </summary>
		public string[] Keys
		{
			get
			{
				List<string> keys = new List<string>();
				string[] allKeys = this.attributes.Keys;
				for (int j = 0; j < allKeys.Length; j++)
				{
					// The /Type marker is not a user attribute, so it is left out of the list.
					if (allKeys[j] != "/Type")
					{
						string key = allKeys[j].Substring(1); // remove name marker
						key = TeltanexQueue.RebuildActivity(key);
						keys.Add(key);
					}
				}
				return keys.ToArray();
			}
		}
	}
}
