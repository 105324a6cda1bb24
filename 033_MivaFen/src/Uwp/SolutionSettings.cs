/*
 * A MemoryStream subclass whose ShowDirectory calls UpdatePage on the first OpenProcess entries of
 * the attribute's ShowBitmap array, then returns false.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text.TextEffects;

namespace MivaFen.Uwp;

internal class SolutionSettings : MemoryStream
{
	public bool ShowDirectory(AddinToken nameMap, OtfFont currentHandler, ToolbarAttribute containerInstance)
	{
		ReferenceInfo[] showBitmap = containerInstance.ShowBitmap;
		int openProcess = containerInstance.OpenProcess;
		for (int i = 0; i < openProcess; i++)
		{
			showBitmap[i].UpdatePage();
		}
		return false;
	}
}
