using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.Content
{
	/// <summary>
	/// Base class for visual objects.
	/// </summary>
	public abstract class PdfVisualObject
	{
        #region Fields

        /// <summary>
        /// Parent content stream in which this visual object was located.
        /// </summary>
        protected PdfContentStreamContainer owner;

        /// <summary>
        /// Type of this visual object.
        /// </summary>
        protected PdfVisualObjectType type;

        #endregion Fields

        #region Private fields

        private PdfMatrix ctm;
        private PdfVisualObjectGraphicsState graphicsState;
        private Int32 structureReferenceIndex;
        private PdfStructureElement structureElement;
        private PdfOptionalContentGroup optionalContentGroup;

        #endregion Private fields

        #region Internal constructors

        /// <summary>
        /// Creates instance of PdfVisualObject class.
        /// </summary>
        internal PdfVisualObject(PdfContentStreamContainer parentContentStream)
        {
            this.owner = parentContentStream;
            // -1 marks that no structure reference was assigned; it matches the check in
            // StructureElement.
            this.structureReferenceIndex = -1;
        }

        #endregion Internal constructors

        #region Properties

        /// <summary>
        /// Type of this visual object.
        /// </summary>
        public PdfVisualObjectType Type => this.type;
        /// <summary>
        /// Transformation matrix that belongs to the captured current transformation matrix object.
        /// </summary>
        public PdfMatrix CTM { get => this.ctm; internal set => this.ctm = value; }

        #endregion Properties

        /// <summary>
        /// Gets PdfVisualRectangle that contains the object visualy.
        /// </summary>
        public virtual PdfVisualRectangle VisualBounds => new PdfVisualRectangle();

        /// <summary>
        /// Graphics state in which visual object was drawn.
        /// </summary>
        public PdfVisualObjectGraphicsState GraphicsState { get => this.graphicsState; internal set => this.graphicsState = value; }

        /// <summary>
        /// Index of the structure reference that belongs to this object, -1 if none.
        /// </summary>
        internal Int32 StructureReferenceIndex { get => this.structureReferenceIndex; set => this.structureReferenceIndex = value; }

        #region Public properties

        /// <summary>
        /// Associated structure element. Null if object is not tagged.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                if (this.structureElement == null)
                {
                    // Walks up through the nested content streams to the topmost one, which is
                    // expected to be a page. If it is not a page, the cast gives null and no
                    // structure element is returned.
                    PdfContentStreamContainer stream = this.owner;

                    while (stream.ParentContainer != null)
                        stream = stream.ParentContainer;

                    PdfPage page = stream as PdfPage;
                    if (page == null)
                        return null;
                    PdfStructureTree structureTree = page.Document.StructureTree;

                    if (structureTree != null)
                    {
                        // The lookup index comes from the owning stream, not the page. With nested
                        // forms, those are different streams.
                        Int32 refIndex = owner.StructParent;

                        NumberTree structTreeList = structureTree.ParentTree;

                        if (structTreeList != null && refIndex != -1)
                        {
                            PdfCosObject objRef = structTreeList.GetValue(refIndex);

                            PdfCosDictionary widgetDict = objRef as PdfCosDictionary;
                            // An entry is either a single dictionary or an array of them. For an
                            // array, this object's own index chooses the element, and an index out
                            // of range leaves no match.
                            PdfCosArray refs = objRef as PdfCosArray;

                            if (refs != null && structureReferenceIndex >= 0)
                            {
                                if (structureReferenceIndex < refs.Length)
                                    widgetDict = refs[structureReferenceIndex] as PdfCosDictionary;
                            }

                            // The result is cached only when the lookup finds an element. When
                            // none is found, the whole lookup runs again on every call.
                            if (widgetDict != null)
                                page.Document.DictToStructElemMap.TryGetValue(widgetDict, out structureElement);
                        }
                    }
                }

                // Null when the document has no structure tree or no matching element.
                return this.structureElement;
            }
        }

        /// <summary>
        /// Gets optional content group. Null if object is not constrained by optional content.
        /// </summary>
        public PdfOptionalContentGroup OptionalContentGroup { get => this.optionalContentGroup; internal set => this.optionalContentGroup = value; }

        #endregion Public properties
    }
}
