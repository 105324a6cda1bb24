using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents pages Role Map dictionary. Used in Tagging PDF documents.
    /// </summary>
    public class PdfRoleMap
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRoleMap"/> class.
        /// </summary>
        public PdfRoleMap()
        {
            // Keys in this dictionary are PDF names stored with a leading slash.
            dictionary = new PdfCosDictionaryContainer();
        }

        internal PdfRoleMap(PdfCosDictionary _dictionary)
        {
            dictionary = _dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Gets or sets a  structure element type name associated with key name.
        /// </summary>
        /// <value>
        /// Structure element type name.
        /// </value>
        /// <exception cref="ArgumentNullException"><paramref name="structureType"/> is <c>null</c>.</exception>
        public string this[string structureType]
        {
            get
            {
                if (structureType == null)
                {
                    throw new ArgumentNullException("structureType");
                }

                // The key is looked up with the slash added, so callers pass the bare type name.
                string value = dictionary.GetKeyValueAsName(PdfStructureTypeName.Slash + structureType, null);

                if (value != null)
                {
                    // The stored value's leading slash is dropped before the package id is
                    // removed; a missing key returns null.
                    value = PdfEnumConverter.RemovePackageId(value.Substring(1));
                }

                return value;
            }
            set
            {
                if (structureType == null)
                {
                    throw new ArgumentNullException("structureType");
                }

                // The setter accepts the key with or without the leading slash, so "Foo" and
                // "/Foo" address the same entry.
                if (!structureType.StartsWith(PdfStructureTypeName.Slash))
                {
                    structureType = PdfStructureTypeName.Slash + structureType;
                }

                string prefix = PdfStructureTypeName.Slash;
                bool lateOnly = false;

                // If the value already starts with a slash, no slash is added again; lateOnly is
                // then passed to AppendPackageId.
                if (value != null && value.StartsWith(PdfStructureTypeName.Slash))
                {
                    prefix = "";
                    lateOnly = true;
                }

                if (value != null)
                {
                    dictionary[structureType] = new PdfCosName(prefix + PdfEnumConverter.AppendPackageId(value, lateOnly));
                }
                else
                {
                    // Assigning null removes the mapping.
                    dictionary[structureType] = null;
                }
            }
        }

        /// <summary>
        /// Returns list of key names contained in role map.
        /// </summary>
        /// <value>
        /// List of key names contained in role map.
        /// </value>
        public string[] Keys
        {
            get
            {
                // The slash is cut in place from each element of the array returned by Keys.
                string[] keys = dictionary.Keys;

                for (int i = 0; i < keys.Length; i++)
                {
                    // For example, the key "/Chapter" is returned as "Chapter".
                    keys[i] = keys[i].Substring(1);
                }

                return keys;
            }
        }
    }
}
