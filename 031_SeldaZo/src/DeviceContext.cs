/*
 * Holds two double values, SortAddin and CopyAddin. They are set together through the two-argument
 * constructor or one at a time through the properties, and neither path checks their range or
 * sign.
 */
namespace SeldaZo
{
    internal class DeviceContext
    {
        #region Fields

        private double sortAddin;

        private double copyAddin;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The parameterless constructor leaves both values at 0.0, which is the default for double
        /// fields.
        /// </summary>
        internal DeviceContext()
        {
        }

        internal DeviceContext(double sortAddin, double copyAddin)
        {
            this.sortAddin = sortAddin;
            this.copyAddin = copyAddin;
        }

        #endregion Constructors

        #region Properties

        internal double SortAddin
        {
            get
            {
                return sortAddin;
            }
            set
            {
                sortAddin = value;
            }
        }

        internal double CopyAddin
        {
            get
            {
                return copyAddin;
            }
            set
            {
                copyAddin = value;
            }
        }

        #endregion Properties
    }
}
