/*
 * Reads an inclusive range (first, last) and an offset, jumps to that offset from a
 * caller-supplied base, and parses an AssemblyContext sized for the range. The stream is left
 * wherever that nested parse ends, not just after the offset field.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class FileLayout : OtfTable
    {

        private ushort cancelList;
        private ushort nextNames;

        private AssemblyContext userData;

        internal FileLayout()
        {
        }

        internal ushort ExtractComponent
        {
            get { return cancelList; }
        }

        internal ushort AddAddin
        {
            get { return nextNames; }
        }

        internal AssemblyContext EditMenuItem
        {
            get { return userData; }
        }

        internal static FileLayout CheckDialog(Stream value, uint length, uint result)
        {
            long startPosition = value.Position;
            FileLayout value1 = new FileLayout();

            if (length > 0)
            {
                value1.IsValid = ((startPosition + length) <= value.Length);
            }

            value1.cancelList = OtfTable.DetachMethod(value, ref value1.isValid);
            value1.nextNames = OtfTable.DetachMethod(value, ref value1.isValid);
            uint window = OtfTable.EnableFile(value, ref value1.isValid);
            // result is the base position, so result + window is an absolute seek. The count is
            // last − first + 1, so 10 and 14 give 5; this assumes last ≥ first.
            long position = value.Seek(result + window, SeekOrigin.Begin);
            value1.userData = AssemblyContext.CheckDialog(value, (uint)(value1.nextNames - value1.cancelList + 1));

            return value1;
        }
    }
}
