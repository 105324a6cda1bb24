using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    /// <summary>
    /// PDF object adapter.
    /// </summary>
    internal class DeviceContext : PdfCosNumber
    {
        #region Constructors

        /// <summary>
        /// Create new numeric PDF object adapter.
        /// </summary>
        /// <param name="lockInstance">PDF object value.</param>
        internal DeviceContext(double lockInstance) : base(lockInstance)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Does nothing, so a number of this type writes no output through this override.
        /// </summary>
        internal override void UncheckEditor(ViewProvider lockInstance, long firstCancel)
        {
             
        }
        #endregion Methods
    }
}
