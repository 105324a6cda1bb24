/*
 * Holds a span as start offset plus length, with a FormTree reference and an index. CheckPartition
 * derives the span's end, and BuildNetwork orders instances by start offset alone.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class OptionsOptions
    {
        private ushort offset;
        private ushort length;
        private FormTree tree;
        private ushort index;

        internal OptionsOptions() { }

        internal OptionsOptions(ushort offset, ushort length, FormTree tree, ushort index)
        {
            this.offset = offset;
            this.length = length;
            this.tree = tree;
            this.index = index;
        }

        internal ushort PrintQueue
        {
            get { return offset; }
            set { offset = value; }
        }

        internal ushort DeletePlugin
        {
            get { return length; }
            set { length = value; }
        }

        internal ushort CheckPartition
        {
            get
            {
                // Addition happens in int and the cast keeps the low 16 bits, so offset 65000 with
                // length 1000 yields 464.
                return (ushort)(offset + length);
            }
        }

        internal FormTree EditDrive
        {
            get { return tree; }
            set { tree = value; }
        }

        internal ushort AttachSolution
        {
            get { return index; }
            set { index = value; }
        }

        internal static int BuildNetwork(OptionsOptions first, OptionsOptions second)
        {
            // Operands widen to int, so the result cannot overflow; it is negative when first
            // starts earlier.
            return first.PrintQueue - second.PrintQueue;
        }
    }
}
