/*
 * Page element built from a DiskQueue and a ViewerPage whose only behaviour is CheckAddin, which
 * picks one of two SaveLine results by nameCount.OpenQueue.BuildDockingPane.
 */
namespace MivaFen.Inspector;

#region using

using System;

#endregion

/// <summary>
/// Represents an export format.
/// </summary>
internal class ComponentService : PageElement
{
	#region constructors

	internal ComponentService(DiskQueue item, ViewerPage builder) : base(item, builder)
	{
	}

	#endregion

	#region protected methods

	protected override Int32 CheckAddin()
	{
		// True selects SaveLine(13948) and false selects SaveLine(13944), and SaveLine's result is
		// returned in place of the raw constant.
		return nameCount.OpenQueue.BuildDockingPane ? PaneManagerContextEditor.SaveLine(13948) : PaneManagerContextEditor.SaveLine(13944);
	}

	#endregion
}
