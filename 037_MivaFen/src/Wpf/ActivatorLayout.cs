/*
 * A single shared ComponentProvider: its character table is a ReferenceConverter string, and its
 * byte table maps each position to the same byte value, so code n reads character n.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    class ActivatorLayout : ComponentProvider
    {
        internal ActivatorLayout()
        {
            versionPosition = ReferenceConverter.ShowStub(608105);

            for (int i = 0; i < valuesLength.Length; i++)
            {
                valuesLength[i] = (byte)i;
            }
        }

        static ActivatorLayout keywordsHandle = new ActivatorLayout();
        internal static ActivatorLayout EditSolution
        {
            get
            {
                return keywordsHandle;
            }
        }
    }
}
