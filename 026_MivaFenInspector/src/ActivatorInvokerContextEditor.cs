/*
 * Declares a void delegate taking a BuilderSerializer, OptionsInvoker, MenuLoader and a boolean
 * flag.
 */
using System.Windows.Forms;
using MivaFen.Graphics;

namespace MivaFen.Inspector
{
	internal delegate void ActivatorInvoker(BuilderSerializer path, OptionsInvoker gs, MenuLoader fillMode, bool isTextPath);
}
