/*
 * A mutable record of per-glyph positioning values: a base advance, an advance, a vertical
 * advance, x and y offsets, a short of flag bits and a byte. Each property reads and writes its
 * field directly, CleanServer zeroes everything except the base advance, and ToString prints the
 * offsets and advances.
 */
using System;

namespace MivaFen.Wpf
{
    internal class AssemblySerializer
    {
        #region Fields

        private int baseAdvance;
        private int advance;
        private int advanceY;
        private int offsetX;
        private int offsetY;
        private short flags;
        private byte kind;

        #endregion Fields

        #region Methods

        internal int RemoveStream
        {
            get { return baseAdvance; }
            set { baseAdvance = value; }
        }

        internal int SearchGroup
        {
            get { return advance; }
            set { advance = value; }
        }

        internal int HideCommand
        {
            get { return advanceY; }
            set { advanceY = value; }
        }

        internal int SplitAddin
        {
            get { return offsetX; }
            set { offsetX = value; }
        }

        internal int ShowIcon
        {
            get { return offsetY; }
            set { offsetY = value; }
        }

        internal short ConnectVector
        {
            get { return flags; }
            set { flags = value; }
        }

        internal byte ResolveProject
        {
            get { return kind; }
            set { kind = value; }
        }

        /// <summary>
        /// The base advance (RemoveStream) is left as it is, so it survives a reset while the other
        /// six fields go back to zero.
        /// </summary>
        internal void CleanServer()
        {
            advance = 0;
            advanceY = 0;
            offsetX = 0;
            offsetY = 0;
            flags = 0;
            kind = 0;
        }

        /// <summary>
        /// The labels "orig" and "Actual" print offsetX and offsetY, and "adv" and "after" print
        /// advance and advanceY; the base advance, flags and kind do not appear.
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                    "Imager.LEType[orig={0},Actual={1},adv={2},after={3}]",
                    offsetX,
                    offsetY,
                    advance,
                    advanceY
                );
        }

        #endregion Methods
    }
}
