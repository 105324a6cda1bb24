/*
 * Keeps named portfolio attribute definitions in two places. A COS dictionary holds each
 * definition's dictionary under a prefixed key, and a Dictionary caches the wrapper objects under
 * the same keys. The indexer getter reads only the cache, while the setter updates both, so they
 * stay in step only while changes go through the indexer. A name becomes a stored key as
 * SelectionResolver.NavigateProcess(131) followed by ImageSettings.DeleteAddin(name). Keys maps
 * each stored key back by dropping its first character and calling ImageSettings.BuildPage.
 */
using System;
using System.Collections.Generic;
using MivaFen.Xamarin.iOS;
 
namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents attribute definitions collection.
    /// </summary>
    public class PdfPortfolioAttributeDefinitions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioAttributeDefinitions"/> class.
        /// </summary>
        public PdfPortfolioAttributeDefinitions()
        {
            innerDictionary = new Core.Cos.PdfCosDictionary();
            innerDictionary[Core.PdfNames.Type] = Core.PdfNames.CollectionSchema;

            keysWithValues = new Dictionary<string, PdfPortfolioAttributeDefinition>();
        }

        /// <summary>
        /// Entries whose value isn't a PdfCosDictionary are skipped, so they never show up in Keys
        /// or the indexer. Raw keys are cached unchanged, so the indexer finds them only if they
        /// already have the prefixed form.
        /// </summary>
        internal PdfPortfolioAttributeDefinitions(Core.Cos.PdfCosDictionary cosDictionary)
        {
            innerDictionary = cosDictionary;

            keysWithValues = new Dictionary<string, PdfPortfolioAttributeDefinition>();

            foreach (var key in cosDictionary.Keys)
            {
                var itemCosDictionary = cosDictionary[key] as Core.Cos.PdfCosDictionary;

                if (itemCosDictionary != null)
                {
                    var item = new PdfPortfolioAttributeDefinition(itemCosDictionary);
                    keysWithValues[key] = item;
                }
            }
        }

        #endregion

        #region Fields

        Core.Cos.PdfCosDictionary innerDictionary;
        Dictionary<string, PdfPortfolioAttributeDefinition> keysWithValues;

        #endregion

        #region Properties

        internal Core.Cos.PdfCosDictionary Internals
        {
            get { return innerDictionary; }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfPortfolioAttributeDefinition"/> with the specified attribute name.
        /// </summary>
        /// <exception cref="ArgumentNullException">Attribute name is null or empty string.</exception>
        /// <exception cref="ArgumentException">Attribute name is a reserved name.</exception>
        public PdfPortfolioAttributeDefinition this[string key]
        {
            get
            {
                if (key == null || key.Length == 0)
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(26704), SelectionResolver.NavigateProcess(26711));
                }

                // The cache alone decides the result: a name missing from it returns null, not an
                // exception.
                key = SelectionResolver.NavigateProcess(131) + ImageSettings.DeleteAddin(key);

                if (keysWithValues.ContainsKey(key))
                {
                    return keysWithValues[key];
                }

                return null;
            }
            set
            {
                if (key == null || key.Length == 0)
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(26704), SelectionResolver.NavigateProcess(26711));
                }

                // The reserved-name check compares the caller's raw name before prefixing, and
                // only the setter makes it.
                if (key == SelectionResolver.NavigateProcess(541))
                {
                    throw new ArgumentException(SelectionResolver.NavigateProcess(26704), SelectionResolver.NavigateProcess(26768));
                }

                key = SelectionResolver.NavigateProcess(131) + ImageSettings.DeleteAddin(key);

                // A non-null value goes into both stores: its Internals into the COS dictionary
                // and the wrapper into the cache.
                if (value != null)
                {
                    innerDictionary[key] = value.Internals;

                    keysWithValues[key] = value;
                }
                else
                {
                    // A null value deletes: the cache entry is dropped if present, and
                    // RegisterLine is called on the COS dictionary with the prefixed key.
                    if (keysWithValues.ContainsKey(key))
                    {
                        keysWithValues.Remove(key);
                    }

                    innerDictionary.RegisterLine(key);
                }
            }
        }

        /// <summary>
        /// Gets the attribute names.
        /// </summary>
        public string[] Keys
        {
            get
            {
                var names = new string[keysWithValues.Count];

                keysWithValues.Keys.CopyTo(names, 0);

                for (int i = 0; i < names.Length; i++)
                {
                    // Each stored key loses its first character before BuildPage turns it into the
                    // public name.
                    names[i] = ImageSettings.BuildPage(names[i].Substring(1));  
                }

                return names;
            }
        }
 
        #endregion
    }
}
