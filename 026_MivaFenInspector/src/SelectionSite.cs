/*
 * Page element built from an EditorService and a ViewerPage. Its CheckAddin ignores all state and
 * always returns SaveLine(13952).
 */
namespace MivaFen.Inspector;

#region using

using System;

#endregion

/// <summary>
/// Represents an export format.
/// </summary>
internal class SelectionSite : PageElement
{
	#region constructors

	internal SelectionSite(EditorService item, ViewerPage builder) : base(item, builder)
	{
	}

	#endregion

	#region protected methods

	protected override Int32 CheckAddin()
	{
		return PaneManagerContextEditor.SaveLine(13952);
	}

	#endregion
}
