/*
 * Page element built from a VectorDictionary and a ViewerPage, and the base of IconProvider, whose
 * CheckAddin picks one of two SaveLine results by nameCount.OpenQueue.BuildDockingPane.
 */
namespace MivaFen.Inspector;

#region using

using System;

#endregion

/// <summary>
/// Represents an export format.
/// </summary>
internal class ProcessSet : PageElement
{
	#region constructors

	internal ProcessSet(VectorDictionary item, ViewerPage builder) : base(item, builder)
	{
	}

	#endregion

	#region protected methods

	protected override Int32 CheckAddin()
	{
		// True selects SaveLine(13936) and false selects SaveLine(13932), and the call is made
		// fresh on each invocation.
		return nameCount.OpenQueue.BuildDockingPane ? PaneManagerContextEditor.SaveLine(13936) : PaneManagerContextEditor.SaveLine(13932);
	}

	#endregion
}
