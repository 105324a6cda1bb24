/*
 * Holds two doubles, each readable and writable through its own property; the parameterless
 * constructor leaves both at 0.0.
 */
namespace MivaFen.Render.Mono
{
    internal class @TeltanexTree
    {
        private double @firstValue;
        private double @secondValue;

        internal @TeltanexTree()
        {
        }

        internal @TeltanexTree(double @firstValue, double @secondValue)
        {
            this.@firstValue = @firstValue;
            this.@secondValue = @secondValue;
        }

        /// <summary>
        /// DisablePage maps to the first value and ListResource to the second, with no range or NaN
        /// checks on either.
        /// </summary>
        internal double @DisablePage
        {
            get
            {
                return @firstValue;
            }
            set
            {
                @firstValue = @value;
            }
        }

        internal double @ListResource
        {
            get
            {
                return @secondValue;
            }
            set
            {
                @secondValue = @value;
            }
        }
    }
}
