/*
 * A reusable pool of ActivatorHelper points chained through rootCaption. EnableTemplate fills the
 * node after current, allocating only at the chain's end. ConnectMenuItem rewinds, so later calls
 * overwrite earlier points in place and holders must be done with them first. AddProcess starts a
 * fresh chain with a (0, 0, 0) head that is never handed out.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class PathLoader
	{
		private ActivatorHelper first;

		private ActivatorHelper current;

		internal PathLoader()
		{
			AddProcess();
		}

		internal ActivatorHelper EnableTemplate(double x, double y, int flags)
		{
			ActivatorHelper activatorHelper = current.rootCaption;
			if (activatorHelper == null)
			{
				activatorHelper = new ActivatorHelper(x, y, flags);
				current.rootCaption = activatorHelper;
			}
			else
			{
				activatorHelper.fontAvailable = x;
				activatorHelper.captionMap = y;
				activatorHelper.lastManager = flags;
			}
			current = current.rootCaption;
			return activatorHelper;
		}

		internal void ConnectMenuItem()
		{
			current = first;
		}

		internal void AddProcess()
		{
			first = (current = new ActivatorHelper(0.0, 0.0, 0));
		}
	}
}
