/*
 * Groups the five commands that act on one outline item so a view can bind to them as properties.
 * The constructor wires every command to the same item; the add and delete commands also get the
 * outline view, since they change the tree rather than the item alone. The public setters let a
 * caller replace any command after construction.
 */
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class ComponentScope
    {
        private ICommand outlineItemAddClickCommand;

        private ICommand outlineItemEditTextClickCommand;

        private ICommand outlineItemEditColorClickCommand;

        private ICommand outlineItemEditVisualStyleClickCommand;

        private ICommand outlineItemDeleteClickCommand;

        /// <summary>
        /// Each command keeps references to these objects, so it acts on the state the item and
        /// view have when it is executed, not when it was built.
        /// </summary>
        public ComponentScope(PdfDocumentOutlineView outlineView, PdfVisualOutlineItem outlineItem)
        {
            OutlineItemAddClickCommand = new DockingPaneLoader(outlineView, outlineItem);
            OutlineItemEditTextClickCommand = new ToolbarEditor(outlineItem);
            OutlineItemEditColorClickCommand = new ContextCollection(outlineItem);
            OutlineItemEditVisualStyleClickCommand = new ActivatorDictionary(outlineItem);
            OutlineItemDeleteClickCommand = new FunctionInvoker(outlineView, outlineItem);
        }

        public ICommand OutlineItemAddClickCommand
        {
            get { return outlineItemAddClickCommand; }
            set { outlineItemAddClickCommand = value; }
        }

        public ICommand OutlineItemEditTextClickCommand
        {
            get { return outlineItemEditTextClickCommand; }
            set { outlineItemEditTextClickCommand = value; }
        }

        public ICommand OutlineItemEditColorClickCommand
        {
            get { return outlineItemEditColorClickCommand; }
            set { outlineItemEditColorClickCommand = value; }
        }

        public ICommand OutlineItemEditVisualStyleClickCommand
        {
            get { return outlineItemEditVisualStyleClickCommand; }
            set { outlineItemEditVisualStyleClickCommand = value; }
        }
        
        public ICommand OutlineItemDeleteClickCommand
        {
            get { return outlineItemDeleteClickCommand; }
            set { outlineItemDeleteClickCommand = value; }
        }
    }
}
