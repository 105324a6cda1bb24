using System.Collections.Generic;
namespace MivaFen.Inspector {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public partial class BitmapStack {
    }
}
