/*
 * Holds one barcode character's symbol, numeric value and bar pattern, and measures the pattern's
 * width in narrow-element units. GroupStream sums the pattern as stored, or counts each wide
 * element as ratio units when a ratio other than 1 is given. ClientDictionary overrides that
 * measure so it depends only on how many elements the pattern has. The barcode classes keep these
 * objects in windowCache and read ChangeNode as a character's checksum value.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal class GroupStream
    {
        protected char symbol;
        protected int symbolValue;
        protected byte[] pattern;            

        internal GroupStream()
        {
        }
        internal GroupStream(char symbol, int symbolValue, byte[] pattern)
        {
            this.symbol = symbol;
            this.symbolValue = symbolValue;
            this.pattern = pattern;
        }

        internal char PrintDockingPane
        {
            get { return this.symbol; }
            set { this.symbol = value; }
        }
        internal Int32 ChangeNode
        {
            get { return this.symbolValue; }
            set { this.symbolValue = value; }
        }
        internal byte[] PrintServer
        {
            get { return this.pattern; }
            set { this.pattern = value; }
        }

        /// <summary>
        /// Returns 0 when the pattern is null.
        /// </summary>
        internal virtual double JoinPlugin(double ratio)
        {
            double width = 0.0;

            double wideFactor = 1.0;

            if (this.pattern != null)
            {
                // Ratio 1 uses the stored widths as given; Codabar '0', with pattern
                // 1,1,1,1,1,2,2, gives 9.
                if (ratio == 1.0)
                {
                    for (int i = 0; i < this.pattern.Length; ++i)
                    {
                        width += this.pattern[i];
                    }
                }
                else
                {
                    // Otherwise any entry above 1 counts as ratio units and every other entry as
                    // 1; the same pattern with ratio 3 gives 5 + 2 * 3 = 11.
                    for (int i = 0; i < this.pattern.Length; ++i)
                    {
                        if (this.pattern[i] > 1)
                        {
                            width += (ratio * wideFactor);
                        }
                        else
                        {
                            width += wideFactor;
                        }
                    }
                }
            }

            return width;
        }

    }
    internal class ClientDictionary : GroupStream
    {        
        internal ClientDictionary()
        {
        }
        internal ClientDictionary(char symbol, Int32 symbolValue, byte[] pattern) : base(symbol, symbolValue, pattern)
        {
        }

        internal override double JoinPlugin(double ratio)
        {
            double width = 0.0;

            if (this.pattern != null)
            {
                // The width is 2n - 1 for n elements, ignoring both ratio and the element values;
                // a five-element pattern gives 9.
                width = (2 * this.pattern.Length) - 1;
            }

            return width;
        }
    }
}
