/*
 * Builds a fixed preset on top of BuilderSerializer: the constructor copies eight chosen entries
 * of the caller's array into the inherited coordinate array, then sets the offsets, the count and
 * five type bytes from the shared PaneManagerContextEditor lookup table.
 */
namespace MivaFen.Inspector
{
	internal class DriveLayout : BuilderSerializer
	{
		internal DriveLayout(double[] lineAvailable)
			:base(PaneManagerContextEditor.SaveLine(44301))
		{
			// Indexes straight into sessionEnabled, so base construction must already have
			// allocated it with room for every target slot; the input must hold every source index
			// read here or an IndexOutOfRangeException is thrown.
			sessionEnabled[PaneManagerContextEditor.SaveLine(44305)] = lineAvailable[PaneManagerContextEditor.SaveLine(44309)];
			sessionEnabled[PaneManagerContextEditor.SaveLine(44313)] = lineAvailable[PaneManagerContextEditor.SaveLine(44317)];
			sessionEnabled[PaneManagerContextEditor.SaveLine(44321)] = lineAvailable[PaneManagerContextEditor.SaveLine(44325)];
			sessionEnabled[PaneManagerContextEditor.SaveLine(44329)] = lineAvailable[PaneManagerContextEditor.SaveLine(44333)];
			sessionEnabled[PaneManagerContextEditor.SaveLine(44337)] = lineAvailable[PaneManagerContextEditor.SaveLine(44341)];
			sessionEnabled[PaneManagerContextEditor.SaveLine(44345)] = lineAvailable[PaneManagerContextEditor.SaveLine(44349)];
			sessionEnabled[PaneManagerContextEditor.SaveLine(44353)] = lineAvailable[PaneManagerContextEditor.SaveLine(44357)];
			sessionEnabled[PaneManagerContextEditor.SaveLine(44361)] = lineAvailable[PaneManagerContextEditor.SaveLine(44365)];
			// The count is the whole array length, so slots not written above still count toward
			// it.
			categorySet = sessionEnabled.Length;
			dataHeader = PaneManagerContextEditor.SaveLine(44369);
			categoryEnabled[PaneManagerContextEditor.SaveLine(44373)] = (byte)PaneManagerContextEditor.SaveLine(44377);
			categoryEnabled[PaneManagerContextEditor.SaveLine(44381)] = (byte)PaneManagerContextEditor.SaveLine(44385);
			categoryEnabled[PaneManagerContextEditor.SaveLine(44389)] = (byte)PaneManagerContextEditor.SaveLine(44393);
			categoryEnabled[PaneManagerContextEditor.SaveLine(44397)] = (byte)PaneManagerContextEditor.SaveLine(44401);
			categoryEnabled[PaneManagerContextEditor.SaveLine(44405)] = (byte)PaneManagerContextEditor.SaveLine(44409);
			logHeader = PaneManagerContextEditor.SaveLine(44413);
			childAddress = PaneManagerContextEditor.SaveLine(44417);
		}
		/// <summary>
		/// Overrides the base hook with no action.
		/// </summary>
		internal override void PublishReference()
		{
		}
	}
}
