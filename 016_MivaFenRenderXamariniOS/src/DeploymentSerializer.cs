/*
 * Base type whose two virtual members do nothing: GeneratePage returns 0 and ExitTreeNode is
 * empty.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Functions;
using MivaFen.Resources;
using MivaFen.Scripts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DeploymentSerializer
	{
		internal virtual int GeneratePage(ref double wrapperMap, ref double rootLog)
		{
			return 0;
		}

		internal virtual void ExitTreeNode(int wrapperMap)
		{
		}
	}
}
