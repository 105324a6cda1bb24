using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents cos number.
    /// </summary>
    internal class SolutionOptions : PdfCosNumber
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionOptions"/> class.
        /// </summary>
        /// <param name="value">Double value.</param>
        internal SolutionOptions(double value)
            : base(value)
        {

        }
        /// <summary>
        /// Called when this cos object is about to write in writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="objectNumber">The object number.</param>
        internal override void HideRegistry(BookmarkTree writer, long objectNumber)
        {
        }
    }
}
