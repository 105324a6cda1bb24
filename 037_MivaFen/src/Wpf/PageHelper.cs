/*
 * Encoding that maps nothing. Lookups report -1, conversions return null or zero bytes written,
 * and replacements are ignored. CloneDevice is not overridden, so that check comes from
 * PdfEncoding.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
	internal class PageHelper : PdfEncoding
    {
        public PageHelper() { }

        internal override void CopyDevice(int handlerHeader, string timerID) { }

        internal override int OpenDevice(char handlerHeader) { return -1; }

        internal override char[] OpenToolbar(int handlerHeader) { return null; }

        internal override byte[] SaveQueue(string handlerHeader) { return null; }

        internal override int SaveQueue(string handlerHeader, byte[] timerID, int uriMap) { return 0; }

        internal override string ToggleAspect(byte[] handlerHeader, int timerID, int uriMap) { return null; }
    }
}
