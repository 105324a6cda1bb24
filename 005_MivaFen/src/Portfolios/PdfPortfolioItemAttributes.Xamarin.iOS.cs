/*
 * Wraps a COS dictionary of per-item portfolio attribute values and reads and writes raw
 * PdfCosObject values with no cache. The getter and setter map a name to a stored key the same
 * way, as SelectionResolver.NavigateProcess(131) followed by ImageSettings.DeleteAddin(name). Keys
 * lists every stored key but one fixed entry, turning each back into a name by dropping its first
 * character and calling ImageSettings.BuildPage.
 */
using System;
using System.Collections.Generic;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents collection item attributes.
    /// </summary>
    public class PdfPortfolioItemAttributes
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioItemAttributes"/> class.
        /// </summary>
        public PdfPortfolioItemAttributes()
        {
            innerDictionary = new Core.Cos.PdfCosDictionary();
            innerDictionary[Core.PdfNames.Type] = Core.PdfNames.CollectionItem;
        }

        internal PdfPortfolioItemAttributes(Core.Cos.PdfCosDictionary cosDictionary)
        {
            innerDictionary = cosDictionary;
        }

        #endregion

        #region Fields

        Core.Cos.PdfCosDictionary innerDictionary;

        #endregion

        #region Properties

        internal Core.Cos.PdfCosDictionary Internals
        {
            get { return innerDictionary; }
        }

        /// <summary>
        /// Gets or sets the <see cref="Core.Cos.PdfCosObject"/> with the specified attribute key.
        /// </summary>
        /// <exception cref="ArgumentNullException">Attribute name is null or empty string.</exception>
        /// <exception cref="ArgumentException">Attribute name is a reserved name.</exception>
        public Core.Cos.PdfCosObject this[string attributeKey]
        {
            get
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(26819), SelectionResolver.NavigateProcess(26844));
                }

                // The getter makes no reserved-name check and returns whatever the dictionary
                // indexer gives for the prefixed key.
                attributeKey = SelectionResolver.NavigateProcess(131) + ImageSettings.DeleteAddin(attributeKey);

                return innerDictionary[attributeKey];
            }
            set
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(26819), SelectionResolver.NavigateProcess(26844));
                }

                // Writing under the reserved name is refused, and the check compares the caller's
                // raw name before prefixing.
                if (attributeKey == SelectionResolver.NavigateProcess(541))
                {
                    throw new ArgumentException(SelectionResolver.NavigateProcess(26819), SelectionResolver.NavigateProcess(26921));
                }

                attributeKey = SelectionResolver.NavigateProcess(131) + ImageSettings.DeleteAddin(attributeKey);

                // Null is not stored as an entry; RegisterLine is called with the prefixed key
                // instead.
                if (value != null)
                {
                    innerDictionary[attributeKey] = value;
                }
                else
                {
                    innerDictionary.RegisterLine(attributeKey);
                }
            }
        }

        /// <summary>
        /// Gets attributes names. 
        /// </summary>
        public string[] Keys
        {
            get
            {
                var keys = new List<string>();

                var innerKeys = innerDictionary.Keys;          

                foreach (var key in innerKeys)
                {
                    // One fixed key is left out of the names, and every other key is converted.
                    if (key != SelectionResolver.NavigateProcess(24463))
                    {
                        string netKey = ImageSettings.BuildPage(key.Substring(1)); 

                        keys.Add(netKey);
                    }
                }

                return keys.ToArray();
            }
        }

        #endregion
    }
}
