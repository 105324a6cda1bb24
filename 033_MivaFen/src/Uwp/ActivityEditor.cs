/*
 * Holds three ints that serialize to 12 bytes, plus helpers that convert between doubles and 16.16
 * fixed point.
 */
using System;

namespace MivaFen.Uwp
{
	internal class ActivityEditor
	{
		internal static readonly int versionID = 12;
		internal int lastData;
		internal int colorInitialized;
		internal int reasonHeader;

		internal ActivityEditor(int versionID, int lastData, int colorInitialized)
		{
			this.lastData = versionID;
			this.colorInitialized = lastData;
			this.reasonHeader = colorInitialized;
		}

		internal static int RebuildActivity(double versionID)
		{
			// Scales by 2^16 and rounds half up. For example, 0.25 gives 16384, and 1.00001 gives
			// floor(65536.655 + 0.5) = 65537.
			return (int)System.Math.Floor(versionID * 65536 + 0.5);
		}

		internal static double RegisterView(int versionID)
		{
			return versionID / 65536.0;
		}

		internal virtual void HideRegistry(System.IO.Stream versionID)
		{
			// Each int is written as four little-endian bytes, in the same order as the
			// constructor arguments.
			new System.IO.BinaryWriter(versionID).Write(this.lastData);
			new System.IO.BinaryWriter(versionID).Write(this.colorInitialized);
			new System.IO.BinaryWriter(versionID).Write(this.reasonHeader);
		}
	}
}
