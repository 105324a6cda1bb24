/*
 * Pairs an integer sticker ID with a child position, as plain data with no behavior.
 */
namespace MivaFen.View.Xamarin.Android
{
    class TreeNodeHelper
    {
        internal int stickerId;
        internal int childPosition;

        internal TreeNodeHelper(int stickerId, int childPosition)
        {
            this.stickerId = stickerId;
            this.childPosition = childPosition;
        }
    }
}
