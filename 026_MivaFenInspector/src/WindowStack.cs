/*
 * Page element built from a StreamSite and a ViewerPage. Its CheckAddin ignores all state and
 * always returns SaveLine(13940).
 */
namespace MivaFen.Inspector;

#region using

using System;

#endregion

/// <summary>
/// Represents an export format.
/// </summary>
internal class WindowStack : PageElement
{
	#region constructors

	internal WindowStack(StreamSite item, ViewerPage builder) : base(item, builder)
	{
	}

	#endregion

	#region protected methods

	protected override Int32 CheckAddin()
	{
		return PaneManagerContextEditor.SaveLine(13940);
	}

	#endregion
}
