/*
 * Adds no members; it gives TeltanexSettings a parameterless constructor.
 */
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
	class OutlineTree : TeltanexSettings
	{
		public OutlineTree ()
		: base ()
		{
			return;
		}
	}
}
