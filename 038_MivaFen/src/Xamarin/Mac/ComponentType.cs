/*
 * Converts between byte strings and text for a PDF text layer, and defines two small cos objects.
 * ComponentType decodes bytes one or two at a time, using a dictionary for double-byte codes and
 * an array for a range of single-byte codes. OptionsHelper keeps a character string and a
 * 256-entry byte table aligned by position, so the character at position i stands for byte
 * versionCache[i], and its methods map in both directions through that pairing. ActivityQueue is
 * one shared instance whose table maps each position to its own byte value. DeploymentSet and
 * ActivityDesigner wrap a number and a non-empty string as cos objects.
 */
namespace MivaFen.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Content;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Encodings;

    partial class ComponentType : AssistantDesigner
    {
        /// <summary>
        /// Character codes for single bytes 161 through 223, indexed by byte minus 161, so byte 161
        /// reads entry 0 and byte 223 reads entry 62.
        /// </summary>
        int[] propStoreLength;
        /// <summary>
        /// Maps a two-byte code (lead byte times 256 plus trail byte) to a character code; a code
        /// missing from the dictionary makes the indexer throw KeyNotFoundException.
        /// </summary>
        static Dictionary<int, int> lineAvailable;
        /// <summary>
        /// Splits data into glyphs. Bytes below 128 become one-byte glyphs, and a lead byte in one
        /// of the three double-byte ranges takes the next byte too and records a length of 2. Bytes
        /// 161 to 223 go through propStoreLength, and any other byte (128, 133, 134, 160, or 235
        /// and up) yields no glyph.
        /// </summary>
        internal override List<PdfTextGlyph> QuoteFile(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            {
                PdfTextGlyph glyph;
                for (int index = 0; index < data.Length; index++)
                {
                    glyph = null;

                    if (data[index] < 128)
                    {
                        glyph = new PdfTextGlyph();
                        glyph.SelectProcess = data[index];
                        glyph.Text = ((char)data[index]).ToString();
                    }
                    else
                    {
                        if ((data[index] >= 129 && data[index] <= 132) || (data[index] >= 135 && data[index] <= 159) ||
                            (data[index] >= 224 && data[index] <= 234))
                        {
                            glyph = new PdfTextGlyph();
                            // For example, lead 129 and trail 64 give 129*256+64 = 33088, which is
                            // the key looked up below.
                            glyph.SelectProcess = data[index] * 256 + data[index + 1];
                            glyph.ExtractStore = 2;
                            glyph.Text = ((char)lineAvailable[glyph.SelectProcess]).ToString();
                            // Skips the trail byte so it is not decoded again as a character of
                            // its own.
                            index++;
                        }
                        else if (data[index] >= 161 && data[index] <= 223)
                        {
                            glyph = new PdfTextGlyph();
                            glyph.SelectProcess = data[index];
                            glyph.Text = ((char)propStoreLength[data[index] - 161]).ToString();
                        }
                    }

                    if (glyph != null)
                    {
                        glyphs.Add(glyph);
                    }
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Uses the same byte ranges and tables as QuoteFile but appends characters straight to the
        /// result instead of building glyphs; bytes outside every range are dropped.
        /// </summary>
        internal override string UnregisterAction(byte[] data)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            for (int index = 0; index < data.Length; index++)
            {
                if (data[index] < 128)
                {
                    builder.Append((char)data[index]);
                }
                else
                {
                    if ((data[index] >= 129 && data[index] <= 132) || (data[index] >= 135 && data[index] <= 159) ||
                        (data[index] >= 224 && data[index] <= 234))
                    {
                        builder.Append((char)lineAvailable[data[index] * 256 + data[index + 1]]);
                        index++;
                    }
                    else
                    {
                        if (data[index] >= 161 && data[index] <= 223)
                        {
                            builder.Append((char)propStoreLength[data[index] - 161]);
                        }
                    }
                }
            }

            return builder.ToString();
        }
    }

    class OptionsHelper : PdfEncoding
    {
        /// <summary>
        /// Characters of the encoding, aligned with versionCache so that the character at each
        /// position stands for the byte stored at that position.
        /// </summary>
        protected string messageDisposed;
        /// <summary>
        /// Byte value for each position of messageDisposed; the 256 entries start as zero and are
        /// filled in by subclasses.
        /// </summary>
        protected byte[] versionCache;

        internal OptionsHelper()
        {
            versionCache = new byte[256];
        }

        /// <summary>
        /// Finds the first position holding code and splices replacement into messageDisposed
        /// there; a code that is not in the table leaves the string unchanged.
        /// </summary>
        internal override void PublishDomain(int code, string replacement)
        {
            int index = Array.IndexOf<byte>(versionCache, (byte)code);
            if (index != -1)
            {
                string before = messageDisposed.Substring(0, index);
                string after = messageDisposed.Substring(index + 1);
                messageDisposed = before + replacement + after;
            }
        }
        /// <summary>
        /// Returns the position of character in messageDisposed, or -1 when the encoding lacks it.
        /// </summary>
        internal override int UpdateEditor(char character)
        {
            return messageDisposed.IndexOf(character);
        }

        /// <summary>
        /// Finds the position of code in the byte table and returns the character at that same
        /// position.
        /// </summary>
        internal override char[] UncheckAddin(int code)
        {
            int index = Array.IndexOf<byte>(versionCache, (byte)code);
            return new char[] { messageDisposed[index] };
        }

        /// <summary>
        /// Encodes each character through the table. A character absent from messageDisposed is
        /// written as its own value when that fits in a byte, so character 233 becomes byte 233.
        /// Anything above 255 becomes 32.
        /// </summary>
        internal override byte[] ExitTeltanex(string text)
        {
            if (text == null)
            {
                return null;
            }

            byte[] bytes = new byte[text.Length];
            for (int index = 0; index < text.Length; index++)
            {
                int position = messageDisposed.IndexOf(text[index]);
                bytes[index] = position >= 0 ? versionCache[position] : text[index] <= 255 ? (byte)text[index] : (byte)32;
            }

            return bytes;
        }
        /// <summary>
        /// Applies the same mapping as the one-argument overload, writing into buffer from offset,
        /// and returns the number of bytes written; null or empty text returns 0.
        /// </summary>
        internal override int ExitTeltanex(string text, byte[] buffer, int offset)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            // The count is limited by the room left in the buffer after offset.
            int count = Math.Min(text.Length, buffer.Length - offset);
            for (int index = 0; index < count; index++)
            {
                int position = messageDisposed.IndexOf(text[index]);
                buffer[offset + index] = position >= 0 ? versionCache[position] : text[index] <= 255 ? (byte)text[index] : (byte)32;
            }

            return count;
        }
        /// <summary>
        /// Decodes length bytes from offset by finding each byte in versionCache and taking the
        /// character at that position; null data gives null.
        /// </summary>
        internal override string AddSelection(byte[] data, int offset, int length)
        {
            if (data == null)
            {
                return null;
            }
            char[] chars = new char[length];
            for (int index = offset; index < offset + length; index++)
            {
                int position = Array.IndexOf<byte>(versionCache, data[index]);
                chars[index - offset] = messageDisposed[position];
            }

            return new string(chars);
        }

        /// <summary>
        /// Returns false at the first character missing from messageDisposed; null or empty text
        /// counts as encodable and returns true.
        /// </summary>
        internal override bool HideServer(string text)
        {
            if (text != null)
            {
                for (int index = 0; index < text.Length; index++)
                {
                    if (messageDisposed.IndexOf(text[index]) == -1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    class ActivityQueue : OptionsHelper
    {
        /// <summary>
        /// One shared instance, created when the type is first used and handed out by OrderGroup.
        /// </summary>
        static ActivityQueue currentUrl = new ActivityQueue();

        internal static ActivityQueue OrderGroup
        {
            get
            {
                return currentUrl;
            }
        }

        internal ActivityQueue()
        {
            messageDisposed = ActionProvider.InsertToolbox(620860);

            // Builds an identity table in which position i holds byte i, so a byte value is
            // directly the index of its character in messageDisposed.
            for (int index = 0; index < versionCache.Length; index++)
            {
                versionCache[index] = (byte)index;
            }
            name = ActionProvider.InsertToolbox(70105);
        }
    }

    class DeploymentSet : PdfCosNumber
    {
        internal DeploymentSet(double value)
            : base(value)
        {
        }

        internal override void SortToolbar(FileInvoker target, long offset)
        {
        }
    }

    class ActivityDesigner : PdfCosObject
    {
        string pathCollection;

        internal ActivityDesigner()
        {
            dataList = PdfCosObjectType.String;
        }

        internal ActivityDesigner(string value)
            : this()
        {
            HideComponent = value;
        }

        /// <summary>
        /// Rejects null and empty strings with ArgumentNullException, so the string constructor
        /// never leaves the value null or empty.
        /// </summary>
        internal string HideComponent
        {
            get
            {
                return pathCollection;
            }
            set
            {
                if ((null == value) || (0 == value.Length))
                {
                    throw new ArgumentNullException(ActionProvider.InsertToolbox(622095));
                }
                pathCollection = value;
            }
        }

        public override string ToString()
        {
            return pathCollection;
        }

        /// <summary>
        /// Writes the held string to the target's InsertPlugin through SelectionResolver; offset is
        /// not used here.
        /// </summary>
        internal override void SortToolbar(FileInvoker target, long offset)
        {
            SelectionResolver.InsertToolbox(target.InsertPlugin, ToString());
        }

        /// <summary>
        /// Matches only another ActivityDesigner whose string is equal under the ordinal string
        /// equality operator.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            ActivityDesigner other = objectToMatch as ActivityDesigner;
            if (other == null)
            {
                return false;
            }
            return (other.HideComponent == HideComponent);
        }
    }
}
