using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Class represents mixed single byte and double byte encoding.
    /// </summary>
    internal partial class ImageStack : CommandConverter
    {
        // unicode encoding differences table
        private int[] differencesTable;
        // differences table character replacement map
        private static Dictionary<int, int> differencesTableNameMap;

        /// <summary>
        /// Builds glyphs for specified bytes.
        /// </summary>
        /// <param name="bytes">Bytes to decode.</param>
        /// <returns>List of decoded glyphs.</returns>
        internal override List<PdfTextGlyph> BatchBuildTemplate(byte[] bytes)
        {
            // Glyphs are produced only for bytes in the recognised ranges; bytes 128, 133-134, 160
            // and 235-255 are dropped without a glyph.
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            for (int index = 0; index < bytes.Length; index++)
            {
                PdfTextGlyph glyph = null;

                // Bytes 0-127 map straight to the same code point, so 0x41 yields "A" with code
                // 65.
                if (bytes[index] < 128)
                {
                    // single byte character
                    glyph = new PdfTextGlyph();
                    glyph.PrintServer = bytes[index];
                    glyph.Text = ((char)bytes[index]).ToString();
                }
                else if ((bytes[index] >= 129 && bytes[index] <= 132) ||
                    (bytes[index] >= 135 && bytes[index] <= 159) ||
                    (bytes[index] >= 224 && bytes[index] <= 234))
                {
                    // double byte character
                    glyph = new PdfTextGlyph();
                    // The lead byte is the high half of the code, so bytes 0x81 0x40 give 0x81 *
                    // 256 + 0x40 = 33088, the key looked up in the shared map.
                    glyph.PrintServer = bytes[index] * 256 + bytes[index + 1];
                    // Marks the glyph as spanning two input bytes so callers can advance by the
                    // right width.
                    glyph.ProcessLine = 2;
                    // The combined code must exist in the shared map, otherwise the dictionary
                    // lookup throws.
                    glyph.Text = ((char)differencesTableNameMap[glyph.PrintServer]).ToString();
                    // skip second byte
                    index++;
                }
                else if (bytes[index] >= 161 && bytes[index] <= 223)
                {
                    // single byte character from table
                    glyph = new PdfTextGlyph();
                    glyph.PrintServer = bytes[index];
                    // The table is indexed from zero at byte 161, so byte 0xA1 reads entry 0 and
                    // byte 0xDF reads entry 62; the table must hold at least 63 entries.
                    glyph.Text = ((char)differencesTable[bytes[index] - 161]).ToString();
                }

                if (glyph != null)
                {
                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Decodes specified bytes.
        /// </summary>
        /// <param name="bytes">Bytes to decode.</param>
        /// <returns>Decoded string.</returns>
        internal override string CloseResource(byte[] bytes)
        {
            StringBuilder text = new StringBuilder();

            // Uses the same byte ranges as BatchBuildTemplate so decoded text and glyph lists stay
            // aligned byte for byte.
            for (int index = 0; index < bytes.Length; index++)
            {
                if (bytes[index] < 128)
                {
                    // single byte character
                    text.Append((char)bytes[index]);
                }
                else if ((bytes[index] >= 129 && bytes[index] <= 132) ||
                    (bytes[index] >= 135 && bytes[index] <= 159) ||
                    (bytes[index] >= 224 && bytes[index] <= 234))
                {
                    // double byte character
                    text.Append((char)differencesTableNameMap[bytes[index] * 256 + bytes[index + 1]]);
                    // skip second byte
                    index++;
                }
                else if (bytes[index] >= 161 && bytes[index] <= 223)
                {
                    // single byte character from table
                    text.Append((char)differencesTable[bytes[index] - 161]);
                }
            }

            return text.ToString();
        }
    }

}

namespace MivaFen.Core.Encodings
{
    /// <summary>
    /// Class represents PDF font encoding table.
    /// </summary>
    public class PdfEncoding
    {
        /// <summary>
        /// Internal key of encoding.
        /// </summary>
        protected string name;
        /// <summary>
        /// Specifies whether encoding support vertical writing mode.
        /// </summary>
        protected bool isVertical;

        /// <summary>
        /// Creates new instance of PdfEncoding class.
        /// </summary>
        public PdfEncoding()
        {

        }

        /// <summary>
        /// Creates encoding.
        /// </summary>
        /// <param name="path">Path to encoding file.</param>
        public static PdfEncoding CreateEncoding(string path)
        {
            // The file is opened read-only with shared read access and is closed once the encoding
            // has been built, even when parsing throws.
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return CreateEncoding(fileStream);
            }
        }

        /// <summary>
        /// Creates encoding.
        /// </summary>
        /// <param name="stream">Stream containing encoding data.</param>
        public static PdfEncoding CreateEncoding(Stream stream)
        {
            CommandConverter memoryEncoding = new CommandConverter();

            byte[] buffer = new byte[32];
            int bufferLength = 0;

            // The file starts with a header line of at most 32 bytes ending in a newline (10); a
            // longer header overflows the buffer.
            int charCode = stream.ReadByte();

            // Only a newline ends the header; ReadByte returns -1 at end of stream, which is not
            // 10, so a file without a newline keeps writing -1 bytes until the buffer overflows.
            while (charCode != 10)
            {
                buffer[bufferLength++] = (byte)charCode;

                charCode = stream.ReadByte();
            }

            // bufferLength - 1 drops the last header byte before the newline, so a header ending
            // in CR LF yields the name without the CR.
            memoryEncoding.CopyToolbar = MenuResolver.CheckDatabase.EnableMemory(buffer, 0, bufferLength - 1);

            int charNumber = 0;
            int charValue = 0;

            // The rest is read as 4-byte records; a trailing partial record is ignored.
            while (stream.Read(buffer, 0, 4) == 4)
            {
                // Each record holds a big-endian code then a big-endian value, so 00 41 00 C4 maps
                // code 65 to U+00C4.
                charNumber = buffer[0] * 256 + buffer[1];
                charValue = buffer[2] * 256 + buffer[3];
                memoryEncoding.NavigateConnection(charNumber, ((char)charValue).ToString());
            }

            return memoryEncoding;
        }


        /// <summary>
        /// Returns font encoding by encoding name.
        /// </summary>
        /// <param name="name">Name of encoding</param>
        /// <returns>Returns encoding for specified name</returns>
        internal static PdfEncoding ToggleXmlFile(string name)
        {
            // Default - win ANSI.
            PdfEncoding encoding = new MenuResolver();

            // Any name not matched below falls back to the WinANSI encoding created above, so
            // unknown names never yield null.
            if (name == FileCollection.DetachQueue(454676))
            {
                encoding = new DiskType();
            }
            else if (name == FileCollection.DetachQueue(459206))
            {
                encoding = new StreamSerializer(true);
            }
            else if ((name == FileCollection.DetachQueue(25484)) ||
                (name == FileCollection.DetachQueue(68094)) ||
                (name == FileCollection.DetachQueue(68123)) ||
                (name == FileCollection.DetachQueue(68154)) ||
                (name == FileCollection.DetachQueue(619400)) ||
                (name == FileCollection.DetachQueue(68181)) ||
                (name == FileCollection.DetachQueue(619058)) ||
                (name == FileCollection.DetachQueue(68210)) ||
                (name == FileCollection.DetachQueue(619116)))
            {
                encoding = new StreamSerializer(false);
            }

            return encoding;
        }

        /// <summary>
        /// Returns encoding for specified encoding object.
        /// </summary>
        /// <param name="encodingObject">Object containing font encoding.</param>
        /// <returns>Returns encoding for specified encoding object.</returns>
        internal static PdfEncoding RegisterCondition(PdfCosObject encodingObject)
        {
            // The WinANSI default is also returned when the object is neither a name nor a
            // dictionary.
            PdfEncoding encoding = new MenuResolver();

            PdfCosName encodingName = encodingObject as PdfCosName;

            // simple encoding
            if (encodingName != null)
            {
                encoding = ToggleXmlFile(encodingName.Value);
            }
            else
            {
                // complex encoding
                PdfCosDictionary encodingDictionary = encodingObject as PdfCosDictionary;

                if (encodingDictionary != null)
                {
                    // read base encoding
                    encodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

                    if (encodingName != null)
                    {
                        // build base encoding
                        encoding = ToggleXmlFile(encodingName.Value);
                    }

                    // read differences
                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        // character number
                        int charNumber = 0;

                        // A Differences array alternates a start code with names; each name takes
                        // the current code, which then rises by one for the next name, as in [32
                        // /a /b] mapping 32 and 33.
                        for (int objectIndex = 0; objectIndex < differences.Length; objectIndex++)
                        {
                            // get object as number
                            PdfCosNumber numberObject = differences[objectIndex] as PdfCosNumber;
                            // number object found
                            if (numberObject != null)
                            {
                                // read number
                                charNumber = (int)numberObject.Value;
                            }
                            // get next object as name
                            PdfCosName nameObject = differences[objectIndex] as PdfCosName;
                            // name object found
                            if (nameObject != null)
                            {
                                // name has correct length
                                if (nameObject.Value.Length > 1)
                                {
                                    // convert name to character
                                    char character = (char)PdfAdobeGlyphList.LookupGlyphCode(nameObject.Value.Substring(1));
                                    // add difference to unicode encoding differences table
                                    encoding.NavigateConnection(charNumber, character.ToString());
                                }
                            }
                        }

                    }
                }
            }
            return encoding;
        }

        /// <summary>
        /// Gets or sets encoding name.
        /// </summary>
        internal string CopyToolbar
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }

        }

        /// <summary>
        /// Returns specifies whether encoding support vertical writing mode.
        /// </summary>
        internal bool OpenView
        {
            get
            {
                return isVertical;
            }
        }

        /// <summary>
        /// Adds new encoding entry.
        /// </summary>
        /// <param name="charNumber">Original character number</param>
        /// <param name="charValue">Replacement character</param>
        internal virtual void NavigateConnection(int charNumber, string charValue)
        {
        }
        /// <summary>
        /// Returns code for specified character.
        /// </summary>
        /// <param name="character">Character to look up.</param>
        /// <returns>Returns character code, or -1 if character is not supported.</returns>
        internal virtual int ToggleForm(char character)
        {
            return -1;
        }

        /// <summary>
        /// Returns replacement characters for specified character code.
        /// </summary>
        /// <param name="charCode">Character code</param>
        /// <returns>Returns replacement characters, or null if none are defined.</returns>
        internal virtual char[] AllocateResource(int charCode)
        {
            return null;
        }

        /// <summary>
        /// Encodes specified text.
        /// </summary>
        /// <param name="text">Text to encode.</param>
        /// <returns>Encoded bytes.</returns>
        internal virtual byte[] AllocateReference(string text)
        {
            return null;
        }

        /// <summary>
        /// Encodes specified text into specified buffer.
        /// </summary>
        /// <param name="text">Text to encode.</param>
        /// <param name="bytes">Buffer receiving encoded bytes.</param>
        /// <param name="codeIndex">Index within the buffer.</param>
        internal virtual int AllocateReference(string text, byte[] bytes, int codeIndex)
        {
            return 0;
        }

        /// <summary>
        /// Decodes specified bytes.
        /// </summary>
        /// <param name="bytes">Bytes to decode.</param>
        /// <returns>Decoded string.</returns>
        internal string EnableMemory(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            return EnableMemory(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Decodes specified bytes.
        /// </summary>
        /// <param name="bytes">Bytes to decode.</param>
        /// <param name="index">Offset of first byte within the bytes to decode.</param>
        /// <param name="count">Number of bytes in range to decode.</param>
        /// <returns>Decoded string.</returns>
        internal virtual string EnableMemory(byte[] bytes, int index, int count)
        {
            return null;
        }

        /// <summary>
        /// Returns specifies whether specified value could be handled by this encoding.
        /// </summary>
        /// <param name="value">Value to test.</param>
        internal virtual bool ProcessMenu(string value)
        {
            return true;
        }

        /// <summary>
        /// Returns specifies whether specified value contains characters outside single byte range.
        /// </summary>
        /// <param name="value">Value to test.</param>
        /// <returns>Returns true if specified value contains characters outside single byte range, otherwise false.</returns>
        internal static bool UnregisterXmlFile(string value)
        {
            // A null value is treated as fitting in single bytes.
            if (value == null)
            {
                return false;
            }

            int charIndex = 0;

            while (charIndex < value.Length)
            {
                // Any character above 255 cannot be written as one byte, so a single one is enough
                // to report true.
                if (value[charIndex] > 255)
                {
                    return true;
                }

                charIndex++;
            }

            return false;
        }
    }
}


namespace MivaFen.Core.Encodings
{
    /// <summary>
    /// Class represents collection of PDF text encodings.
    /// </summary>
    public class PdfEncodingCollection : System.Collections.ObjectModel.Collection<PdfEncoding>
    {
        /// <summary>
        /// Creaties new instance of PdfEncodingCollection class.
        /// </summary>
        internal PdfEncodingCollection()
        {
        }
    }
}
