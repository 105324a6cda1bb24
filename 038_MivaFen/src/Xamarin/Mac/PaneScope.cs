#if XAMARINMAC
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that maps a contiguous range of values, beginning at a first value, to stored values.
    /// </summary>
    /// <seealso cref="MivaFen.Xamarin.Mac.ControlContext" />  
    internal class PaneScope : ControlContext
    {
        /// <summary>
        /// The userDataCount
        /// </summary>
        private ushort userDataCount;
        /// <summary>
        /// The lockAvailable
        /// </summary>
        private ushort[] lockAvailable;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaneScope" /> class.
        /// </summary>
        internal PaneScope()
        {
            this.currentNames = 1;
        }

        /// <summary>
        /// Returns the <see cref="PaneScope" /> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <returns>
        /// A <see cref="PaneScope" /> instance.
        /// </returns>
        internal static PaneScope SortPath(Stream activeOptions)
        {
            PaneScope scope = new PaneScope();

            scope.userDataCount = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref scope.isValid);
            ushort display = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref scope.isValid);
            if (scope.isValid)
            {
                scope.lockAvailable = new ushort[display];
                Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, scope.lockAvailable, ref scope.isValid);
            }

            return scope;
        }

        /// <summary>
        /// Overridable. Returns the value stored for the given value.
        /// </summary>
        /// <param name="activeOptions">The value to look up.</param>
        /// <returns>
        /// The stored value, or -1 when the value lies outside the range.
        /// </returns>
        internal override int QuoteBookmark(int activeOptions)
        {
            int numberContext = activeOptions - this.userDataCount;
            if (numberContext >= 0 && numberContext < this.lockAvailable.Length)
            {
                return this.lockAvailable[numberContext];
            }

            return -1;
        }
    }
}
#endif
