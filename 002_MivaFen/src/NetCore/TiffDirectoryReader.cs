using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Imaging.Tiff;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Reads the header and the chain of image file directories of a TIFF file, one
    /// TiffPageDecoder frame per directory, its tags keyed by tag number.
    /// </summary>
    internal class TiffDirectoryReader
    {
        private List<TiffPageDecoder> frames = new List<TiffPageDecoder>();

        internal List<TiffPageDecoder> Frames
        {
            get { return frames; }
        }

        internal void Read(Stream stream)
        {
            Read(stream, 0, true, true);
        }

        /// <summary>
        /// offset is where the TIFF data starts in the stream; directory offsets count from it.
        /// With loadData the strips or tiles are read now, otherwise each frame reads them from the
        /// stream when its image is written. With loadColorMap the palette is read too.
        /// </summary>
        internal void Read(Stream stream, long offset, bool loadData, bool loadColorMap)
        {
            int first = stream.ReadByte();
            int second = stream.ReadByte();
            BinaryStreamReader reader;
            if (first == 'I' && second == 'I')
            {
                reader = new LittleEndianStreamReader(stream);
            }
            else if (first == 'M' && second == 'M')
            {
                reader = new BigEndianStreamReader(stream);
            }
            else
            {
                throw new TiffDecodeException("Invalid TIFF image, unknown byte order.");
            }

            if (reader.ReadInt16() != 42)
            {
                throw new TiffDecodeException("Invalid TIFF image, wrong version number.");
            }

            HashSet<long> readOffsets = new HashSet<long>();
            while (true)
            {
                // The offset of the next directory; 0 ends the chain, as does an offset outside
                // the stream or of a directory already read.
                uint directoryOffset = reader.ReadUInt32();
                if (directoryOffset == 0 || offset + directoryOffset >= stream.Length || !readOffsets.Add(offset + directoryOffset))
                {
                    break;
                }
                stream.Seek(offset + directoryOffset, SeekOrigin.Begin);

                int entryCount = reader.ReadInt16();
                if (entryCount < 0)
                {
                    break;
                }

                TiffPageDecoder frame = new TiffPageDecoder(reader, !loadData);
                frames.Add(frame);
                for (; entryCount > 0; entryCount--)
                {
                    TiffDirectoryEntry entry = ReadEntry(reader, offset);
                    if (entry == null)
                    {
                        break;
                    }
                    frame.Tags[entry.Tag] = entry;
                }
            }

            foreach (TiffPageDecoder frame in frames)
            {
                frame.LoadBitsPerSample();
            }
            foreach (TiffPageDecoder frame in frames)
            {
                frame.LoadExtraSamples();
            }
            if (loadData)
            {
                foreach (TiffPageDecoder frame in frames)
                {
                    frame.LoadImageData();
                }
            }
            if (loadColorMap)
            {
                foreach (TiffPageDecoder frame in frames)
                {
                    frame.LoadColorMap();
                }
            }
        }

        /// <summary>
        /// Reads one 12-byte entry: tag, type, count and the value or its offset. A single SHORT
        /// sits in the first half of the value field. A RATIONAL is read at its offset as
        /// numerator / denominator. Tag 0 gives null.
        /// </summary>
        private static TiffDirectoryEntry ReadEntry(BinaryStreamReader reader, long offset)
        {
            ushort tag = reader.ReadUInt16();
            if (tag == 0)
            {
                return null;
            }

            TiffDirectoryEntry entry = new TiffDirectoryEntry();
            entry.Tag = (TiffTag)tag;
            entry.Type = (TiffFieldType)reader.ReadInt16();
            entry.Count = reader.ReadInt32();
            if (entry.Type == TiffFieldType.Short && entry.Count == 1)
            {
                entry.Value = reader.ReadUInt16();
                reader.ReadInt16();
            }
            else
            {
                entry.Value = reader.ReadUInt32();
            }

            if (entry.Type == TiffFieldType.Rational)
            {
                Stream stream = reader.BaseStream;
                long position = stream.Position;
                stream.Seek(offset + entry.Value, SeekOrigin.Begin);
                uint numerator = reader.ReadUInt32();
                uint denominator = reader.ReadUInt32();
                stream.Position = position;
                if (denominator != 0)
                {
                    entry.RationalValue = (double)numerator / denominator;
                }
            }
            return entry;
        }
    }
}
