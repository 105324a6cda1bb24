/*
 * Abstract base whose whole-array CloneBuilder passes offset 0 and the full length to a virtual
 * range overload that returns null unless overridden.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal abstract class StubList
	{
		protected StubList()
		{
		}

		internal byte[] CloneBuilder(byte[] urlPosition)
		{
			return CloneBuilder(urlPosition, 0, urlPosition.Length);
		}

		internal virtual byte[] CloneBuilder(byte[] urlPosition, int filterEnabled, int rootReason)
		{
			return null;
		}
	}
}
