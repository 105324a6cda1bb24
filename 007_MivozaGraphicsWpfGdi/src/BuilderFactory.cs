/*
 * Holds one shading vertex: a transformed position and an RGB color in 0..1.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class BuilderFactory
    {
        internal double userDataAvailable;

        internal double userDataInitialized;

        internal double valuesAvailable;

        internal double colorHandle;

        internal double timerDisposed;
    }
}
