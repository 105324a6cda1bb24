using MivaFen.Graphics.Text;

namespace MivaFen.Uwp {

    /// <summary>
    /// Plain mutable holder. The fields have no checks and are read and written directly.
    /// </summary>
    internal class PathSettings {

        #region Fields

        internal int parentLine;

        internal int childLock;

        internal PdfTextDirection currentUrl;

        internal int[] filterSet;

        #endregion Fields

    }

}
