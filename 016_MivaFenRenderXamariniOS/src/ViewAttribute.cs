/*
 * A base type whose virtual members do nothing: SearchDialog leaves x and y unchanged and returns
 * 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ViewAttribute
    {
        public ViewAttribute()
        {
        }

        internal virtual int SearchDialog(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void HideBuilder(int value)
        {
        }
    }
}
