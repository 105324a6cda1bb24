/*
 * Encodes each UTF-16 code unit as two big-endian bytes through one shared instance. EditNetwork
 * turns a code straight into the character with that value, and decoding returns null.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// Represents the IconTableAddinService.
    /// </summary>
    internal class IconTableAddinService : BuilderTreeAddinService
    {
        /// <summary>
        /// Initialize a new instance of <see cref="IconTableAddinService"/>
        /// </summary>
        public IconTableAddinService()
        {
        }

        private static IconTableAddinService instance = new IconTableAddinService();

        /// <inheritdoc />
        internal override int FormatConfig(char character) => -1;

        /// <inheritdoc />
        internal override char[] EditNetwork(int code) => new char[] { (char)code };

        /// <inheritdoc />
        internal override byte[] ChangeIcon(string text)
        {
            byte[] cyrill = null;
            if (text != null)
            {
                // Two bytes per char, so the array is filled exactly.
                cyrill = new byte[text.Length * 2];
                int length = ChangeIcon(text, cyrill);
            }
            return cyrill;
        }

        /// <inheritdoc />
        internal override int ChangeIcon(string text, byte[] buffer)
        {
            var length = 0;
            // Null text writes nothing and returns 0.
            if (text != null)
            {
                // The buffer must hold at least 2 × text.Length bytes; no length check is made.
                for (int index = 0; index < text.Length; index++)
                {
                    // Each code unit, surrogate halves included, is written on its own.
                    int ucs4 = text[index];
                    // High byte first: 'A' (0x0041) gives 0x00, 0x41, and U+4E2D gives 0x4E, 0x2D.
                    buffer[2 * index] = (byte)((ucs4 >> 8) & 0xff);
                    buffer[2 * index + 1] = (byte)(ucs4 & 0xff);
                }
                length = text.Length * 2;
            }
            return length;
        }

        /// <inheritdoc />
        internal override string Unregister(byte[] data, int offset, int count) => null;

        /// <summary>
        /// Gets the UnregisterCondition (Singleton).
        /// </summary>
        internal static IconTableAddinService UnregisterCondition { get => instance; }
    }
}
