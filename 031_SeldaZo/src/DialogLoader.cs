/*
 * Holds a float start point and an integer flag defaulting to 0; both constructors are private, so
 * only this class creates instances.
 */
namespace SeldaZo
{
    internal class DialogLoader
    {
        internal float _startX;
        internal float _startY;
        internal int isVisible;

        private DialogLoader() { }
        private DialogLoader(float _startX, float _startY, int isVisible = 0)
        {
            this._startX = _startX;
            this._startY = _startY;
            this.isVisible = isVisible;
        }
    }

}
