/*
 * A WPF Image whose Width and Height are read once, in the constructor, from the given
 * ActivatorContext's NavigateReference and RebuildOptions; SearchEditor hands back that same
 * context.
 */
using System.Windows;

namespace MivaFen.View.Wpf
{
    class ActivityQueue : System.Windows.Controls.Image
    {
        private readonly ActivatorContext context;

        internal ActivityQueue(ActivatorContext context)
        {
            this.context = context;
            this.Width = context.NavigateReference;
            this.Height = context.RebuildOptions;
        }

        internal ActivatorContext SearchEditor
        {
            get
            {
                return this.context;
            }
        }
    }
}
