/*
 * Parses a ushort-to-ushort map from a uint count followed by value pairs, and answers SaveDrive
 * lookups from it. Keys not in the map return 0.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class QueueSite : BuilderSettings
	{
		internal QueueSite()
		{
		}

		internal static QueueSite BatchBuildDatabase(System.IO.Stream userDataAvailable)
		{
			QueueSite queueSite = new QueueSite();
			uint count = OtfTable.GenerateMemory(userDataAvailable, ref queueSite.isValid);
			long remaining = userDataAvailable.Length - userDataAvailable.Position;
			// count + 1 pairs of two ushorts are read, which is (count + 1) × 4 bytes; for
			// example, count 3 needs 16 bytes. If fewer bytes remain, isValid is cleared and an
			// empty map is kept, so SaveDrive still works.
			if (((long)count + 1L) * 4L > remaining)
			{
				queueSite.isValid = false;
				queueSite.urlInitialized = new Dictionary<ushort, ushort>();
				return queueSite;
			}
			ushort[] pairs = new ushort[((int)count + 1) * 2];
			OtfTable.SortStub(userDataAvailable, pairs, ref queueSite.isValid);
			queueSite.urlInitialized = new Dictionary<ushort, ushort>();
			for (int i = 0; i < pairs.Length; i += 2)
			{
				// A repeated first value keeps the last paired value.
				queueSite.urlInitialized[pairs[i]] = pairs[i + 1];
			}
			return queueSite;
		}

		/// <summary>
		/// Only the first argument selects the entry.
		/// </summary>
		internal override uint SaveDrive(ushort userDataAvailable, ushort userDataInitialized)
		{
			if (!this.urlInitialized.ContainsKey(userDataAvailable))
			{
				return 0u;
			}
			return (uint)this.urlInitialized[userDataAvailable];
		}

		private Dictionary<ushort, ushort> urlInitialized;
	}
}
