/*
 * Sets the visual style of one outline item from a string command parameter, acting as a WPF
 * ICommand bound to the single PdfVisualOutlineItem given at construction.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class ActivatorDictionary : ICommand
    {
        private PdfVisualOutlineItem outlineItem;
        public ActivatorDictionary(PdfVisualOutlineItem outlineItem)
        {
            this.outlineItem = outlineItem;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Casts the parameter to string and compares it with three lookup strings in order; a null
        /// or non-string parameter becomes null, matches none of them and falls through to Normal.
        /// </summary>
        public void Execute(object parameter)
        {
            var style = parameter as string;
            if (style == PackageInvoker.SearchEditor(9771))
            {
                outlineItem.VisualStyle = PdfOutlineItemVisualStyle.Bold;
            }
            else if (style == PackageInvoker.SearchEditor(9780))
            {
                outlineItem.VisualStyle = PdfOutlineItemVisualStyle.Italic;
            }
            else if (style == PackageInvoker.SearchEditor(9793))
            {
                outlineItem.VisualStyle = PdfOutlineItemVisualStyle.BoldItalic;
            }
            else // normal as default
            {
                outlineItem.VisualStyle = PdfOutlineItemVisualStyle.Normal;
            }
        }
    }
}
