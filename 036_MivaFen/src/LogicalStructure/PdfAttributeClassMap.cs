namespace MivaFen.LogicalStructure
{
    using System;
    using MivaFen.Core.Cos;
    using MivaFen.Win;

    /// <summary>
    /// Class map attribute. 
    /// </summary>
    public class PdfAttributeClassMap
    {
        /// <summary>
        /// Keys are stored as PDF names with a leading slash; the public methods add it on write
        /// and strip it on read.
        /// </summary>
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Creates a new instance of the <see cref="PdfAttributeClassMap"/> class.
        /// </summary>
        public PdfAttributeClassMap()
        {
            dictionary = new PdfCosDictionaryContainer();
        }

        internal PdfAttributeClassMap(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Gets a value that represent this resource in PDF objects structure.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get { return dictionary; }
        }

        /// <summary>
        /// Associate the attribute with the name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="attribute">The attribute.</param>
        /// <exception cref="System.ArgumentNullException">
        /// When name is null.
        /// or
        /// When attribute is null.
        /// </exception>
        public void CreateMapping(string name, PdfStructureElementAttribute attribute)
        {
            // An empty name throws ArgumentNullException too, not ArgumentException.
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentNullException("name");
            }

            if (attribute == null)
            {
                throw new System.ArgumentNullException("attribute");
            }

            // Trimming comes before the slash check, so " X" and "X" map to the same key "/X".
            name = name.Trim();

            // A name that already begins with a slash is kept as is, so "/X" and "X" share one
            // entry.
            if (!name.StartsWith("/"))
            {
                name = "/" + name;
            }

            name = PdfEncoding.RemoveNullChars(name, true);

            // Assigning replaces any earlier mapping for the same name; the map holds one value
            // per class name.
            dictionary[name] = attribute.CosDictionary;
        }

        /// <summary>
        /// Creates the mapping.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="attributes">The attributes.</param>
        /// <exception cref="System.ArgumentNullException">
        /// When name is null.
        /// or
        /// when attributes is null.
        /// </exception>
        public void CreateMapping(string name, PdfStructureElementAttributeCollection attributes)
        {
            // The same name normalisation as the single-attribute overload is used, so either
            // overload can overwrite the other's entry.
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentNullException("name");
            }

            if (attributes == null)
            {
                throw new System.ArgumentNullException("attribute");
            }

            name = name.Trim();

            if (!name.StartsWith("/"))
            {
                name = "/" + name;
            }

            name = PdfEncoding.RemoveNullChars(name, true);

            // The collection is stored through its CosObject, so one class name can stand for
            // several attribute objects.
            dictionary[name] = attributes.CosObject;
        }

        /// <summary>
        /// Removes the mapping for the name passed as parameter.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <exception cref="System.ArgumentNullException">
        /// When name is null.
        /// </exception>
        public void RemoveMapping(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentNullException("name");
            }

            // The name must be normalised the same way as in CreateMapping, or the key would not
            // be found.
            name = name.Trim();

            if (!name.StartsWith("/"))
            {
                name = "/" + name;
            }

            name = PdfEncoding.RemoveNullChars(name, true);

            dictionary.RemoveKey(name);
        }

        /// <summary>
        /// Return all keys in the map.
        /// </summary>
        /// <returns>The array of names of attributes.</returns>
        public string[] GetNames()
        {
            string[] names = dictionary.Keys;

            for (int i = 0; i < names.Length; i++)
            {
                // Every key is assumed to begin with a slash; the first character is dropped, so
                // "/Bold" is returned as "Bold".
                names[i] = names[i].Substring(1);
            }

            return names;
        }
    }
}
