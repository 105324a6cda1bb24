/*
 * Keeps a /CollectionSchema dictionary and a cache of PdfPortfolioAttributeDefinition wrappers
 * under the same keys, and every change through the indexer updates both so that they stay in
 * step.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Uwp;

namespace MivaFen.Portfolios
{
	public class PdfPortfolioAttributeDefinitions
	{
		private PdfCosDictionary _fieldDefinitionsDict;
		private Dictionary<string, PdfPortfolioAttributeDefinition> _fieldDefinitions;

		public PdfPortfolioAttributeDefinitions()
		{
			_fieldDefinitionsDict = new PdfCosDictionary();
			_fieldDefinitionsDict[PdfNames.Type] = PdfNames.CollectionSchema;
			_fieldDefinitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
		}

		internal PdfPortfolioAttributeDefinitions(PdfCosDictionary fieldDefinitionsDictionary)
		{
			_fieldDefinitionsDict = fieldDefinitionsDictionary;

			_fieldDefinitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();

			// Only entries whose value is a dictionary are wrapped; any other value is skipped and
			// never appears in Keys.
			foreach (string attributeName in fieldDefinitionsDictionary.Keys)
			{
				PdfCosDictionary fieldDefinitionDict = fieldDefinitionsDictionary[attributeName] as PdfCosDictionary;
				if (fieldDefinitionDict != null)
				{
					PdfPortfolioAttributeDefinition fieldDefinition = new PdfPortfolioAttributeDefinition(fieldDefinitionDict);
					_fieldDefinitions[attributeName] = fieldDefinition;
				}
			}
		}

		internal PdfCosDictionary SchemaDictionary
		{
			get
			{
				return _fieldDefinitionsDict;
			}
		}

		public PdfPortfolioAttributeDefinition this[string key]
		{
			get
			{
				if (key == null || key.Length == 0)
				{
					throw new ArgumentNullException("key", "key cannot be null or empty.");
				}

				// Public keys are plain names. Inside the cache they are escaped through
				// TeltanexQueue.HideRegistry with a "/" in front, and Keys reverses this.
				key = "/" + TeltanexQueue.HideRegistry(key);

				// A missing key returns null rather than throwing.
				if (_fieldDefinitions.ContainsKey(key))
				{
					return _fieldDefinitions[key];
				}

				return null;
			}

			set
			{
				if (key == null || key.Length == 0)
				{
					throw new ArgumentNullException("key", "key cannot be null or empty.");
				}

				if (key == "Type")
				{
					throw new ArgumentException("'Type' is a reserved key.", "key");
				}

				key = "/" + TeltanexQueue.HideRegistry(key);

				if (value != null)
				{
					// A non-null value goes into both the schema and the cache; null removes the
					// key from both, and a key that is absent from the cache is not an error.
					_fieldDefinitionsDict[key] = value.FieldDictionary;
					_fieldDefinitions[key] = value;
				}
				else
				{
					if (_fieldDefinitions.ContainsKey(key))
					{
						_fieldDefinitions.Remove(key);
					}

					_fieldDefinitionsDict.SaveConfig(key);
				}
			}
		}


		public string[] Keys
		{
			get
			{
				// The returned array is a fresh copy, so later indexer changes do not alter it.
				string[] keys = new string[_fieldDefinitions.Count];
				_fieldDefinitions.Keys.CopyTo(keys, 0);
				// For a cache key "/Size", the substring passed on is "Size".
				for (int i = 0; i < keys.Length; i++)
				{
					keys[i] = TeltanexQueue.RebuildActivity(keys[i].Substring(1));
				}
				return keys;
			}

		}
	}
}
