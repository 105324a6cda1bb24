/*
 * Deletes one page through the GroupFactory's DeletePageWithEvents when executed; the parameter is
 * ignored, and CanExecute always returns true, so the command is never disabled.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class TreeNodeCollection : ICommand
    {
        private GroupFactory group;
        private PdfVisualPage page;
        public TreeNodeCollection(GroupFactory group, PdfVisualPage page)
        {
            this.group = group;
            this.page = page;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            group.DeletePageWithEvents(page);
        }
    }
}
