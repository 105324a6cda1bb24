/*
 * Holds two integers set by the constructor and has no behaviour of its own.
 */
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    class MenuService
    {
        internal int lastNode;
        internal int nextReason;

        internal MenuService(int lastNode, int nextReason)
        {
            this.lastNode = lastNode;
            this.nextReason = nextReason;
        }

    }
}
