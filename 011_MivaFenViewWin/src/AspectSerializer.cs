/*
 * An AspectFactory whose source is always FunctionSet.Modify, storing newIndex as its integer.
 */
namespace MivaFen.View.Win
{
    internal class AspectSerializer : AspectFactory
    {
        internal AspectSerializer(PdfVisualPage pdfPage, int newIndex)
            : base(FunctionSet.Modify, pdfPage, newIndex)
        {
        }

    }
}
