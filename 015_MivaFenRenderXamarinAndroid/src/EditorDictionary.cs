/*
 * Holds an x, y position and an integer height; both constructors are private, and height defaults
 * to 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class EditorDictionary
    {
        internal float x;
        internal float y;
        internal int height;
        
        private EditorDictionary()
        {
        }

        private EditorDictionary(float x, float y, int height = 0)
        {
            this.x = x;
            this.y = y;
            this.height = height;
        }
    }
}
