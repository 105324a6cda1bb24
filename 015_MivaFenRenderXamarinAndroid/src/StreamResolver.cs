/*
 * Holds a pair of doubles that callers read and write through two properties, with no checks and
 * no derived values.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class StreamResolver
    {
        private double firstValue;
        private double secondValue;

        /// <summary>
        /// This constructor leaves both values at 0.0.
        /// </summary>
        internal StreamResolver()
        {
        }

        internal StreamResolver(double firstValue, double secondValue)
        {
            this.firstValue = firstValue;
            this.secondValue = secondValue;
        }

        /// <summary>
        /// Reads and writes firstValue directly; SelectQueue does the same for secondValue.
        /// </summary>
        internal double TestDialog
        {
            get { return this.firstValue; }
            set { this.firstValue = value; }
        }

        internal double SelectQueue
        {
            get { return this.secondValue; }
            set { this.secondValue = value; }
        }
    }
}
