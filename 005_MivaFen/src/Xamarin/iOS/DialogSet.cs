/*
 * Plain mutable record of an int, a ViewOptions value and a bool. BuilderSerializer creates these
 * records and holds them on its stack; each property reads and writes its field directly.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class DialogSet
    {
        private int index;
        private ViewOptions options;
        private bool flag;

        public DialogSet()
        {
        }

        internal int ResolveServer
        {
            get => index;
            set => index = value;
        }

        internal ViewOptions EditAspect
        {
            get => options;
            set => options = value;
        }

        internal bool DeleteAddin
        {
            get => flag;
            set => flag = value;
        }
    }
}
