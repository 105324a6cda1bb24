/*
 * Declares a void callback type taking two objects and a boolean switch.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    delegate void OptionsType(BuilderSerializer path, OptionsInvoker gs, bool isTextPath);
}
