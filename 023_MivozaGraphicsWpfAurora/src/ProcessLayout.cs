/*
 * Holds one mesh vertex as filled by ActionAttribute: a matrix-transformed point and RGB channels
 * scaled to 0..1.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ProcessLayout
    {
        public ProcessLayout()
        {
        }

        internal double nextValues; // x
        internal double messageSet; // y
        internal double lineCount; // r
        internal double optionsToken; // g
        internal double nameInstance; // b
    }
}
