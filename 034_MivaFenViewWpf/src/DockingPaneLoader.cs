/*
 * Adds a new outline item under a given parent item when executed.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class DockingPaneLoader : ICommand
    {
        private PdfDocumentOutlineView outlineView;
        private PdfVisualOutlineItem parentItem;
        public DockingPaneLoader(PdfDocumentOutlineView outlineView, PdfVisualOutlineItem parentItem)
        {
            this.outlineView = outlineView;
            this.parentItem = parentItem;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Each execution creates a fresh item titled with the lookup string and hands the
            // parent and the new item to the outline view's SelectControl; the parameter is
            // ignored.
            var newItem = new PdfVisualOutlineItem();
            newItem.Title = PackageInvoker.SearchEditor(9760);
            outlineView.SelectControl(parentItem, newItem);
        }
    }
}
