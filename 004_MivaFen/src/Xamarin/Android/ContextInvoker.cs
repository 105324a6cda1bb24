/*
 * Builds a lookup of per-pair values from a stream and answers queries against it.
 * UnregisterAssembly reads three header words, with the third's bits and high byte exposed by the
 * flag properties. When that high byte is zero, it fills reasonSet with scaled values keyed by two
 * packed 16-bit indices. DetachDomain later reads reasonSet with the same key packing.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// A table contains metric information of kerning pairs.
	/// </summary>
	internal class ContextInvoker : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		#region private field

		private ushort lastName;
		private ushort activeOutput;
		private ushort activeLine;
		private Dictionary<int, short> reasonSet;

		#endregion

		#region internal constructor

		internal ContextInvoker()
		{
			reasonSet = new Dictionary<int, short>();
		}

		#endregion

		#region internal properties

		internal ushort CheckPackage
		{
			get { return activeLine; }
		}

		internal bool ViewFile
		{
			get { return (activeLine & 0x0001) == 0x0001; }
		}

		internal bool RegisterEditor
		{
			get { return (activeLine & 0x0002) == 0x0002; }
		}

		internal bool CloneTeltanex
		{
			get { return (activeLine & 0x0004) == 0x0004; }
		}

		internal bool ViewStub
		{
			get { return (activeLine & 0x0008) == 0x0008; }
		}
		internal bool DeleteDialog
		{
			get { return false; }
		}

		internal bool DeleteView
		{
			get { return false; }
		}

		internal byte ReplaceSymbol
		{
			get { return (byte)(activeLine >> 8); }
		}

		internal Dictionary<int, short> DisableIcon
		{
			get { return reasonSet; }
			set { reasonSet = value; }
		}

		#endregion

		#region internal methods

		internal short DetachDomain(int versionCache, int rootContainer)
		{
			// Packs the first index into the high 16 bits and the second into the low 16, matching
			// the key written by UnregisterAssembly. A pair that was never stored returns 0.
			int userConfig = ((versionCache << 16) | (rootContainer & 0xFFFF));

			if (this.reasonSet.ContainsKey(userConfig))
			{
				return reasonSet[userConfig];
			}
			return 0;
		}

		#endregion

		#region internal static methods

		internal static ContextInvoker UnregisterAssembly(System.IO.Stream versionCache, uint rootContainer, ushort containerCache)
		{
			long offset = versionCache.Position;
			ContextInvoker currentToken = new ContextInvoker();

			// A length of zero skips the check that the stated table size fits within the stream.
			if (rootContainer > 0)
				currentToken.IsValid = (offset + rootContainer <= versionCache.Length);

			currentToken.lastName = OtfTable.ToggleEmulator(versionCache, ref currentToken.isValid);
			currentToken.activeOutput = OtfTable.ToggleEmulator(versionCache, ref currentToken.isValid);
			currentToken.activeLine = OtfTable.ToggleEmulator(versionCache, ref currentToken.isValid);
			// Pairs are read only when the high byte of the third header word is zero.
			if (currentToken.ReplaceSymbol == 0)
			{
				// Caps the count by the stated length, after 14 header bytes at six bytes per
				// pair. A length of 26 allows (26-14)/6 = 2 pairs.
				ushort maxPairs = (ushort)((currentToken.activeOutput - 6 - 8) / 6);
				ushort availablePairs = OtfTable.ToggleEmulator(versionCache, ref currentToken.isValid);
				if (availablePairs > maxPairs)
					availablePairs = maxPairs;

				versionCache.Seek(6, SeekOrigin.Current);
				for (int i = 0; i < availablePairs; i++)
				{
					ushort firstIdenWidth = OtfTable.ToggleEmulator(versionCache, ref currentToken.isValid);
					ushort currentGlyphIndex = OtfTable.ToggleEmulator(versionCache, ref currentToken.isValid);
					short kernIncsync = OtfTable.CloseGroup(versionCache, ref currentToken.isValid);
					// Rescales the value to 1000 units per containerCache, adding 0.5 before the
					// cast truncates. For example, 100 with containerCache 2048 gives 48.83+0.5,
					// stored as 49.
					kernIncsync = (short)(kernIncsync * 1000.0 / containerCache + 0.5);
					currentToken.DisableIcon[(firstIdenWidth << 16) + currentGlyphIndex] = kernIncsync;
				}
			}

			return currentToken;
		}

		#endregion
	}
}
