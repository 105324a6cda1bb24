/*
 * Holds a ViewHelper, a blend mode starting at Normal and a string; copying builds a new
 * ViewHelper from the source's and keeps the mode but not the string.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConditionCollection
	{
		internal ConditionCollection()
		{
			containerCache = PdfBlendMode.Normal;
		}

		internal ConditionCollection(ConditionCollection source)
		{
			rootContainer = new ViewHelper(source.rootContainer);
			containerCache = source.containerCache;
		}

		internal string versionCache;
		internal ViewHelper rootContainer;
		internal PdfBlendMode containerCache;
	}
}
