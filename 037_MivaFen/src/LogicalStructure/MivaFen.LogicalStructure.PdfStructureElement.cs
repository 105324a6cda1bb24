/*
 * Models one node of a tagged PDF logical structure tree as a wrapper around its structure element
 * dictionary. Each property setter writes straight into that dictionary under its key, and each
 * getter either reads the key back or returns a cached wrapper object. Elements built in code
 * start with Type StructElem and are linked through Children, which also sets each child element's
 * Parent and P entry. Elements read from a document wrap an existing dictionary and are filled by
 * InternalInitialize, which resolves page, children, references, attributes and classes through a
 * shared object map so that a dictionary reached twice yields the same wrapper.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    public class PdfStructureElement : IPdfStructureElement, IPdfStructureElementContent
    {
        // constructors
        public PdfStructureElement()
        {
            m_cosDictionary = new PdfCosDictionaryContainer();

            m_cosDictionary[PdfNames.Type] = PdfNames.StructElem;

            // Elements created in code generate marked content by default.
            m_generateMarkedContentSequence = true;
        }

        public PdfStructureElement(string type)
            : this()
        {
            // Goes through the Type setter, so the name is trimmed and slash-prefixed exactly as
            // in a later assignment.
            Type = type;
        }

        // private variables
        private PdfCosDictionary m_cosDictionary;
        private PdfStructureElement m_parent;
        /// <summary>
        /// Cached wrapper for the K entry: either a single content item or a
        /// PdfStructureElementContentCollection.
        /// </summary>
        private IPdfStructureElementContent m_children;
        private PdfPage m_page;
        private PdfStructureElementCollection m_reference;
        private PdfStructureElementAttributeCollection m_attribute;
        private PdfAttributeClassCollection m_class;
        /// <summary>
        /// Lives only in this object and is never written to the dictionary.
        /// </summary>
        private bool m_generateMarkedContentSequence;

        // internal constructors

        internal PdfStructureElement(PdfCosDictionary cosDictionary)
        {
            // Does not chain to the default constructor, so no Type entry is added and
            // m_generateMarkedContentSequence stays false. The cached page, children, references,
            // attributes and classes stay null until InternalInitialize fills them, and the parent
            // until the Parent setter does.
            m_cosDictionary = cosDictionary;
        }

        // internal functions/procedures

        internal PdfCosObject CosParent
        {
            get
            {
                return m_cosDictionary[PdfNames.P];
            }

            set
            {
                // Assigning the raw P entry drops the cached parent wrapper, so Parent returns
                // null afterward even when the new value is a dictionary.
                m_parent = null;
                m_cosDictionary[PdfNames.P] = value;
            }
        }

        // public functions/procedures
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
        }

        public PdfStructureElement Parent
        {
            get
            {
                return m_parent;
            }

            internal set
            {
                m_parent = value;
                // Keeps the cached wrapper and the P entry in step, and null clears both.
                m_cosDictionary[PdfNames.P] = m_parent != null ? m_parent.CosDictionary : null;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosObject CosContent
        {
            get
            {
                // Returns the same dictionary as CosDictionary, which lets an element stand as an
                // item in a parent's K entry.
                return m_cosDictionary;
            }
        }

        public IPdfStructureElementContent Children
        {
            get
            {
                return m_children;
            }

            set
            {
                m_children = value;
                // K takes the child's own CosContent, so a single element is stored as its
                // dictionary and a collection as its CosContent.
                m_cosDictionary[PdfNames.K] = m_children == null ? null : m_children.CosContent;

                // Only PdfStructureElement children get a Parent; other content items, whether
                // alone or inside a collection, are left untouched.
                if (m_children is PdfStructureElement) { (m_children as PdfStructureElement).Parent = this; }
                else if (value is PdfStructureElementContentCollection)
                {
                    var structureElementCollection = value as PdfStructureElementContentCollection;

                    structureElementCollection.Parent = this;

                    for (int i = 0; i < structureElementCollection.Count; i++)
                    {
                        if (structureElementCollection[i] is PdfStructureElement) { (structureElementCollection[i] as PdfStructureElement).Parent = this; }
                    }
                }
            }
        }

        public PdfPage Page
        {
            get
            {
                return m_page;
            }

            set
            {
                m_page = value;
                // Null clears Pg together with the cached page.
                m_cosDictionary[PdfNames.Pg] = m_page == null ? null : m_page.CosDictionary;
            }
        }

        public string Type
        {
            get
            {
                // The "/" default makes an absent S read as the empty string once the slash is
                // stripped, for example "/Sect" becomes "Sect" before ReplaceEntities runs.
                var type = m_cosDictionary.GetKeyValueAsString(PdfNames.S, "/");

                if (type.StartsWith("/")) { type = type.Substring(1); }

                type = type.ReplaceEntities();

                return type;
            }

            set
            {
                // Null or empty clears S instead of writing an empty name.
                if (string.IsNullOrEmpty(value))
                {
                    m_cosDictionary[PdfNames.S] = null;
                    return;
                }

                value = value.Trim();

                // For example " P " is trimmed to "P" and prefixed to "/P", and only then passed
                // to QueryString.
                if (!value.StartsWith("/")) { value = "/" + value; }

                value = value.QueryString(true);

                m_cosDictionary[PdfNames.S] = new PdfCosName(value);
            }
        }

        public string ID
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString(PdfNames.ID, null);
            }

            set
            {
                // An empty ID is treated like null and clears the key; Title, Language,
                // AlternateDescription and ExpandedForm follow the same rule.
                m_cosDictionary[PdfNames.ID] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        public PdfStructureElementCollection References
        {
            get
            {
                return m_reference;
            }

            set
            {
                m_reference = value;
                m_cosDictionary[PdfNames.Ref] = m_reference == null ? null : m_reference.CosContent;
            }
        }

        public PdfStructureElementAttributeCollection Attributes
        {
            get
            {
                return m_attribute;
            }

            set
            {
                m_attribute = value;
                m_cosDictionary[PdfNames.A] = m_attribute == null ? null : m_attribute.CosContent;
            }
        }

        public PdfAttributeClassCollection ClassNames
        {
            get
            {
                return m_class;
            }

            set
            {
                m_class = value;
                m_cosDictionary[PdfNames.C] = m_class != null ? (PdfCosObject)m_class.CosContent : null;
            }
        }

        public int Revision
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsInt(PdfNames.R, 0);
            }

            set
            {
                // Only negative values clear R; 0 is stored as a number, and the getter also
                // reports 0 when R is absent.
                m_cosDictionary[PdfNames.R] = value < 0 ? null : new PdfCosNumber(value);
            }
        }

        public string Title
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString(PdfNames.T, null);
            }

            set
            {
                m_cosDictionary[PdfNames.T] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        public string Language
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString(PdfNames.Lang, null);
            }

            set
            {
                m_cosDictionary[PdfNames.Lang] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        public string AlternateDescription
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString(PdfNames.Alt, null);
            }

            set
            {
                m_cosDictionary[PdfNames.Alt] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        public string ExpandedForm
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString(PdfNames.E, null);
            }

            set
            {
                m_cosDictionary[PdfNames.E] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        public string ActualText
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString(PdfNames.ActualText, null);
            }

            set
            {
                // Unlike Title and the other properties before it, an empty string is stored here;
                // only null clears ActualText, and PhoneticAlphabet and Phoneme follow this rule.
                m_cosDictionary[PdfNames.ActualText] = value == null ? null : new PdfCosString(value);
            }
        }

        public string PhoneticAlphabet
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString(PdfNames.PhoneticAlphabet, null);
            }

            set
            {
                m_cosDictionary[PdfNames.PhoneticAlphabet] = value == null ? null : new PdfCosString(value);
            }
        }

        public string Phoneme
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString(PdfNames.Phoneme, null);
            }

            set
            {
                m_cosDictionary[PdfNames.Phoneme] = value == null ? null : new PdfCosString(value);
            }
        }

        public bool GenerateMarkedContentSequence
        {
            get
            {
                return m_generateMarkedContentSequence;
            }

            set
            {
                m_generateMarkedContentSequence = value;
            }
        }

        public void AppendChild(IPdfStructureElementContent child)
        {
            // The first child is stored directly rather than wrapped in a collection.
            if (Children == null)
            {
                Children = child;
                return;
            }

            // For example AppendChild(a) stores a alone, AppendChild(b) moves a into a new
            // collection with b after it, and AppendChild(c) only adds to that collection.
            var childrenCollection = m_children as PdfStructureElementContentCollection;

            if (childrenCollection == null)
            {
                childrenCollection = new PdfStructureElementContentCollection();

                childrenCollection.Add(Children);
                // Assigning through Children repoints K to the collection and sets a's Parent to
                // this element.
                Children = childrenCollection;
            }

            childrenCollection.Add(child);
        }

        private void InitializeChildren(PdfCosDictionary pdfCosDictionary, PdfFixedDocument fixedDocument, Dictionary<PdfCosObject, IPdfStructureElementContent> objectMap)
        {
            // An array under K becomes a collection, any other non-null value is resolved as a
            // single item, and an absent K leaves m_children null.
            var structureElementCollection = pdfCosDictionary[PdfNames.K] as PdfCosArray;

            if (structureElementCollection != null)
            {
                m_children = new PdfStructureElementContentCollection(this, structureElementCollection, fixedDocument, objectMap);
            }
            else if (pdfCosDictionary[PdfNames.K] != null)
            {
                m_children = GetInternalStructureElement(this, pdfCosDictionary[PdfNames.K], fixedDocument, objectMap);
            }
        }

        // internal functions/procedures

        internal void InternalInitialize(PdfFixedDocument fixedDocument, Dictionary<PdfCosObject, IPdfStructureElementContent> objectMap)
        {
            // The element is registered in the document's structure map under its dictionary
            // before any children are resolved.
            fixedDocument.m_structureMap[m_cosDictionary] = this;

            var page = m_cosDictionary[PdfNames.Pg] as PdfCosDictionary;

            int pageIndex = fixedDocument.Pages.InternalIndexOf(page);

            // A Pg that is not found among the document's pages leaves m_page null.
            if (pageIndex != -1) { m_page = fixedDocument.Pages[pageIndex]; }

            InitializeChildren(m_cosDictionary, fixedDocument, objectMap);

            var referenceData = m_cosDictionary[PdfNames.Ref] as PdfCosArray;

            // Ref is read only when it is an array; any other form leaves m_reference null.
            if (referenceData != null) { m_reference = new PdfStructureElementCollection(referenceData, fixedDocument, objectMap); }

            var attributeData = m_cosDictionary[PdfNames.A] as PdfCosArray;

            if (attributeData != null) { m_attribute = new PdfStructureElementAttributeCollection(attributeData); }

            // C may be an array or a single name, and any other form leaves m_class null.
            var classData = m_cosDictionary[PdfNames.C] as PdfCosArray;

            if (classData != null) { m_class = new PdfAttributeClassCollection(classData); }
            else
            {
                var classDataName = m_cosDictionary[PdfNames.C] as PdfCosName;

                if (classDataName != null) { m_class = new PdfAttributeClassCollection(classDataName); }
            }
        }

        /// <summary>
        /// Resolves one K item by its form: an object already in objectMap is returned as is, a
        /// number becomes a marked content identifier, a dictionary typed /MCR or /OBJR becomes a
        /// marked content or object reference, and any other dictionary becomes a structure
        /// element. Any other form yields null.
        /// </summary>
        internal static IPdfStructureElementContent GetInternalStructureElement(PdfStructureElement parent, PdfCosObject pdfCosObject, PdfFixedDocument fixedDocument, Dictionary<PdfCosObject, IPdfStructureElementContent> objectMap)
        {
            IPdfStructureElementContent result = null;

            if (objectMap.ContainsKey(pdfCosObject))
            {
                result = objectMap[pdfCosObject];
            }
            else
            {
                var number = pdfCosObject as PdfCosNumber;

                if (number != null) { result = new PdfMarkedContentSequenceIdentifier(number); }
                else
                {
                    var dictonary = pdfCosObject as PdfCosDictionary;

                    if (dictonary != null)
                    {
                        // The empty default sends a dictionary without Type to the structure
                        // element branch.
                        string type = dictonary.GetKeyValueAsString(PdfNames.Type, "");

                        if (type == "/MCR") { result = new PdfMarkedContentReference(dictonary, fixedDocument); }
                        else if (type == "/OBJR") { result = new PdfObjectReference(dictonary); }
                        else
                        {
                            result = new PdfStructureElement(dictonary);
                            // The new element enters the map before InternalInitialize walks its
                            // children, so a descendant that points back to this dictionary gets
                            // the same element instead of recursing without end.
                            objectMap[pdfCosObject] = result;
                            (result as PdfStructureElement).InternalInitialize(fixedDocument, objectMap);
                            (result as PdfStructureElement).Parent = parent;
                        }
                    }
                }

                // Every result is cached, null included, so a later lookup of the same object
                // returns the same result.
                objectMap[pdfCosObject] = result;
            }

            return result;
        }
    }
}
