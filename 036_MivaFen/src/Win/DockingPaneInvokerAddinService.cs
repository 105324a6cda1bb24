/*
 * Encoding that only keeps a text per code: ConnectPane records it and EditNetwork returns it as
 * characters, while the byte encode and decode methods return null or zero.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the <see cref="DockingPaneInvokerAddinService"/>.
    /// </summary>
    internal class DockingPaneInvokerAddinService : BuilderTreeAddinService
    {
        private Dictionary<int, string> codeTexts;

        /// <summary>
        /// Initializes a new instance of <see cref="DockingPaneInvokerAddinService"/>.
        /// </summary>
        internal DockingPaneInvokerAddinService()
        {
            codeTexts = new Dictionary<int, string>();
        }

        /// <inheritdoc />
        internal override void ConnectPane(int code, string text)
        {
            // Indexer assignment, so registering a code again replaces its earlier text.
            this.codeTexts[code] = text;
        }

        /// <inheritdoc />
        internal override int FormatConfig(char character) => -1;

        /// <inheritdoc />
        internal override char[] EditNetwork(int code)
        {
            var value = "";
            bool success = codeTexts.TryGetValue(code, out value);
            // An unregistered code yields an empty array rather than null.
            if (!success)
            {
                return "".ToCharArray();
            }
            return value.ToCharArray();
        }

        /// <inheritdoc />
        internal override byte[] ChangeIcon(string text) => null;

        /// <inheritdoc />
        internal override int ChangeIcon(string text, byte[] buffer) => 0;

        /// <inheritdoc />
        internal override string Unregister(byte[] data, int offset, int count) => null;
    }
}
