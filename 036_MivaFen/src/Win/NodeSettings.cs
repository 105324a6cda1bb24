using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    /// <summary>
    /// Base encoding with no table: every lookup returns null, 0 or -1, and LoadActivator ignores
    /// its input. AssistantList overrides the members it backs with data.
    /// </summary>
    internal class NodeSettings : PdfEncoding
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public NodeSettings()
        {
        }

        internal override void LoadActivator(int previousFont, string containerToken)
        {
            // do nothing
        }

        /// <summary>
        /// Retrieves the Unicode character based on the provided code.
        /// </summary>
        /// <param name="previousFont">The code to get Unicode character.</param>
        /// <returns>Unicode character code.</returns>
        /// <remarks>There are no non-Unicode character codes on this encoding.</remarks>
        internal override int BatchBuildAssembly(char previousFont)
        {
            // we return -1 because a character code doesn't need to be converted to Unicode character code
            return -1;
        }

        /// <summary>
        /// Converts the specified code to a PDF ISO value.
        /// </summary>
        /// <param name="previousFont">The code to convert.</param>
        /// <returns>PDF ISO value.</returns>
        internal override char[] ClearPartition(int previousFont)
        {
            // Null signals that no code has a mapping here.
            return null;
        }

        internal override byte[] FormatToolbox(string previousFont)
        {
            return null;
        }

        internal override int FormatToolbox(string previousFont, byte[] containerToken, int reasonSet)
        {
            return 0;
        }

        internal override string SplitClient(byte[] previousFont, int containerToken, int reasonSet)
        {
            return null;
        }
    }
}
