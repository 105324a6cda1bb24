/*
 * A single shared ComponentProvider: its character table and its encoding name both come from
 * ReferenceConverter, and its byte table maps each position to the same byte value, so code n
 * reads character n.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    class ViewLoader : ComponentProvider
    {
        internal ViewLoader()
        {
            versionPosition = ReferenceConverter.ShowStub(609133);

            for (int i = 0; i < valuesLength.Length; i++)
            {
                valuesLength[i] = (byte)i;
            }

            name = ReferenceConverter.ShowStub(72811);
        }

        static ViewLoader keywordsHandle = new ViewLoader();
        internal static ViewLoader EditSolution
        {
            get
            {
                return keywordsHandle;
            }
        }
    }
}
