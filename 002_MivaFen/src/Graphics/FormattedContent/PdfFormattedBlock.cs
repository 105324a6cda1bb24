/*
 * Defines the base of a formatted content block: every metric defaults to zero, no space is
 * reported, and merging is refused, so subclasses override these virtual members to report their
 * own measurements. A block can carry a structure element and an action, and has an internal mark
 * flag that only this assembly can read or set. CanMergeWith and MergeWith let a subclass decide
 * whether and how it absorbs a neighbouring block, while the base refuses and does nothing.
 */
namespace MivaFen.Graphics.FormattedContent
{
    using Actions;
    using Core.Cos;
    using LogicalStructure;
    using System;

    public abstract class PdfFormattedBlock
    {
        #region Private Fields

        /// <summary>
        /// Protected so subclasses can use the field directly; the property setter adds no checks,
        /// so null is accepted.
        /// </summary>
        protected PdfStructureElement structureElement;
        protected PdfAction action;
        private bool marked;

        #endregion

        #region Public Constructors

        public PdfFormattedBlock()
        {
        }

        #endregion

        #region Public Properties

        public PdfStructureElement StructureElement
        {
            get { return structureElement; }
            set
            {
                structureElement = value;
            }
        }

        public PdfAction Action
        {
            get { return action; }
            set
            {
                action = value;
            }
        }

        #endregion

        #region Internal Properties

        internal virtual double LineHeight
        {
            get { return 0; }
        }

        /// <summary>
        /// Falls back to LineHeight unless overridden.
        /// </summary>
        internal virtual double CapHeight
        {
            get { return LineHeight; }
        }

        internal virtual double Width
        {
            get { return 0; }
        }

        /// <summary>
        /// Defaults to Width; the base setter discards any value written to it.
        /// </summary>
        internal virtual double LayoutWidth
        {
            get { return Width; }

            set
            {
            }
        }

        internal bool IsMarked
        {
            get { return marked; }
            set
            {
                marked = value;
            }
        }

        internal virtual bool ContainsSpace
        {
            get { return false; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns false for any argument, including null, so a block type that does not override
        /// this is never treated as mergeable.
        /// </summary>
        internal virtual bool CanMergeWith(PdfFormattedBlock block)
        {
            return false;
        }

        internal virtual void MergeWith(PdfFormattedBlock block)
        {
        }

        #endregion
    }
}
