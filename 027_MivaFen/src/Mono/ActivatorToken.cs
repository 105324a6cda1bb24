/*
 * Encoding whose overrides return the same results as the PdfEncoding base. Nothing is stored,
 * lookups give -1 or null, encoding writes nothing, and the inherited ListBuilder still accepts
 * every string.
 */
namespace MivaFen.Mono
{
    internal class ActivatorToken : MivaFen.Core.Encodings.PdfEncoding
    {
        public ActivatorToken() { }

        internal override void CloneReference(int syncObjectHandle, string firstNode) { }

        internal override int UncheckGroup(char syncObjectHandle) { return -1; }

        internal override char[] FindPlugin(int syncObjectHandle) { return null; }

        internal override byte[] DisableDevice(string syncObjectHandle) { return null; }

        internal override int DisableDevice(string syncObjectHandle, byte[] firstNode, int nodeInstance) { return 0; }

        internal override string NavigateLine(byte[] syncObjectHandle, int firstNode, int nodeInstance) { return null; }
    }
}
