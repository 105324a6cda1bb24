/*
 * Base class whose virtual members do nothing, except DeleteTreeNode, which returns 0 and leaves
 * both ref arguments unchanged.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class EmulatorList
	{
        internal virtual void UncheckImage(double wrapperPosition, double managerHeader, int nodeAvailable)
		{
		}

        internal virtual void NavigateRegistry(int wrapperPosition)
		{
		}

        internal virtual int DeleteTreeNode(ref double wrapperPosition, ref double managerHeader)
		{
			return 0;
		}

        internal virtual void HideMenuItem()
		{
		}
	}
}
