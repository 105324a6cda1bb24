/*
 * A WPF Image tied to a ConfigEventArgs source; its width and height are copied from the source's
 * CloseBuilder and OrderMenu once, in the constructor, and nothing here updates them later.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows.Controls;

    internal class PackageToken : Image
    {
        private ConfigEventArgs source;

        internal PackageToken(ConfigEventArgs source)
        {
            this.source = source;
            this.Width = source.CloseBuilder;
            this.Height = source.OrderMenu;
        }

        internal ConfigEventArgs CloneMenu
        {
            get
            {
                return this.source;
            }
        }
    }
}
