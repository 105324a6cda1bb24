/*
 * Reads a 'name' table header and its name records, then extracts the strings for name IDs 1, 4
 * and 6 into three fields. Each field starts as 32 spaces, which the getters treat as unset, so
 * GetFontName and GetCopywriteName fall back across the three in their own fixed order. ReadFrom
 * needs a stream positioned at the table start, because string locations are computed from that
 * position plus the header's string offset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class TeltanexToken:OtfTable
    {
        #region fields
        private string copyright;
        private string subFamily;
        private string fullName;

        private ushort format;
        private ushort count;
        private ushort stringOffset;
        private NameRecord[] nameRecords;
        #endregion

        #region constructors
        internal TeltanexToken()
        {
            _tag = 0x6E616D65; // 'name'
            // Thirty-two spaces act as the unset marker that GetFontName and GetCopywriteName
            // compare against; a string read from the font counts as unset only if it is exactly
            // 32 spaces.
            copyright = string.Empty.PadRight(32);
            subFamily = string.Empty.PadRight(32);
            fullName = string.Empty.PadRight(32);
        }
        #endregion

        #region properties

        internal string Copyright
        {
            get { return copyright; }
            set { copyright = value; }
        }

        internal string SubFamily
        {
            get { return subFamily; }
            set { subFamily = value; }
        }

        internal string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }

        internal ushort Format
        {
            get { return format; }
            set { format = value; }
        }

        internal ushort Count
        {
            get { return count; }
            set { count = value; }
        }

        internal ushort StringOffset
        {
            get { return stringOffset; }
            set { stringOffset = value; }
        }

        internal NameRecord[] NameRecords
        {
            get { return nameRecords; }
            set { nameRecords = value; }
        }

        internal string GetFontName()
        {
            string result = subFamily;
            if (result == string.Empty.PadRight(32))
            {
                result = copyright;
            }
            if (result == string.Empty.PadRight(32))
            {
                result = fullName;
            }
            return result;
        }

        internal string GetCopywriteName()
        {
            string result = copyright;
            if (result == string.Empty.PadRight(32))
            {
                result = subFamily;
            }
            if (result == string.Empty.PadRight(32))
            {
                result = fullName;
            }
            return result;
        }
        #endregion

        #region methods


        internal static TeltanexToken ReadFrom(System.IO.Stream stream, uint length)
        {
            #region odczyt wszystkiego

            var tableStart = stream.Position;
            var structure = new TeltanexToken();


            if (length > 0)
            {
                structure.IsValid = (tableStart + length <= stream.Length);
            }

            structure.format = ReadUShort(stream, ref structure._isValid);
            structure.count = ReadUShort(stream, ref structure._isValid);
            structure.stringOffset = ReadUShort(stream, ref structure._isValid);

            structure.nameRecords = new NameRecord[structure.count];
            int readCount;
            for (readCount = 0; readCount < structure.count; readCount++)
            {
                // Records are read one after another from the current position, each with length
                // 0, so none is bounds-checked on its own.
                structure.nameRecords[readCount] = NameRecord.ReadFrom(stream, 0);
            }
            #endregion

            #region ustalenie kopywrajtu i nazwy fontu
            Dictionary<int, String> tmpDictionary = new Dictionary<int, string>();

            for (int j = 0; j < structure.count; j++)
            {
                int platformId = structure.nameRecords[j].PlatformId;
                int nameId = structure.nameRecords[j].NameId;
                int length_ = structure.nameRecords[j].Length;
                int offset = structure.nameRecords[j].Offset;
                // String data lies at table start plus the header's string offset plus the record
                // offset. For example, start 1000, string offset 54, record offset 20 and length
                // 12 cover bytes 1074 to 1085.
                long location = tableStart + structure.stringOffset + offset;
                long dataEnd = location + length_;
                // Skips records whose data would run past the stream end or, when a table length
                // was given, past the table end.
                if (offset < 0 || length_ < 0 || dataEnd > stream.Length ||
                    (length > 0 && dataEnd > tableStart + length))
                {
                    continue;
                }
                long oldPosition = stream.Seek(location, SeekOrigin.Begin);
                byte[] readFontCopyWrite = new byte[length_];
                int bytesRead = stream.Read(readFontCopyWrite, 0, length_);
                String str;
                switch (nameId)
                {
                    case 1:
                    case 4:
                    case 6:
                        {
                            // Platforms 0 and 3 with an even byte count are decoded as big-endian
                            // UTF-16; every other record goes through
                            // MemoryEditor.RemoveAssistant.EditDatabase.
                            if ((platformId == 0 || platformId == 3) && length_ % 2 == 0)
                            {
                                str = System.Text.Encoding.BigEndianUnicode.GetString(readFontCopyWrite, 0, readFontCopyWrite.Length);
                            }
                            else
                            {
                                str = MemoryEditor.RemoveAssistant.EditDatabase(readFontCopyWrite, 0, readFontCopyWrite.Length);
                            }
                            // The first record found for each name ID wins; later records with the
                            // same ID are decoded but not stored.
                            if (!tmpDictionary.ContainsKey(nameId))
                            {
                                tmpDictionary[nameId] = str;
                            }
                            break;
                        }
                    default:
                        break;
                }

                // Once IDs 1, 4 and 6 all have a string, the loop stops, since no other ID is ever
                // stored.
                if (tmpDictionary.Count == 3)
                {
                    break;
                }

            }

            if (tmpDictionary.ContainsKey(1))
            {
                // Null characters are stripped before storing; an ID with no usable record leaves
                // its field at the 32-space marker.
                structure.copyright = tmpDictionary[1].Replace("\0", "");
            }
            if (tmpDictionary.ContainsKey(6))
            {
                structure.subFamily = tmpDictionary[6].Replace("\0", "");
            }
            if (tmpDictionary.ContainsKey(4))
            {
                structure.fullName = tmpDictionary[4].Replace("\0", "");
            }

            #endregion

            // The stream is left wherever the last string read ended, not at the table end.
            return structure;
        }
        #endregion
    }
}
