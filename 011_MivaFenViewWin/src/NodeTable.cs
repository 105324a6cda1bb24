/*
 * Loads a manifest resource once, in the static constructor, and runs it through
 * AspectScope.ExtractDomain to produce the byte table filterHandle. The resource name is stored as
 * Base64 text that is decoded as UTF-8. OpenBookmark reads one length-prefixed UTF-16 string from
 * that table at a given byte offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Win
{
    class NodeTable
    {
        internal static readonly byte[] filterHandle;

        static NodeTable()
        {
            if (filterHandle == null)
            {
                byte[] resArray = Convert.FromBase64String("WGZpbml1bS5QZGYuVmlldy5XaW4k");
                string resFile = Encoding.UTF8.GetString(resArray, 0, resArray.Length);
                Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resFile);
                filterHandle = AspectScope.ExtractDomain(97, resource);
            }
        }

        #region Methods

        /// <summary>
        /// The first byte selects the prefix size. If the top bit is clear, the length is that byte
        /// (0 to 127). If the byte starts with bits 10, its low 6 bits and the next byte form a
        /// 14-bit length. If it starts with 11, its low 6 bits and the next three bytes form the
        /// length. The length counts bytes, not characters. For example, the prefix 0x81 0x04 gives
        /// 1 &lt;&lt; 8 | 4 = 260 bytes, which is 130 UTF-16 characters.
        /// </summary>
        internal static string OpenBookmark(int offset)
        {
            int codedLen = 0;

            if ((NodeTable.filterHandle[offset] & 128) == 0)
            {
                codedLen = NodeTable.filterHandle[offset];
                offset++;
            }
            else if ((NodeTable.filterHandle[offset] & 64) == 0)
            {
                // Subtraction binds tighter than &, so the mask is 127, which clears the top bit.
                // The second bit is already zero in this branch.
                codedLen = (NodeTable.filterHandle[offset] & 0xFF - 128) << 8;
                codedLen |= NodeTable.filterHandle[offset + 1];
                offset += 2;
            }
            else
            {
                codedLen = (NodeTable.filterHandle[offset] & 0xFF - 192) << 24;
                codedLen |= NodeTable.filterHandle[offset + 1] << 16;
                codedLen |= NodeTable.filterHandle[offset + 2] << 8;
                codedLen |= NodeTable.filterHandle[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without reading any character bytes.
            if (codedLen < 1)
            {
                return string.Empty;
            }

            string returnValues = Encoding.Unicode.GetString(NodeTable.filterHandle, offset, codedLen);

            // Interning makes repeated lookups of the same text return one shared string instance.
            returnValues = string.Intern(returnValues);

            return returnValues;
        }

        #endregion
    }
}
