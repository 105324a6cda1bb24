using System.Collections.Generic;
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Portfolios
{

    /// <summary>
    /// Represents the attribute dictionary that can be used to store metadata about the folder or item or application-private data.
    /// </summary>
    public class PdfPortfolioItemAttributes
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioItemAttributes"/> class.
        /// </summary>
        public PdfPortfolioItemAttributes()
        {
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.CollectionItem;
        }

        internal PdfPortfolioItemAttributes(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        #region Private members

        PdfCosDictionary dictionary;

        #endregion

        internal PdfCosDictionary CosDictionary
        {
            get { return dictionary; }
        }

        /// <summary>
        /// Gets or sets the specified attribute.
        /// </summary>
        /// <param name="attributeKey">The attribute key.</param>
        /// <returns>The specified attribute.</returns>
        public PdfCosObject this[string attributeKey]
        {
            get
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException("attributeKey", "Attribute key cannot be null or empty.");
                }

                // Keys are stored slash-prefixed and converted, the same form that the Keys
                // property reverses.
                attributeKey = "/" + PdfSyntaxHelper.EncodeName(attributeKey);
                return dictionary[attributeKey];
            }
            set
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException("attributeKey", "Attribute key cannot be null or empty.");
                }

                // Only the exact caller string "Type" is rejected; the check runs before
                // conversion.
                if (attributeKey == "Type")
                {
                    throw new ArgumentException("attributeKey", "'Type' is a reserved key, it cannot be used as an attribute key.");
                }

                attributeKey = "/" + PdfSyntaxHelper.EncodeName(attributeKey);
                // A null value deletes the entry instead of storing a null.
                if (value != null)
                {
                    dictionary[attributeKey] = value;
                }
                else
                {
                    dictionary.RemoveKey(attributeKey);
                }
            }
        }

        /// <summary>
        /// Gets an array of attribute kyes.
        /// </summary>
        /// <returns>Collection of keys.</returns>

        public string[] Keys
        {
            get
            {
                List<string> keys = new List<string>();

                string[] cosKeys = dictionary.Keys;
                for (int i = 0; i < cosKeys.Length; i++)
                {
                    // The Type entry is a structural key, so it is left out of the attribute list.
                    if (cosKeys[i] != "/Type")
                    {
                        string key = PdfSyntaxHelper.DecodeName(cosKeys[i].Substring(1));
                        keys.Add(key);
                    }
                }

                return keys.ToArray();
            }
        }

	}

}
