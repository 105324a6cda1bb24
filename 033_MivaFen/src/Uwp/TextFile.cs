/*
 * Bundles a font, an int array, two integers and a bool. The constructor sets them once and they
 * are exposed read-only. The array is kept by reference, so callers holding it can still change
 * its contents.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp;

internal class TextFile
{
	private OtfFont versionID;

	private int[] lastData;

	private int colorInitialized;

	private int reasonHeader;

	private bool currentData;

	internal OtfFont RebuildActivity => versionID;

	internal int[] RegisterView => lastData;

	internal int ExtractResource => colorInitialized;

	internal int Allocate => reasonHeader;

	internal bool RemoveProject => currentData;

	internal TextFile(OtfFont versionID, int[] lastData, int colorInitialized, int reasonHeader, bool currentData)
	{
		this.versionID = versionID;
		this.lastData = lastData;
		this.colorInitialized = colorInitialized;
		this.reasonHeader = reasonHeader;
		this.currentData = currentData;
	}
}
