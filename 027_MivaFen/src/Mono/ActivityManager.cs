/*
 * Flags enum with one bit per member; wrapper is zero, and urlList is every member combined.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Mono {
	[Flags]
	enum ActivityManager: int {
		wrapper = 0x0,
		pathEnabled = 0x1,
		sessionSet = 0x2,
		managerHeader = 0x4,
		previousSession = 0x8,
		previousVersion = 0x10,
		/// <summary>
		/// Equals 0x1F; including wrapper adds nothing because it is zero.
		/// </summary>
		urlList = wrapper | pathEnabled | sessionSet | managerHeader | previousSession | previousVersion
	}
}
