/*
 * Holds the set of attribute definitions for a portfolio, kept in two matching stores: the schema
 * dictionary that is saved with the file and a lookup of wrapper objects. Loading from a
 * dictionary wraps each entry whose value is itself a dictionary. The indexer converts a caller's
 * key into its stored form on both get and set, and Keys converts stored keys back.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents attribute definition collection.
    /// </summary>
    public class PdfPortfolioAttributeDefinitions
    {
        PdfCosDictionary cosObject;
        /// <summary>
        /// Mirrors the dictionary-valued entries of cosObject, keyed by the stored form of each
        /// key, so lookups never rebuild wrappers.
        /// </summary>
        Dictionary<string, PdfPortfolioAttributeDefinition> fields;

        /// <summary>
        /// Initializes a new instance of a PdfPortfolioAttributeDefinitions class.
        /// </summary>
        public PdfPortfolioAttributeDefinitions()
        {
            this.cosObject = new PdfCosDictionary();
            this.cosObject[PdfNames.Type] = PdfNames.CollectionSchema;

            this.fields = new Dictionary<string, PdfPortfolioAttributeDefinition>();
        }

        internal PdfPortfolioAttributeDefinitions(PdfCosDictionary cosObject)
        {
            this.cosObject = cosObject;

            this.fields = new Dictionary<string, PdfPortfolioAttributeDefinition>();

            // Entries whose value is not a dictionary, such as the Type entry written by the
            // public constructor, are skipped.
            foreach (string key in cosObject.Keys)
            {
                var fieldDict = cosObject[key] as PdfCosDictionary;

                if (fieldDict != null)
                {
                    var field = new PdfPortfolioAttributeDefinition(fieldDict);
                    this.fields[key] = field;
                }
            }
        }

        internal PdfCosDictionary GenerateIcon
        {
            get
            {
                return this.cosObject;
            }
        }

        /// <summary>
        /// Gets/sets attribute definition.
        /// </summary>
        /// <param name="key">A string that represents name of a field in sort order. Do not use A and Size.</param>
        /// <returns>Attribute definition.</returns>
        public PdfPortfolioAttributeDefinition this[string key]
        {
            get
            {
                if (key == null || key.Length == 0)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(25916), MemoryInfo.BatchBuildMethod(25923));
                }

                // The same prefix and PathSite.ConnectPath conversion as the setter, so a key set
                // here can be read back; an unknown key returns null.
                key = MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(key);

                if (this.fields.ContainsKey(key))
                {
                    return this.fields[key];
                }
                return null;
            }
            set
            {
                if (key == null || key.Length == 0)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(25916), MemoryInfo.BatchBuildMethod(25923));
                }

                // One reserved key is rejected with ArgumentException before conversion.
                if (key == MemoryInfo.BatchBuildMethod(707))
                {
                    throw new ArgumentException(MemoryInfo.BatchBuildMethod(25916), MemoryInfo.BatchBuildMethod(25980));
                }

                key = MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(key);

                // A non-null value updates both stores; null removes the key from both, and
                // removing an absent key is allowed.
                if (value != null)
                {
                    this.cosObject[key] = value.GenerateIcon;

                    this.fields[key] = value;
                }
                else
                {
                    if (this.fields.ContainsKey(key))
                    {
                        this.fields.Remove(key);
                    }

                    this.cosObject.BuildActivator(key);
                }
            }
        }

        /// <summary>
        /// Gets a string array of collection key strings. Do not use "A" and "Size".
        /// </summary>
        public string[] Keys
        {
            get
            {
                var list = new string[this.fields.Count];

                // Returns a copy, so changing the array does not change the collection.
                this.fields.Keys.CopyTo(list, 0);

                for (int i = 0; i < list.Length; i++)
                {
                    // Drops the first character of each stored key and converts the rest with
                    // PathSite.SelectActivator, undoing the indexer's conversion.
                    list[i] = PathSite.SelectActivator(list[i].Substring(1));
                }

                return list;
            }
        }
    }
}
