/*
 * Same node pool as DeploymentType, but for PageSettings. ResolvePage refills or links the node
 * after the cursor managerLength and advances it. ViewConnection rewinds to the head node
 * currentWindow, and IncreaseControl starts a new chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class GroupDictionary
	{
		private PageSettings currentWindow;
		private PageSettings managerLength;

		internal GroupDictionary()
		{
			IncreaseControl();
		}

		internal PageSettings ResolvePage(double currentWindow, double managerLength, int currentMessage)
		{
			PageSettings point = this.managerLength.caption;
			if (point == null)
			{
				point = new PageSettings(currentWindow, managerLength, currentMessage);
				this.managerLength.caption = point;
			}
			else
			{
				point.currentWindow = currentWindow;
				point.managerLength = managerLength;
				point.currentMessage = currentMessage;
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
			currentWindow = managerLength = new PageSettings(0, 0, 0);
		}
	}
}
