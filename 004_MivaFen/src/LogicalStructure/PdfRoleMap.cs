/*
 * Wraps a COS dictionary that maps structure type names to other type names; it is either created
 * empty or adopted from a parsed dictionary and exposed through OpenNode. The indexer and Keys
 * hide the leading "/" on stored keys, and the indexer passes values through FunctionSettings
 * helpers on both read and write.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents structure element role map.
    /// </summary>
    public class PdfRoleMap
    {
        PdfCosDictionary dictionary;

        // For creating...
        /// <summary>
        /// Initializes a new instance of <see cref="PdfRoleMap"/> class.
        /// </summary>
        public PdfRoleMap()
        {
            this.dictionary = new PdfCosDictionaryContainer();
        }

        // For parsing.
        internal PdfRoleMap(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary OpenNode
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// Gets or sets mapped structure element for the specified name.
        /// </summary>
        public string this[string structureType]
        {
            get
            {
                if (structureType == null) throw new ArgumentNullException("structureType");
                // The getter always prepends "/", while the setter adds it only when missing. A
                // missing entry comes back as null and skips conversion.
                string value = this.dictionary.NavigateControl("/" + structureType, null);
                if (value != null)
                {
                    // Substring(1) drops the first character of the stored value before it is
                    // converted.
                    value = FunctionSettings.EnableMenu(value.Substring(1));
                }
                return value;
            }
            set
            {
                if (structureType == null) throw new ArgumentNullException("structureType");
                if (!structureType.StartsWith("/"))
                {
                    structureType = "/" + structureType;
                }
                // A value like "P" is stored as "/" plus the ExtractDisk result. A value like "/P"
                // gets no added prefix and is passed to ExtractDisk with isValueStandard set to
                // true.
                string standartTypePrefix = "/";
                bool isValueStandard = false;
                if (value != null && value.StartsWith("/"))
                {
                    standartTypePrefix = "";
                    isValueStandard = true;
                }
                if (value != null)
                {
                    this.dictionary[structureType] = new PdfCosName(standartTypePrefix + FunctionSettings.ExtractDisk(value, isValueStandard));
                }
                else
                {
                    // A null value is stored as a null entry under the prefixed key.
                    this.dictionary[structureType] = null;
                }
            }
        }

        /// <summary>
        /// Gets keys of this <see cref="PdfRoleMap"/>.
        /// </summary>
        public string[] Keys
        {
            get
            {
                string[] keys = this.dictionary.Keys;
                for (int i = 0; i < keys.Length; i++)
                {
                    // Each key loses its first character. For keys written through the indexer,
                    // that character is the "/" it adds, so "/Heading" is returned as "Heading".
                    keys[i] = keys[i].Substring(1);
                }
                return keys;
            }
        }
    }
}
