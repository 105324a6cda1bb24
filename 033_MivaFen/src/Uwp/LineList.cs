/*
 * Reads the chain of image file directories in a TIFF stream into a list of AssemblyTable objects.
 * CheckToolbox picks a reader by the byte-order mark and checks the 42 marker. It then follows
 * each directory's next-directory offset, filling every directory with entries from ReadEntry
 * keyed by tag. After the chain is read, it runs BatchBuildForm, then ExitBookmark, then
 * optionally ConnectControl and InsertBookmark, finishing each phase over all directories before
 * starting the next. Directories accumulate in the list across calls.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Uwp
{
    internal class LineList
    {
        private List<AssemblyTable> directories;
        /// <summary>
        /// Base added to every file offset, letting the TIFF data start partway into the stream. It
        /// is kept in a field so that ReadEntry can resolve rational values.
        /// </summary>
        private long entryBaseOffset;

        internal LineList()
        {
            directories = new List<AssemblyTable>();
        }
        internal List<AssemblyTable> ResolveControl
        {
            get
            {
                return directories;
            }
        }

        internal void CheckToolbox(Stream stream)
        {
            // Reads from the current stream position with base 0, loading data and
            // post-processing.
            CheckToolbox(stream, 0L, true, true);
        }

        internal void CheckToolbox(Stream stream, long baseOffset, bool loadData, bool postProcess)
        {
            TreeNodeStream reader = null;
            entryBaseOffset = baseOffset;
            // The first two bytes must be both 73 or both 77, the two TIFF byte-order marks.
            // Anything else throws TiffDecodeException.
            int first = stream.ReadByte();
            int second = stream.ReadByte();
            if (first == 73 && second == 73)
            {
                reader = new ClientList(stream);
            }
            else if (first == 77 && second == 77)
            {
                reader = new ProjectDesigner(stream);
            }
            else
            {
                throw new Imaging.Tiff.TiffDecodeException("Invalid TIFF marker, unknown byte order");
            }
            int marker = reader.CheckToolbox();
            if (marker != 42)
            {
                throw new Imaging.Tiff.TiffDecodeException(string.Format("Invalid TIFF marker, expected value 42, actual value: {0}", marker));
            }
            while (true)
            {
                // Each offset is read at the current position. The first one follows the header;
                // later ones follow the previous directory's entries, which is where the reader
                // stops after the entry loop.
                uint offset = reader.ExtractAssembly();
                // An offset of zero ends the chain. So does an offset at or past the end of the
                // stream, or a negative entry count.
                if (offset <= 0U)
                {
                    break;
                }
                if (baseOffset + offset >= stream.Length)
                {
                    break;
                }
                stream.Seek(baseOffset + offset, SeekOrigin.Begin);
                short entryCount = reader.CheckToolbox();
                if (entryCount < 0)
                {
                    break;
                }
                // The directory is added before its entries are read, so a directory cut short by
                // a zero tag is still kept.
                AssemblyTable directory = new AssemblyTable(reader, !loadData);
                directories.Add(directory);
                for (; entryCount > 0; entryCount--)
                {
                    MethodHelper entry = ReadEntry(reader);
                    if (entry == null)
                    {
                        break;
                    }
                    // A repeated tag within one directory overwrites the earlier entry.
                    directory.ProcessSelection[entry.ExtractAssembly] = entry;
                }
            }
            for (int i = 0; i < directories.Count; i++)
            {
                directories[i].BatchBuildForm();
            }
            for (int i = 0; i < directories.Count; i++)
            {
                directories[i].ExitBookmark();
            }
            if (loadData)
            {
                for (int i = 0; i < directories.Count; i++)
                {
                    directories[i].ConnectControl();
                }
            }
            if (postProcess)
            {
                for (int i = 0; i < directories.Count; i++)
                {
                    directories[i].InsertBookmark();
                }
            }
        }

        private MethodHelper ReadEntry(TreeNodeStream reader)
        {
            ushort tag = reader.HideBookmark();
            // Tag 0 marks the end of the directory's entries.
            if (tag <= 0)
            {
                return null;
            }
            DeploymentSerializer type = (DeploymentSerializer)reader.CheckToolbox();
            int count = reader.AllocateSymbol();
            uint value;
            // A single value of type nextContainer is read as 16 bits. The next 16 bits are then
            // read and dropped, so that both branches use the same four bytes.
            if (type == DeploymentSerializer.nextContainer && count == 1)
            {
                value = reader.HideBookmark();
                reader.CheckToolbox();
            }
            else
            {
                value = reader.ExtractAssembly();
            }
            MethodHelper entry = new MethodHelper();
            entry.ExtractAssembly = (FormFactory)tag;
            entry.AllocateTreeNode = type;
            entry.InsertAssembly = value;
            entry.ReduceCommand = count;
            // For captionEnabled, the value is an offset, relative to entryBaseOffset, to a
            // numerator and a denominator. The reader jumps there and back so the entry stream
            // stays in place. For example, 72 over 1 gives 72.0, while a zero denominator leaves
            // FreePane unset.
            if (type == DeploymentSerializer.captionEnabled)
            {
                long position = reader.InsertAssembly.Position;
                reader.InsertAssembly.Seek(entryBaseOffset + (long)value, SeekOrigin.Begin);
                uint numerator = reader.ExtractAssembly();
                uint denominator = reader.ExtractAssembly();
                reader.InsertAssembly.Position = position;
                if (denominator != 0U)
                {
                    entry.FreePane = (double)numerator / (double)denominator;
                }
            }
            return entry;
        }
    }
}
