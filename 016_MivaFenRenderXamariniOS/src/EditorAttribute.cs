/*
 * A SelectionSerializer point with an extra integer and a link to another node, so that
 * TextFileProvider can chain the nodes into a reusable list.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Resources;
using MivaFen.Scripts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class EditorAttribute : SelectionSerializer
	{
		internal int managerPosition;

		internal EditorAttribute nextCaption;

		internal EditorAttribute(double wrapperMap, double rootLog, int nextPath)
			: base(wrapperMap, rootLog)
		{
			managerPosition = nextPath;
		}
	}
}
