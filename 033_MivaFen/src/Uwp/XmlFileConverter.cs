/*
 * Variant of QueueConverter whose CheckLine ignores its argument and the byte values.
 */
namespace MivaFen.Uwp
{
    internal class XmlFileConverter : QueueConverter
    {
        internal XmlFileConverter()
        {
        }

        internal XmlFileConverter(char keywordsToken, int idInitialized, byte[] pathAvailable) : base(keywordsToken, idInitialized, pathAvailable)
        {
        }

        internal override double CheckLine(double keywordsToken)
        {
            double attrs = 0d;

            if (pathAvailable != null)
            {
                // The result depends only on length: 4 bytes give 7, and an empty array gives -1.
                attrs = 2 * pathAvailable.Length - 1;
            }

            return attrs;
        }
    }
}
