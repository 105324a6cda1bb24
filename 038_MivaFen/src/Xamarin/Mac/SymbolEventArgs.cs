/*
 * Holds two internal fields, an integer that starts at zero and a BuilderConverter reference, and
 * has no behaviour.
 */
using MivaFen;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Primitives;
using MivaFen.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Colors;
namespace MivaFen.Xamarin.Mac
{
	class SymbolEventArgs
	{
		internal int addressInstance = 0;

		internal BuilderConverter queryHeader;
	}
}
