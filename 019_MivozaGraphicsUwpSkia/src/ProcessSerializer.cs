/*
 * Holds one mesh vertex as doubles: two position coordinates and three colour values, which
 * WindowService fills in.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ProcessSerializer
    {
        internal double timer;
        internal double nextContainer;
        internal double valuesMap;
        internal double captionEnabled;
        internal double containerID;

        public ProcessSerializer()
        {
        }
    }
}
