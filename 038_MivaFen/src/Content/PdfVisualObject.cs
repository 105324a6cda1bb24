using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the base class for all PDF visual objects.
    /// </summary>
    public abstract class PdfVisualObject
    {
        protected PdfContentStreamContainer owner;
        protected PdfVisualObjectType type;
        protected PdfMatrix ctm;
        private PdfVisualObjectGraphicsState m_state;
        private int m_mcid;
        private PdfStructureElement m_element;
        private PdfOptionalContentBase m_ocg;

        /// <summary>
        /// An MCID of -1 marks that the object is not inside any marked-content sequence.
        /// </summary>
        internal PdfVisualObject(PdfContentStreamContainer owner)
        {
            this.owner = owner;
            m_mcid = -1;
        }

        /// <summary>
        /// Gets the type of the PDF visual object.
        /// </summary>
        public PdfVisualObjectType Type { get { return type; } }

        /// <summary>
        /// Gets the current transformation matrix.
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
        /// Gets the visual bounds.
        /// </summary>
        /// <value>
        /// The visual bounds.
        /// </value>
        public virtual PdfVisualRectangle VisualBounds
        {
            // Base objects report an empty rectangle; the subclasses compute their own bounds.
            get
            {
                return new PdfVisualRectangle();
            }
        }

        /// <summary>
        /// Gets the state of the graphics.
        /// </summary>
        /// <value>
        /// The state of the graphics.
        /// </value>
        public PdfVisualObjectGraphicsState GraphicsState
        {
            get
            {
                return m_state;
            }
            internal set
            {
                m_state = value;
            }
        }

        /// <summary>
        /// Gets the ID of the marked-content sequence that owns visual object.
        /// </summary>
        /// <remarks>
        /// This property is used to determine which <see cref="PdfStructureElement" /> owns visual object but keep in mind that single MCID may be shared with multiple <see cref="PdfStructureElement" /> 
        /// Under this circumstances use <see cref="StructureElement"/> property to get specific <see cref="PdfStructureElement" />
        /// </remarks>
        public int MarkedContentIdentifier
        {
            get
            {
                return m_mcid;
            }
            internal set
            {
                m_mcid = value;
            }
        }

        /// <summary>
        /// Gets the structure element.
        /// </summary>
        /// <value>
        /// The structure element.
        /// </value>
        public PdfStructureElement StructureElement
        {
            // Found lazily and cached; a null result is not cached, so each later read searches
            // again.
            get
            {
                if (m_element == null)
                {
                    PdfContentStreamContainer page = owner;
                    // Climbs to the top container, which must be a PdfPage, because the document
                    // is reached through the page.
                    while (page.Parent != null)
                    {
                        page = page.Parent;
                    }

                    PdfPage realPage = page as PdfPage;
                    PdfStructureTree structureTree = realPage.Document.StructureTree;
                    if (structureTree != null)
                    {
                        // StructParents of -1 means the container has no parent-tree entry, so no
                        // element is found.
                        int StructParents = owner.StructParents;
                        PdfParentTree parentTree = structureTree.ParentTree;
                        if (parentTree != null && StructParents != -1)
                        {
                            // A parent-tree value is either a single dictionary for the whole
                            // stream or an array indexed by MCID.
                            PdfCosObject obj = parentTree.GetValue(StructParents);
                            PdfCosDictionary dict = obj as PdfCosDictionary;
                            PdfCosArray array = obj as PdfCosArray;
                            // When the MCID is out of range or missing, the array leaves the
                            // dictionary null and the lookup returns nothing.
                            if (array != null && m_mcid >= 0 && m_mcid < array.Length)
                            {
                                dict = array[m_mcid] as PdfCosDictionary;
                            }
                            if (dict != null)
                            {
                                // Maps the structure element dictionary to its wrapper object;
                                // when there is no match, the element stays null.
                                realPage.Document.StructureElementMap.TryGetValue(dict, out m_element);
                            }
                        }
                    }
                }
                return m_element;
            }
        }

        /// <summary>
        /// Gets the content of the optional.
        /// </summary>
        /// <value>
        /// The content of the optional.
        /// </value>
        public PdfOptionalContentBase OptionalContentGroup
        {
            get
            {
                return m_ocg;
            }
            internal set
            {
                m_ocg = value;
            }
        }
    }
}
