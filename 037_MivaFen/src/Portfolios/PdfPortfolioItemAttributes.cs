/*
 * Wraps a collection-item dictionary whose keys are user attribute names stored as encoded PDF
 * names, and gives string-keyed access to its values. The indexer turns a plain key into the
 * stored name form, and Keys reverses that translation when listing entries.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents a collection of key/value pairs in which the key specifies the data connected with the portfolio item and the value specifies its type as a PDF object.
    /// </summary>
    public class PdfPortfolioItemAttributes
    {
        /// <summary>
        /// Initializes new instance of PdfPortfolioItemAttributes class.
        /// </summary>
        public PdfPortfolioItemAttributes()
        {
            _dictionary = new PdfCosDictionary();
            _dictionary[PdfNames.Type] = PdfNames.CollectionItem;
        }

        #region Internal

        private PdfCosDictionary _dictionary;

        internal PdfPortfolioItemAttributes(PdfCosDictionary dictionary)
        {
            // Wraps the given dictionary without adding a Type entry.
            _dictionary = dictionary;
        }

        internal PdfCosDictionary Dictionary
        {
            get { return _dictionary; }
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets or sets item attribute by specified key.
        /// </summary>
        public PdfCosObject this[string attributeKey]
        {
            get
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException("attributeKey", "Attribute key can not be null or empty string.");
                }

                // The plain key is encoded and prefixed with a slash to form the stored name key;
                // reading Type is allowed, unlike writing it.
                attributeKey = "/" + PdfNameCodec.Encode(attributeKey);

                return _dictionary[attributeKey];
            }
            set
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException("attributeKey", "Attribute key can not be null or empty string.");
                }

                // The check is on the raw key before encoding, so only the exact string Type is
                // blocked.
                if (attributeKey == "Type")
                {
                    throw new ArgumentException("Type attribute value can not be set.", "attributeKey");
                }

                attributeKey = "/" + PdfNameCodec.Encode(attributeKey);

                // Assigning null removes the key rather than storing a null value.
                if (value != null)
                {
                    _dictionary[attributeKey] = value;
                }
                else
                {
                    _dictionary.Remove(attributeKey);
                }
            }
        }

        /// <summary>
        /// Gets the item attribute keys.
        /// </summary>
        public string[] Keys
        {
            get
            {
                List<string> result = new List<string>();
                string[] dictionaryKeys = _dictionary.Keys;
                for (int index = 0; index < dictionaryKeys.Length; index++)
                {
                    // The Type entry is left out, and every other key has its leading slash
                    // stripped before decoding, reversing what the indexer does.
                    if (dictionaryKeys[index] != "/Type")
                    {
                        string currentKey = PdfNameCodec.Decode(dictionaryKeys[index].Substring(1));
                        result.Add(currentKey);
                    }
                }

                return result.ToArray();
            }
        }

        #endregion
    }
}
