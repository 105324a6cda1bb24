/*
 * Converts between byte sequences and text using lookup tables. QueueTree reads bytes in three
 * ways: values below 128 become the character with the same code, certain lead bytes join the next
 * byte into a two-byte key for the shared windowList map, and bytes 0xA1 to 0xDF are looked up in
 * the filterLength table. ShowComponent and PublishCommand apply these same rules, one returning
 * glyph records and the other a plain string. ConfigSite is a one-byte mapping in which the
 * character at index p of rootUri pairs with the byte currentMessage[p]. Its methods encode,
 * decode, test and edit text through that index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Content;

namespace MivaFen.Wpf
{
    #region QueueTree

    internal partial class QueueTree : PackageProvider
    {
        /// <summary>
        /// Single-byte table read at index byte minus 0xA1, so byte 0xA1 reads element 0. The
        /// length check at each lookup leaves higher bytes unmapped when the table is shorter than
        /// 63 entries.
        /// </summary>
        private int[] filterLength;

        /// <summary>
        /// Static, so every QueueTree instance shares it. Keys are lead byte * 0x100 + trail byte,
        /// and values are character codes.
        /// </summary>
        private static Dictionary<int, int> windowList;

        internal override List<PdfTextGlyph> ShowComponent(byte[] urlPosition)
        {
            List<PdfTextGlyph> glifo = new List<PdfTextGlyph>(); ;

            for (int i = 0; i < urlPosition.Length; i++)
            {
                PdfTextGlyph currentSymbol = null;
                if (urlPosition[i] < 128)
                {
                    currentSymbol = new PdfTextGlyph();
                    currentSymbol.CleanResource = urlPosition[i];
                    currentSymbol.Text = ((char)urlPosition[i]).ToString();
                }
                else
                {
                    // Lead-byte ranges. A byte in any of them is always read together with the
                    // byte after it.
                    if ((urlPosition[i] >= 0x81 && urlPosition[i] <= 0x84) ||
                        (urlPosition[i] >= 0x87 && urlPosition[i] <= 0x9F) ||
                        (urlPosition[i] >= 0xE0 && urlPosition[i] <= 0xEA))
                    {
                        if (i + 1 < urlPosition.Length)
                        {
                            // Example: lead 0x82 and trail 0xA0 give 0x8200 + 0xA0 = 0x82A0.
                            int code = urlPosition[i] * 0x100 + urlPosition[i + 1];
                            int mapped;
                            if (windowList.TryGetValue(code, out mapped))
                            {
                                currentSymbol = new PdfTextGlyph();
                                currentSymbol.CleanResource = code;
                                // Marks the glyph as covering two source bytes. Single-byte glyphs
                                // leave this property unset.
                                currentSymbol.FreeConnection = 2;
                                currentSymbol.Text = ((char)mapped).ToString();
                            }
                        }

                        // The trail byte is skipped whether or not the pair was found. An unmapped
                        // pair, or a lead byte at the very end of the input, produces no glyph.
                        i++;

                    }
                    else
                    {
                        // Any byte that matches none of the rules, such as 0x80 or 0xF0, is
                        // dropped without output.
                        if ((urlPosition[i] >= 0xA1 && urlPosition[i] <= 0xDF) && urlPosition[i] - 0xA1 < filterLength.Length)
                        {
                            currentSymbol = new PdfTextGlyph();
                            currentSymbol.CleanResource = urlPosition[i];
                            currentSymbol.Text = ((char)filterLength[urlPosition[i] - 0xA1]).ToString();
                        }
                    }
                }


                if (currentSymbol != null)
                {
                    glifo.Add(currentSymbol);
                }
            }

            return glifo;
        }

        internal override string PublishCommand(byte[] urlPosition)
        {
            StringBuilder registryEvent = new StringBuilder();
            for (int i = 0; i < urlPosition.Length; i++)
            {
                if (urlPosition[i] < 128)
                {
                    registryEvent.Append((char)urlPosition[i]);
                }
                else
                {
                    // Same lead-byte and table rules as ShowComponent. Here only the characters
                    // are kept, not the byte codes.
                    if ((urlPosition[i] >= 0x81 && urlPosition[i] <= 0x84) ||
                        (urlPosition[i] >= 0x87 && urlPosition[i] <= 0x9F) ||
                        (urlPosition[i] >= 0xE0 && urlPosition[i] <= 0xEA))
                    {
                        if (i + 1 < urlPosition.Length)
                        {
                            int mapped;
                            if (windowList.TryGetValue(urlPosition[i] * 0x100 + urlPosition[i + 1], out mapped))
                            {
                                registryEvent.Append((char)mapped);
                            }
                        }

                        i++;
                    }
                    else
                    {
                        if (urlPosition[i] >= 0xA1 && urlPosition[i] <= 0xDF && urlPosition[i] - 0xA1 < filterLength.Length)
                        {
                            registryEvent.Append((char)filterLength[urlPosition[i] - 0xA1]);
                        }
                    }
                }
            }

            return registryEvent.ToString();
        }
    }

    #endregion QueueTree

    #region ConfigSite
    internal class ConfigSite : PdfEncoding
    {
        protected string rootUri;
        protected byte[] currentMessage;

        internal ConfigSite()
        {
            this.currentMessage = new byte[256];
        }

        internal override void ReduceControl(int urlPosition, string filterEnabled)
        {
            // Array.IndexOf returns the first match. currentMessage starts as 256 zero bytes, so
            // byte 0 matches position 0 until the array is filled.
            int port = Array.IndexOf<byte>(currentMessage, (byte)urlPosition);
            if (port != -1)
            {
                string subString = rootUri.Substring(0, port);
                string ignoreSubstring = rootUri.Substring(port + 1);
                // Splices the given string in place of the single character at that position. When
                // the byte is absent, rootUri is left unchanged.
                rootUri = subString + filterEnabled + ignoreSubstring;
            }
        }

        internal override int ShowReference(char urlPosition)
        {
            return rootUri.IndexOf(urlPosition);
        }
        internal override char[] ViewImage(int urlPosition)
        {
            int port = Array.IndexOf<byte>(currentMessage, (byte)urlPosition);
            return new char[] { rootUri[port] };
        }

        internal override byte[] FormatPane(string urlPosition)
        {

            if (urlPosition == null)
            {
                return null;
            }
            byte[] processID = new byte[urlPosition.Length];

            for (int i = 0; i < urlPosition.Length; i++)
            {

                int port = rootUri.IndexOf(urlPosition[i]);
                // A character not found in rootUri keeps its own code when it fits in a byte. For
                // example, 'é' (0xE9) becomes byte 0xE9, while '€' (0x20AC) becomes 0x20, a space.
                processID[i] = port >= 0 ? currentMessage[port] : (urlPosition[i] <= 0xFF ? (byte)urlPosition[i] : (byte)0x20); //default
            }

            return processID;
        }
        internal override int FormatPane(string urlPosition, byte[] filterEnabled, int rootReason)
        {
            if (String.IsNullOrEmpty(urlPosition))
            {
                return 0;
            }

            // The count is bounded by both the string length and the buffer length. The return
            // value reports how many bytes were written.
            int keywordsInstance = Math.Min(urlPosition.Length, filterEnabled.Length);

            for (int i = 0; i < keywordsInstance; i++)
            {
                int port = rootUri.IndexOf(urlPosition[i]);
                // Writing starts at offset rootReason in the caller's buffer, using the same
                // fallback rule as the one-argument overload.
                filterEnabled[rootReason + i] = port >= 0 ? currentMessage[port] : (urlPosition[i] <= 0xFF ? (byte)urlPosition[i] : (byte)0x20); //default
            }

            return keywordsInstance;
        }

        internal override string PrintProcess(byte[] urlPosition, int filterEnabled, int rootReason)
        {
            if (urlPosition == null)
            {
                return null;
            }
            // filterEnabled is the start offset into the byte array and rootReason is the number
            // of bytes to decode.
            char[] latitude = new char[rootReason];

            for (int i = filterEnabled; i < (filterEnabled + rootReason); i++)
            {
                int port = Array.IndexOf<byte>(currentMessage, urlPosition[i]);
                // If a byte is absent, or its index falls past the end of rootUri, the byte value
                // is used as the character. For example, 0x41 becomes 'A'.
                latitude[i - filterEnabled] = (port >= 0 && port < rootUri.Length) ? rootUri[port] : (char)urlPosition[i];

            }

            return new string(latitude);
        }

        internal override bool RemoveServer(string urlPosition)
        {
            if (urlPosition != null)
            {
                for (int i = 0; i < urlPosition.Length; i++)
                {
                    // Returns false at the first character that rootUri lacks.
                    int port = rootUri.IndexOf(urlPosition[i]);
                    if (port == -1)
                    {
                        return false;
                    }
                }
            }
            // A null or empty string passes, because there is nothing to reject.
            return true;
        }
    }
    #endregion

    #region Enumerations

    /// <summary>
    /// No member sets a value, so the sixteen members take 0 through 15 in declaration order.
    /// </summary>
    internal enum CommandResolver
    {
        urlPosition,
        filterEnabled,
        rootReason,
        versionID,
        keywordsInstance,
        captionEnabled,
        filterLength,
        windowList,
        messageLength,
        rootUri,
        currentMessage,
        logHeader,
        childUserData,
        rootUserData,
        lastVariable,
        outputID,
        
    }

    /// <summary>
    /// Without explicit values these two members are 0 and 1.
    /// </summary>
    internal enum DomainAttribute
    {
        urlPosition,
        filterEnabled
    }

    #endregion
}
