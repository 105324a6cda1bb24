namespace MivaFen.Render.Xamarin.Mac
{
	internal class NetworkScope
	{
		private AspectList _head;
		private AspectList _last;
		internal NetworkScope()
		{
			ListTreeNode();
		}
		internal AspectList AttachForm(double a, double b, int line)
		{
			AspectList line2 = _last.propStoreCache;
			if (line2 == null)
			{
				line2 = new AspectList(a, b, line);
				_last.propStoreCache = line2;
			}
			else
			{
				line2.colorEnabled = a;
				line2.firstMessage = b;
				line2.rootValues = line;
			}
			_last = _last.propStoreCache;
			return line2;
		}
		internal void LoadPlugin()
		{
			_last = _head;
		}
		internal void ListTreeNode()
		{
			_head = _last = new AspectList(0, 0, 0);
		}
	}
}
