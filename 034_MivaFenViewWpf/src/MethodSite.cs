using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Layouts;
using MivaFen.View.Wpf;
using MivaFen;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Base for items placed by a layout; DetachTeltanex holds arbitrary data attached by the
    /// caller.
    /// </summary>
    internal class MethodSite
    {
        protected ConnectionLayout dataInitialized;
        internal ConnectionLayout ListVector
        {
            get
            {
                return dataInitialized;
            }
        }

        protected object currentNames;
        internal object DetachTeltanex
        {
            get
            {
                return currentNames;
            }
            set
            {
                currentNames = value;
            }
        }
        internal MethodSite(ConnectionLayout layout)
        {
            dataInitialized = layout;
        }
    }
}
