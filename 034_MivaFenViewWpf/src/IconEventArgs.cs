/*
 * Base for the menu-data classes: it holds the DomainSet given by a subclass, which subclasses can
 * read directly and others only through the read-only DetachDomain.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using MivaFen.Annotations;


    internal class IconEventArgs
    {
        protected DomainSet _visual;

        public IconEventArgs(DomainSet visual)
        {
            _visual = visual;
        }


        internal DomainSet DetachDomain
        {
            get { return _visual; }
        }
    }
}
