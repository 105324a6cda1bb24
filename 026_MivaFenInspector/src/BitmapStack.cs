using System.Collections.Generic;
namespace MivaFen.Inspector {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public partial class BitmapStack {
        /// <summary>
        /// Static, so one map serves every instance; null until assigned.
        /// </summary>
        static Dictionary<string, char> lineAvailable;
    }
}
