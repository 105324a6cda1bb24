/*
 * Holds a float position and an integer code; both constructors are private, so only this class
 * can create instances.
 */
namespace MivaFen.Render.Mono
{
    internal class MenuItemTree
    {
        internal float xCoord, yCoord;
        internal int glyphCode;

        MenuItemTree() { }

        MenuItemTree(float xCoord, float yCoord, int glyphCode = 0)
        {
            this.xCoord = xCoord;
            this.yCoord = yCoord;
            this.glyphCode = glyphCode;
        }
    }
}
