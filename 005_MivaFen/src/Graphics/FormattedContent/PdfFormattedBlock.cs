using System;
using System.IO;
using MivaFen.LogicalStructure;
using MivaFen.Actions;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Base abstract class for PDF formatted content block.
    /// </summary>
    public abstract class PdfFormattedBlock
    {
        /// <summary>
        /// PDF structure element.
        /// </summary>
        protected PdfStructureElement structureElement;

        /// <summary>
        /// PDF action.
        /// </summary>
        protected PdfAction action;

        /// <summary>
        /// Backing field for IsNewLineStart.
        /// </summary>
        private bool createStart;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedBlock"/> class.
        /// </summary>
        public PdfFormattedBlock()
        { // do nothing
        }

        /// <summary>
        /// Gets or sets PDF structure element. 
        /// </summary>
        /// <value>The structure element.</value>
        public PdfStructureElement StructureElement
        {
            get
            {
                return structureElement;
            }
            set
            {
                structureElement = value;
            }
        }

        /// <summary>
        /// Gets or sets the action associated with the block.
        /// </summary>
        /// <value>The action.</value>
        public PdfAction Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
            }
        }

        /// <summary>
        /// Gets block width.
        /// </summary>
        internal virtual double Width
        {
            // The base block has no size; derived blocks override Width and Height.
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets block width used for block layout.
        /// </summary>
        internal virtual double LayoutWidth
        {
            // Layout width equals Width unless a derived block overrides it.
            get
            {
                return Width;
            }
        }

        /// <summary>
        /// Gets block height.
        /// </summary>
        internal virtual double Height
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets block height used for block layout.
        /// </summary>
        internal virtual double LayoutHeight
        {
            // Layout height equals Height; the base setter ignores the value, so only derived
            // blocks can store a layout height.
            get
            {
                return Height;
            }
            set
            { // do nothing
            }
        }

        /// <summary>
        /// Gets a value indicating whether block is new line start.
        /// </summary>
        internal bool IsNewLineStart
        {
            get
            {
                return createStart;
            }
            set
            {
                createStart = value;
            }
        }

        /// <summary>
        /// Gets whether the block width value is valid.
        /// </summary>
        internal virtual bool IsWidthValid
        {
            // The base block never reports a valid width.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the specified block can be merged into this block.
        /// </summary>
        /// <param name="source">The block to check.</param>
        /// <returns>False for the base block.</returns>
        internal virtual bool CanMerge(PdfFormattedBlock source)
        {
            // The base block never merges, so Merge below does nothing unless overridden.
            return false;
        }

        /// <summary>
        /// Merges the source block end element into block.
        /// </summary>
        /// <param name="source">The block to merge.</param>
        internal virtual void Merge(PdfFormattedBlock source)
        { // do nothing
        }

        /// <summary>
        /// Writes block to output stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        internal virtual bool Write(Stream stream, byte[] firstBuffer, byte[] secondBuffer, double value)
        {
            // The base block writes nothing and returns false.
            return false;
        }
    }
}
