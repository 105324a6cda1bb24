/*
 * A list of ControlLoader entries, filled with flattened form field records by
 * BookmarkQueue.DisposeEmulator.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
	class EmulatorAttribute : List<ControlLoader>
	{
	}
}
