/*
 * Maps custom structure type names to standard ones by keeping name-to-name entries in one COS
 * dictionary, either created empty or wrapped from an existing one. The indexer reads and writes
 * entries whose keys carry a leading slash. Keys returns them with that slash removed.
 */
namespace MivaFen.LogicalStructure
{
    using System;
    using MivaFen.Core.Cos;
    using MivaFen.Win;

    /// <summary>
    /// Role map enable mapping between custom and standard structure element types.
    /// </summary>
    public class PdfRoleMap
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Creates a new instance of the <see cref="PdfRoleMap"/> class.
        /// </summary>
        public PdfRoleMap()
        {
            dictionary = new PdfCosDictionaryContainer();
        }

        internal PdfRoleMap(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return dictionary; }
        }

        /// <summary>
        /// Gets or sets the <see cref="string"/> with the specified structure type.
        /// </summary>
        /// <returns>The standard structure type.</returns>
        public string this[string structureType]
        {
            get
            {
                if (structureType == null)
                {
                    throw new ArgumentNullException("structureType");
                }

                // Lookup always adds a slash, so "Chart" reads the key "/Chart". A missing entry
                // returns null.
                var value = dictionary.GetKeyValueAsName("/" + structureType, null);

                if (value != null)
                {
                    // The stored name keeps its slash, which is cut off before the rest is decoded
                    // to Unicode.
                    value = PdfEncoding.UnicodeStringFromEncoded(value.Substring(1));
                }

                return value;
            }
            set
            {
                if (structureType == null)
                {
                    throw new ArgumentNullException("structureType");
                }

                // A slash is added only when missing, so "Chart" and "/Chart" address the same
                // key.
                if (!structureType.StartsWith("/"))
                {
                    structureType = "/" + structureType;
                }

                var standardSlash = "/";

                var standardStructTypeInUse = false;

                // A value already starting with a slash is treated as a standard type and kept as
                // is. Otherwise a slash is prepended, e.g. "P" becomes "/P", and RemoveNullChars
                // receives false.
                if (value != null && value.StartsWith("/"))
                {
                    standardSlash = "";

                    standardStructTypeInUse = true;
                }

                dictionary[structureType] = value == null ? null : new PdfCosName(standardSlash + PdfEncoding.RemoveNullChars(value, standardStructTypeInUse));
            }
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        public string[] Keys
        {
            get
            {
                string[] names = dictionary.Keys;

                // Each key is assumed to begin with a slash, so "/Chart" comes back as "Chart".
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = names[i].Substring(1);
                }

                return names;
            }
        }
    }
}
