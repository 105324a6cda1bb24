namespace MivaFen.Xamarin.Mac
{
    using MivaFen.Actions;
    using MivaFen.Annotations;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represents rendition action.
    /// </summary>
    internal class BookmarkLayout : PdfAction
    {
        /// <summary>
        /// Options.
        /// </summary>
        protected LineScope versionPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkLayout"/> class.
        /// </summary>
        internal BookmarkLayout()
            : this(new PdfCosDictionaryContainer())
        {
            // Type and S are written here because this constructor starts from a new, empty
            // dictionary.
            this.CosAction[PdfNames.Type] = PdfNames.Action;
            this.CosAction[PdfNames.S] = PdfNames.Rendition;
            // Assigning through FindPane rather than the field also stores the new options under
            // R, so the field and the dictionary start out in step.
            this.FindPane = new LineScope();
            // This goes through the setter, so the dictionary gets an explicit OP number of 0
            // rather than no entry.
            this.DisableComponent = 0;
            // Next is written as null so that a new action starts with no chained action.
            this.CosAction[PdfNames.Next] = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkLayout"/> class.
        /// </summary>
        /// <param name="activeOptions">Rendition dictionary.</param>
        internal BookmarkLayout(PdfCosDictionary activeOptions)
            : base(PdfActionType.Rendition, activeOptions)
        {
            // An R entry of any other type is ignored. The field then stays null and FindPane
            // returns null.
            PdfCosDictionaryContainer versionPosition = activeOptions[PdfNames.R] as PdfCosDictionaryContainer;
            if (versionPosition != null)
            {
                // The wrapper is built around the dictionary already stored in R, so R is not
                // written again here.
                this.versionPosition = new LineScope(versionPosition);
            }
        }

        /// <summary>
        /// Gets or sets pane options.
        /// </summary>
        internal LineScope FindPane
        {
            get
            {
                return this.versionPosition;
            }

            set
            {
                // The field and the R entry are always updated together. A null value removes R,
                // so no options from an earlier value are left behind.
                this.versionPosition = value;
                if (this.versionPosition != null)
                {
                    this.CosAction[PdfNames.R] = this.versionPosition.UpdateSelection;
                }
                else
                {
                    this.CosAction[PdfNames.R] = null;
                }
            }
        }

        /// <summary>
        /// Sets annotation.
        /// </summary>
        internal PdfScreenAnnotation RebuildSolution
        {
            set
            {
                // The value must not be null, because its GenerateFunction is read without a
                // check. There is no getter, so AN can be set here but not read back through this
                // class.
                this.CosAction[PdfNames.AN] = value.GenerateFunction;
            }
        }

        /// <summary>
        /// Gets or sets operation.
        /// </summary>
        internal int DisableComponent
        {
            get
            {
                // The stored number is read with 0 as the default, so an action with no entry
                // reads as operation 0.
                return this.CosAction.CloneActivity(TreeNodeService.ClearVector(74168), 0);
            }

            set
            {
                // Any int is stored as given. No range is checked here.
                this.CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }
    }
}
