using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents a logical structure element.
    /// </summary>
    public class PdfStructureElement : IPdfStructureElement, IPdfStructureElementContent
    {
        /// <summary>
        /// This dictionary is the backing store for every property; setters write into it directly.
        /// </summary>
        private PdfCosDictionary cosDictionary;
        private PdfStructureElement parent;
        private IPdfStructureElementContent children;
        private PdfPage page;
        private PdfStructureElementCollection references;
        private PdfStructureElementAttributeCollection attributes;
        private PdfAttributeClassCollection classNames;

        /// <summary>
        /// Only held in memory, never written to the dictionary, and true by default.
        /// </summary>
        private bool generateMarkedContentSequence;

        /// <summary>
        /// Gets the PDF cos dictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the structure element parent.
        /// </summary>
        public PdfStructureElement Parent
        {
            get
            {
                return parent;
            }

            internal set
            {
                parent = value;
                // Keeps the P key pointing at the parent's dictionary so the PDF data stays in
                // step with the object graph.
                cosDictionary[PdfNames.P] = parent == null ? null : parent.CosDictionary;
            }
        }

        internal PdfCosObject RawParent
        {
            get
            {
                return cosDictionary[PdfNames.P];
            }

            set
            {
                // Setting the raw P object drops the typed parent, since the object given may not
                // belong to a known element.
                parent = null;
                cosDictionary[PdfNames.P] = value;
            }
        }

        /// <summary>
        /// Gets a PDF cos object that represents the
        /// structure element content.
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
        /// Gets or sets the structure element children.
        /// </summary>
        public IPdfStructureElementContent Children
        {
            get
            {
                return children;
            }

            set
            {
                children = value;

                // The K key holds the children's PDF content, or is cleared when the children are
                // null.
                cosDictionary[PdfNames.K] = children == null ? null : children.CosContent;

                PdfStructureElement element = children as PdfStructureElement;

                if (element != null)
                {
                    element.Parent = this;
                }
                else
                {
                    PdfStructureElementContentCollection contents = value as PdfStructureElementContentCollection;

                    if (contents != null)
                    {
                        // The collection records this element as its owner, then every element
                        // already in it is given this element as parent.
                        contents.Parent = this;

                        for (int i = 0; i < contents.Count; i++)
                        {
                            element = contents[i] as PdfStructureElement;
                            if (element != null)
                            {
                                element.Parent = this;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the associated PDF page.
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
                cosDictionary[PdfNames.Pg] = page == null ? null : page.CosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the structure base type.
        /// </summary>
        public string Type
        {
            get
            {
                // Returns an empty name when S is missing: the default "/" becomes "" after the
                // slash is cut.
                string type = cosDictionary.GetKeyValueAsString(PdfNames.S, "/");

                if (type.StartsWith("/"))
                {
                    type = type.Substring(1);
                }

                // The name is passed through PdfSyntaxHelper before it is returned, so the result
                // may differ from the raw S value.
                type = PdfSyntaxHelper.DecodeName(type);

                return type;
            }

            set
            {
                // Null or empty clears S instead of writing an empty name.
                if (string.IsNullOrEmpty(value))
                {
                    cosDictionary[PdfNames.S] = null;
                    return;
                }

                // Trims the value and adds a leading slash; " P " becomes "/P" before the
                // PdfSyntaxHelper step.
                value = value.Trim();

                if (!value.StartsWith("/"))
                {
                    value = "/" + value;
                }

                value = PdfSyntaxHelper.EncodeName(value, true);

                cosDictionary[PdfNames.S] = new PdfCosName(value);
            }
        }

        /// <summary>
        /// Gets or sets the element ID.
        /// </summary>
        public string ID
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.ID, null);
            }

            set
            {
                // Null and empty are treated alike and remove the key, so an empty ID cannot be
                // stored.
                cosDictionary[PdfNames.ID] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the references collection.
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
                // References are linked through the collection's own array, so later edits to the
                // collection show in the PDF.
                cosDictionary[PdfNames.Ref] = references == null ? null : references.CosObject;
            }
        }

        /// <summary>
        /// Gets or sets the attributes collection.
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
                cosDictionary[PdfNames.A] = attributes == null ? null : attributes.CosObject;
            }
        }

        /// <summary>
        /// Gets or sets the attributes class collection.
        /// </summary>
        public PdfAttributeClassCollection ClassNames
        {
            get
            {
                return classNames;
            }

            set
            {
                classNames = value;
                cosDictionary[PdfNames.C] = classNames == null ? null : classNames.CosObject;
            }
        }

        /// <summary>
        /// Gets or sets the structure element revision number.
        /// </summary>
        public int Revision
        {
            get
            {
                return cosDictionary.GetKeyValueAsInteger(PdfNames.R, 0);
            }

            set
            {
                // Negative values remove the key, and the getter then returns 0; zero is still
                // stored.
                cosDictionary[PdfNames.R] = value >= 0 ? new PdfCosNumber(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.T, null);
            }

            set
            {
                cosDictionary[PdfNames.T] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the human language code.
        /// </summary>
        public string Language
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.Lang, null);
            }

            set
            {
                cosDictionary[PdfNames.Lang] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the alternate description.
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
        /// Gets or sets the expanded form.
        /// </summary>
        public string ExpandedForm
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.E, null);
            }

            set
            {
                cosDictionary[PdfNames.E] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the element actual text.
        /// </summary>
        public string ActualText
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.ActualText, null);
            }

            set
            {
                // Unlike Title or Alt, an empty string is kept here; only null removes the key.
                cosDictionary[PdfNames.ActualText] = value == null ? (PdfCosString)null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the phonetic alphabet of the figure during text-to-speech conversion.
        /// </summary>
        public string PhoneticAlphabet
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.PhoneticAlphabet, null);
            }

            set
            {
                cosDictionary[PdfNames.PhoneticAlphabet] = value == null ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the pronunciation of the text or verbal content during text-to-speech conversion.
        /// </summary>
        public string Phoneme
        {
            get
            {
                return cosDictionary.GetKeyValueAsString(PdfNames.Phoneme, null);
            }

            set
            {
                cosDictionary[PdfNames.Phoneme] = value == null ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to generate the marked content around structure element content.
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

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureElement"/> class.
        /// </summary>
        public PdfStructureElement()
        {
            cosDictionary = new PdfCosDictionaryContainer();

            // Every new element is typed as StructElem, so readers know the dictionary is a
            // structure element.
            cosDictionary[PdfNames.Type] = PdfNames.StructElem;

            generateMarkedContentSequence = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureElement"/> class.
        /// </summary>
        /// <param name="type">The standard type which defines the role of this element.</param>
        public PdfStructureElement(string type)
            : this()
        {
            Type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureElement"/> class.
        /// </summary>
        /// <param name="other">A dictionary of the structure element.</param>
        /// <param name="document">A PDF document.</param>
        internal PdfStructureElement(PdfCosDictionary other, PdfFixedDocument document)
        {
            cosDictionary = other;

            // The element is registered in the document before its children are loaded, so lookups
            // of this dictionary during the walk find it.
            document.DictToStructElemMap[other] = this;

            PdfCosDictionary pageDictionary = other[PdfNames.Pg] as PdfCosDictionary;

            // A missing or unknown page dictionary gives -1, and the page is then left null.
            int pageIndex = document.Pages.IndexOfPageDictionary(pageDictionary);
            if (pageIndex != -1)
            {
                page = document.Pages[pageIndex];
            }

            LoadChildren(other, document);

            PdfCosArray referencesArray = other[PdfNames.Ref] as PdfCosArray;
            if (referencesArray != null)
            {
                references = new PdfStructureElementCollection(referencesArray, document);
            }

            PdfCosArray attributesArray = other[PdfNames.A] as PdfCosArray;
            if (attributesArray != null)
            {
                attributes = new PdfStructureElementAttributeCollection(attributesArray);
            }

            // C may be an array of class names or a single name; both forms are accepted, and any
            // other form leaves ClassNames null.
            PdfCosArray arrayClassnames = other[PdfNames.C] as PdfCosArray;
            if (arrayClassnames != null)
            {
                classNames = new PdfAttributeClassCollection(arrayClassnames);
            }
            else
            {
                PdfCosName classnamesName = other[PdfNames.C] as PdfCosName;
                if (classnamesName != null)
                {
                    classNames = new PdfAttributeClassCollection(classnamesName);
                }
            }
        }

        /// <summary>
        /// Add specified structure element child to children collection.
        /// </summary>
        /// <param name="child">A structure element child.</param>
        public void AppendChild(IPdfStructureElementContent child)
        {
            // The first child is stored directly rather than inside a collection.
            if (children == null)
            {
                Children = child;
            }
            else
            {
                PdfStructureElementContentCollection childCollection = children as PdfStructureElementContentCollection;

                // On the second child, the single child is wrapped in a new collection that keeps
                // it first, and that collection is set as Children so parents and K are updated.
                if (childCollection == null)
                {
                    childCollection = new PdfStructureElementContentCollection();
                    childCollection.Add(children);
                    Children = childCollection;
                }

                // Adding to an existing collection bypasses the Children setter, so nothing here
                // sets the new child's parent.
                childCollection.Add(child);
            }
        }

        private void LoadChildren(PdfCosDictionary other, PdfFixedDocument document)
        {
            PdfCosArray childrenArray = other[PdfNames.K] as PdfCosArray;
            if (childrenArray != null)
            {
                // An array K becomes a content collection; any other form is handed to
                // CreateChild.
                children = new PdfStructureElementContentCollection(this, childrenArray, document);
            }
            else
            {
                children = CreateChild(this, other[PdfNames.K], document);
            }
        }

        /// <summary>
        /// A number in K becomes a marked content identifier, an MCR dictionary a marked content
        /// reference, an OBJR dictionary an object reference, and any other dictionary a child
        /// element. Any other input, including null, gives null.
        /// </summary>
        internal static IPdfStructureElementContent CreateChild(PdfStructureElement parent, PdfCosObject cosObject, PdfFixedDocument document)
        {
            IPdfStructureElementContent contentItem = null;

            PdfCosNumber number = cosObject as PdfCosNumber;

            if (number != null)
            {
                contentItem = new PdfMarkedContentSequenceIdentifier(number);
            }
            else
            {
                PdfCosDictionary dictionary = cosObject as PdfCosDictionary;
                if (dictionary != null)
                {
                    string subtype = dictionary.GetKeyValueAsString(PdfNames.Type, "");

                    if (subtype == "/MCR")
                    {
                        contentItem = new PdfMarkedContentReference(dictionary);
                    }
                    else if (subtype == "/OBJR")
                    {
                        contentItem = new PdfObjectReference(dictionary);
                    }
                    else if (document.DictToStructElemMap.ContainsKey(dictionary))
                    {
                        contentItem = document.DictToStructElemMap[dictionary];
                    }
                    else
                    {
                        contentItem = new PdfStructureElement(dictionary, document);
                        ((PdfStructureElement)contentItem).Parent = parent;
                    }
                }
            }

            return contentItem;
        }
    }
}
