/*
 * A WPF Canvas that keeps the StoreLayout passed to its constructor and adds no behavior of its
 * own.
 */
using MivaFen.Graphics;
using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    internal class ConnectionFactory : Canvas
    {       
        private StoreLayout valuesEnabled;

        internal ConnectionFactory(StoreLayout valuesEnabled)
        {
            this.valuesEnabled = valuesEnabled;
        }  
    }
}
