/*
 * Keeps a portfolio's attribute definitions in two stores that are kept in step. One is a COS
 * dictionary, either created with its Type entry set to CollectionSchema or taken from a loaded
 * document. The other is a cache of wrapper objects under the same keys. The string indexer turns
 * a caller's key into a stored key by prefixing "N" to the result of
 * PaneAttribute.DisconnectMemory, and writes update both stores.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a kinf of portfolio attribute definitions.
	/// </summary>    
    public class PdfPortfolioAttributeDefinitions
    {
        #region Members...
        private PdfCosDictionary _attributeDefinitions;
        private Dictionary<string, PdfPortfolioAttributeDefinition> _definitions;
        #endregion

        #region Constructors...
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioAttributeDefinitions"/> class.
        /// </summary>
        public PdfPortfolioAttributeDefinitions()
        {
            _attributeDefinitions = new PdfCosDictionary();
            _attributeDefinitions[PdfNames.Type] = PdfNames.CollectionSchema;

            _definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
        }

		internal PdfPortfolioAttributeDefinitions(PdfCosDictionary dictionary)
		{
			_attributeDefinitions = dictionary;
			_definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();

			// Only entries whose value is a dictionary get a cached wrapper; other entries stay in
			// the dictionary untouched, and cache keys keep the raw dictionary key.
			foreach(string key in dictionary.Keys)
			{
				PdfCosDictionary attributeDefinition = dictionary[key] as PdfCosDictionary;

				if (attributeDefinition != null)
				{
					PdfPortfolioAttributeDefinition definition = new PdfPortfolioAttributeDefinition(attributeDefinition);

					_definitions[key] = definition;
				}
			}
		}
        #endregion

        #region Properties...
		/// <summary>
		/// Returns the live dictionary itself, so indexer writes are visible to whoever holds it.
		/// </summary>
		internal PdfCosDictionary RegisterClient
		{
			get
			{
				return _attributeDefinitions;
			}
		}
        #endregion

        #region Methods...
        /// <summary>
        /// Gets or sets the attribute definition for the specified key.
        /// </summary>
        public PdfPortfolioAttributeDefinition this[string key]
        {
            get
            {
                if (key == null || key.Length == 0)
                {
                    throw new ArgumentNullException("AttributeDefinition key cannot be null and cannot be empty.", "key");
                }

                // A key that is not cached yields null rather than an exception.
                key = @"N" + PaneAttribute.DisconnectMemory(key);

                if (_definitions.ContainsKey(key))
                {
                    return _definitions[key];
                }
                
                return null;
            }

            set
            {
                if (key == null || key.Length == 0)
                {
                    throw new ArgumentNullException("AttributeDefinition key cannot be null and cannot be empty.", "key");
                }

                if (key == "Type")
                {
                    throw new ArgumentException("AttributeDefinition key cannot be set to 'Type'.", "key");
                }

                key = @"N" + PaneAttribute.DisconnectMemory(key);

                // A non-null value is written to both stores under the same key; null drops the
                // cache entry, if any, and passes the key to UpdatePane on the dictionary.
                if (value != null)
                {
                    _attributeDefinitions[key] = value.RegisterClient;
                    _definitions[key] = value;
                }
                else
                {
                    if (_definitions.ContainsKey(key))
                    {
                        bool isRemoved = _definitions.Remove(key);
                    }

                    _attributeDefinitions.UpdatePane(key);
                }

            }
        }

		/// <summary>
		/// Gets the attribute definitions filed values keys.
		/// </summary>
		/// <value>The keys.</value>
		public string[] Keys
		{
			get
			{
                string[] keys = new string[_definitions.Count];
                _definitions.Keys.CopyTo(keys, 0);

				// Every cache key loses its first character, which is the N prefix for keys added
				// through the indexer; a stored key "NAbc" passes "Abc" to GenerateToolbar.
				for (int i = 0; i < keys.Length; i++)
				{
					keys[i] = PaneAttribute.GenerateToolbar(keys[i].Substring(1));
				}

				return keys;
			}
		}
        #endregion
    }
}
