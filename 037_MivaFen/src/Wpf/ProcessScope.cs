/*
 * Parses a header of three 32-bit values: a version and two offsets. It then follows the record
 * offset, measured from tableOffset, and reads one ToolboxSite there. namesOffset is only stored;
 * the shown code never follows it. When parsing ends, the stream sits after the record's data, not
 * after the header.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ProcessScope
            : OtfTable
    {
        private uint version;
        private uint namesOffset;
        private uint recordOffset;
        private ToolboxSite record;

        internal ProcessScope()
        { }

        internal uint TestAssistant
        {
            get { return this.version; }
            set { this.version = value; }
        }

        internal uint RebuildSymbol
        {
            get { return this.namesOffset; }
            set { this.namesOffset = value; }
        }

        internal uint GenerateDisk
        {
            get { return this.recordOffset; }
            set { this.recordOffset = value; }
        }

        internal ToolboxSite CleanAspect
        {
            get { return this.record; }
            set { this.record = value; }
        }

        internal static ProcessScope ReplaceProcess(Stream stream, int length, long tableOffset)
        {
            ProcessScope feat = new ProcessScope();
            if (length > 0)
                feat.IsValid = stream.Position + length <= stream.Length;
            feat.version = OtfTable.InsertDirectory(stream, ref feat.isValid);
            feat.namesOffset = OtfTable.InsertDirectory(stream, ref feat.isValid);
            feat.recordOffset = OtfTable.InsertDirectory(stream, ref feat.isValid);
            // Seeks from the table start the caller passes in, not from this header's position.
            long position = stream.Seek(tableOffset + feat.recordOffset, SeekOrigin.Begin);
            feat.record = ToolboxSite.ReplaceProcess(stream, 0);
            return feat;
        }
    }
}
