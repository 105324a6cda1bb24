/*
 * Holds one fixed DateTime built from three SaveLine values as year, month and day.
 */
using System;

namespace MivaFen.Inspector
{
	internal static class LineCollectionContextEditor
	{
		public static readonly DateTime lineAvailable = new DateTime(PaneManagerContextEditor.SaveLine(2964476), PaneManagerContextEditor.SaveLine(2964480), PaneManagerContextEditor.SaveLine(2964484));
	}
}
