/*
 * Maps identifier strings to structure elements, keeping a local dictionary and a name tree in
 * step. The indexer getter reads only the local dictionary, which starts empty in both
 * constructors. An identifier already present in a name tree loaded through the internal
 * constructor therefore reads as null until it is assigned through the indexer.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
    public class PdfIdMap
    {
        #region var..
        Dictionary<string, PdfStructureElement> m_elements;
        NameTree m_nameTree;
        #endregion

        #region ..constructors..
        public PdfIdMap()
        {
            m_nameTree = new NameTree();
            m_elements = new Dictionary<string, PdfStructureElement>();
        }

        internal PdfIdMap(PdfCosDictionary cosObject)
        {
            m_nameTree = new NameTree(cosObject);
            m_elements = new Dictionary<string, PdfStructureElement>();
        }
        #endregion

        #region ..properties..
        internal PdfCosObject CosObject
        {
            get
            {
                return m_nameTree.CosDictionary;
            }
        }
        #endregion

        #region ..indexers..
        /// <summary>
        /// An unknown identifier returns null rather than throwing; only a null identifier throws.
        /// </summary>
        public PdfStructureElement this[string identifier]
        {
            get
            {
                if (identifier == null)
                {
                    throw new System.ArgumentNullException("identifier cannot be null.");
                }

                PdfStructureElement result = null;

                if (m_elements.ContainsKey(identifier))
                {
                    result = m_elements[identifier];
                }

                return result;
            }
            set
            {
                if (identifier == null)
                {
                    throw new System.ArgumentNullException("identifier cannot be null.");
                }

                // Assigning null deletes the identifier from both the dictionary and the name
                // tree. Any other value adds or replaces the entry in both.
                if (value != null)
                {
                    m_elements[identifier] = value;
                    m_nameTree.AddNode(identifier, value.CosDictionary);
                }
                else
                {
                    m_elements.Remove(identifier);
                    m_nameTree.RemoveNode(identifier);
                }
            }
        }
        #endregion
    }
}
