/*
 * Holds dotted version string constants, one extending shortVersion with ".0".
 */
using MivaFen.Graphics;

namespace Mivoza.Graphics.Uwp.Skia {
	class PathSite {	
		const string shortVersion = "15.3" + ".1";
		internal const string childLock = shortVersion + ".0";
		internal const string currentUrl = "15." + "3" + "." + "1";
	}	
}
