/*
 * Abstract base for every object found on a page. It holds the owning container, the object kind,
 * the CTM, the graphics state, the marked-content identifier and the optional-content group, all
 * set internally. StructureElement finds the tagged-structure element on demand. It climbs to the
 * page, looks up the owner's StructParents entry in the document's parent tree, picks the array
 * slot by the marked-content identifier, and maps the dictionary found there to an element through
 * the document's lookup table.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the visual information for object(visual element) on the page.
    /// </summary>
    public abstract class PdfVisualObject
    {
        /// <summary>
        /// The container whose content stream produced this object; StructureElement starts its
        /// climb to the page from here.
        /// </summary>
        protected PdfContentStreamContainer owner;
        protected PdfVisualObjectType type;
        protected PdfMatrix ctm;
        private PdfVisualObjectGraphicsState _graphicsState;
        /// <summary>
        /// -1 means no marked-content identifier; the structure lookup then ignores array entries.
        /// </summary>
        private int _markedContentIdentifier;
        private PdfStructureElement _structureElement;
        /// <summary>
        /// Subclasses set type themselves after this runs.
        /// </summary>
        internal PdfVisualObject(PdfContentStreamContainer owner)
        {
            this.owner = owner;
            _markedContentIdentifier = -1;
        }

        /// <summary>
        /// Returns the visual object type.
        /// </summary>
        public PdfVisualObjectType Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// Gets the current transformation matrix at the time of operation.
        /// </summary>
        public PdfMatrix CTM
        {
            get
            {
                return this.ctm;
            }
            internal set
            {
                this.ctm = value;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle of the visual object.
        /// </summary>
        public virtual PdfVisualRectangle VisualBounds
        {
            // Subclasses with geometry override this; the base returns an empty rectangle.
            get
            {
                return new PdfVisualRectangle();
            }
        }

        /// <summary>
        /// Gets the graphics state.
        /// </summary>
        public PdfVisualObjectGraphicsState GraphicsState
        {
            get
            {
                return _graphicsState;
            }
            internal set
            {
                _graphicsState = value;
            }
        }

        /// <summary>
        /// Gets the marked content identifier associated with object.
        /// </summary>
        public int MarkedContentIdentifier
        {
            get
            {
                return _markedContentIdentifier;
            }
            internal set
            {
                _markedContentIdentifier = value;
            }
        }

        /// <summary>
        /// Gets the structure element associated with the visual object (if any).
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                // The result is cached only once found, so a miss is searched again on every read.
                if (_structureElement == null)
                {
                    PdfContentStreamContainer temp = this.owner;
                    // Nested containers chain through Parent, and the topmost one is expected to
                    // be the page.
                    while (temp.Parent != null)
                    {
                        temp = temp.Parent;
                    }
                    PdfPage page = temp as PdfPage;

                    PdfStructureTree tree = page.Document.StructureTree;
                    if (tree != null)
                    {
                        // The owner's StructParents key picks the parent-tree entry, and -1 skips
                        // the lookup.
                        int mcid = this.owner.StructParents;
                        Win.StructParentTree parentTree = tree.ParentTree;
                        if (parentTree != null && mcid != -1)
                        {
                            PdfCosObject cosObject = parentTree.GetCosObject(mcid);
                            PdfCosDictionary cosDictionary = cosObject as PdfCosDictionary;
                            PdfCosArray cosArray = cosObject as PdfCosArray;
                            // An entry is either one dictionary for the whole stream or an array
                            // indexed by MCID. Example: StructParents 4 and MCID 2 select element
                            // 2 of entry 4's array. An out-of-range MCID leaves cosDictionary
                            // null, because an array is never a dictionary.
                            if (cosArray != null && _markedContentIdentifier >= 0)
                            {
                                if (_markedContentIdentifier < cosArray.Length)
                                {
                                    cosDictionary = cosArray[_markedContentIdentifier] as PdfCosDictionary;
                                }
                            }

                            if (cosDictionary != null)
                            {
                                // The lookup writes straight into the cache field.
                                bool result = page.Document._cosToStructureElement.TryGetValue(cosDictionary, out _structureElement);
                            }
                        }
                    }
                }
                return _structureElement;
            }
        }       

        private PdfOptionalContentBase _ownerPdfOptionalContentBase;
        /// <summary>
        /// Gets the OptionalContentMembership or OptionalContentGroup where this element belongs to.
        /// </summary>
        public PdfOptionalContentBase OptionalContentGroup
        {
            get
            {
                return this._ownerPdfOptionalContentBase;
            }
            internal set
            {
                this._ownerPdfOptionalContentBase = value;
            }
        }
    }
}
