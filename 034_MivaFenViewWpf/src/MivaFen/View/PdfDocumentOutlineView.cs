/*
 * Presents a PdfVisualDocument's visual outline as a tree and mediates every edit and selection of
 * its items. Assigning Document registers the view in that document's OutlineViews and binds
 * ItemsSource to its VisualOutline. Each row is a PdfDocumentOutlineViewItem, which calls back
 * into this view to raise selection events, open the context menu and delete items. Adding and
 * deleting follow one order: a Before event whose handlers may veto through the event args, then
 * the change to the outline collection, then an After event. Subscriptions are kept in private
 * delegate fields that are updated without locks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.View.Wpf;

namespace MivaFen.View
{
    /// <summary>
    /// Rows are generated as PdfDocumentOutlineViewItem containers (see
    /// GetContainerForItemOverride), so mouse and key gestures on an item are handled by the row
    /// and routed back to this control.
    /// </summary>
    public class PdfDocumentOutlineView : System.Windows.Controls.TreeView
    {
        /// <summary>
        /// Registered without metadata, so its default is null and a change triggers no callback.
        /// The outline is rebound only through Document, while rows read DocumentView to run an
        /// item's action.
        /// </summary>
        public static System.Windows.DependencyProperty DocumentViewProperty = System.Windows.DependencyProperty.Register("DocumentView", typeof(PdfDocumentView), typeof(PdfDocumentOutlineView));
        /// <summary>
        /// Also registered without metadata, so the dependency default is false. The constructor
        /// sets it to true, matching the DefaultValue attribute on the property.
        /// </summary>
        public static System.Windows.DependencyProperty ShowDefaultContextMenuProperty = System.Windows.DependencyProperty.Register("ShowDefaultContextMenu", typeof(bool), typeof(PdfDocumentOutlineView));

        private System.Collections.Generic.Dictionary<PdfVisualOutlineItem, System.Windows.Controls.TreeViewItem> _shortcuts;
        /// <summary>
        /// Current document. Only the Document setter changes it, which keeps the document's
        /// OutlineViews list in step with this field.
        /// </summary>
        private PdfVisualDocument _document;

        /// <summary>
        /// Handler lists behind the public events. The add and remove accessors swap these fields
        /// atomically, and the Raise methods read them once per call.
        /// </summary>
        private System.EventHandler<PdfVisualOutlineItemAddEventArgs> BeforeOutlineItemAddEvent;
        private System.EventHandler<PdfVisualOutlineItemEventArgs> AfterOutlineItemAddEvent;
        private System.EventHandler<PdfVisualOutlineItemDeleteEventArgs> BeforeOutlineItemDeleteEvent;
        private System.EventHandler<PdfVisualOutlineItemEventArgs> AfterOutlineItemDeleteEvent;
        private System.EventHandler<PdfVisualOutlineItemEventArgs> OutlineItemSelectedEvent;
        private System.EventHandler<PdfVisualOutlineItemEventArgs> OutlineItemUnselectedEvent;

        public PdfDocumentOutlineView()
        {
            // The control style comes from CommonResources.xaml under AssistantResolver.basePath.
            // If the key is missing or is not a Style, the as cast yields null and the default
            // TreeView style applies.
            System.Windows.ResourceDictionary commonResources = new System.Windows.ResourceDictionary();
            commonResources.Source = new System.Uri(AssistantResolver.basePath + "CommonResources.xaml", System.UriKind.RelativeOrAbsolute);
            Style = commonResources["PdfDocumentOutlineViewStyle"] as System.Windows.Style;

            System.Windows.ResourceDictionary localResources = new System.Windows.ResourceDictionary();
            // This replaces the whole Resources dictionary. ShowOutlineContextMenu later looks up
            // its menu here under the key ContentMenu, so this dictionary must define it.
            localResources.Source = new Uri(AssistantResolver.outlineTemplateSource, UriKind.RelativeOrAbsolute);
            this.Resources = localResources;

            ShowDefaultContextMenu = true;
            _shortcuts = new Dictionary<PdfVisualOutlineItem, System.Windows.Controls.TreeViewItem>();
        }

        /// <summary>
        /// Gets or sets the document view.
        /// </summary>
        /// <value>
        /// The document view.
        /// </value>
        [System.ComponentModel.Description("The document view associated with the document outline")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Category("PDF")]
        public PdfDocumentView DocumentView
        {
            // Null when no document view is attached; rows then skip running item actions on click
            // or Return.
            get
            {
                return (PdfDocumentView)base.GetValue(DocumentViewProperty);
            }

            set
            {
                base.SetValue(DocumentViewProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the default context menu..
        /// </summary>
        /// <value>
        ///   <c>true</c> if show the default context menu; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.Description("Shows the default context menu.")]
        [System.ComponentModel.Category("PDF")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowDefaultContextMenu
        {
            get
            {
                return (bool)base.GetValue(ShowDefaultContextMenuProperty);
            }

            set
            {
                SetValue(ShowDefaultContextMenuProperty, value);
            }
        }

        /// <summary>
        /// Gets the selected outline item.
        /// </summary>
        /// <value>
        /// The selected outline item.
        /// </value>
        public PdfVisualOutlineItem SelectedOutlineItem
        {
            get
            {
                // Because ItemsSource holds PdfVisualOutlineItem objects, SelectedItem is the data
                // item rather than its row. The result is null when nothing is selected.
                return SelectedItem as PdfVisualOutlineItem;
            }
        }

        /// <summary>
        /// Gets or sets the document.
        /// </summary>
        /// <value>
        /// The document.
        /// </value>
        public PdfVisualDocument Document
        {
            get
            {
                return _document;
            }

            set
            {
                // The equality guard keeps a repeated assignment from adding this view to
                // OutlineViews twice and from rebinding needlessly.
                if (_document != value)
                {
                    // Unregistering before the switch means the old document no longer lists this
                    // view among its OutlineViews.
                    if (_document != null)
                    {
                        // Try removing the outline from the document.
                        bool toolbarDisabled = _document.OutlineViews.Remove(this);
                    }

                    _document = value;

                    if (_document != null)
                    {
                        // Register the outline with the new document.
                        _document.OutlineViews.Add(this);
                    }

                    // This also runs for a null value, which clears the tree.
                    BindOutline();
                }
            }
        }

        /// <summary>
        /// Rebinds the items to the outline of the current document.
        /// </summary>
        internal void BindOutline()
        {
            // Clearing first means that assigning the same VisualOutline instance again still
            // regenerates every row, instead of being ignored as an unchanged value.
            ItemsSource = null;

            // A document without a visual outline leaves the tree empty rather than binding null.
            if (_document != null && _document.VisualOutline != null)
            {
                // Bind the outline to the document view.
                ItemsSource = _document.VisualOutline;
            }
        }

        /// <summary>
        /// Adds an outline item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="item">The item to add.</param>
        internal void AddOutlineItem(PdfVisualOutlineItem parent, PdfVisualOutlineItem item)
        {
            // BeforeOutlineItemAdd handlers receive these args and can clear AllowAdd. When the
            // add is vetoed, nothing is inserted and no After event is raised.
            PdfVisualOutlineItemAddEventArgs itemAddEventArgs = new PdfVisualOutlineItemAddEventArgs(item);
            RaiseBeforeOutlineItemAdd(itemAddEventArgs);

            // Inserting at Count appends. The item becomes the last child of parent, or, with a
            // null parent, the last top-level entry of the document's VisualOutline, which needs a
            // non-null Document.
            if (itemAddEventArgs.AllowAdd)
            {
                // Add the item to the outline.
                if (parent != null)
                {
                    // Add the item to the parent.
                    parent.Items.Insert(parent.Items.Count, item);
                }
                else
                {
                    // Add the item to the outline.
                    _document.VisualOutline.Insert(_document.VisualOutline.Count, item);
                }

                // Raise the after event.
                PdfVisualOutlineItemEventArgs outlineItemEventArgs = new PdfVisualOutlineItemEventArgs(item);
                // Raised only after the insert, with fresh args that carry just the item.
                RaiseAfterOutlineItemAdd(outlineItemEventArgs);
            }
        }

        /// <summary>
        /// Deletes an outline item.
        /// </summary>
        /// <param name="item">The item to delete.</param>
        internal void DeleteOutlineItem(PdfVisualOutlineItem item)
        {
            // Uses the same veto pattern as AddOutlineItem, checked through AllowDelete; a row's
            // Delete key leads here.
            PdfVisualOutlineItemDeleteEventArgs itemDeleteEventArgs = new PdfVisualOutlineItemDeleteEventArgs(item);
            RaiseBeforeOutlineItemDelete(itemDeleteEventArgs);

            // The item's own Parent decides the collection: a child leaves its parent's Items, and
            // a top-level item leaves VisualOutline. The After event is raised whether or not
            // Remove found the item.
            if (itemDeleteEventArgs.AllowDelete)
            {
                // Remove the value from the parent.
                if (item.Parent != null)
                {
                    // Remove the item from the parent.
                    bool removeItemParent = item.Parent.Items.Remove(item);
                }
                else
                {
                    // Remove the item from the outline.
                    bool removeItemDodument = _document.VisualOutline.Remove(item);
                }

                // Raise the after event.
                PdfVisualOutlineItemEventArgs outlineItemEventArgs = new PdfVisualOutlineItemEventArgs(item);
                RaiseAfterOutlineItemDelete(outlineItemEventArgs);
            }
        }

        internal void ExecuteOutlineChange(OutlineChange change)
        {
        }

        /// <summary>
        /// Shows the context menu for the specified item.
        /// </summary>
        /// <param name="item">The item, or null for the outline itself.</param>
        internal void ShowOutlineContextMenu(PdfVisualOutlineItem item)
        {
            // Get the context menu.
            ContextMenu contextMenu = this.Resources["ContentMenu"] as ContextMenu;
            // A new OutlineItemViewModel on each call ties the shared menu to this view and to the
            // clicked item, with null standing for the outline background.
            contextMenu.DataContext = new OutlineItemViewModel(this, item);

            // With no item, only menu entries whose Command is an AddOutlineItemCommand stay
            // visible. With an item, every entry is made visible again, undoing what an earlier
            // background click collapsed on this shared menu. Entries that are not MenuItem, such
            // as separators, are left as they are.
            if (item == null)
            {
                // Loop through the menu items.
                for (int checkItem = 0; checkItem < contextMenu.Items.Count; checkItem++)
                {
                    // Show or hide the item.
                    MenuItem menuItem = contextMenu.Items[checkItem] as MenuItem;

                    if (menuItem != null)
                    {
                        menuItem.Visibility = menuItem.Command is AddOutlineItemCommand ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    }
                }
            }
            else
            {
                // Loop through the menu items.
                for (int checkItem = 0; checkItem < contextMenu.Items.Count; checkItem++)
                {
                    // Show the item.
                    MenuItem menuItem = contextMenu.Items[checkItem] as MenuItem;

                    if (menuItem != null)
                    {
                        menuItem.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }

            // Open the context menu.
            contextMenu.PlacementTarget = this;
            // The menu opens at the mouse pointer, with this control as its target rather than a
            // row.
            contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
            contextMenu.IsOpen = true;
        }

        /// <summary>
        /// Every top-level row is a PdfDocumentOutlineViewItem, and that class's own override makes
        /// nested rows the same type.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PdfDocumentOutlineViewItem();
        }

        /// <summary>
        /// On a background right-click, the menu opens with no item only when a document with pages
        /// is attached and ShowDefaultContextMenu is true.
        /// </summary>
        protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (_document != null)
            {
                if (_document.HasPages)
                {
                    if (ShowDefaultContextMenu)
                    {
                        ShowOutlineContextMenu(null);
                    }
                }
            }
        }

        /// <summary>
        /// Event that fires when an item is about to be added.
        /// </summary>
        [System.ComponentModel.Description("The event that is fired when an outline item is about to be added")]
        [System.ComponentModel.Category("PDF")]
        public event System.EventHandler<PdfVisualOutlineItemAddEventArgs> BeforeOutlineItemAdd
        {
            add
            {
                System.EventHandler<PdfVisualOutlineItemAddEventArgs> eventHandler = BeforeOutlineItemAddEvent;
                System.EventHandler<PdfVisualOutlineItemAddEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    // Lock-free subscribe: combine the snapshot with value and install the result
                    // only if the field still holds that snapshot. If another thread changed the
                    // field meanwhile, CompareExchange returns the newer delegate and the loop
                    // retries with it, so no concurrent subscription is lost.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref BeforeOutlineItemAddEvent, comparison + value, comparison);
                } while (eventHandler != comparison);
            }

            remove
            {
                System.EventHandler<PdfVisualOutlineItemAddEventArgs> eventHandler = BeforeOutlineItemAddEvent;
                System.EventHandler<PdfVisualOutlineItemAddEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    // Unsubscribe uses the same retry loop with delegate subtraction, which
                    // removes the last occurrence of value. When value is not subscribed, the
                    // field keeps its delegate and the loop ends at once.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref BeforeOutlineItemAddEvent, comparison - value, comparison);
                } while (eventHandler != comparison);
            }
        }

        /// <summary>
        /// Event that fires after an item has been added.
        /// </summary>
        [System.ComponentModel.Description("The event that is fired after an outline item has been added")]
        [System.ComponentModel.Category("PDF")]
        public event System.EventHandler<PdfVisualOutlineItemEventArgs> AfterOutlineItemAdd
        {
            add
            {
                System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = AfterOutlineItemAddEvent;
                System.EventHandler<PdfVisualOutlineItemEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    // Same compare-and-swap loop as BeforeOutlineItemAdd, applied to the after-add
                    // handlers.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref AfterOutlineItemAddEvent, comparison + value, comparison);
                } while (eventHandler != comparison);
            }

            remove
            {
                System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = AfterOutlineItemAddEvent;
                System.EventHandler<PdfVisualOutlineItemEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref AfterOutlineItemAddEvent, comparison - value, comparison);
                } while (eventHandler != comparison);
            }
        }

        /// <summary>
        /// Event that fires when an item is about to be deleted.
        /// </summary>
        [System.ComponentModel.Description("The event that is fired when an outline item is about to be deleted using the DEL key or the default content menu")]
        [System.ComponentModel.Category("PDF")]
        public event System.EventHandler<PdfVisualOutlineItemDeleteEventArgs> BeforeOutlineItemDelete
        {
            add
            {
                System.EventHandler<PdfVisualOutlineItemDeleteEventArgs> eventHandler = BeforeOutlineItemDeleteEvent;
                System.EventHandler<PdfVisualOutlineItemDeleteEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    // Same loop for the delete veto handlers, which run whenever DeleteOutlineItem
                    // is called, for example from a row's Delete key.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref BeforeOutlineItemDeleteEvent, comparison + value, comparison);
                } while (eventHandler != comparison);
            }

            remove
            {
                System.EventHandler<PdfVisualOutlineItemDeleteEventArgs> eventHandler = BeforeOutlineItemDeleteEvent;
                System.EventHandler<PdfVisualOutlineItemDeleteEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref BeforeOutlineItemDeleteEvent, comparison - value, comparison);
                } while (eventHandler != comparison);
            }
        }

        /// <summary>
        /// Event that fires after an item has been deleted.
        /// </summary>
        [System.ComponentModel.Description("The event that is fired after an outline item has been deleted")]
        [System.ComponentModel.Category("PDF")]
        public event System.EventHandler<PdfVisualOutlineItemEventArgs> AfterOutlineItemDelete
        {
            add
            {
                System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = AfterOutlineItemDeleteEvent;
                System.EventHandler<PdfVisualOutlineItemEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    // Same loop again. Each event has its own field, so subscribing to one never
                    // touches another.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref AfterOutlineItemDeleteEvent, comparison + value, comparison);
                } while (eventHandler != comparison);
            }

            remove
            {
                System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = AfterOutlineItemDeleteEvent;
                System.EventHandler<PdfVisualOutlineItemEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref AfterOutlineItemDeleteEvent, comparison - value, comparison);
                } while (eventHandler != comparison);
            }
        }

        /// <summary>
        /// Event that fires when an outline item has been selected.
        /// </summary>
        [System.ComponentModel.Description("The event that is fired when an outline item has been selected")]
        [System.ComponentModel.Category("PDF")]
        public event System.EventHandler<PdfVisualOutlineItemEventArgs> OutlineItemSelected
        {
            add
            {
                System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = OutlineItemSelectedEvent;
                System.EventHandler<PdfVisualOutlineItemEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    // Same loop. These handlers run when a row's OnSelected calls
                    // RaiseOutlineItemSelected.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref OutlineItemSelectedEvent, comparison + value, comparison);
                } while (eventHandler != comparison);
            }

            remove
            {
                System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = OutlineItemSelectedEvent;
                System.EventHandler<PdfVisualOutlineItemEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref OutlineItemSelectedEvent, comparison - value, comparison);
                } while (eventHandler != comparison);
            }
        }

        /// <summary>
        /// Event that fires when an outline item has been unselected.
        /// </summary>
        [System.ComponentModel.Description("The event that is fired when an outline item has been unselected")]
        [System.ComponentModel.Category("PDF")]
        public event System.EventHandler<PdfVisualOutlineItemEventArgs> OutlineItemUnselected
        {
            add
            {
                System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = OutlineItemUnselectedEvent;
                System.EventHandler<PdfVisualOutlineItemEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    // Same loop for the unselected handlers.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref OutlineItemUnselectedEvent, comparison + value, comparison);
                } while (eventHandler != comparison);
            }

            remove
            {
                System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = OutlineItemUnselectedEvent;
                System.EventHandler<PdfVisualOutlineItemEventArgs> comparison;

                do
                {
                    comparison = eventHandler;
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref OutlineItemUnselectedEvent, comparison - value, comparison);
                } while (eventHandler != comparison);
            }
        }

        internal void RaiseBeforeOutlineItemAdd(PdfVisualOutlineItemAddEventArgs e)
        {
            // The null-conditional call reads the field once, so an unsubscribe on another thread
            // cannot null it between the check and the call. Handlers run in subscription order on
            // the same args, so the last one to set AllowAdd decides.
            BeforeOutlineItemAddEvent?.Invoke(this, e);
        }

        internal void RaiseAfterOutlineItemAdd(PdfVisualOutlineItemEventArgs e)
        {
            // Copying the field to a local gives the same single read as the null-conditional form
            // used in RaiseBeforeOutlineItemAdd.
            System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = AfterOutlineItemAddEvent;

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        internal void RaiseBeforeOutlineItemDelete(PdfVisualOutlineItemDeleteEventArgs e)
        {
            System.EventHandler<PdfVisualOutlineItemDeleteEventArgs> eventHandler = BeforeOutlineItemDeleteEvent;

            if (eventHandler != null)
            {
                // All handlers share one args object, and DeleteOutlineItem reads AllowDelete only
                // after the last handler has run.
                eventHandler(this, e);
            }
        }

        internal void RaiseAfterOutlineItemDelete(PdfVisualOutlineItemEventArgs e)
        {
            System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = AfterOutlineItemDeleteEvent;

            if (eventHandler != null)
            {
                // Raised after the collection change, so handlers already see the outline without
                // the item.
                eventHandler(this, e);
            }
        }

        /// <summary>
        /// Called by rows from OnSelected with the newly selected outline item.
        /// </summary>
        internal void RaiseOutlineItemSelected(PdfVisualOutlineItemEventArgs e)
        {
            OutlineItemSelectedEvent?.Invoke(this, e);
        }

        internal void RaiseOutlineItemUnselected(PdfVisualOutlineItemEventArgs e)
        {
            // Called by rows from OnUnselected; the args carry the item that is losing selection.
            System.EventHandler<PdfVisualOutlineItemEventArgs> eventHandler = OutlineItemUnselectedEvent;

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
    }
}
