/*
 * Keeps a pool of point nodes as a chain behind a dummy head. FormatMethod reuses the node after
 * current, or appends a new one, and then advances. EditActivator rewinds, so later calls
 * overwrite nodes already handed out, and ExitConfig starts a new chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class FormResolver
	{
		private ImageProvider head;
		private ImageProvider current;
		internal FormResolver()
		{
			ExitConfig();
		}

		internal ImageProvider FormatMethod(double x, double y, int command)
		{
			ImageProvider point = this.current.nextGenerator;
			if (point == null)
			{
				point = new ImageProvider(x, y, command);
				this.current.nextGenerator = point;
			}
			else
			{
				point.handlerDisposed = x;
				point.logID = y;
				point.variable = command;
			}
			this.current = this.current.nextGenerator;
			return point;
		}
		internal void EditActivator()
		{
			current = head;
		}
		internal void ExitConfig()
		{
			head = current = new ImageProvider(0.0, 0.0, 0);
		}
	}
}
