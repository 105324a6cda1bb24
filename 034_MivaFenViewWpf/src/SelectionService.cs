/*
 * A WPF Image tied to one TreeNodeScope frame, with its size copied from the frame's CopyForm and
 * EnableAssembly when it is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    internal class SelectionService : Image
    {
        private TreeNodeScope frame;

        internal SelectionService(TreeNodeScope frame)
        {
            this.frame = frame;

            // Set only here, so later changes to the frame do not resize the image.
            Width = frame.CopyForm;
            Height = frame.EnableAssembly;
        }

        internal TreeNodeScope EnableMenuItem { get { return frame; } }
    }
}
