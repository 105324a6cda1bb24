/*
 * Defines an int-backed enumeration of four named values, numbered 0 through 3.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;

namespace MivaFen.Render.Mono
{
	internal enum DiskHelper : int
	{
		previousName = 0,
		idInstance = 1,
		variableCache = 2,
		dataHeader = 3
	}
}
