/*
 * Supplies an encoding whose overrides all ignore their input and do nothing, or return fixed
 * results: -1 for a character lookup, null for arrays and strings, and zero for a write.
 */
namespace MivaFen.Mono
{
    internal class ComponentTree : MivaFen.Core.Encodings.PdfEncoding
    {
        public ComponentTree()
        {
        }

        internal override void BuildEditor(int code, string value)
        {
        }

        internal override int HideClient(char character)
        {
            return -1;
        }

        internal override char[] OrderContext(int code)
        {
            return null;
        }

        internal override byte[] RemoveSymbol(string text)
        {
            return null;
        }

        /// <summary>
        /// Writes nothing into the buffer, reports zero, and leaves the offset unused.
        /// </summary>
        internal override int RemoveSymbol(string text, byte[] buffer, int offset)
        {
            return 0;
        }

        internal override string FindStub(byte[] data, int offset, int count)
        {
            return null;
        }
    }
}
