using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents non leaf node of your logical structure hierachy, contains other structure elements.
	/// </summary>
	public partial class PdfStructureElement : IPdfStructureElement, IPdfStructureElementContent
    {
        #region private fields

        /// <summary>
        /// All of the public properties read from and write to this dictionary, so the object and
        /// its Cos form stay in step.
        /// </summary>
        private PdfCosDictionary cosDictionary;
        private PdfStructureElement parent;
        private IPdfStructureElementContent children;
        private PdfPage page;
        private PdfStructureElementCollection references;
        private PdfStructureElementAttributeCollection attributes;
        private PdfAttributeClassCollection attributeClass;
        /// <summary>
        /// Only the public constructors set this to true; the loading constructor leaves it false.
        /// </summary>
        private bool generateMarkedContentSequence;

        #endregion private fields

        #region PdfStructureElement

        /// <summary>
        /// Initializes new instance of PdfStructureElement class.
        /// </summary>
		public PdfStructureElement()
		{
            cosDictionary = new PdfCosDictionaryContainer();

            // Type is set to StructElem so that readers can recognize the dictionary as a
            // structure element.
            cosDictionary[PdfNames.Type] = PdfNames.StructElem;

            generateMarkedContentSequence = true;
		}

		/// <summary>
		/// Initializes new instance of PdfStructureElement class.
		/// </summary>
        /// <param name="type">Type of the structure element.</param>
		public PdfStructureElement(string type)
			: this()
		{
			Type = type;
		}

        /// <summary>
        /// This constructor wraps an existing dictionary without changing it, and it leaves the
        /// cached parent, children, page and collections unset until LoadAttributes runs.
        /// </summary>
        internal PdfStructureElement(PdfCosDictionary structureDictionary)
        {
            cosDictionary = structureDictionary;
        }

        #endregion PdfStructureElement

        #region IPdfStructureElement Members

        /// <summary>
        /// Gets the underlying Cos dictionary object.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
        }

		/// <summary>
		/// Gets or sets parent structure element.
		/// </summary>
        public PdfStructureElement Parent
        {
            get
            {
                return parent;
            }

            internal set
            {
                // The cached reference and the P entry are updated together, and null removes P.
                parent = value;
                cosDictionary[PdfNames.P] = parent == null ? null : parent.CosDictionary;
            }
        }

        /// <summary>
        /// This accessor writes P directly and clears the cached parent, so Parent returns null
        /// afterwards even when P holds a value.
        /// </summary>
        internal PdfCosObject ParentCosContent
        {
            get
            {
                return cosDictionary[PdfNames.P];
            }

            set
            {
                parent = null;
                cosDictionary[PdfNames.P] = value;
            }
        }

        /// <summary>
        /// Returns content structure element Cos content.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosObject CosContent
		{
			get
			{
				return cosDictionary;
			}
		}

        /// <summary>
        /// Gets or sets collection of children structure elements.
        /// </summary>
        public IPdfStructureElementContent Children
        {
            get
            {
                return children;
            }

            set
            {
                // The K entry mirrors the new value, and null removes it.
                children = value;
                cosDictionary[PdfNames.K] = children == null ? null : children.CosContent;

                // Child elements get their Parent set here so that each child's P entry points
                // back to this dictionary.
                PdfStructureElement structureElement = children as PdfStructureElement;

                if (structureElement != null)
                {
                    structureElement.Parent = this;
                }
                else if (value is PdfStructureElementContentCollection)
                {
                    PdfStructureElementContentCollection content = value as PdfStructureElementContentCollection;
                    // The collection is tied to this element, and each element already in it gets
                    // its parent set.
                    content.StructureElement = this;

                    // Only items that are structure elements get a parent; marked-content items
                    // are skipped.
                    for (int i = 0; i < content.Count; i++)
                    {
                        structureElement = content[i] as PdfStructureElement;
                        if (structureElement != null)
                        {
                            structureElement.Parent = this;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets associated page (context document page for this logical structure element).
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return page;
            }

            set
            {
                page = value;
                // Pg holds the page dictionary itself, and null removes the entry.
                cosDictionary[PdfNames.Pg] = page == null ? null : page.CosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets type of standard or user defined structure element.
        /// </summary>
        public string Type
        {
            get
            {
                // The default "/" becomes an empty string once the slash is stripped.
                string type = cosDictionary.GetKeyValueAsString(PdfNames.S, "/");

                if (type.StartsWith("/"))
                {
                    type = type.Substring(1);
                }

                type = PdfStandardStructureEnumConvert.StructureElementTypeFrom(type);

                return type;
            }

            set
            {
                // A null or empty value removes the S entry.
                if (String.IsNullOrEmpty(value))
                {
                    cosDictionary[PdfNames.S] = null;
                    return;
                }

                // Whitespace is trimmed and a leading slash is added before mapping, so "P" and "
                // /P " produce the same name.
                value = value.Trim();

                if (!value.StartsWith("/"))
                {
                    value = "/" + value;
                }

                value = PdfStandardStructureEnumConvert.StructureElementTypeTo(value, true);

                cosDictionary[PdfNames.S] = new PdfCosName(value);
            }
        }

        /// <summary>
        /// Gets or sets identifier of element.
        /// </summary>
        public string ID
        {
            get 
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.ID, null);
            }

            set
            {
                // An empty string is treated like null and removes the entry.
                cosDictionary[PdfNames.ID] = String.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets array of objects that reference this structural element.
        /// </summary>
        public PdfStructureElementCollection References
        {
            get
            {
                return references;
            }

            set
            {
                references = value;
                cosDictionary[PdfNames.Ref] = references == null ? null : references.CosContent;
            }
        }

        /// <summary>
        /// Gets or sets objects providing additional standard attributes for specific owner.
        /// </summary>
        public PdfStructureElementAttributeCollection Attributes
        {
            get
            {
                return attributes;
            }

            set
            {
                attributes = value;
                cosDictionary[PdfNames.A] = attributes == null ? null : attributes.CosContent;
            }
        }

        /// <summary>
        /// Gets or sets attribute class name collection which gives access to externally-defined attributes.
        /// </summary>
        public PdfAttributeClassCollection ClassNames
        {
            get
            {
                return attributeClass;
            }

            set
            {
                attributeClass = value;
                cosDictionary[PdfNames.C] = attributeClass == null ? null : attributeClass.CosContent;
            }
        }

        /// <summary>
        /// Gets or sets revision number, incremented each time element is modified.
        /// </summary>
        public int Revision
        {
            get
            {
                // A missing entry reads as 0.
                return cosDictionary.SplitCommand(PdfNames.R, 0);
            }

            set
            {
                // Zero is stored, but a negative value removes the entry.
                cosDictionary[PdfNames.R] = value >= 0 ? new PdfCosNumber(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets title of the structure element that shall characterize it specifically.
        /// </summary>
        public string Title
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.T, null);
            }

            set
            {
                cosDictionary[PdfNames.T] = !String.IsNullOrEmpty(value) ? new PdfCosString(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets default language used by structure element.
        /// </summary>
        public string Language
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.Lang, null);
            }

            set
            {
                cosDictionary[PdfNames.Lang] = !String.IsNullOrEmpty(value) ? new PdfCosString(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets alternative description of the structure element and its children.
        /// </summary>
        public string AlternateDescription
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.Alt, null);
            }

            set
            {
                cosDictionary[PdfNames.Alt] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets expanded form of the content or element.
        /// </summary>
        public string ExpandedForm
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.E, null);
            }

            set
            {
                cosDictionary[PdfNames.E] = !String.IsNullOrEmpty(value) ? new PdfCosString(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets text replacement for the structure element and its children.
        /// </summary>
        public string ActualText
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.ActualText, null);
            }

            set
            {
                // Unlike Title and Alt, an empty string is stored here; only null removes the
                // entry.
                cosDictionary[PdfNames.ActualText] = value != null ? new PdfCosString(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets phonetic alphabet used for "Phoneme" entry.
        /// </summary>
        public string PhoneticAlphabet
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.PhoneticAlphabet, null);
            }

            set
            {
                cosDictionary[PdfNames.PhoneticAlphabet] = value != null ? new PdfCosString(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets string in phonetic alphabet, should be used as "ActualText" to prepresent a pronunciation for content or element.
        /// Example with Internationale Phonetic Alphabet - /pt æt/.
        /// </summary>
        public string Phoneme
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.Phoneme, null);
            }

            set
            {
                cosDictionary[PdfNames.Phoneme] = value != null ? new PdfCosString(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether marked content sequence should be generated for current element.
        /// </summary>
        public bool GenerateMarkedContentSequence
        {
            get
            {
                return generateMarkedContentSequence;
            }

            set
            {
                generateMarkedContentSequence = value;
            }
        }

        #endregion IPdfStructureElement Members

        #region public methods

        /// <summary>
        /// Appends structure element content at the end of element child content collection.
        /// </summary>
        public void AppendChild(IPdfStructureElementContent child)
        {
            // A first child is stored on its own rather than in a collection.
            if (children == null)
            {
                Children = child;
                return;
            }

            // When a single child is already present, it is wrapped in a new collection before the
            // new child is added, which keeps the order: existing child first, then the new one.
            PdfStructureElementContentCollection content = children as PdfStructureElementContentCollection;
            if (content == null)
            {
                content = new PdfStructureElementContentCollection();

                content.Add(children);

                // This goes through the Children setter so that K and the parent links are
                // rewritten for the collection.
                Children = content;
            }

            // After the first wrap, later children are only added to the collection; K already
            // points at the collection's Cos array.
            content.Add(child);
        }

        #endregion public methods

        #region internal points

        /// <summary>
        /// K may be an array or a single object, and the single object is converted directly.
        /// </summary>
        private void LoadChildren(PdfCosDictionary structureDictionary, PdfFixedDocument fixedDocument, Dictionary<PdfCosObject, IPdfStructureElementContent> allStructureElements)
        {
            //
            // K entry.
            //

            PdfCosArray kidsArray = structureDictionary[PdfNames.K] as PdfCosArray;

            if (kidsArray != null)
            {
                children = new PdfStructureElementContentCollection(this, kidsArray, fixedDocument, allStructureElements);
            }
            else
            {
                children = ConvertCosElementToObjects(this, structureDictionary[PdfNames.K], fixedDocument, allStructureElements);
            }
        }

        #endregion internal points

        #region internal methods

        internal void LoadAttributes(PdfFixedDocument fixedDocument, Dictionary<PdfCosObject, IPdfStructureElementContent> allStructureElements)
        {
            //
            // Add structure element dictionary to map of structure elements.
            // PdfCosObject instance comparison is reference type comparison.
            //
            fixedDocument.StructureElements[cosDictionary] = this;

            //
            // Pg entry.
            //
            PdfCosDictionary pageDictionary = cosDictionary[PdfNames.Pg] as PdfCosDictionary;

            // A missing Pg, or a page that is not found, leaves page null.
            int pageIndex = fixedDocument.Pages.FindPage(pageDictionary);

            if (pageIndex != -1)
            {
                page = fixedDocument.Pages[pageIndex];
            }

            //
            // K entry.
            //
            LoadChildren(cosDictionary, fixedDocument, allStructureElements);

            //
            // Ref entry.
            //
            PdfCosArray referenceArray = cosDictionary[PdfNames.Ref] as PdfCosArray;

            if (referenceArray != null)
            {
                references = new PdfStructureElementCollection(referenceArray, fixedDocument, allStructureElements);
            }

            //
            // A entry.
            //
            PdfCosArray attributeArray = cosDictionary[PdfNames.A] as PdfCosArray;

            if (attributeArray != null)
            {
                attributes = new PdfStructureElementAttributeCollection(attributeArray);
            }

            //
            // C entry.
            //
            PdfCosArray classArray = cosDictionary[PdfNames.C] as PdfCosArray;

            // C may be an array or a single name, and any other form leaves ClassNames null.
            if (classArray != null)
            {
                attributeClass = new PdfAttributeClassCollection(classArray);
            }
            else
            {
                PdfCosName classElement = cosDictionary[PdfNames.C] as PdfCosName;

                if (classElement != null)
                {
                    attributeClass = new PdfAttributeClassCollection(classElement);
                }
            }
        }

        /// <summary>
        /// Converts one K item: a number becomes a marked-content identifier, an MCR or OBJR
        /// dictionary becomes a reference, and any other dictionary becomes a structure element.
        /// </summary>
        internal static IPdfStructureElementContent ConvertCosElementToObjects(PdfStructureElement structureElementParent, PdfCosObject cosElement, PdfFixedDocument fixedDocument, Dictionary<PdfCosObject, IPdfStructureElementContent> allStructureElements)
        {
            IPdfStructureElementContent structureElementContent = null;

            if (cosElement == null)
            {
                return null;
            }

            //
            // Caching structure element not to create duplicate object instances.
            //
            if (allStructureElements.ContainsKey(cosElement))
            {
                structureElementContent = allStructureElements[cosElement];
            }
            else
            {
                //
                // Marked content identifier.
                //

                PdfCosNumber objectNumberValue = cosElement as PdfCosNumber;

                if (objectNumberValue != null)
                {
                    structureElementContent = new PdfMarkedContentSequenceIdentifier(objectNumberValue);
                }
                else
                {
                    PdfCosDictionary cosElementDictionary = cosElement as PdfCosDictionary;
                    if (cosElementDictionary != null)
                    {
                        //
                        // Marked content reference.
                        //

                        string elementType = cosElementDictionary.GetKeyValueAsString(PdfNames.Type, "");

                        if (elementType == MarkedContentReferenceType)
                        {
                            structureElementContent = new PdfMarkedContentReference(cosElementDictionary, fixedDocument);
                        }

                        //
                        // Object reference.
                        //
                        else if (elementType == ObjectReferenceType)
                        {
                            structureElementContent = new PdfObjectReference(cosElementDictionary);
                        }

                        //
                        // Structure element.
                        //
                        else
                        {
                            structureElementContent = new PdfStructureElement(cosElementDictionary);

                            // The element is cached before its attributes load, so a cycle back to
                            // this dictionary returns the cached instance instead of recursing
                            // without end.
                            allStructureElements[cosElement] = structureElementContent;

                            ((PdfStructureElement)structureElementContent).LoadAttributes(fixedDocument, allStructureElements);

                            ((PdfStructureElement)structureElementContent).Parent = structureElementParent;
                        }
                    }
                }

                //
                // Caching structure element not to create duplicate object instances.
                //
                allStructureElements[cosElement] = structureElementContent;
            }

            return structureElementContent;
        }

        #endregion internal methods
    }
}
