/*
 * Holds a float point and an integer scale; both constructors are private, so only this class can
 * create instances.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class NetworkDesigner
    {
		internal float x, y;
        internal int scale;

        private NetworkDesigner()
        {
        }

        private NetworkDesigner(float x, float y, int scale = 0)
        {
            this.x = x;
            this.y = y;
            this.scale = scale;

        }
    }
}
