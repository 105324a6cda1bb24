/*
 * Provides an encoding that maps nothing: each override ignores its input, so added entries are
 * dropped, character lookups return -1, encode and decode calls return null, and buffer encoding
 * writes zero bytes.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Class represents encoding without character mapping.
    /// </summary>
    internal class EmulatorService : PdfEncoding
    {
        /// <summary>
        /// Creates new instance of EmulatorService class.
        /// </summary>
        public EmulatorService()
        {
        }
        /// <summary>
        /// Entries are discarded, so later lookups never see them.
        /// </summary>
        internal override void NavigateConnection(int charNumber, string charValue)
        {
        }
        internal override int ToggleForm(char character)
        {
            return -1;
        }
        internal override char[] AllocateResource(int charCode)
        {
            return null;
        }
        internal override byte[] AllocateReference(string text)
        {
            return null;
        }
        /// <summary>
        /// Returns 0 as the number of bytes written and leaves the buffer untouched.
        /// </summary>
        internal override int AllocateReference(string text, byte[] bytes, int codeIndex)
        {
            return 0;
        }
        internal override string EnableMemory(byte[] bytes, int index, int count)
        {
            return null;
        }
    }
}
