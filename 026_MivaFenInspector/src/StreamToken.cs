using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Default table with no mappings: a character lookup gives -1, other lookups null or zero,
    /// and names are ignored.
    /// </summary>
    internal class StreamToken : DomainSet
    {
        public StreamToken()
            : base()
        {
        }

        internal override void CopyConfig(int code, String name)
        {
        }

        internal override int GenerateForm(char character)
        {
            return -1;
        }

        internal override char[] QuoteReference(int code)
        {
            return null;
        }

        internal override byte[] EnablePage(string text)
        {
            return null;
        }

        internal override int EnablePage(string text, byte[] buffer, int offset)
        {
            return 0;
        }

        internal override string PrintNetwork(byte[] buffer, int offset, int count)
        {
            return null;
        }
    }
}
