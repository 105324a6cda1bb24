using MivaFen.Graphics;
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents a barcode symbol. Every subclass of this class should
    /// represents different barcode implementation type.
    ///
    /// </summary>
    internal class SymbolSettings
    {
        ///
        ///Symbol value.
        ///
        protected char versionCache;
        ///
        ///Number of times the value is repeated.
        ///
        protected int currentHandler;
        ///
        ///Pattern associated with the symbol.
        ///
        protected byte[] activeTimer;

        internal char ConnectServer
        {
            get
            {
                return this.versionCache;
            }
            set
            {
                this.versionCache = value;
            }
        }

        internal int ChangePage
        {
            get
            {
                return this.currentHandler;
            }
            set
            {
                this.currentHandler = value;
            }
        }

        internal byte[] EditComponent
        {
            get
            {
                return this.activeTimer;
            }
            set
            {
                this.activeTimer = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the SymbolSettings class.
        ///
        /// </summary>
        internal SymbolSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SymbolSettings class with the specified value, count and pattern.
        ///
        /// </summary>
        /// <param name="value">Symbol value.</param><param name="count">Number of time the value should be repeated.</param><param name="pattern">Pattern that are associated with symbol.</param>
        internal SymbolSettings(char value, int count, byte[] pattern)
        {
            this.versionCache = value;
            this.currentHandler = count;
            this.activeTimer = pattern;
        }

        /// <summary>
        /// Calculates the total width of the symbol pattern.
        ///
        /// </summary>
        /// <param name="ratio">Width of a wide element relative to a narrow one.</param><returns>
        /// Total width of the pattern.
        /// </returns>
        internal virtual double ReduceOutline(double ratio)
        {
            // A null pattern measures zero width.
            double width = 0.0;
            double narrowWidth = 1.0;
            if (this.activeTimer != null)
            {
                // With ratio 1.0 each pattern byte counts at its own value, so widths add up
                // directly.
                if (ratio == 1.0)
                {
                    int index = 0;
                    while (index < this.activeTimer.Length)
                    {
                        width += (double) this.activeTimer[index];
                        // Checked only guards the counter; the sum is a double and cannot overflow
                        // this way.
                        checked
                        {
                            ++index;
                        }
                    }
                }
                else
                {
                    int index = 0;
                    while (index < this.activeTimer.Length)
                    {
                        // With any other ratio, byte values only separate wide (above 1) from
                        // narrow (0 or 1); pattern {1,2,1} at ratio 3 measures 1 + 3 + 1 = 5.
                        if ((int) this.activeTimer[index] > 1)
                            width += ratio * narrowWidth;
                        else
                            width += narrowWidth;
                        checked
                        {
                            ++index;
                        }
                    }
                }
            }
            return width;
        }
    }
}
