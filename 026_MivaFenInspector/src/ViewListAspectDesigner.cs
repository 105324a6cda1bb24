/*
 * Two members: one takes a ToolboxLoaderAspectDesigner value, the other a three-level jagged byte
 * array.
 */
using System;

namespace MivaFen.Inspector {
    internal interface ViewListAspectDesigner {
        void ToggleResource(ToolboxLoaderAspectDesigner firstContainer);
        Boolean ReplaceConnection(Byte[][][] firstContainer);
    }
}
