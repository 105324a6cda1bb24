/*
 * An immutable triple of red, green and blue bytes. SortOutline, FindView and EnableNetwork return
 * red, green and blue in that order. ToString passes the three values as format arguments 0, 1 and
 * 2 to a format string obtained from DatabaseLayout.CloneMenu.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using static System.String;

    internal struct PaneType
    {
        private readonly byte red;
        private readonly byte green;
        private readonly byte blue;

        internal PaneType(byte red, byte green, byte blue)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
        }

        public byte SortOutline
        {
            get
            {
                return this.red;
            }
        }

        public byte FindView
        {
            get
            {
                return this.green;
            }
        }

        public byte EnableNetwork
        {
            get
            {
                return this.blue;
            }
        }

        public override string ToString()
        {
            return Format(DatabaseLayout.CloneMenu(8018), this.red, this.green, this.blue);
        }
    }
}
