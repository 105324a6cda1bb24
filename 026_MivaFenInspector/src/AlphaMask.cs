/*
 * Holds a coverage mask stored in a MenuItemTable together with its origin, stride and component,
 * and passes pixel-index and row lookups on to that table. ScanLine.Finish reads these to scale
 * span coverage.
 */
namespace MivaFen.Inspector
{
	internal class AlphaMask
	{
		private int left;

		private int top;

		private int stride;

		private int component;

		internal MenuItemTable Mask;

		internal AlphaMask()
		{
			left = PaneManagerContextEditor.SaveLine(51661);
			top = PaneManagerContextEditor.SaveLine(51665);
			stride = PaneManagerContextEditor.SaveLine(51669);
			component = PaneManagerContextEditor.SaveLine(51673);
			Mask = null;
		}

		internal AlphaMask(MenuItemTable buffer, int left, int top, int stride, int component)
		{
			Set(buffer, left, top, stride, component);
		}

		/// <summary>
		/// Mask must be set first: the parameterless constructor leaves it null, so this call
		/// throws until Set or the five-argument constructor has supplied a buffer.
		/// </summary>
		internal int GetIndex(int x, int y)
		{
			return Mask.CopyMethod(x, y, left, top, stride);
		}

		internal byte[] GetLine(int y)
		{
			return Mask.DisposeGroup(y, top);
		}

		internal void Set(MenuItemTable buffer, int left, int top, int stride, int component)
		{
			Mask = buffer;
			this.left = left;
			this.top = top;
			this.stride = stride;
			this.component = component;
		}
	}
}
