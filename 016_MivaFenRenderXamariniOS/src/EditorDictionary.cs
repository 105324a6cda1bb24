/*
 * Holds a float x, y point and an integer direction flag; both constructors are private.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class EditorDictionary
    {
        internal float x, y;
        internal int dirFlag;

        private EditorDictionary()
        {
        }

        private EditorDictionary(float vx, float vy, int vdir = 0)
        {
            this.x = vx;
            this.y = vy;
            this.dirFlag = vdir;
        }
    }
}
