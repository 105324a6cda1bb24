/*
 * Supplies interned strings from a byte table that the static constructor builds once from an
 * embedded resource of this assembly. EnableMenuItem reads a length-prefixed UTF-16 string at a
 * given offset, and the other classes take thread names and format strings from it.
 */
using System;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Wpf
{
    internal class PaneStream
    {
        #region Fields (1) 

        internal static readonly byte[] _stringTable;

        #endregion Fields 

        #region Constructors (2) 

        static PaneStream()
        {
            if (_stringTable == null)
            {
                var stringData = "WGZpbml1bS5QZGYuVmlldy5XcGYk";

                var stringBytes = Convert.FromBase64String(stringData);
                stringData = Encoding.UTF8.GetString(stringBytes, 0, stringBytes.Length);

                // The decoded text names a manifest resource, and PluginLayout.FormatAssistant
                // turns that resource's stream into the table.
                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(stringData);
                _stringTable = PluginLayout.FormatAssistant(97L, stream);
            }
        }

        public PaneStream()
        {
        }

        #endregion Constructors 

        #region Methods (1) 

        // Internal Methods (1) 

        internal static string EnableMenuItem(int offset)
        {
            var length = 0;

            // The top bits give the prefix size. 0xxxxxxx is one byte (length up to 127), 10xxxxxx
            // is two bytes (14 bits) and 11xxxxxx is four bytes (30 bits). For the bytes 0x81 0x04
            // the length is 260.
            if ((_stringTable[offset] & 0x80) == 0)
            {
                length = _stringTable[offset]; offset++;
            }
            else if ((_stringTable[offset] & 0x40) == 0)
            {
                length = (_stringTable[offset] & ~0x80) << 8; length |= _stringTable[offset + 1]; offset += 2;
            }
            else
            {
                length = (_stringTable[offset] & ~0xC0) << 24; length |= _stringTable[offset + 1] << 16; length |= _stringTable[offset + 2] << 8; length |= _stringTable[offset + 3]; offset += 4;
            }

            if (length < 1)
                return string.Empty;

            // The length counts bytes rather than characters, so 10 bytes give 5 UTF-16
            // characters; interning returns one shared instance for repeated reads.
            var stringValue = Encoding.Unicode.GetString(_stringTable, offset, length);
            return string.Intern(stringValue);
        }

        #endregion Methods 
    }
}
