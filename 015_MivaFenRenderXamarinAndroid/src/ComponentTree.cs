/*
 * Holds two long values and an array of longs behind read-write properties; the array property
 * returns the stored reference itself, so changes made through it are shared.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ComponentTree
    {
        private long currentWindow;
        private long managerLength;
        private long[] currentMessage;

        internal long ViewConnection { get => this.currentWindow; set => this.currentWindow = value; }

        internal long IncreaseControl { get => this.managerLength; set => this.managerLength = value; }

        internal long[] ViewQueue { get => this.currentMessage; set => this.currentMessage = value; }
    }
}
