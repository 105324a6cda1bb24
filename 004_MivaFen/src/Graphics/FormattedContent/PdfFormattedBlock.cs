using System.IO;
using MivaFen.Actions;
using MivaFen.LogicalStructure;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Base class for content blocks consisting with particular object.
    /// </summary>
    public abstract class PdfFormattedBlock
    {
        /// <summary>
        /// The structure element
        /// </summary>
        protected PdfStructureElement structureElement;

        /// <summary>
        /// The action
        /// </summary>
        protected PdfAction action;

        /// <summary>
        /// Only stored here. EditFunction reads and writes it, and nothing in this base class bases
        /// a decision on it.
        /// </summary>
        private bool _splitted;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedBlock"/> class.
        /// </summary>
        public PdfFormattedBlock()
        {
        }

        /// <summary>
        /// Gets or sets the structure element.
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
        /// Gets or sets the action.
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

        internal virtual double AttachDatabase
        {
            get
            {
                // Base blocks report 0 here. ExtractMethod falls back to this value unless a
                // derived class overrides it.
                return 0;
            }
        }

        internal virtual double ExtractMethod
        {
            get
            {
                return AttachDatabase;
            }
        }

        internal virtual double OpenTreeNode
        {
            get
            {
                return 0;
            }
        }

        internal virtual double OpenReference
        {
            get
            {
                // Defaults to OpenTreeNode. The base setter ignores assigned values, so setting it
                // has an effect only in derived classes that override it.
                return OpenTreeNode;
            }

            set
            {
                // override in derived class if needed
            }
        }

        internal bool EditFunction
        {
            get
            {
                return _splitted;
            }

            set
            {
                _splitted = value;
            }
        }

        internal virtual bool SortContext
        {
            get
            {
                return false;
            }
        }

        internal virtual bool SearchView(PdfFormattedBlock versionCache)
        {
            // The defaults answer negatively: a block reports no SearchView or SplitTeltanex
            // success unless a derived class overrides these methods.
            return false;
        }

        internal virtual void AttachAspect(PdfFormattedBlock versionCache)
        {
        }

        internal virtual bool SplitTeltanex(Stream versionCache, byte[] rootContainer, byte[] containerCache, double cancelEnabled)
        {
            return false;
        }
    }
}
