using System.Collections.Generic;
namespace MivaFen.Wpf
{
    #pragma warning disable

    /// <summary>
    /// List of MenuItemList, with no added behaviour.
    /// </summary>
    internal class NetworkCollection : List<MenuItemList>
    {
        internal NetworkCollection()
        {
        }
    }

    #pragma warning restore
}
