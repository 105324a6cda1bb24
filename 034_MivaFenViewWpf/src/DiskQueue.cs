/*
 * Extends RegistryInfo with three commands for one page, rotate clockwise, rotate counterclockwise
 * and delete, and exposes them as properties for binding.
 */
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class DiskQueue : RegistryInfo
    {
        private ICommand pageRotate90CWClickCommand;

        private ICommand pageRotate90CCWClickCommand;

        private ICommand pageDeleteClickCommand;

        /// <summary>
        /// The group goes to the base class and also to the delete command, which needs it to
        /// remove the page; the two rotation commands need only the page.
        /// </summary>
        public DiskQueue(GroupFactory group, PdfVisualPage page) : base(group)
        {
            PageRotate90CWClickCommand = new ServerManager(page);
            PageRotate90CCWClickCommand = new SelectionContext(page);
            PageDeleteClickCommand = new TreeNodeCollection(group, page);
        }

        public ICommand PageRotate90CWClickCommand
        {
            get { return pageRotate90CWClickCommand; }
            set { pageRotate90CWClickCommand = value; }
        }

        public ICommand PageRotate90CCWClickCommand
        {
            get { return pageRotate90CCWClickCommand; }
            set { pageRotate90CCWClickCommand = value; }
        }

        public ICommand PageDeleteClickCommand
        {
            get { return pageDeleteClickCommand; }
            set { pageDeleteClickCommand = value; }
        }
    }
}
