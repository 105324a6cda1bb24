/*
 * Reads a record made of a StreamStack value and a ushort offset, then follows the offset to read
 * a TeltanexEventArgs. It afterwards returns the stream to just after the record, so the caller
 * can keep reading in sequence.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
    internal class TeltanexManager:OtfTable
    {
        private StreamStack idEnabled;
        private ushort outputEnabled;
        private TeltanexEventArgs rootOutput;
        internal TeltanexManager()
        {
        }
        internal StreamStack UncheckAddin
        {
            get
            {
                return idEnabled;
            }
            set
            {
                idEnabled = value;
            }
        }
        internal ushort DisconnectClient
        {
            get
            {
                return outputEnabled;
            }
            set
            {
                outputEnabled = value;
            }
        }
        internal TeltanexEventArgs FindTreeNode
        {
            get
            {
                return rootOutput;
            }
            set
            {
                rootOutput = value;
            }
        }
        internal static TeltanexManager AllocateQueue(Stream nodeDisposed, int rootVariable, long lockEnabled)
        {
            TeltanexManager table = new TeltanexManager();
            if(rootVariable > 0)
            {
                // The bounds check uses the position on entry, and a zero length skips it.
                table.IsValid = nodeDisposed.Position + (long)rootVariable <= nodeDisposed.Length;
            }
            table.idEnabled = (StreamStack)OtfTable.FindToolbar(nodeDisposed, ref table.isValid);
            table.outputEnabled = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            long position = nodeDisposed.Position;
            // The offset is measured from the base position lockEnabled supplied by the caller,
            // not from this record's start.
            nodeDisposed.Seek(lockEnabled + (long)((ulong)table.outputEnabled), SeekOrigin.Begin);
            table.rootOutput = TeltanexEventArgs.AllocateQueue(nodeDisposed, 0);
            // Restoring the position matters because the caller continues reading right after the
            // offset field.
            nodeDisposed.Position = position;
            return table;
        }
        public override string ToString()
        {
            // Returns the text of the StreamStack value read first.
            return idEnabled.ToString();
        }
    }
}
