/*
 * Defines an overridable base with no behavior of its own: CloneResource, IncreaseAssembly and
 * GenerateMemory do nothing, and NavigateLine leaves both ref arguments untouched and returns 0.
 */
namespace MivaFen.Render.Win
{
    internal class BookmarkSerializer
    {
        public BookmarkSerializer()
        {
        }

        internal virtual void CloneResource(double dataSet, double keywordsList, int lineList)
        {
        }

        internal virtual void IncreaseAssembly(int dataSet)
        {
        }

        internal virtual int NavigateLine(ref double dataSet, ref double keywordsList)
        {
            return 0;
        }

        internal virtual void GenerateMemory()
        {
        }
    }
}
