/*
 * Declares a void callback taking two objects and a boolean switch.
 */
using System.Windows.Forms; // MenuItem, Shortcut

namespace MivaFen.Inspector {
    delegate void PartitionTable(WindowType formXObject, OptionsInvoker gs, bool isType3Glyph);
}
