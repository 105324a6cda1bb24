using System.Linq.Expressions;
using System.Resources;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// The NodeConverter class.
    /// </summary>
    internal class NodeConverter
    {
        /// <summary>
        /// Short version string.
        /// </summary>
        const string lastFont = "15.4.1";
        /// <summary>
        /// Four-part form of the version string; the other constants hold the three-part form.
        /// </summary>
        internal const string lastPath = "15.4.1.0";
        /// <summary>
        /// The wrapper count.
        /// </summary>
        internal const string wrapperCount = "15.4.1";
    }
}
