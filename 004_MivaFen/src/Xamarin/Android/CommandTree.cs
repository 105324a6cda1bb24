/*
 * Holds eight bytes given at construction and exposes them through read-only properties, plus one
 * value derived from three of them.
 */
namespace MivaFen.Xamarin.Android
{
    internal class CommandTree
    {
        public CommandTree(byte first, byte second, byte third, byte fourth, byte fifth, byte sixth, byte seventh, byte eighth)
        {
            // The first two arguments are stored crosswise, so NavigateRegistry returns the
            // constructor's second argument and RemoveStream returns its first.
            this.first = second;
            this.second = first;
            this.third = third;
            this.fourth = fourth;
            this.fifth = fifth;
            this.sixth = sixth;
            this.seventh = seventh;
            this.eighth = eighth;
        }

        private byte first;
        private byte second;
        private byte third;
        private byte fourth;
        private byte fifth;
        private byte sixth;
        private byte seventh;
        private byte eighth;

        public byte NavigateRegistry
        {
            get
            {
                return this.first;
            }
        }

        public byte RemoveStream
        {
            get
            {
                return this.second;
            }
        }

        public byte SplitTextFile
        {
            get
            {
                // Multiplies the first two fields, subtracts the third and keeps the low eight
                // bits. With constructor arguments first 3, second 100 and third 4, the fields
                // first 100 and second 3 give 300 - 4 = 296, which casts to 40.
                return (byte)(this.first * this.second - this.third);
            }
        }

        public byte AttachDatabase
        {
            get
            {
                return this.third;
            }
        }

        public byte ExtractMethod
        {
            get
            {
                return this.fourth;
            }
        }

        public byte OpenTreeNode
        {
            get
            {
                return this.fifth;
            }
        }

        public byte OpenReference
        {
            get
            {
                return this.sixth;
            }
        }

        public byte SortContext
        {
            get
            {
                return this.seventh;
            }
        }

        public byte SearchView
        {
            get
            {
                return this.eighth;
            }
        }
    }
}
