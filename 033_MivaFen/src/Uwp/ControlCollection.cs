/*
 * Three integer codes: 0, 1 and 2.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp;

internal class ControlCollection
{
	internal const int versionID = 0;

	internal const int lastData = 1;

	internal const int colorInitialized = 2;
}
