/*
 * One shading vertex, as filled by TextFileEditor: transformed x and y in the first two fields,
 * then red, green and blue from 0 to 1.
 */
namespace Mivoza.Graphics.Wpf.Aurora {
    internal class DeviceContext
    {
        internal double activeVersion;

        internal double currentUri;

        internal double valuesLength;

        internal double rootLine;

        internal double addressDisposed;
    }
}
