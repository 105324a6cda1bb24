/*
 * Serves as the container for each outline tree node, passing its UI events on to the enclosing
 * outline view and to the bound outline item. Nested nodes are created as the same type, so every
 * level behaves alike. Each handler first finds the outline view by walking up the visual tree and
 * caches it. Expansion state is written back to the data item, selection changes and context menus
 * are reported to the view, and a click or Return moves the document view to the item's action and
 * destination.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    internal class OutlineOptions : TreeViewItem
    {
        private PdfDocumentOutlineView outlineView;

        public OutlineOptions()
        {
        }

        /// <summary>
        /// Null when the node is bound to anything other than a PdfVisualOutlineItem.
        /// </summary>
        private PdfVisualOutlineItem VisualOutlineItem { get { return this.DataContext as PdfVisualOutlineItem; } }

        /// <summary>
        /// Walks up the parents until it reaches a TreeView. If that TreeView is not a
        /// PdfDocumentOutlineView, the result is null and nothing is cached, so the walk repeats on
        /// the next call.
        /// </summary>
        public PdfDocumentOutlineView SearchEditor()
        {
            if (this.outlineView == null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(this);

                while (!(parent is TreeView))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }

                this.outlineView = parent as PdfDocumentOutlineView;
            }

            return this.outlineView;
        }

        #region Overrides

        /// <summary>
        /// Makes the children of this node use the same class, so nested nodes get the same event
        /// handling.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new OutlineOptions();
        }

        protected override void OnExpanded(RoutedEventArgs e)
        {
            // Stores the new expansion state on the bound item.
            base.OnExpanded(e);
            (this.DataContext as PdfVisualOutlineItem).Expanded = true;
        }

        protected override void OnCollapsed(RoutedEventArgs e)
        {
            base.OnCollapsed(e);
            (this.DataContext as PdfVisualOutlineItem).Expanded = false;
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);

            this.SearchEditor().UncheckGroup(new PdfVisualOutlineItemEventArgs(this.VisualOutlineItem));
        }

        protected override void OnUnselected(RoutedEventArgs e)
        {
            base.OnUnselected(e);

            this.SearchEditor().CleanContext(new PdfVisualOutlineItemEventArgs(this.VisualOutlineItem));
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            PdfDocumentOutlineView parentControl = this.SearchEditor();

            if (parentControl.DocumentView != null)
            {
                parentControl.DocumentView.HideDisk(this.VisualOutlineItem.Action, this.VisualOutlineItem.Destination);
                e.Handled = true;
            }

            // The event is marked handled in every case so it does not bubble to ancestor tree
            // items, whose own handler would otherwise navigate to their destinations.
            e.Handled = true;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            PdfDocumentOutlineView parentControl = this.SearchEditor();

            if (parentControl.Document != null)
            {
                // The menu is shown only when the document's ListCondition and the view's
                // ShowDefaultContextMenu both hold; selecting the node first makes the menu act on
                // this item.
                if (parentControl.Document.ListCondition)
                {
                    if (parentControl.ShowDefaultContextMenu)
                    {
                        this.IsSelected = true;
                        parentControl.TestAssembly(this.VisualOutlineItem);
                        e.Handled = true;
                    }
                }
            }

            e.Handled = true;
            return;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            PdfDocumentOutlineView documentOutlineView = this.SearchEditor();

            switch (e.Key)
            {
                case Key.Return:

                    if (documentOutlineView.DocumentView != null)
                    {
                        documentOutlineView.DocumentView.HideDisk(this.VisualOutlineItem.Action, this.VisualOutlineItem.Destination);
                        e.Handled = true;
                    }

                    break;

                case Key.Delete:
                    // Delete passes the item to the view's PrintDisk, and F2 puts the item into
                    // edit mode.
                    documentOutlineView.PrintDisk(this.VisualOutlineItem);
                    e.Handled = true;
                    break;

                case Key.F2:
                    this.VisualOutlineItem.IsEditing = true;
                    e.Handled = true;
                    break;
            }
        }
        #endregion
    }
}
