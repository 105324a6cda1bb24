/*
 * Adds to PackageProvider a single value derived only from the length of rootVersion.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class EmulatorQueue : PackageProvider
    {
        #region Constructors

        internal EmulatorQueue()
        {
        }

        internal EmulatorQueue(char kind, int count, byte[] data)
            : base(kind, count, data)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// The argument is ignored: n elements give 2n−1 (3 give 5), and a null rootVersion gives
        /// 0.
        /// </summary>
        internal override double ExitQueue(double value)
        {
            double r = 0;

            if (rootVersion != null)
            {
                r = (2 * (rootVersion.Length)) - 1;
            }
            
            return r;
        }
        #endregion
    }
}
