/*
 * Turns PDF encoding descriptions into PdfEncoding objects and defines the base contract for
 * converting between character codes and Unicode text. CreateEncoding reads a binary description
 * stream into a multi-byte encoding. CreateEncodingFromObject maps a name or an encoding
 * dictionary onto a base encoding by way of CreateEncodingByName, then applies the dictionary's
 * Differences array through AddCharacter. The base class's virtual members do nothing or return
 * -1, null, 0 or true, so any real mapping comes from subclasses that override them.
 * HasNonWinAnsiCharacters tests text against a WinAnsi instance's IndexOf.
 */
using System;
using System.Text;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.NetCore;


namespace MivaFen.Core.Encodings
{
    /// <summary>
    /// Represents PDF character encoding.
    /// </summary>
    public class PdfEncoding
    {
        /// <summary>
        /// Set by CreateEncoding from the first line of the description stream and exposed through
        /// EncodingName.
        /// </summary>
        string encodingName;

        /// <summary>
        /// Initialize new instance of PdfEncoding class.
        /// </summary>
        public PdfEncoding()
        {
        }

        /// <summary>
        /// Creates PDF encoding by specified encoding description stream.
        /// </summary>
        /// <param name="stream">Encoding description stream.</param>
        /// <returns>PDF encoding instance.</returns>
        public static PdfEncoding CreateEncoding(Stream stream)
        {
            PdfMultiByteEncoding iEnc = new PdfMultiByteEncoding();

            // The first line of the stream is the encoding name; the buffer starts at 32 bytes,
            // doubles each time it fills (32, 64, 128), and is later reused for the 4-byte
            // records.
            byte[] buffer = new byte[32];
            int len = 0;
            int ch = stream.ReadByte();

            // Stops at the newline or at end of stream; the newline itself is consumed but not
            // stored.
            while (ch != '\n' && ch != -1)
            {
                if (len == buffer.Length)
                {
                    Array.Resize(ref buffer, buffer.Length * 2);
                }
                buffer[len++] = (byte)ch;
                ch = stream.ReadByte();
            }

            // A trailing carriage return is dropped so LF and CRLF line ends give the same name;
            // an empty first line gives an empty name.
            iEnc.EncodingName = WinAnsiEncoding.Instance.GetString(buffer, 0, len > 0 && buffer[len - 1] == '\r' ? len - 1 : len);

            int byteval = 0;
            int unival = 0;

            // Each remaining record is 4 bytes: a big-endian 2-byte code, then a big-endian 2-byte
            // UTF-16 unit. Bytes 0x81 0x40 0x30 0x00 give code 0x81*256+0x40 = 33088 and character
            // U+3000. The loop ends at the first read that returns fewer than 4 bytes, so a
            // trailing partial record is ignored.
            while (stream.Read(buffer, 0, 4) == 4)
            {
                byteval = buffer[0] * 256 + buffer[1];
                unival = buffer[2] * 256 + buffer[3];
                iEnc.AddCharacter(byteval, ((char)unival).ToString());
            }

            return iEnc;
        }

        /// <summary>
        /// Creates PDF encoding by PDF encoding name.
        /// </summary>
        /// <param name="encoding">PDF encoding name.</param>
        /// <returns>PDF encoding instance.</returns>
        internal static PdfEncoding CreateEncodingByName(string encoding)
        {
            // WinAnsi is the result for any name not listed below, including null.
            PdfEncoding retEncoding = new WinAnsiEncoding();

            switch (encoding)
            {
                case "/MacRomanEncoding":
                    retEncoding = new MacRomanEncoding();
                    break;
                // Every one of these horizontal CMap names yields a new PdfUnicodeEncoding.
                case "/Identity-H":
                case "/UniJIS-UCS2-H":
                case "/UniJIS-UTF16-H":
                case "/UniKS-UCS2-H":
                case "/UniKS-UTF16-H":
                case "/UniCNS-UCS2-H":
                case "/UniCNS-UTF16-H":
                case "/UniGB-UCS2-H":
                case "/UniGB-UTF16-H":
                    retEncoding = new PdfUnicodeEncoding();
                    break;
            }

            return retEncoding;
        }

        /// <summary>
        /// Creates PDF encoding.
        /// </summary>
        /// <param name="obj">PDF encoding object.</param>
        /// <returns>PDF encoding instance.</returns>
        internal static PdfEncoding CreateEncodingFromObject(PdfCosObject obj)
        {
            // Stays WinAnsi when obj is neither a name nor a dictionary, or is a dictionary
            // without a usable BaseEncoding.
            PdfEncoding encoding = new WinAnsiEncoding();

            PdfCosName encodingName = obj as PdfCosName;
            if (encodingName != null)
            {
                encoding = CreateEncodingByName(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encodingDict = obj as PdfCosDictionary;
                if (encodingDict != null)
                {
                    // BaseEncoding is chosen first, so the Differences entries below override its
                    // mappings instead of being discarded by a later replacement.
                    encodingName = encodingDict[PdfNames.BaseEncoding] as PdfCosName;
                    if (encodingName != null)
                    {
                        encoding = CreateEncodingByName(encodingName.Value);
                    }

                    PdfCosArray differencesArray = encodingDict[PdfNames.Differences] as PdfCosArray;
                    if (differencesArray != null)
                    {
                        // Differences is a flat list: a number sets the current code, and each
                        // following name takes that code and then the next one. [32 /space /exclam
                        // 65 /A] maps codes 32, 33 and 65. Names that appear before any number
                        // start at code 0.
                        int code = 0;

                        for (int i = 0; i < differencesArray.Length; i++)
                        {
                            PdfCosNumber codeNum = differencesArray[i] as PdfCosNumber;
                            if (codeNum != null)
                            {
                                code = (int)codeNum.Value;
                            }

                            PdfCosName glyphName = differencesArray[i] as PdfCosName;
                            // Names keep their leading slash, so Substring(1) strips it; a bare
                            // slash is skipped and does not advance the code.
                            if (glyphName != null && glyphName.Value.Length > 1)
                            {
                                // The glyph list result is narrowed to a single UTF-16 char.
                                char ch = (char)PdfAdobeGlyphList.LookupGlyphCode(glyphName.Value.Substring(1));
                                // On the base class AddCharacter does nothing, so the mapping only
                                // takes effect when the chosen encoding overrides it.
                                encoding.AddCharacter(code, ch.ToString());
                                code++;
                            }
                        }
                    }
                }
            }

            return encoding;
        }

        internal string EncodingName
        {
            get { return encodingName; }
            set { encodingName = value; }
        }

        /// <summary>
        /// Adds specified character code and unicode character into encoding.
        /// </summary>
        /// <param name="code">Character code.</param>
        /// <param name="unicode">Unicode character</param>
        internal virtual void AddCharacter(int code, string unicode)
        {
        }

        /// <summary>
        /// Gets index of the specified character in this encoding.
        /// </summary>
        /// <param name="ch">Character to get index for.</param>
        /// <returns>Index of the specified character or -1 if character is not in encoding.</returns>
        internal virtual int IndexOf(char ch)
        {
            return -1;
        }

        internal virtual char[] GetCharacters(int code)
        {
            return null;
        }

        internal virtual byte[] GetBytes(string unicode)
        {
            return null;
        }

        internal virtual int GetBytes(string unicode, byte[] bytes)
        {
            return 0;
        }

        /// <summary>
        /// Covers the whole array through the virtual overload; null input returns null instead of
        /// throwing.
        /// </summary>
        internal string GetString(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }

            return GetString(bytes, 0, bytes.Length);
        }

        internal virtual string GetString(byte[] bytes, int offset, int count)
        {
            return null;
        }

        /// <summary>
        /// The base accepts any text; SingleByteEncoding overrides this to reject characters
        /// outside its table.
        /// </summary>
        internal virtual bool CanEncode(string unicode)
        {
            return true;
        }

        /// <summary>
        /// Returns true as soon as one character has no position in a fresh WinAnsiEncoding; null
        /// and empty strings give false.
        /// </summary>
        internal static bool HasNonWinAnsiCharacters(string unicode)
        {
            if (unicode == null)
            {
                return false;
            }

            PdfEncoding enc = new WinAnsiEncoding();

            for (int i = 0; i < unicode.Length; i++)
            {
                if (enc.IndexOf(unicode[i]) == -1)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Represents PDF encodings collection.
    /// </summary>
    public class PdfEncodingCollection : Collection<PdfEncoding>
    {
        /// <summary>
        /// Internal constructor, so only code in this assembly can create instances.
        /// </summary>
        internal PdfEncodingCollection()
        {
        }
    }
}
