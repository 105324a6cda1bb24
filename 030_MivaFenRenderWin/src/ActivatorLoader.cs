/*
 * Holds two long values and an array of longs behind plain read/write properties, with no checks
 * of its own.
 */
namespace MivaFen.Render.Win
{
    internal class ActivatorLoader
    {
        #region Variables

        private long firstValue;
        private long secondValue;
        private long[] values;

        #endregion Variables

        internal long JoinIcon
        {
            get
            {
                return firstValue;
            }
            set
            {
                firstValue = value;
            }
        }

        internal long FormatGroup
        {
            get
            {
                return secondValue;
            }
            set
            {
                secondValue = value;
            }
        }

        /// <summary>
        /// The array reference is stored and returned as is, so every holder of it shares and can
        /// change the same array.
        /// </summary>
        internal long[] ViewForm
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }
    }
}
