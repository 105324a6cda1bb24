/*
 * Row container for the outline tree that turns gestures on one PdfVisualOutlineItem into calls on
 * the owning PdfDocumentOutlineView. Selection changes raise that view's selection events.
 * Left-click or Return runs the item's action in its DocumentView, and right-click opens the
 * item's context menu. Delete goes through the view's vetoable delete, and F2 sets IsEditing.
 * Expand and collapse are written back to the item's Expanded flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    internal class PdfDocumentOutlineViewItem : System.Windows.Controls.TreeViewItem
    {
        /// <summary>
        /// Owner view, found on first use by FindParentPdfDocumentOutlineView and reused
        /// afterwards.
        /// </summary>
        private PdfDocumentOutlineView _pdfDocumentOutlineView;

        public PdfDocumentOutlineViewItem()
        {
        }

        private PdfVisualOutlineItem VisualOutlineItem
        {
            get
            {
                // The row's DataContext is the outline item it displays; the property is null if
                // the row is bound to anything else.
                return DataContext as PdfVisualOutlineItem;
            }
        }

        /// <summary>
        /// Finds the parent pdf document outline view.
        /// </summary>
        /// <returns></returns>
        public PdfDocumentOutlineView FindParentPdfDocumentOutlineView()
        {
            if (_pdfDocumentOutlineView == null)
            {
                // Walks visual parents up to the nearest TreeView. The result is cached only when
                // that TreeView is a PdfDocumentOutlineView; otherwise the walk repeats on the
                // next call.
                DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(this);

                while (!(parent is System.Windows.Controls.TreeView))
                {
                    parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
                }

                _pdfDocumentOutlineView = parent as PdfDocumentOutlineView;
            }

            return _pdfDocumentOutlineView;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Nested rows get this type too, so every level behaves alike.
            return new PdfDocumentOutlineViewItem();
        }

        protected override void OnExpanded(RoutedEventArgs e)
        {
            // The tree's expansion state is copied to the data item's Expanded flag.
            base.OnExpanded(e);
            (DataContext as PdfVisualOutlineItem).Expanded = true;
        }

        protected override void OnCollapsed(RoutedEventArgs e)
        {
            base.OnCollapsed(e);
            (DataContext as PdfVisualOutlineItem).Expanded = false;
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            // Forwards selection to the owner, which raises OutlineItemSelected.
            FindParentPdfDocumentOutlineView().RaiseOutlineItemSelected(new PdfVisualOutlineItemEventArgs(VisualOutlineItem));
        }

        protected override void OnUnselected(RoutedEventArgs e)
        {
            base.OnUnselected(e);
            FindParentPdfDocumentOutlineView().RaiseOutlineItemUnselected(new PdfVisualOutlineItemEventArgs(VisualOutlineItem));
        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            PdfDocumentOutlineView pdfDocumentOutlineView = FindParentPdfDocumentOutlineView();

            // The item's Action and Destination run only when the owner has a DocumentView; the
            // click is marked handled either way.
            if (pdfDocumentOutlineView.DocumentView != null)
            {
                pdfDocumentOutlineView.DocumentView.ExecuteAction(VisualOutlineItem.Action, VisualOutlineItem.Destination);
                e.Handled = true;
            }

            e.Handled = true;
        }

        protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            PdfDocumentOutlineView pdfDocumentOutlineView = FindParentPdfDocumentOutlineView();

            if (pdfDocumentOutlineView.Document != null)
            {
                if (pdfDocumentOutlineView.Document.HasPages)
                {
                    if (pdfDocumentOutlineView.ShowDefaultContextMenu)
                    {
                        // Selecting the row first makes SelectedOutlineItem match the item the
                        // menu was opened for.
                        IsSelected = true;
                        pdfDocumentOutlineView.ShowOutlineContextMenu(VisualOutlineItem);
                        e.Handled = true;
                    }
                }
            }

            e.Handled = true;
        }

        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyUp(e);

            PdfDocumentOutlineView pdfDocumentOutlineView = FindParentPdfDocumentOutlineView();
            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:
                    // Return behaves like a left-click: it runs the item's action when a
                    // DocumentView is attached.
                    if (pdfDocumentOutlineView.DocumentView != null)
                    {
                        pdfDocumentOutlineView.DocumentView.ExecuteAction(VisualOutlineItem.Action, VisualOutlineItem.Destination);
                        e.Handled = true;
                    }

                    break;
                case System.Windows.Input.Key.Delete:
                    // Delete goes through DeleteOutlineItem, so BeforeOutlineItemDelete handlers
                    // can still cancel it.
                    pdfDocumentOutlineView.DeleteOutlineItem(VisualOutlineItem);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.F2:
                    // F2 switches the item into title editing by setting IsEditing.
                    VisualOutlineItem.IsEditing = true;
                    e.Handled = true;
                    break;
            }
        }
    }
}
