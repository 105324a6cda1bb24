using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Destinations;

namespace MivaFen.View
{
    /// <summary>
    /// Represents visual outline item object.
    /// </summary>
    public class PdfVisualOutlineItem : INotifyPropertyChanged
    {
        private PdfOutlineItem outlineItem;
        private PdfVisualOutlineItem parent;
        private PdfVisualOutlineItemCollection items;
        private string oldTitle;
        private bool isEditing;
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Initializes a new instance of the PdfVisualOutlineItem class.
        /// </summary>
        public PdfVisualOutlineItem()
            : this(new PdfOutlineItem())
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfVisualOutlineItem class with the specified outline item.
        /// </summary>
        public PdfVisualOutlineItem(PdfOutlineItem outlineItem)
        {
            if (outlineItem == null)
            {
                // Passing null would leave every wrapper property without a backing item, so it is
                // rejected at construction.
                throw new ArgumentNullException(global::MivaFen.View.Wpf.DockingPaneScope.BatchBuildMethod(172));
            }
            this.outlineItem = outlineItem;
            // The child collection has no document at first; it receives one through Document when
            // this item is inserted into a collection that has one.
            items = new PdfVisualOutlineItemCollection(this, null);
        }

        /// <summary>
        /// Gets the PdfOutlineItem represents in this PdfVisualOutlineItem.
        /// </summary>
        public PdfOutlineItem OutlineItem
        {
            get { return outlineItem; }
        }

        /// <summary>
        /// Gets or sets the parent of this PdfVisualOutlineItem.
        /// </summary>
        public PdfVisualOutlineItem Parent
        {
            get { return parent; }
            internal set { parent = value; }
        }

        /// <summary>
        /// Gets the child items of this PdfVisualOutlineItem.
        /// </summary>
        public PdfVisualOutlineItemCollection Items
        {
            get { return items; }
        }

        #region Hide members from PdfOutlineItem object

        /// <summary>
        /// Gets or sets the title of this PdfVisualOutlineItem.
        /// </summary>
        public string Title
        {
            // Title, Color, VisualStyle and Expanded read and write the wrapped outline item
            // directly, so no separate copy of these values can fall out of step.
            get
            {
                return outlineItem.Title;
            }
            set
            {
                outlineItem.Title = value;
                OnPropertyChanged(null, global::MivaFen.View.Wpf.DockingPaneScope.BatchBuildMethod(91));
            }
        }

        /// <summary>
        /// Gets or sets the color of this PdfVisualOutlineItem.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                return outlineItem.Color;
            }
            set
            {
                outlineItem.Color = value;
                OnPropertyChanged(null, global::MivaFen.View.Wpf.DockingPaneScope.BatchBuildMethod(102));
            }
        }

        /// <summary>
        /// Gets or sets the visual style of this PdfVisualOutlineItem.
        /// </summary>
        public PdfOutlineItemVisualStyle VisualStyle
        {
            get
            {
                return outlineItem.VisualStyle;
            }
            set
            {
                outlineItem.VisualStyle = value;
                OnPropertyChanged(null, global::MivaFen.View.Wpf.DockingPaneScope.BatchBuildMethod(113));
            }
        }

        /// <summary>
        /// Gets or sets the action to be performed when this PdfVisualOutlineItem is activated.
        /// </summary>
        public PdfAction Action
        {
            get
            {
                return outlineItem.Action;
            }
            // Action and Destination raise no PropertyChanged, so bound views are not told when
            // they change.
            set
            {
                outlineItem.Action = value;
            }
        }

        /// <summary>
        /// Gets or sets the destination of this PdfVisualOutlineItem.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return outlineItem.Destination;
            }
            set
            {
                outlineItem.Destination = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether or not this item is expanded.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return outlineItem.Expanded;
            }
            set
            {
                outlineItem.Expanded = value;
                OnPropertyChanged(null, global::MivaFen.View.Wpf.DockingPaneScope.BatchBuildMethod(136));
            }
        }

        #endregion

        /// <summary>
        /// Returns a string that represents this PdfVisualOutlineItem object.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }

        internal string OldTitle
        {
            get
            {
                return oldTitle;
            }
        }

        /// <summary>
        /// Gets a value representing whether or the item is being edited.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEditing
        {
            get
            {
                return isEditing;
            }
            // The title is captured only when editing starts. Setting false leaves OldTitle as it
            // was, so it can still be read after the edit ends.
            set
            {
                isEditing = value;
                if (isEditing == true)
                {
                    oldTitle = Title;
                }
                OnPropertyChanged(null, global::MivaFen.View.Wpf.DockingPaneScope.BatchBuildMethod(153));
            }
        }

        /// <summary>
        /// Occurs when the value of PdfVisualOutlineItem object has changed. 
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            // A lock-free compare-and-swap loop: if another thread changes the handler list
            // between the read and the exchange, the loop retries with the newer list, so no
            // subscription is lost.
            add
            {
                System.ComponentModel.PropertyChangedEventHandler current = propertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref propertyChanged, combined, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler current = propertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    PropertyChangedEventHandler removed = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref propertyChanged, removed, original);
                }
                while ((object)current != (object)original);
            }
        }

        /// <summary>
        /// The view argument is never read. The handler is copied to a local so a concurrent
        /// unsubscribe cannot make it null between the check and the call.
        /// </summary>
        private void OnPropertyChanged(PdfDocumentOutlineView view, string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = propertyChanged;
            if (handler == null)
            {
                return;
            }
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
