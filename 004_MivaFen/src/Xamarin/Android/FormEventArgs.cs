/*
 * Abstract ConfigHelper subclass declaring two boolean checks that each subclass implements:
 * IncreaseControl and ViewQueue.
 */
namespace MivaFen.Xamarin.Android
{
    internal abstract class FormEventArgs : ConfigHelper
    {
        public FormEventArgs()
        {
        }

        public abstract bool IncreaseControl(MenuItemCollection currentWindow);

        public abstract bool ViewQueue(DatabaseSerializer currentWindow);
    }
}
