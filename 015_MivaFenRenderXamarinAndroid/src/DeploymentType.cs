/*
 * Pools StubInvoker nodes in a chain: currentWindow is a fixed head node and managerLength is a
 * cursor. ResolvePage overwrites or appends the node after the cursor, then advances it.
 * ViewConnection rewinds so nodes are reused, and IncreaseControl discards the chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DeploymentType
	{
		private StubInvoker currentWindow;
		private StubInvoker managerLength;

		internal DeploymentType()
		{
			IncreaseControl();
		}

		internal StubInvoker ResolvePage(double currentWindow, double managerLength, int currentMessage)
		{
			StubInvoker point = this.managerLength.caption;
			if (point == null)
			{
				point = new StubInvoker(currentWindow, managerLength, currentMessage);
				this.managerLength.caption = point;
			}
			else
			{
				// Same out-of-order field mapping as the StubInvoker constructor.
				point.managerLength = currentWindow;
				point.currentMessage = managerLength;
				point.currentWindow = currentMessage;
			}
			this.managerLength = this.managerLength.caption;
			return point;
		}

		internal void ViewConnection()
		{
			managerLength = currentWindow;
		}

		internal void IncreaseControl()
		{
			currentWindow = managerLength = new StubInvoker(0, 0, 0);
		}
	}
}
