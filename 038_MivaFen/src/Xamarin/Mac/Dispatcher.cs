/*
 * Declares a single-method contract taking a toolbox, an OTF font and a form scope, plus an enum
 * numbered zero to four.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Mac
{
	interface VectorInfo
	{
        bool UpdateSelection(ToolboxInfo activeOptions, OtfFont parentFilter, FormScope messageCount);
	}

	internal enum VectorInvoker : int
	{
		activeOptions,
		parentFilter,
		messageCount,
		cancelID,
		versionPosition
	}
}
