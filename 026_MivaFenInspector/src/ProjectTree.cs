using System.ComponentModel;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Contains dictionary item options.
    /// </summary>
    public class ProjectTree
    {
        /// <summary>
        /// Each field backs exactly one public or internal property below; the property names do
        /// not reflect which field they expose.
        /// </summary>
        bool m_isTextVisible;
        bool m_isPictureVisible;
        bool m_isPageVisible;
        bool m_isGraphicsVisible;
        bool m_isFormsVisible;
        bool m_isAnnotsVisible;
        bool m_showPages;
        bool m_isPolygons;
        bool m_isPolyOnly;
        bool m_isPolylines;
        /// <summary>
        /// m_isAllVisible is set only through SelectMenuItem; neither constructor assigns it, so it
        /// starts false.
        /// </summary>
        bool m_isAllVisible;

        /// <summary>
        /// Initializes a new instance of the ProjectTree class.
        /// </summary>
        public ProjectTree()
        {
            // These assignments repeat the default value of bool; every field of a new instance is
            // already false.
            this.m_isTextVisible = false;
            this.m_isPolyOnly = false;
            this.m_isPolylines = false;
        }

        /// <summary>
        /// Sets every flag except m_isAllVisible to the given value, so ProjectTree(true) still
        /// reports SelectMenuItem as false.
        /// </summary>
        internal ProjectTree(bool initValue)
        {
            this.m_isAnnotsVisible = initValue;
            this.m_isFormsVisible = initValue;
            this.m_isGraphicsVisible = initValue;
            this.m_isPolygons = initValue;
            this.m_isPolyOnly = initValue;
            this.m_isPolylines = initValue;
            this.m_showPages = initValue;
            this.m_isPageVisible = initValue;
            this.m_isPictureVisible = initValue;
            this.m_isTextVisible = initValue;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        public bool EditSymbol
        {
            get
            {
                // EditSymbol exposes the text flag, which SelectMenuItem can also switch on.
                return this.m_isTextVisible;
            }
            set
            {
                this.m_isTextVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        public bool AttachNetwork
        {
            get
            {
                return this.m_isPictureVisible;
            }
            set
            {
                this.m_isPictureVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        public bool ReduceDialog
        {
            get
            {
                return this.m_isPageVisible;
            }
            set
            {
                this.m_isPageVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        public bool JoinEmulator
        {
            get
            {
                return this.m_isGraphicsVisible;
            }
            set
            {
                this.m_isGraphicsVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        public bool CopyLine
        {
            get
            {
                return this.m_isFormsVisible;
            }
            set
            {
                this.m_isFormsVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        public bool ReplaceTextFile
        {
            get
            {
                return this.m_isAnnotsVisible;
            }
            set
            {
                this.m_isAnnotsVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        public bool HidePartition
        {
            get
            {
                // HidePartition returns m_showPages directly, so true means the pages flag is set.
                return this.m_showPages;
            }
            set
            {
                this.m_showPages = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        public bool DetachStore
        {
            get
            {
                return this.m_isPolygons;
            }
            set
            {
                this.m_isPolygons = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        internal bool PublishReference
        {
            get
            {
                // PublishReference and ProcessMenu are internal, so these two flags can only be
                // set from within the assembly.
                return this.m_isPolyOnly;
            }
            set
            {
                this.m_isPolyOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        internal bool ProcessMenu
        {
            get
            {
                return this.m_isPolylines;
            }
            set
            {
                this.m_isPolylines = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specified element is visible.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SelectMenuItem
        {
            get
            {
                return this.m_isAllVisible;
            }
            set
            {
                this.m_isAllVisible = value;
                // Setting true also turns on the text, forms and page flags; setting false leaves
                // them as they are, so this is not a full toggle.
                if (this.m_isAllVisible)
                {
                    // Picture, graphics, annotation and the polygon flags are not touched here.
                    this.m_isTextVisible = true;
                    this.m_isFormsVisible = true;
                    this.m_isPageVisible = true;
                }
            }
        }
    }
}
