/*
 * Puts an outline item into editing mode when executed and serves as the edit-text command; the
 * parameter is ignored and the command can always execute.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class ToolbarEditor : ICommand
    {
        private PdfVisualOutlineItem outlineItem;
        public ToolbarEditor(PdfVisualOutlineItem outlineItem)
        {
            this.outlineItem = outlineItem;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            outlineItem.IsEditing = true;
        }
    }
}
