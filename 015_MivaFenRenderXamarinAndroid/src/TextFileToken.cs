/*
 * Every method is empty and the class keeps no state; CheckDatabase leaves x and y unchanged and
 * always returns 0.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Android
{
    internal class TextFileToken
    {
        public TextFileToken()
        {
        }
        internal void PublishDevice()
        {
        }
        internal void ListMethod(double x, double y, int command)
        {
        }
        private void UpdateWindow()
        {
        }
        private void FreeBitmap(int value)
        {
        }
        internal int CheckDatabase(ref double x, ref double y)
        {
            return(0);
        }
    }
}
