/*
 * Maps a code point to a glyph index through codeMap. The result is 0 for any code point above
 * lastCode.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DomainDesigner
    {
        public DomainDesigner()
        {
        }

        internal ushort NavigateStub(ushort codePoint)
        {
            ushort result = 0;
            // codeMap must hold at least lastCode + 1 entries, and firstCode is not consulted
            // here.
            if ((int)codePoint <= this.lastCode)
            {
                result = this.codeMap[(int)codePoint];
            }
            return result;
        }

        internal uint firstCode;

        internal ushort[] glyphIndices;

        internal ushort[] codeMap;

        internal uint lastCode;
    }
}
