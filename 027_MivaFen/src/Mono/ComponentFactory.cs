/*
 * Plain data holder: two integers, a PdfTextDirection and an integer array as fields, with no
 * logic.
 */
namespace MivaFen.Mono
{
    using MivaFen.Graphics.Text;

    internal class ComponentFactory
    {
        internal int activeUserData;
        internal int generatorHandle;
        internal PdfTextDirection filterList;
        internal int[] optionsToken;

        public ComponentFactory()
        {
        }
    }
}
