using System;

namespace MivaFen.Win
{
	/// <summary>
	/// Hebrew shaper: composes a letter and a following point into a single precomposed glyph when
	/// PageTable has no entry for the pair.
	/// </summary>
	internal class StoreSite : ViewSet
	{
		//
		// [M] Konstruktorer.
		//

		/// <summary>
		/// [M] Konstruktor.
		/// </summary>
		internal StoreSite()
		{
			handlerHandle = false;
			wrapperMap = false;
			rootUrl = false;
			urlHandle = false;
			previousNode = false;
			handlerInstance = false;
			nameHandle = true;
			lockEnabled = false;
			pathSet = true;
			wrapperCount = DiskManager.handlerHandle;
			lastPath = AddinResolver.wrapperCount;
		}

		/// <summary>
		/// [M] Hämta mappningstabell.
		/// </summary>
		private static int[] namesCache = new int[]
			{
				0xfb30, // [E] Alef with Mapiq
				0xfb31, // [E] Bet with Dagesh
				0xfb32, // [E] Gimel with Dagesh
				0xfb33, // [E] Dalet with Dagesh
				0xfb34, // [E] He with Mapiq
				0xfb35, // [E] Vav with Dagesh
				0xfb36, // [E] Zayin with Dagesh
				0x0000, // [E] Het, none
				0xfb38, // [E] Tet with Dagesh
				0xfb39, // [E] Yod with Dagesh
				0xfb3a, // [E] Final Kaf with Dagesh
				0xfb3b, // [E] Kaf with Dagesh
				0xfb3c, // [E] Lamed with Dagesh
				0x0000, // [E] Final Mem, none
				0xfb3e, // [E] Mem with Dagesh
				0x0000, // [E] Final Nun, none
				0xfb40, // [E] Nun with Dagesh
				0xfb41, // [E] Samekh with Dagesh
				0x0000, // [E] Ayin, none
				0xfb43, // [E] Final Pe with Dagesh
				0xfb44, // [E] Pe with Dagesh
				0x0000, // [E] Final Tsadi, none
				0xfb46, // [E] Tsadi with Dagesh
				0xfb47, // [E] Qof with Dagesh
				0xfb48, // [E] Resh with Dagesh
				0xfb49, // [E] Shin with Dagesh
				0xfb4a // [E] Tav with Dagesh
			};

		internal override bool ShowActivity(ViewManager lastFont, int lastPath, int wrapperCount, out int propStoreHeader)
		{
			// The general table is tried first; the Hebrew pairs below are used only when it finds
			// nothing.
			bool result = PageTable.ConnectMemory(lastFont, lastPath, wrapperCount, out propStoreHeader);

			if (!result)
			{
				// The pairs below are composed only when InsertComponent is false.
				if (!lastFont.GenerateToolbar.InsertComponent)
				{
					switch (wrapperCount)
					{
						case 0x5b4: // [E] Hiriq.
							if (lastPath == 0x5d9) // [E] Yod.
							{
								propStoreHeader = 0xFB1D; // [E] Yod with Hiriq.
								result = true;
							}
							break;
						case 0x5b7: // [E] Patah.
							if (lastPath == 0x5f2) // [E] Double Yod.
							{
								propStoreHeader = 0xFB1F; // [E] Yod Yod Patah.
								result = true;
							}
							else if (lastPath == 0x5d0) // [E] Alef.
							{
								propStoreHeader = 0xFB2E; // [E] Alef with Patah.
								result = true;
							}
							break;
						case 0x5b8: // [E] Qamats.
							if (lastPath == 0x5d0) // [E] Alef.
							{
								propStoreHeader = 0xFB2F; // [E] Alef with Qamats.
								result = true;
							}
							break;
						case 0x5b9: // [E] Holam.
							if (lastPath == 0x5d5) // [E] Vav.
							{
								propStoreHeader = 0xFB4B; // [E] Vav with Holam.
								result = true;
							}
							break;
						case 0x5bc: // [E] Dagesh.
							if (lastPath >= 0x5d0 && lastPath <= 0x5ea) // [E] Alef to Tav.
							{
								// The index is the letter minus 0x5d0, which covers Alef to Tav,
								// 27 entries. For example, Bet 0x5d1 gives index 1 and 0xFB31. A
								// zero entry means there is no precomposed form, so result becomes
								// false.
								propStoreHeader = namesCache[lastPath - 0x5d0];
								result = propStoreHeader != 0;
							}
							else if (lastPath == 0xFB2A) // [E] Shin with Shin Dot.
							{
								propStoreHeader = 0xFB2C; // [E] Shin with Dagesh and Shin Dot.
								result = true;
							}
							else if (lastPath == 0xFB2B) // [E] Shin with Sin Dot.
							{
								propStoreHeader = 0xFB2D; // [E] Shin with Dagesh and Sin Dot.
								result = true;
							}
							break;
						case 0x5bf: // [E] Rafe.
							if (lastPath == 0x5d1) // [E] Bet.
							{
								propStoreHeader = 0xFB4C; // [E] Bet with Rafe.
								result = true;
							}
							else if (lastPath == 0x5db) // [E] Kaf.
							{
								propStoreHeader = 0xFB4D; // [E] Kaf with Rafe.
								result = true;
							}
							else if (lastPath == 0x5e4) // [E] Pe.
							{
								propStoreHeader = 0xFB4E; // [E] Pe with Rafe.
								result = true;
							}
							break;
						// lastPath may already be a composed Shin, so Dagesh and Shin Dot reach
						// 0xFB2C in either order, and Dagesh and Sin Dot reach 0xFB2D.
						case 0x5c1: // [E] Shin Dot.
							if (lastPath == 0x5e9) // [E] Shin.
							{
								propStoreHeader = 0xFB2A; // [E] Shin with Shin Dot.
								result = true;
							}
							else if (lastPath == 0xFB49) // [E] Shin with Dagesh.
							{
								propStoreHeader = 0xFB2C; // [E] Shin with Dagesh and Shin Dot.
								result = true;
							}
							break;
						case 0x5c2: // [E] Sin Dot.
							if (lastPath == 0x5e9) // [E] Shin.
							{
								propStoreHeader = 0xFB2B; // [E] Shin with Sin Dot.
								result = true;
							}
							else if (lastPath == 0xFB49) // [E] Shin with Dagesh.
							{
								propStoreHeader = 0xFB2D; // [E] Shin with Dagesh and Sin Dot.
								result = true;
							}
							break;
					}
				}
			}

			return result;
		}

		internal override void OpenStore(ControlType lastFont, ConfigCollection lastPath, int wrapperCount, int propStoreHeader)
		{
			var target = lastPath.AttachStream;

			// Looks at each run of three glyphs between wrapperCount and propStoreHeader. With
			// fewer than three glyphs in range the loop body never runs. For example, 0 and 5 give
			// runs starting at 0, 1 and 2.
			for (int i = (wrapperCount + 2); i < propStoreHeader; i++)
			{
				var item1 = target[i - 2].GenerateSelection();
				var item2 = target[i - 1].GenerateSelection();
				var item3 = target[i].GenerateSelection();

				if ((item1 == 0x14 || item1 == 0x15)
					&& (item2 == 0x16 || item2 == 0x17)
					&& (item3 == 0x19 || item3 == 0xDC))
				{
					// DeleteToolbox is called on the pair before the two glyphs swap places. Only
					// the first matching run is changed, because the method returns right after.
					lastPath.DeleteToolbox((i - 1), (i + 1));
					var ac = target[i];
					target[i] = target[i - 1];
					target[i - 1] = ac;
					return;
				}
			}
		}
	}
}
