/*
 * Reads a TIFF stream into directory objects by following the chain of directory offsets that
 * starts in the header. Parse chooses a reader from the byte-order mark and checks for the value
 * 42. It then fills each directory with entries decoded by ReadEntry, which resolves value offsets
 * against the entryBaseOffset that Parse set. Every directory then goes through up to four passes,
 * and each pass finishes for all directories before the next one starts.
 */
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.Android
{
    internal class TiffFile
    {
        private System.Collections.Generic.List<ClientEditor> directories;
        private long entryBaseOffset;
        internal TiffFile() { directories = new System.Collections.Generic.List<ClientEditor>(); }
        internal System.Collections.Generic.List<ClientEditor> Directories { get { return directories; } }
        /// <summary>
        /// Parses from the start of the stream with readAll and complete both set, so all four
        /// passes run.
        /// </summary>
        internal void Parse(System.IO.Stream stream) { Parse(stream, 0, true, true); }
        internal void Parse(System.IO.Stream stream, long baseOffset, bool readAll, bool complete)
        {
            DirectoryTree reader = null; int first, second; uint offset; short entryCount; ClientEditor directory; ActionType entry;
            System.Collections.Generic.HashSet<uint> visitedOffsets = new System.Collections.Generic.HashSet<uint>();
            // Offsets stored in the file are relative to baseOffset, so for a TIFF embedded at
            // position 100, a directory offset of 8 is read at 108.
            entryBaseOffset = baseOffset;
            first = stream.ReadByte(); second = stream.ReadByte();
            if (first == 'I' && second == 'I') reader = new AssemblyManager(stream); else if (first == 'M' && second == 'M') reader = new Node(stream); else throw new TiffDecodeException(FunctionResolver.OpenNode(27388));
            second = reader.NavigateMenuItem();
            if (second != 42) throw new TiffDecodeException(string.Format(FunctionResolver.OpenNode(27467), second));
            // A zero offset ends the chain. The first read here is the header's first-directory
            // offset, and each later read is the offset that follows a directory's entries.
            while ((offset = reader.ExtractDisk()) != 0)
            {
                if (baseOffset + offset >= stream.Length) break;
                // Stops at an offset that has already been visited, so a chain that loops back on
                // itself cannot repeat forever.
                if (!visitedOffsets.Add(offset)) break;
                stream.Seek(baseOffset + offset, System.IO.SeekOrigin.Begin);
                entryCount = reader.NavigateMenuItem();
                if (entryCount < 0) break;
                directory = new ClientEditor(reader, !readAll);
                this.directories.Add(directory);
                for (; entryCount > 0; entryCount--)
                {
                    entry = ReadEntry(reader);
                    if (entry == null) break;
                    // Entries are keyed by tag, so a repeated tag in the same directory replaces
                    // the earlier entry.
                    directory.OpenTreeNode[entry.ExtractDisk] = entry;
                }
            }
            for (int index = 0; index < this.directories.Count; index++) this.directories[index].DisposeIcon();
            for (int index = 0; index < this.directories.Count; index++) this.directories[index].AttachPartition();
            if (readAll)
                for (int index = 0; index < this.directories.Count; index++) this.directories[index].AllocateDevice();
            if (complete)
                for (int index = 0; index < this.directories.Count; index++) this.directories[index].DisconnectNetwork();
        }

        private ActionType ReadEntry(DirectoryTree reader)
        {
            // A zero tag makes this return null, and Parse then stops reading the current
            // directory.
            ushort tag = reader.OrderMenuItem();
            if (tag <= 0) return null;
            ClientLoader type = (ClientLoader)reader.NavigateMenuItem();
            int count = reader.QuoteSolution();
            uint value = 0;
            if (type == ClientLoader.rootContainer && count == 1) { value = reader.OrderMenuItem(); reader.NavigateMenuItem(); }// Single 16 bit value; skip the remaining 16 bits.
            else value = reader.ExtractDisk();
            ActionType entry = new ActionType();
            entry.ExtractDisk = (ConditionContext)tag;
            entry.EnableMenu = type;
            entry.RebuildToolbar = value;
            entry.RemoveStream = count;
            // For this type, the value is an offset to a numerator and denominator pair. The
            // stream position is saved and restored so that the next entry is read where this one
            // ended.
            if (type == ClientLoader.cancelEnabled)
            {
                long position = reader.RebuildToolbar.Position;
                reader.RebuildToolbar.Seek(entryBaseOffset + value, System.IO.SeekOrigin.Begin);
                uint numerator = reader.ExtractDisk();
                uint denominator = reader.ExtractDisk();
                reader.RebuildToolbar.Position = position;
                // A zero denominator leaves NavigateRegistry unset; otherwise, for example, 300
                // over 1 gives 300.0.
                if (denominator != 0) entry.NavigateRegistry = (double)numerator / denominator;
            }
            return entry;
        }
    }
}
