/*
 * ControlCollection is a plain mutable holder for an int, a ViewOptions value and a bool. Each is
 * exposed through a get/set property with no checks, so a new instance reads 0, the ViewOptions
 * default and false.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ControlCollection
    {
        int index;
        ViewOptions options;
        bool flag;

        public ControlCollection()
        {
        }

        internal int ResolveServer
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        internal ViewOptions EditAspect
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
            }
        }

        internal bool DeleteAddin
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
            }
        }
    }
}
