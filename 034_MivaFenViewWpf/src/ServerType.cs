/*
 * An immutable three-byte color value whose properties return the red, green and blue components;
 * ToString formats the three components with a format string fetched from PackageList.
 */
namespace MivaFen.View.Wpf
{
    internal struct ServerType
    {
        private readonly byte red;

        private readonly byte green;

        private readonly byte blue;

        internal ServerType(byte red, byte green, byte blue)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
        }

        public byte ConnectStub
        {
            get
            {
                return red;
            }
        }

        public byte ViewIcon
        {
            get
            {
                return green;
            }
        }

        public byte TestCondition
        {
            get
            {
                return blue;
            }
        }

        public override string ToString()
        {
            return string.Format(PackageList.CopyFunction(7578),
                    red, green, blue);
        }
    }
}
