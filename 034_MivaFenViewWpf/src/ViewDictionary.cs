/*
 * An Image control that keeps the MenuItemToken it came from, exposes it through DeleteMenu, and
 * takes its Width and Height from the token's RemoveTemplate and ReplaceRegistry values.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;

    internal class ViewDictionary : Image
    {
        MenuItemToken source;

        internal ViewDictionary(MenuItemToken source)
        {
            this.source = source;
            this.Width = (double)source.RemoveTemplate;
            this.Height = (double)source.ReplaceRegistry;
        }

        internal MenuItemToken DeleteMenu
        {
            get { return source; }
        }
    }
}
