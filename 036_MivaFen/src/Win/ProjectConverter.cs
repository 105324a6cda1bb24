/*
 * Reads a TIFF header and follows its chain of image file directories, storing each directory's
 * tag entries in a DeploymentCollection and then running a fixed series of passes over all of
 * them. SelectConnection drives the walk and calls ReadTag for each entry. ReadTag uses the base
 * offset stored by SelectConnection to fetch rational values. Directories pile up in the list that
 * DeleteControl exposes, including across calls on the same instance.
 */
using MivaFen.Imaging.Tiff;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Win
{
    internal class ProjectConverter
    {
        private List<DeploymentCollection> directories;

        /// <summary>
        /// Set before any tag is read, so ReadTag can turn in-file offsets into stream positions.
        /// </summary>
        private long tiffBaseOffset;

        internal ProjectConverter()
        {
            this.directories = new List<DeploymentCollection>();
        }

        internal List<DeploymentCollection> DeleteControl
        {
            get
            {
                return this.directories;
            }
        }

        internal void SelectConnection(Stream stream)
        {
            this.SelectConnection(stream, 0L, true, true);
        }

        internal void SelectConnection(Stream stream, long baseOffset, bool resolveValues, bool publishValues)
        {
            AddinStack reader = null;
            int first = stream.ReadByte();
            int second = stream.ReadByte();
            // The first two bytes must be a matching byte-order mark, which picks the reader used
            // for every later value.
            if (first == 73 && second == 73)
            {
                reader = new SelectionAttribute(stream);
            }
            else
            {
                if (first != 77 || second != 77)
                {
                    throw new TiffDecodeException(DeploymentList.DeleteControl(27408));
                }
                reader = new PaneStream(stream);
            }
            second = (int)reader.SelectConnection();
            if (second != 42)
            {
                throw new TiffDecodeException(string.Format(DeploymentList.DeleteControl(27487), second));
            }
            this.tiffBaseOffset = baseOffset;
            // Remembers directory offsets so that a chain looping back to an earlier directory
            // ends instead of repeating.
            HashSet<uint> visitedOffsets = new HashSet<uint>();
            uint directoryOffset;
            // Stops on a zero offset, an offset at or past the stream end, or a repeat; with
            // baseOffset 100 and offset 8, for example, the reader seeks to 108.
            while ((directoryOffset = reader.ViewForm()) > 0u && baseOffset + (long)directoryOffset < stream.Length && visitedOffsets.Add(directoryOffset))
            {
                stream.Seek(baseOffset + (long)directoryOffset, SeekOrigin.Begin);
                short entryCount = (short)reader.SelectConnection();
                // A negative count ends the whole walk, not just this directory.
                if (entryCount < 0)
                {
                    break;
                }
                DeploymentCollection tagCollection = new DeploymentCollection(reader, !resolveValues);
                this.directories.Add(tagCollection);
                while (entryCount > 0)
                {
                    AssistantLayout tagAttribute = this.ReadTag(reader);
                    if (tagAttribute == null)
                    {
                        break;
                    }
                    // A repeated tag id overwrites the earlier entry.
                    tagCollection.EnableWindow[tagAttribute.ViewForm] = tagAttribute;
                    entryCount -= 1;
                }
            }
            // Each pass covers every directory before the next pass starts.
            for (int i = 0; i < this.directories.Count; i++)
            {
                this.directories[i].ViewMemory();
            }
            for (int j = 0; j < this.directories.Count; j++)
            {
                this.directories[j].FreePartition();
            }
            if (resolveValues)
            {
                for (int k = 0; k < this.directories.Count; k++)
                {
                    this.directories[k].AttachEditor();
                }
            }
            if (publishValues)
            {
                for (int l = 0; l < this.directories.Count; l++)
                {
                    this.directories[l].PublishVector();
                }
            }
        }

        private AssistantLayout ReadTag(AddinStack reader)
        {
            // A zero tag id ends this directory's entries early.
            ushort tagId = reader.JoinIcon();
            if (tagId <= 0)
            {
                return null;
            }
            ImageToken tagType = (ImageToken)reader.SelectConnection();
            int valueCount = reader.FormatGroup();
            uint value = 0u;
            // A single nextUri value is read with JoinIcon, and the extra SelectConnection read
            // discards the rest of the value field so that the next entry starts in the right
            // place.
            if (tagType == ImageToken.nextUri && valueCount == 1)
            {
                value = reader.JoinIcon();
                reader.SelectConnection();
            }
            else
            {
                value = reader.ViewForm();
            }
            AssistantLayout tagAttribute = new AssistantLayout();
            tagAttribute.ViewForm = (PaneScope)tagId;
            tagAttribute.SearchContext = tagType;
            tagAttribute.Allocate = value;
            tagAttribute.CloseTextFile = valueCount;
            // For lineHeader the value is an offset from the TIFF base that holds a numerator and
            // a denominator, so 72 and 1 give 72.0. The position is restored for the next entry,
            // and a zero denominator leaves EnableEmulator unset.
            if (tagType == ImageToken.lineHeader)
            {
                long position = reader.Allocate.Position;
                reader.Allocate.Seek(this.tiffBaseOffset + (long)value, SeekOrigin.Begin);
                uint numerator = reader.ViewForm();
                uint denominator = reader.ViewForm();
                reader.Allocate.Position = position;
                if (denominator != 0u)
                {
                    tagAttribute.EnableEmulator = (double)numerator / (double)denominator;
                }
            }
            return tagAttribute;
        }
    }
}
