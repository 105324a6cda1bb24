using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the visual object.
    /// </summary>
    public abstract class PdfVisualObject
    {
        // The owner of the visual object.
        protected PdfContentStreamContainer owner;

        // The visual object type.
        protected PdfVisualObjectType type;

        // The Current Transformation Matrix.
        protected PdfMatrix ctm;

        // The graphics state.
        private PdfVisualObjectGraphicsState m_graphicsState;

        // Marked content identifier.
        private int m_mcId;

        // Contains a reference to a structure element to which a visual object belongs.
        private MivaFen.LogicalStructure.PdfStructureElement m_structureElement;

        // Contains a reference to a OC of visual object.
        private Graphics.OptionalContent.PdfOptionalContentBase m_optionalContentGroup;

        /// <summary>
        /// The marked content identifier starts at -1, meaning the object is not inside any marked
        /// content.
        /// </summary>
        internal PdfVisualObject(PdfContentStreamContainer owner)
        {
            this.owner = owner;

            m_mcId = -1;
        }

        /// <summary>
        /// Gets the type of visual object.
        /// </summary>
        public PdfVisualObjectType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets the CTM (Current Transformation Matrix) in which visual object was drawn.
        /// </summary>
        public PdfMatrix CTM
        {
            get
            {
                return ctm;
            }
            internal set
            {
                ctm = value;
            }
        }

        /// <summary>
        /// Gets the visual bounds of visual object.
        /// </summary>
        public virtual PdfVisualRectangle VisualBounds
        {
            get
            {
                return new PdfVisualRectangle();
            }
        }

        /// <summary>
        /// Gets the graphics state that was active during the visual object creation.
        /// </summary>
        public PdfVisualObjectGraphicsState GraphicsState
        {
            get
            {
                return m_graphicsState;
            }
            internal set
            {
                m_graphicsState = value;
            }
        }

        /// <summary>
        /// Gets the marked content identifier.
        /// MarkedContentIdentifier is -1 when visual object is not part of any marked content structure.
        /// </summary>
        public int MarkedContentIdentifier
        {
            get
            {
                return m_mcId;
            }
            internal set
            {
                m_mcId = value;
            }
        }

        /// <summary>
        /// Gets the structure element to which a visual object belongs.
        /// </summary>
        public MivaFen.LogicalStructure.PdfStructureElement StructureElement
        {
            get
            {
                // The lookup runs only while no element has been found; a null result is not
                // cached, so it is repeated on each read.
                if (m_structureElement == null)
                {
                    //find any parent object
                    PdfContentStreamContainer no = owner;

                    // Walks up to the outermost container, which is expected to be a page, so the
                    // document's structure tree can be reached.
                    while (no.ParentObject != null)
                    {
                        no = no.ParentObject;
                    }

                    //if parent is Page
                    MivaFen.LogicalStructure.PdfStructureTree st = (no as PdfPage).Document.StructureTree;

                    if (st != null)
                    {
                        int structParentsIndex = owner.StructParentIndex;

                        // A StructParents index of -1 means the container takes no part in the
                        // logical structure.
                        if ((st.StructParents != null) && (structParentsIndex != -1))
                        {
                            MivaFen.Core.Cos.PdfCosObject o = st.StructParents.GetItem(structParentsIndex);

                            MivaFen.Core.Cos.PdfCosDictionary objectRef = o as MivaFen.Core.Cos.PdfCosDictionary;

                            // An array entry maps marked content identifiers to structure
                            // elements, so the element is picked by this object's identifier; a
                            // dictionary entry refers to one element directly.
                            if ((o is MivaFen.Core.Cos.PdfCosArray) && (m_mcId >= 0))
                            {
                                MivaFen.Core.Cos.PdfCosArray arr = o as MivaFen.Core.Cos.PdfCosArray;

                                // An identifier past the end of the array leaves objectRef null,
                                // so no element is found.
                                if (m_mcId < arr.Length)
                                {
                                    objectRef = arr[m_mcId] as MivaFen.Core.Cos.PdfCosDictionary;
                                }
                            }

                            // The dictionary is mapped to its structure element object; when no
                            // entry exists, the result stays null.
                            if (objectRef != null)
                            {
                                (no as PdfPage).Document.StructureTreeExtractBookmarks.TryGetValue(objectRef, out m_structureElement);
                            }
                        }
                    }
                }

                return m_structureElement;
            }
        }
        
        /// <summary>
        /// Gets the optional content group (OCG) or optional content membership dictionary (OCMD) 
        /// of corresponding visual object.
        /// Null if visual object does not have OCG or OCMD. 
        /// </summary>
        public Graphics.OptionalContent.PdfOptionalContentBase OptionalContentGroup
        {
            get
            {
                return m_optionalContentGroup;
            }
            internal set
            {
                m_optionalContentGroup = value;
            }
        }
    }
}
