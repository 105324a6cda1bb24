/*
 * Holds an index subtable's array of 32-bit offsets and returns the entry for a glyph by its
 * distance from a first glyph id.
 */
using System;
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Win
{
	/// <summary>
	/// Index subtable with an array of 32-bit offsets
	/// </summary>
	internal class ConfigConverter : AssemblyStack
	{

		private uint [] currentSession;

		internal ConfigConverter () : base ()
		{
		}

		/// <summary>
		///  Reads the offset array
		/// </summary>
		internal static ConfigConverter SearchAspect (Stream nextWrapper, uint lockList)
		{
			ConfigConverter optionsHandle = new ConfigConverter ();
			uint entryCount = lockList;
			// The requested count is capped at the whole 4-byte values left in the stream. The
			// record is marked invalid if the count had to be cut.
			long availableEntries = (nextWrapper.Length - nextWrapper.Position) / 4;
			if (entryCount > availableEntries) {
				optionsHandle.isValid = false;
				entryCount = availableEntries > 0 ? (uint) availableEntries : 0;
			}
			optionsHandle.currentSession = new uint [entryCount];
			PublishDirectory (nextWrapper, optionsHandle.currentSession, ref optionsHandle.isValid);
			return optionsHandle;
		}

		/// <summary>
		///  Return the offset for the specified glyph id
		/// </summary>
		internal override uint ClearBitmap (ushort nextWrapper, ushort lockList)
		{
			// The index is glyph minus first glyph. With first 100 and 10 entries, glyph 105 gives
			// entry 5 and glyph 112 gives 0.
			if (nextWrapper - lockList >= currentSession.Length) {
				return 0;
			}
			return currentSession [nextWrapper - lockList];
		}
	}
}
