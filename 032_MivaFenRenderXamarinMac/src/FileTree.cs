/*
 * Holds two float values and an int that defaults to 0; both constructors are private, so only
 * code inside the class can create instances.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class FileTree
    {
        internal float generatorCollection, previousColor;
        internal int lastLog;

        private FileTree()
        {
        }

        private FileTree(float generatorCollection, float previousColor, int lastLog = 0)
        {
            this.generatorCollection = generatorCollection;
            this.previousColor = previousColor;
            this.lastLog = lastLog;
        }
    }
}
