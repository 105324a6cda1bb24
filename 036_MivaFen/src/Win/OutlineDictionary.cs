/*
 * Reads a subtable header of platform ID, encoding ID and format. When the high byte of the format
 * is zero, it also reads a list of six-byte segments into a dictionary keyed by the start and end
 * codes packed into one int. The format word drives the flag properties: its low bits select the
 * scope checks and its high byte is Flag. GetMapping builds a key with the same layout and looks
 * it up, returning 0 when nothing matches.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class OutlineDictionary:OtfTable
    {
        #region fields

        private ushort platformID;
        private ushort encodingID;
        private ushort format;
        private Dictionary<int, short> trimmedUnicodeEncodingTable;
        #endregion

        internal OutlineDictionary()
        {
            trimmedUnicodeEncodingTable = new Dictionary<int, short>();
        }

        #region properties
        internal ushort DecodeExportEncodingID
        {
            get { return format; }
        }

        internal bool IsProjeactScope
        {
            get { return (format & 1) == 1; }
        }

        internal bool IsMacintoshScope 
        {
            get { return (format & 2) == 2; }
        }

        internal bool IsUnicodeScope
        {
            get { return (format & 4) == 4; }
        }
        internal bool IsSymbolScope 
        {
            get { return (format & 8) == 8; }
        }

        internal bool IsVerticalScope 
        {
            get { return false; }
        }

        internal bool IsExported 
        {
            get { return false; }
        }

        internal byte Flag 
        {
            get { return (byte)(format >> 8); }
        }

        internal Dictionary<int, short> TrimmedUnicodeEncodingTable 
        {
            get { return trimmedUnicodeEncodingTable; }
            set { trimmedUnicodeEncodingTable = value;}
        }

        #endregion

        #region methods

        internal short GetMapping(int charcode, int codepage)
        {
            // Example: charcode 0x41 and codepage 0x42 give key 0x00410042, the same layout
            // ReadFrom stores as (startchar << 16) + endchar.
            int key = (charcode << 16) | (codepage & 0xFFFF);
            if(trimmedUnicodeEncodingTable.ContainsKey(key))
            {
                return trimmedUnicodeEncodingTable[key];
            }
            return 0;
        }

        #endregion
        internal static OutlineDictionary ReadFrom(System.IO.Stream stream, uint length, ushort fontGlyphs)
        {
            var tableStart = stream.Position;
            var table = new OutlineDictionary();

            if (length > 0)
            {
                table.IsValid = (tableStart + length <= stream.Length);
            }

            table.platformID = ReadUShort(stream, ref table._isValid);
            table.encodingID = ReadUShort(stream, ref table._isValid);
            table.format = ReadUShort(stream, ref table._isValid);
            // Segments are read only when the format's high byte is 0; otherwise the stream stays
            // just after the three header words.
            if (table.Flag == 0)
            {
                // The four header words and the three skipped words take 14 bytes, and each
                // segment takes 6, so encodingID is used as a byte size here. For example, 62
                // allows (62 - 14) / 6 = 8 segments.
                ushort maxItems = (ushort)((table.encodingID - 6 - 8) / 6);
                ushort segmentcount = ReadUShort(stream, ref table._isValid);
                if (segmentcount > maxItems)
                {
                    segmentcount = maxItems;
                }
                stream.Seek(6, SeekOrigin.Current); // entryselector, searchrange, sertercount

                for (int i = 0; i < segmentcount; i++)
                {
                    ushort startchar = ReadUShort(stream, ref table._isValid);
                    ushort endchar = ReadUShort(stream, ref table._isValid);
                    short mappedValue = ReadShort(stream, ref table._isValid);

                    // Scales the value by 1000 over fontGlyphs and adds 0.5 before the cast
                    // truncates it. For example, 120 with fontGlyphs 2048 gives 58.59 + 0.5 =
                    // 59.09, stored as 59.
                    mappedValue = (short)(((mappedValue) * 1000d / fontGlyphs) + 0.5);
                    table.TrimmedUnicodeEncodingTable[(startchar << 16) + endchar] = mappedValue;
                }
            }
            return table;
        }
    }
}
