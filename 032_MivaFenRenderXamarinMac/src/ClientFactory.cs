/*
 * Hands out ControlDictionary points from a reusable chain. SplitAddin reuses the node after
 * current or appends a new one, and DisposeAssistant rewinds to the sentinel, so later calls
 * overwrite points already returned. ToggleServer starts a fresh chain.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ClientFactory
	{
		private ControlDictionary first;
		private ControlDictionary current;

		internal ClientFactory()
		{
			ToggleServer();
		}

		internal ControlDictionary SplitAddin(double x, double y, int command)
		{
			ControlDictionary point = this.current.outputHeader;
			if(point == null)
			{
				point = new ControlDictionary(x, y, command);
				this.current.outputHeader = point;
			}
			else
			{
				point.fontHeader = x;
				point.reasonPosition = y;
				point.messageToken = command;
			}
			this.current = this.current.outputHeader;
			return point;
		}

		internal void DisposeAssistant()
		{
			this.current = this.first;
		}

		internal void ToggleServer()
		{
			this.first = (this.current = new ControlDictionary(0.0, 0.0, 0));
		}
	}
}
