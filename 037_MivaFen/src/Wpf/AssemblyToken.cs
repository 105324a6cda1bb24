/*
 * Parses a TIFF header and its chain of image file directories from a stream, and collects one
 * FunctionStream per directory into the list that ViewDomain exposes. The two leading byte-order
 * bytes choose a GroupLoader implementation, which then does every typed read, and the header's
 * magic number must be 42. ExtractIcon parses each directory's entries, which are stored by tag.
 * All directories then go through up to four passes in a fixed order. Directories build up across
 * calls, because nothing ever clears the list.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Wpf	
{
	internal class AssemblyToken
	{
        /// <summary>
        /// SearchTextFile fills this list in file order, and the getter returns this same list
        /// rather than a copy.
        /// </summary>
        private List<FunctionStream> directories;

        internal AssemblyToken()
        {
            directories = new List<FunctionStream>();
        }

        internal List<FunctionStream> ViewDomain
        {
            get
            {
                return directories;
            }
        }

        /// <summary>
        /// Parses from the start of the stream, reading values and running post-processing.
        /// </summary>
        internal void SearchTextFile(Stream stream)
        {
            SearchTextFile(stream, 0L, true, true);
        }

        internal void SearchTextFile(Stream stream, long baseOffset, bool readValues, bool postProcess)
        {
            GroupLoader groupReader = null;
            // The stream must already be positioned at the TIFF header. "II" and "MM" are the
            // little- and big-endian byte-order marks, and any other pair is rejected.
            int first = stream.ReadByte();
            int second = stream.ReadByte();
            if (first == 73 && second == 73)
            {
                groupReader = new XmlFileContext(stream);
            }
            else if (first == 77 && second == 77)
            {
                groupReader = new TextFileResolver(stream);
            }
            else
            {
                throw new TiffDecodeException(AssemblyDesigner.ViewDomain(27399));
            }
            // Reuses `second` to hold the 16-bit magic number, read in the chosen byte order.
            second = groupReader.SearchTextFile();
            if (second != 42)
            {
                throw new TiffDecodeException(string.Format(AssemblyDesigner.ViewDomain(27478), second));
            }
            // Stops a directory chain that points back to an earlier directory, which would
            // otherwise loop forever.
            HashSet<long> visitedOffsets = new HashSet<long>();
            while (true)
            {
                // The first read takes the header's first-directory offset, and later reads take
                // the next-directory offset that follows each directory's entries. Offsets are
                // relative to baseOffset, so a base of 100 and an offset of 8 seek to absolute
                // 108.
                uint directoryOffset = groupReader.ChangeGroup();
                // A zero offset ends the chain.
                if (directoryOffset <= 0U)
                {
                    break;
                }
                if (baseOffset + directoryOffset >= stream.Length)
                {
                    break;
                }
                if (!visitedOffsets.Add(baseOffset + directoryOffset))
                {
                    break;
                }
                stream.Seek(baseOffset + directoryOffset, SeekOrigin.Begin);
                short entryCount = groupReader.SearchTextFile();
                if (entryCount < 0)
                {
                    break;
                }
                // The directory is added before its entries are read, so it stays in the list even
                // if entry parsing stops early.
                FunctionStream item = new FunctionStream(groupReader, !readValues);
                this.directories.Add(item);
                while (entryCount > 0)
                {
                    AssemblyHelper assemblyHelper = ExtractIcon(groupReader, baseOffset);
                    if (assemblyHelper == null)
                    {
                        break;
                    }
                    // Entries are keyed by tag, so when a tag repeats, the later entry replaces
                    // the earlier one.
                    item.OrderTreeNode[assemblyHelper.ChangeGroup] = assemblyHelper;
                    entryCount--;
                }
            }
            // Each pass runs over every directory before the next pass begins.
            foreach (FunctionStream directory in this.directories)
            {
                directory.PrintNode();
            }
            foreach (FunctionStream directory in this.directories)
            {
                directory.TestProcess();
            }
            if (readValues)
            {
                foreach (FunctionStream directory in this.directories)
                {
                    directory.ShowComponent();
                }
            }
            if (postProcess)
            {
                foreach (FunctionStream directory in this.directories)
                {
                    directory.ExitProject();
                }
            }
        }

        /// <summary>
        /// Reads one directory entry in this order: tag, field type, count, then the
        /// value-or-offset field. It returns null for tag zero, which ends the current directory's
        /// entry loop.
        /// </summary>
        private AssemblyHelper ExtractIcon(GroupLoader reader, long baseOffset)
        {
            ushort tag = reader.ExtractIcon();
            if (tag <= 0)
            {
                return null;
            }
            FunctionEventArgs fieldType = (FunctionEventArgs)reader.SearchTextFile();
            int count = reader.AddDatabase();
            uint value = 0u;
            // For a single optionsCollection value, a 16-bit value is read and the next 16 bits
            // are discarded, so the whole value field is consumed.
            if (fieldType == FunctionEventArgs.optionsCollection && count == 1)
            {
                value = reader.ExtractIcon();
                reader.SearchTextFile();
            }
            else
            {
                value = reader.ChangeGroup();
            }
            AssemblyHelper assemblyHelper = new AssemblyHelper();
            assemblyHelper.ChangeGroup = (DialogSettings)tag;
            assemblyHelper.CloneXmlFile = fieldType;
            assemblyHelper.HideActivity = value;
            assemblyHelper.Build = count;
            // For currentLog fields, the value is an offset to two 32-bit numbers that are read as
            // a ratio. The stream position is saved and restored so the next entry is read from
            // where this one ended. For example, 300 and 1 give 300.0, and a zero denominator
            // leaves BatchBuildForm unset.
            if (fieldType == FunctionEventArgs.currentLog)
            {
                long position = reader.HideActivity.Position;
                reader.HideActivity.Seek(baseOffset + (long)value, SeekOrigin.Begin);
                uint numerator = reader.ChangeGroup();
                uint denominator = reader.ChangeGroup();
                reader.HideActivity.Position = position;
                if (denominator != 0U)
                {
                    assemblyHelper.BatchBuildForm = (double)numerator / (double)denominator;
                }
            }
            return assemblyHelper;
        }
    }
}
