/*
 * Wraps a collection item dictionary that holds custom attribute values for one portfolio entry. A
 * string indexer maps public attribute keys to stored keys, and Keys maps the stored keys back the
 * other way.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Portfolio item attributes.
    /// </summary>
    public class PdfPortfolioItemAttributes
    {
        PdfCosDictionary dictionary;

        /// <summary>
        /// Create new instance of portfolio item attributes.
        /// </summary>
        public PdfPortfolioItemAttributes()
        {
            // A new instance gets its own dictionary typed as CollectionItem; the internal
            // constructor wraps an existing one unchanged.
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = (PdfCosObject)PdfNames.CollectionItem;
        }

        internal PdfPortfolioItemAttributes(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary ConnectActivity
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Gets or sets value of atribute by its key.
        /// </summary>
        /// <param name="attributeKey">Attribute key.</param>
        /// <returns>Atribute value.</returns>
        public PdfCosObject this[string attributeKey]
        {
            get
            {
                // A null or empty key throws before any lookup.
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(24514), ActivatorEditor.ConnectActivity(24539));
                }

                // The stored key is a fixed prefix followed by the key as converted by
                // PaneAttribute.DisconnectMemory. The getter does not apply the reserved-key check
                // that the setter does.
                attributeKey = ActivatorEditor.ConnectActivity(525) + MivaFen.Win.PaneAttribute.DisconnectMemory(attributeKey);

                return dictionary[attributeKey];
            }
            set
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(24514), ActivatorEditor.ConnectActivity(24539));
                }

                // One specific key is refused for writing before any mapping.
                if (attributeKey == ActivatorEditor.ConnectActivity(1267))
                {
                    throw new System.ArgumentException(ActivatorEditor.ConnectActivity(24514), ActivatorEditor.ConnectActivity(24616));
                }

                attributeKey = ActivatorEditor.ConnectActivity(525) + MivaFen.Win.PaneAttribute.DisconnectMemory(attributeKey);

                // A null value removes the entry through UpdatePane instead of storing null.
                if (value != null)
                {
                    dictionary[attributeKey] = value;
                }
                else
                {
                    dictionary.UpdatePane(attributeKey);
                }
            }
        }

        /// <summary>
        /// Returns array of all attribute keys.
        /// </summary>
        public string[] Keys
        {
            get
            {
                System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();

                // One stored key is skipped. Every other key loses its first character and is
                // converted by PaneAttribute.GenerateToolbar; an empty dictionary gives an empty
                // array.
                string[] cosKeys = dictionary.Keys;
                for (int i = 0; i < cosKeys.Length; i++)
                {
                    if (cosKeys[i] != ActivatorEditor.ConnectActivity(24746))
                    {
                        string key = MivaFen.Win.PaneAttribute.GenerateToolbar(cosKeys[i].Substring(1));
                        keys.Add(key);
                    }
                }
                return keys.ToArray();
            }
        }
    }
}
