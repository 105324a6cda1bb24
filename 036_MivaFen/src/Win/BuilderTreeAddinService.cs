using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the BuilderTreeAddinService.
    /// </summary>
    internal class BuilderTreeAddinService : PdfEncoding
    {
        /// <summary>
        /// Initialize a new instance of <see cref="BuilderTreeAddinService"/>
        /// </summary>
        public BuilderTreeAddinService() { }

        /// <inheritdoc />
        internal override void ConnectPane(int code, string text)
        {
        }

        /// <inheritdoc />
        internal override int FormatConfig(char character) => -1;

        /// <inheritdoc />
        internal override char[] EditNetwork(int code) => null;

        /// <inheritdoc />
        internal override byte[] ChangeIcon(string text) => null;

        /// <inheritdoc />
        internal override int ChangeIcon(string text, byte[] buffer) => 0;

        /// <inheritdoc />
        internal override string Unregister(byte[] data, int offset, int count) => null;
    }
}
