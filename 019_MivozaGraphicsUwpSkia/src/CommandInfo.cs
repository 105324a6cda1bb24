/*
 * A plain record of five mutable doubles that ControlSite fills for each vertex: two transformed
 * coordinates, then red, green and blue in the range 0 to 1.
 */
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class CommandInfo
	{
		internal Double valuesDisposed;
		internal Double activeTimer;
		internal Double currentContainer;
		internal Double previousReason;
		internal Double timerCollection;
	}
}
