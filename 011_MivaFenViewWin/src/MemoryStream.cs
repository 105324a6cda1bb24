/*
 * Two small holders keyed by a ToolbarConverter kind. XmlFileStream passes its kind, page and
 * index on to MenuItemSerializer and also keeps a dictionary from annotations to integers, while
 * MemoryLayout pairs a kind with one settable object slot.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;

#pragma warning disable 1591

namespace MivaFen.View.Win
{
    // PRIVATE API -----------------------------------

    internal class XmlFileStream : MenuItemSerializer
    {
        protected Dictionary<PdfVisualAnnotation, int> namesList;

        internal XmlFileStream(ToolbarConverter kind, Dictionary<PdfVisualAnnotation, int> annotationIndexes, PdfVisualPage page, int index)
            : base(kind, page, index)
        {
            // The caller's dictionary reference is kept as it is, so later changes the caller
            // makes to it show through ViewForm.
            this.namesList = annotationIndexes;
        }

        internal Dictionary<PdfVisualAnnotation, int> ViewForm
        {
            get
            {
                return namesList;
            }
        }
    }

    internal class MemoryLayout
    {
        protected ToolbarConverter nextUri;
        /// <summary>
        /// Holds null until Allocate is set.
        /// </summary>
        protected object nameInstance;

        internal MemoryLayout(ToolbarConverter kind)
        {
            nextUri = kind;
        }

        internal ToolbarConverter SearchContext
        {
            get
            {
                return nextUri;
            }
        }

        internal object Allocate
        {
            get
            {
                return nameInstance;
            }

            set
            {
                nameInstance = value;
            }
        }
    }
}
