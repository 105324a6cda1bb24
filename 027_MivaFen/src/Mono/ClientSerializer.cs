/*
 * Holds two ints, the first starting at zero, a PdfTextDirection and an int array.
 */
namespace MivaFen.Mono
{
    internal class ClientSerializer
    {
        internal int syncObjectHandle = 0, firstNode;

        internal MivaFen.Graphics.Text.PdfTextDirection nodeInstance;

        internal int[] handlerID;

    }
}
