/*
 * Exposes the selection and option settings of a list field to the visual layer by forwarding each
 * property to the underlying PdfListField. The selection setters raise AnnotationsChanged after
 * storing the value, SelectedIndex only when the index actually changes; Sort and
 * CommitOnSelectionChange are stored without any notification.
 */
namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents base list field.
    /// </summary>
    public class PdfVisualListField : PdfVisualField
    {
        public PdfVisualListField(MivaFen.Forms.PdfListField field)
            : base(field)
        {
        }

        /// <summary>
        /// Cast with as, so it gives null if the wrapped field is not a PdfListField; every
        /// property below reads through it.
        /// </summary>
        MivaFen.Forms.PdfListField UnderlyingListField
        {
            get
            {
                return field as MivaFen.Forms.PdfListField;
            }
        }

        /// <summary>
        /// Gets or sets selected index.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return UnderlyingListField.SelectedIndex;
            }
            set
            {
                // Compared first, so assigning the current index, e.g. setting 2 while 2 is
                // selected, raises no change.
                if (this.UnderlyingListField.SelectedIndex != value)
                {
                    this.UnderlyingListField.SelectedIndex = value;
                    this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets selected indexes.
        /// </summary>
        public int[] SelectedIndexes
        {
            get
            {
                return this.UnderlyingListField.SelectedIndexes;
            }
            set
            {
                // Unlike SelectedIndex, this setter notifies even when the same indexes are
                // assigned again.
                this.UnderlyingListField.SelectedIndexes = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets selected item.
        /// </summary>
        public MivaFen.Forms.PdfListItem SelectedItem
        {
            get
            {
                return this.UnderlyingListField.SelectedItem;
            }
            set
            {
                // Notifies on every assignment, including the item already selected.
                this.UnderlyingListField.SelectedItem = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets items.
        /// </summary>
        public MivaFen.Forms.PdfListItemCollection Items
        {
            get
            {
                // Edits made through the returned collection pass through no setter here, so this
                // class raises no change for them.
                return this.UnderlyingListField.Items;
            }
        }

        /// <summary>
        /// Gets or sets sort flag.
        /// </summary>
        public bool Sort
        {
            get
            {
                return this.UnderlyingListField.Sort;
            }
            set
            {
                this.UnderlyingListField.Sort = value;
            }
        }

        /// <summary>
        /// Gets or sets commit on selection flag.
        /// </summary>
        public bool CommitOnSelectionChange
        {
            get
            {
                return this.UnderlyingListField.CommitOnSelectionChange;
            }
            set
            {
                this.UnderlyingListField.CommitOnSelectionChange = value;
            }
        }
    }
}
