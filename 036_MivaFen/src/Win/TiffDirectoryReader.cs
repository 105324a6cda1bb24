/*
 * Parses the header and image file directories of a TIFF stream into a list of directory objects.
 * Read picks a byte-order reader from the first two bytes, checks the magic number, then follows
 * the chain of directory offsets. Each 12-byte entry is stored in a dictionary keyed by tag. When
 * readTagValues is set, four later passes fill each directory from those entries: strip bytes, an
 * 8-bit RGB color map, and two integer arrays whose values sit either inline in the entry or
 * elsewhere in the file. Counts taken from the file are checked against the stream length before
 * arrays are allocated.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Imaging.Tiff;
namespace MivaFen.Win
{
    internal class TiffDirectoryReader
    {
        internal TiffDirectoryReader()
        {
            // directories is never cleared, so each Read call appends to the directories from
            // earlier calls.
            this.directories = new List<OptionsAttributeAddinService>();
        }

        internal List<OptionsAttributeAddinService> Directories
        {
            get
            {
                return this.directories;
            }
        }

        internal void Read(Stream stream)
        {
            // Reads from the stream's current position, with no offset shift and with all tag
            // values loaded.
            this.Read(stream, 0L, true);
        }

        /// <summary>
        /// baseOffset is added only when seeking to directories; the stream must be positioned at
        /// the TIFF byte-order mark.
        /// </summary>
        internal void Read(Stream stream, long baseOffset, bool readTagValues)
        {
            DirectorySetAddinService reader = null;
            int first = stream.ReadByte();
            int second = stream.ReadByte();
            // 'II' (73,73) marks little-endian files and 'MM' (77,77) big-endian ones; the reader
            // chosen here decides how every later multi-byte value is read.
            if (first == 73 && second == 73)
            {
                reader = new DockingPaneConverterAddinService(stream);
            }
            else if (first == 77 && second == 77)
            {
                reader = new ConnectionConverterAddinService(stream);
            }
            else
            {
                throw new TiffDecodeException(VectorSiteAddinService.EditPlugin(265277));
            }
            // TIFF puts the 16-bit value 42 after the byte-order mark; any other value throws,
            // with the value formatted into the message.
            int magic = reader.DisconnectForm();
            if (magic != 42)
            {
                throw new TiffDecodeException(string.Format(VectorSiteAddinService.EditPlugin(265356), magic));
            }
            HashSet<int> visitedOffsets = new HashSet<int>();
            while (true)
            {
                // The first pass reads the header's first-directory offset; later passes read the
                // 4-byte next-directory offset that follows the entries just read. A zero or
                // negative offset ends the chain, and so does a repeated offset, so a cyclic chain
                // cannot loop forever.
                int directoryOffset = reader.ConnectPane();
                if (directoryOffset <= 0 || !visitedOffsets.Add(directoryOffset))
                {
                    break;
                }
                stream.Seek(baseOffset + (long)directoryOffset, SeekOrigin.Begin);
                OptionsAttributeAddinService directory = new OptionsAttributeAddinService();
                // The directory is added before its entries are read, so one with an empty or
                // cut-short entry list still appears in the list.
                this.directories.Add(directory);
                // entryCount is a signed 16-bit value, so a negative count reads no entries.
                for (short entryCount = reader.DisconnectForm(); entryCount > 0; entryCount--)
                {
                    AddinCollectionAddinService entry = this.ReadEntry(reader);
                    if (entry == null)
                    {
                        // A zero tag ends this directory early and leaves the stream inside the
                        // entry table, where the next offset is then read.
                        break;
                    }
                    // With duplicate tags, the last entry read wins.
                    directory.ConnectPane[entry.AddAddin] = entry;
                }
            }
            if (readTagValues)
            {
                // Each helper seeks to absolute positions itself, so no pass depends on where the
                // previous one left the stream.
                for (int i = 0; i < this.directories.Count; i++)
                {
                    this.ReadStrips(this.directories[i], reader);
                }
                for (int j = 0; j < this.directories.Count; j++)
                {
                    this.ReadColorMap(this.directories[j], reader);
                }
                for (int k = 0; k < this.directories.Count; k++)
                {
                    this.ReadCurrentCaptionValues(this.directories[k], reader);
                }
                for (int l = 0; l < this.directories.Count; l++)
                {
                    this.ReadDataTokenValues(this.directories[l], reader);
                }
            }
        }

        /// <summary>
        /// Reads one 12-byte entry: a 2-byte tag, a 2-byte field type, a 4-byte count and a 4-byte
        /// value-or-offset. Returns null for tag 0.
        /// </summary>
        private AddinCollectionAddinService ReadEntry(DirectorySetAddinService reader)
        {
            ushort tag = reader.AddAddin();
            if (tag == 0)
            {
                return null;
            }
            MenuItemSiteAddinService fieldType = (MenuItemSiteAddinService)reader.DisconnectForm();
            int count = reader.ConnectPane();
            int value;
            // A single keywordsCollection value occupies the first two bytes of the 4-byte field,
            // so it is read as 16 bits and the two padding bytes are skipped; in every other case
            // all 4 bytes are kept, as either the value or an offset to the values.
            if ((fieldType == MenuItemSiteAddinService.keywordsCollection) && (count == 1))
            {
                value = reader.AddAddin();
                reader.DisconnectForm();
            }
            else
            {
                value = reader.ConnectPane();
            }
            return new AddinCollectionAddinService
            {
                AddAddin = (AddinAttributeAddinService)tag,
                ConnectPane = fieldType,
                FormatConfig = value,
                EditNetwork = count
            };
        }

        /// <summary>
        /// Runs only when both the activeCaption (offsets) and currentHandler (lengths) entries
        /// exist, and appends each strip's bytes to directory.FormatConfig.
        /// </summary>
        private void ReadStrips(OptionsAttributeAddinService directory, DirectorySetAddinService reader)
        {
            if (directory.ConnectPane.ContainsKey(AddinAttributeAddinService.activeCaption) && directory.ConnectPane.ContainsKey(AddinAttributeAddinService.currentHandler))
            {
                AddinCollectionAddinService offsetsEntry = directory.ConnectPane[AddinAttributeAddinService.activeCaption];
                // Rejects negative or oversized counts from the file before an array is allocated.
                if (!IsCountWithinStream(reader.EditNetwork, offsetsEntry.EditNetwork))
                {
                    return;
                }
                int[] offsets = new int[offsetsEntry.EditNetwork];
                // With one value, the entry's field holds that value directly. Two 16-bit values
                // also fit inside the field and are unpacked by ReadInlineShorts; in any other
                // case the field is an offset to the list.
                if (offsets.Length == 1)
                {
                    offsets[0] = offsetsEntry.FormatConfig;
                }
                else if (!ReadInlineShorts(offsetsEntry, reader, offsets))
                {
                    reader.EditNetwork.Seek((long)offsetsEntry.FormatConfig, SeekOrigin.Begin);
                    for (int j = 0; j < offsets.Length; j++)
                    {
                        // versionToken entries are read as 32-bit values; every other type is read
                        // as 16-bit.
                        if (offsetsEntry.ConnectPane == MenuItemSiteAddinService.versionToken)
                        {
                            offsets[j] = (int)reader.ConnectPane();
                        }
                        else
                        {
                            offsets[j] = (int)reader.DisconnectForm();
                        }
                    }
                }
                AddinCollectionAddinService lengthsEntry = directory.ConnectPane[AddinAttributeAddinService.currentHandler];
                if (!IsCountWithinStream(reader.EditNetwork, lengthsEntry.EditNetwork))
                {
                    return;
                }
                int[] lengths = new int[lengthsEntry.EditNetwork];
                if (lengths.Length == 1)
                {
                    lengths[0] = lengthsEntry.FormatConfig;
                }
                else if (!ReadInlineShorts(lengthsEntry, reader, lengths))
                {
                    reader.EditNetwork.Seek((long)lengthsEntry.FormatConfig, SeekOrigin.Begin);
                    for (int k = 0; k < lengths.Length; k++)
                    {
                        if (lengthsEntry.ConnectPane == MenuItemSiteAddinService.versionToken)
                        {
                            lengths[k] = (int)reader.ConnectPane();
                        }
                        else
                        {
                            lengths[k] = (int)reader.DisconnectForm();
                        }
                    }
                }
                // Mismatched counts yield no strips at all.
                if (lengths.Length != offsets.Length)
                {
                    return;
                }
                for (int l = 0; l < offsets.Length; l++)
                {
                    // A strip longer than the whole stream, or one that reads short, stops
                    // collection; strips already added are kept.
                    if (!IsCountWithinStream(reader.EditNetwork, lengths[l]))
                    {
                        return;
                    }
                    byte[] stripData = new byte[lengths[l]];
                    reader.EditNetwork.Seek((long)offsets[l], SeekOrigin.Begin);
                    int bytesRead = reader.EditNetwork.Read(stripData, 0, stripData.Length);
                    if (bytesRead != stripData.Length)
                    {
                        return;
                    }
                    directory.FormatConfig.Add(stripData);
                }
            }
        }

        /// <summary>
        /// The entry count is the total number of 16-bit values, stored as all reds, then all
        /// greens, then all blues. The output byte array has the same length and interleaves them
        /// as RGB triples; a count not divisible by 3 leaves trailing bytes at 0.
        /// </summary>
        private void ReadColorMap(OptionsAttributeAddinService directory, DirectorySetAddinService reader)
        {
            if (directory.ConnectPane.ContainsKey(AddinAttributeAddinService.timerInstance))
            {
                AddinCollectionAddinService colorMapEntry = directory.ConnectPane[AddinAttributeAddinService.timerInstance];
                if (!IsCountWithinStream(reader.EditNetwork, colorMapEntry.EditNetwork))
                {
                    return;
                }
                byte[] colorMap = new byte[colorMapEntry.EditNetwork];
                int colorCount = colorMapEntry.EditNetwork / 3;
                reader.EditNetwork.Seek((long)colorMapEntry.FormatConfig, SeekOrigin.Begin);
                for (int n = 0; n < colorCount; n++)
                {
                    ushort red = (ushort)reader.DisconnectForm();
                    // Scales 0..65535 to 0..255, rounded to nearest: 65535 gives 255.5, truncated
                    // to 255; 32768 gives about 128.0, so 128.
                    colorMap[3 * n] = (byte)(255.0 * red / 65535.0 + 0.5);
                }
                for (int n = 0; n < colorCount; n++)
                {
                    ushort green = (ushort)reader.DisconnectForm();
                    colorMap[3 * n + 1] = (byte)(255.0 * green / 65535.0 + 0.5);
                }
                for (int n = 0; n < colorCount; n++)
                {
                    ushort blue = (ushort)reader.DisconnectForm();
                    colorMap[3 * n + 2] = (byte)(255.0 * blue / 65535.0 + 0.5);
                }
                directory.EditNetwork = colorMap;
            }
        }

        /// <summary>
        /// Fills directory.ChangeIcon from the currentCaption entry: a single value is taken
        /// inline; otherwise the values are read at the offset, 16 bits each for keywordsCollection
        /// and 32 bits otherwise.
        /// </summary>
        private void ReadCurrentCaptionValues(OptionsAttributeAddinService directory, DirectorySetAddinService reader)
        {
            if (directory.ConnectPane.ContainsKey(AddinAttributeAddinService.currentCaption))
            {
                AddinCollectionAddinService entry = directory.ConnectPane[AddinAttributeAddinService.currentCaption];
                if (entry.EditNetwork == 1)
                {
                    directory.ChangeIcon = new int[1];
                    directory.ChangeIcon[0] = entry.FormatConfig;
                    return;
                }
                if (!IsCountWithinStream(reader.EditNetwork, entry.EditNetwork))
                {
                    return;
                }
                reader.EditNetwork.Seek((long)entry.FormatConfig, SeekOrigin.Begin);
                directory.ChangeIcon = new int[entry.EditNetwork];
                for (int i = 0; i < entry.EditNetwork; i++)
                {
                    if (entry.ConnectPane == MenuItemSiteAddinService.keywordsCollection)
                    {
                        directory.ChangeIcon[i] = (int)reader.DisconnectForm();
                    }
                    else
                    {
                        directory.ChangeIcon[i] = (int)reader.ConnectPane();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ReadCurrentCaptionValues for the dataToken entry, storing into
        /// directory.Unregister.
        /// </summary>
        private void ReadDataTokenValues(OptionsAttributeAddinService directory, DirectorySetAddinService reader)
        {
            if (directory.ConnectPane.ContainsKey(AddinAttributeAddinService.dataToken))
            {
                AddinCollectionAddinService entry = directory.ConnectPane[AddinAttributeAddinService.dataToken];
                if (entry.EditNetwork == 1)
                {
                    directory.Unregister = new int[1];
                    directory.Unregister[0] = entry.FormatConfig;
                    return;
                }
                if (!IsCountWithinStream(reader.EditNetwork, entry.EditNetwork))
                {
                    return;
                }
                reader.EditNetwork.Seek((long)entry.FormatConfig, SeekOrigin.Begin);
                directory.Unregister = new int[entry.EditNetwork];
                for (int i = 0; i < entry.EditNetwork; i++)
                {
                    if (entry.ConnectPane == MenuItemSiteAddinService.keywordsCollection)
                    {
                        directory.Unregister[i] = (int)reader.DisconnectForm();
                    }
                    else
                    {
                        directory.Unregister[i] = (int)reader.ConnectPane();
                    }
                }
            }
        }

        /// <summary>
        /// Unpacks two 16-bit keywordsCollection values from the entry's 4-byte field, and returns
        /// false in every other case so the caller seeks to the offset instead. The packed int was
        /// read in file byte order, so bytes 10 00 20 00 in an II file give 0x00200010, and bytes
        /// 00 10 00 20 in an MM file give 0x00100020; both split into 16 then 32.
        /// </summary>
        private static bool ReadInlineShorts(AddinCollectionAddinService entry, DirectorySetAddinService reader, int[] values)
        {
            if (values.Length != 2 || entry.ConnectPane != MenuItemSiteAddinService.keywordsCollection)
            {
                return false;
            }
            int packed = entry.FormatConfig;
            bool littleEndian = reader is DockingPaneConverterAddinService;
            values[0] = littleEndian ? (packed & 0xFFFF) : ((packed >> 16) & 0xFFFF);
            values[1] = littleEndian ? ((packed >> 16) & 0xFFFF) : (packed & 0xFFFF);
            return true;
        }

        /// <summary>
        /// Bounds a count by the whole stream length without regard to its offset: count 5000 in a
        /// 4000-byte stream gives false, and so does any negative count.
        /// </summary>
        private static bool IsCountWithinStream(Stream stream, int count)
        {
            return count >= 0 && (long)count <= stream.Length;
        }

        /// <summary>
        /// One object per directory, in chain order.
        /// </summary>
        private List<OptionsAttributeAddinService> directories;
    }
}
