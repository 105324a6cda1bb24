/*
 * ProcessSet built from a SolutionLoader that overrides slot handling. CreateTileSlots sizes
 * tileSlots from ClearResource and fills it with Int64-keyed ViewTile dictionaries. CurrentSlot
 * picks a SaveLine value from the loader's DisposeGroup flag.
 */
namespace MivaFen.Inspector;

#region using

using System;
using System.Collections.Generic;

#endregion

/// <summary>
/// Represents an export format.
/// </summary>
internal class IconProvider : ProcessSet
{
	#region constructors

	internal IconProvider(SolutionLoader item, ViewerPage builder) : base(item, builder)
	{
	}

	#endregion

	#region protected properties

	internal override int ClearResource
	{
		get
		{
			return PaneManagerContextEditor.SaveLine(13904);
		}
	}

	#endregion

	#region protected methods

	protected override void CreateTileSlots()
	{
		// The array length is read from ClearResource, which calls SaveLine(13904) on every get.
		tileSlots = new Dictionary<Int64, ViewTile>[ClearResource];
		// The start index and the step both come from SaveLine, so only the indexes the loop
		// reaches get a dictionary, and any others remain null.
		for (Int32 registration = PaneManagerContextEditor.SaveLine(13908); registration < tileSlots.Length; registration +=
			PaneManagerContextEditor.SaveLine(13912))
		{
			tileSlots[registration] = new Dictionary<Int64, ViewTile>();
		}
	}

	#endregion

	#region internal methods

	internal override Int32 CurrentSlot()
	{
		SolutionLoader worker = nameCount as SolutionLoader;
		// The as cast leaves worker null when nameCount is not a SolutionLoader, so reading
		// DisposeGroup would then throw.
		return worker.DisposeGroup ? PaneManagerContextEditor.SaveLine(13920) : PaneManagerContextEditor.SaveLine(13916);
	}

	#endregion
}
