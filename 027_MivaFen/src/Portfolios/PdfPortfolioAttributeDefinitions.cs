using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents collection schema object.
	/// </summary>
	public class PdfPortfolioAttributeDefinitions
	{
		private PdfCosDictionary dictionary;

		private Dictionary<string, PdfPortfolioAttributeDefinition> definitions;

		/// <summary>
		/// Initializes new instance of PdfPortfolioAttributeDefinitions class.
		/// </summary>
		public PdfPortfolioAttributeDefinitions()
		{
			dictionary = new PdfCosDictionary();

			dictionary[PdfNames.Type] = PdfNames.CollectionSchema;

			definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolioAttributeDefinitions class.
		/// </summary>
		/// <param name="dictionary">Dictionary object.</param>
		internal PdfPortfolioAttributeDefinitions(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();

			// Every dictionary value that is itself a dictionary is wrapped; the Type entry and
			// other non-dictionary values are skipped, so Keys never lists them.
			foreach (string key in dictionary.Keys)
			{
				PdfCosDictionary definitionDictionary = dictionary[key] as PdfCosDictionary;

				if (definitionDictionary != null)
				{
					PdfPortfolioAttributeDefinition definition = new PdfPortfolioAttributeDefinition(definitionDictionary);
					// Keys stay in stored form with the leading slash, matching how the indexer
					// builds its lookup keys.
					definitions[key] = definition;
				}
			}
		}

		/// <summary>
		/// Gets the underlying dictionary.
		/// </summary>
		internal PdfCosDictionary Register => dictionary;

		/// <summary>
		/// Gets attribute definition by key.
		/// </summary>
		/// <param name="key">Attribute key.</param>
		/// <returns>PdfPortfolioAttributeDefinition object or null reference if object was not found.</returns>
		public PdfPortfolioAttributeDefinition this[string key]
		{
			get
			{
				if (key == null || key.Length == 0)
				{
					throw new ArgumentNullException("key", "Key can't be null or empty string");
				}

				// Caller keys are encoded and prefixed with "/" so they match the stored
				// dictionary keys.
				key = "/" + ComponentTable.ListPage(key);

				if (definitions.ContainsKey(key))
				{
					return definitions[key];
				}
				else
				{
					return null;
				}
			}

			set
			{
				if (key == null || key.Length == 0)
				{
					throw new ArgumentNullException("key", "Key can't be null or empty string");
				}

				// The "Type" check runs on the raw key before encoding, so the schema's own Type
				// entry cannot be overwritten through this indexer.
				if (key == "Type")
				{
					throw new ArgumentException("Key can't be equal to \"Type\"", "key");
				}

				key = "/" + ComponentTable.ListPage(key);

				if (value != null)
				{
					// Both the COS dictionary and the cache are updated so the wrapper and the
					// written PDF stay in sync.
					dictionary[key] = value.Register;
					definitions[key] = value;
				}
				else
				{
					if (definitions.ContainsKey(key))
					{
						definitions.Remove(key);
					}

					// Null removes the entry from both the cache and the COS dictionary.
					dictionary.FindDeployment(key);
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
				string[] result = new string[definitions.Count];
				definitions.Keys.CopyTo(result, 0);

				for (int i = 0; i < result.Length; i++)
				{
					// Drops the leading "/" and reverses the encoding applied by the indexer.
					result[i] = ComponentTable.DisconnectFile(result[i].Substring(1));
				}

				return result;
			}
		}
	}
}
