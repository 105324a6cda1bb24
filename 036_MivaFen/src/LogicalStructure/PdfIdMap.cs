namespace MivaFen.LogicalStructure
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Win;

    /// <summary>
    /// Id map contains the mapping between String identifiers defined by the user and
    /// structure element objects. Since the identifier must be unique, each entry in
    /// the ID tree has a unique key.
    /// </summary>
    public class PdfIdMap
    {
        /// <summary>
        /// Holds the managed element objects, while idTree holds the PDF side of the same entries;
        /// the indexer setter updates both.
        /// </summary>
        private Dictionary<string, PdfStructureElement> elements;

        private PdfNameTree idTree;

        /// <summary>
        /// Creates a new instance of <see cref="PdfIdMap"/> class.
        /// </summary>
        public PdfIdMap()
        {
            idTree = new PdfNameTree();

            elements = new Dictionary<string, PdfStructureElement>();
        }

        /// <summary>
        /// Only the name tree is loaded from the dictionary; the element cache starts empty, so the
        /// getter returns null for identifiers already in the file.
        /// </summary>
        internal PdfIdMap(PdfCosDictionary dictionary)
        {
            idTree = new PdfNameTree(dictionary);

            elements = new Dictionary<string, PdfStructureElement>();
        }

        internal PdfCosObject CosObject
        {
            get
            {
                return idTree.CosObject;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfStructureElement"/> with the specified index.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <value>
        /// The <see cref="PdfStructureElement"/> if map contains identifier or null.
        /// </value>
        public PdfStructureElement this[string identifier]
        {
            get
            {
                if (identifier == null)
                {
                    throw new ArgumentNullException("identifier");
                }

                PdfStructureElement element = null;

                if (elements.ContainsKey(identifier))
                {
                    element = elements[identifier];
                }

                return element;
            }
            set
            {
                if (identifier == null)
                {
                    throw new ArgumentNullException("identifier");
                }

                // Assigning null removes the identifier from both stores instead of storing a null
                // value.
                if (value != null)
                {
                    // Setting an existing identifier replaces its element, which keeps each key
                    // unique.
                    elements[identifier] = value;

                    idTree.SetValue(identifier, value.CosDictionary);
                }
                else
                {
                    var removeResult = elements.Remove(identifier);

                    idTree.Remove(identifier);
                }
            }
        }
    }
}
