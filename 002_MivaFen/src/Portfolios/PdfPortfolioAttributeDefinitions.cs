using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Portfolios
{

	/// <summary>
	/// Represents a PDF schema used to display field information within a portable collection.
	/// </summary>
	public class PdfPortfolioAttributeDefinitions
	{
        /// <summary>
        /// A schema dictionary that defines field information present in the metadata stream of the embedded items.
        /// </summary>
        public PdfPortfolioAttributeDefinitions()
        {
            // Starts with only the Type entry; fields are added through the indexer, which keeps
            // the dictionary and the field map in step.
            this.dictionary = new PdfCosDictionary();
            this.dictionary[PdfNames.Type] = PdfNames.CollectionSchema;
            fields = new Dictionary<string, PdfPortfolioAttributeDefinition>();
        }

        internal PdfPortfolioAttributeDefinitions(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary; fields = new Dictionary<string, PdfPortfolioAttributeDefinition>();
            // Every entry whose value is a dictionary becomes a field, keyed by its raw name
            // including the leading slash; entries such as Type, which are not dictionaries, are
            // skipped.
            foreach (string attributeKey in dictionary.Keys)
            {
                PdfCosDictionary fieldDictionary = dictionary[attributeKey] as PdfCosDictionary;
                if (fieldDictionary != null)
                {
                    PdfPortfolioAttributeDefinition pdfSchemaField = new PdfPortfolioAttributeDefinition(fieldDictionary);
                    fields[attributeKey] = pdfSchemaField;
                }
            }
        }

		#region Private members

		PdfCosDictionary dictionary;
		Dictionary<string, PdfPortfolioAttributeDefinition> fields;

		#endregion

		internal PdfCosDictionary CosDictionary
		{
			get { return dictionary; }

		}

        /// <summary>
        /// Gets or sets the specified schema field.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Specified schema field.</returns>
        public PdfPortfolioAttributeDefinition this[string key]
		{
			get
			{
				if (key == null || key.Length == 0)
				{
					throw new ArgumentNullException("key", "key cannot be null or empty.");
				}

				// Lookups use the same slash-prefixed, converted form that the constructor and
				// setter store, so a plain key and a stored key only match after this step.
				key = "/" + PdfSyntaxHelper.EncodeName(key);
				if (fields.ContainsKey(key))
				{
					return fields[key];
				}

				return null;
			}

			set
			{
				if (key == null || key.Length == 0)
				{
					throw new ArgumentNullException("key", "key cannot be null or empty.");
				}

				// The check runs on the caller's key before conversion, so only the exact string
				// "Type" is rejected.
				if (key == "Type")
				{
					throw new ArgumentException("key", "'Type' is a reserved key.");
				}

				key = "/" + PdfSyntaxHelper.EncodeName(key);
				// A null value removes the field from both the map and the underlying dictionary,
				// so the two never disagree.
				if (value != null)
				{
					dictionary[key] = value.CosDictionary;
					fields[key] = value;
				}
				else
				{
					if (fields.ContainsKey(key))
					{
						fields.Remove(key);
					}
					dictionary.RemoveKey(key);
				}

			}
		}

        /// <summary>
        /// Gets an array of schema fields keys.
        /// </summary>
        /// <returns>Collection of keys.</returns>
        public string[] Keys
        {
			get
			{
				string[] keys = new string[fields.Count];
				fields.Keys.CopyTo(keys, 0);
				for (int i = 0; i < keys.Length; i++)
				{
					// Strips the leading slash and reverses the key conversion applied in the
					// indexer, so the returned keys can be passed back to it.
					keys[i] = PdfSyntaxHelper.DecodeName(keys[i].Substring(1));
				}
				return keys;
			}
		}
	}

}
