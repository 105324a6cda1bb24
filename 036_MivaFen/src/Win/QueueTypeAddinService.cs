/*
 * Encoding with two independent per-code tables. IncreaseStore sets a kind number that
 * DisableToolbar (kind 1) and ExtractQueue (kind 2) query, and ConnectPane sets a text that
 * EditNetwork reads. Byte encoding and decoding return null or zero.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the QueueTypeAddinService.
    /// </summary>
    internal class QueueTypeAddinService : BuilderTreeAddinService
    {
        /// <summary>
        /// Kind per code; only the values 1 and 2 are ever tested.
        /// </summary>
        private Dictionary<int, int> codeKinds;
        /// <summary>
        /// Text per code, as given to ConnectPane.
        /// </summary>
        private Dictionary<int, string> codeTexts;

        /// <summary>
        /// Initializes a new instance of <see cref="QueueTypeAddinService"/>.
        /// </summary>
        internal QueueTypeAddinService()
        {
            codeTexts = new Dictionary<int, string>();
            codeKinds = new Dictionary<int, int>();
        }

        /// <summary>
        /// Gets true if the code is registered with kind 1.
        /// </summary>
        internal bool DisableToolbar(int code)
        {
            bool result = false;
            // A code never given a kind yields false.
            if (codeKinds.ContainsKey(code))
            {
                if (codeKinds[code] == 1)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets true if the code is registered with kind 2.
        /// </summary>
        internal bool ExtractQueue(int code)
        {
            bool result = false;
            // A code never given a kind yields false.
            if (codeKinds.ContainsKey(code))
            {
                if (codeKinds[code] == 2)
                {
                    result = true;
                }
            }

            return result;
        }

        internal void IncreaseStore(int code, int kind)
        {
            // Overwrites any earlier kind for the code; any int is stored.
            codeKinds[code] = kind;
        }

        /// <inheritdoc />
        internal override void ConnectPane(int code, string text)
        {
            // Indexer assignment, so a later call for the same code replaces the text.
            this.codeTexts[code] = text;
        }

        /// <inheritdoc />
        internal override int FormatConfig(char character) => -1;

        /// <inheritdoc />
        internal override char[] EditNetwork(int code)
        {
            // An unregistered code falls through as empty text.
            string text = "";
            if (this.codeTexts.ContainsKey(code))
            {
                text = this.codeTexts[code];
            }

            // For code 0 only, text equal to one fixed string is cleared, so an empty array comes
            // back; other codes return their text as stored.
            if (code == 0)
            {
                if (text == VectorSiteAddinService.EditPlugin(106922))
                {
                    text = "";
                }
            }

            return text.ToCharArray();
        }

        /// <inheritdoc />
        internal override byte[] ChangeIcon(string text) => null;

        /// <inheritdoc />
        internal override int ChangeIcon(string text, byte[] buffer) => 0;

        /// <inheritdoc />
        internal override string Unregister(byte[] data, int offset, int count) => null;
    }
}
