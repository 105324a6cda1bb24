/*
 * Resolves a font name to one of fourteen tables and uses that table for glyph data, character
 * widths and a single-entry Unicode cmap. CopyBitmap reduces a name to the first entry of the
 * alias group in namesCount that contains it. AddNetwork and ClearTextFile both pass the name
 * after its first character through CopyBitmap and test it against the same fourteen keys.
 * AddNetwork stores the matching name-to-index map and data array in sessionCache and
 * filterDisposed, which FreeSymbol reads later. ClearTextFile is static and builds a width table
 * for 256 codes from its own map and widths array.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
	
	internal partial class PaneSettings : BitmapInfo
	{
		private static void RegisterImage() 
		{
			// Each id is turned into a name, and the name is mapped to the id's position in this
			// list. A repeated id keeps its last position: 30225 appears at positions 95, 97, 109,
			// 111, 112, 117 and 125, so its name maps to 125.
			int[] keyIds = new int[]
			{
				29100, 29111, 29124, 29141, 29162, 29175, 29190, 29991, 29230, 29249,
				29270, 29287, 29296, 29307, 29320, 29333, 29344, 29353, 29360, 29367,
				29378, 29387, 29396, 29403, 29414, 29425, 29434, 29445, 29464, 29473,
				29484, 29499, 29516, 29521, 29524, 29527, 29530, 29533, 29536, 29539,
				29542, 29545, 29548, 29551, 29554, 29557, 29560, 29563, 29566, 29569,
				29572, 29575, 29578, 29581, 29584, 29587, 29590, 29593, 29596, 29599,
				29622, 29641, 29666, 29689, 30413, 29729, 29732, 29735, 29738, 29741,
				29744, 29747, 29750, 29753, 29756, 29759, 29762, 29765, 29768, 29771,
				29774, 29777, 29780, 29783, 29786, 29789, 29792, 29795, 29798, 29801,
				29804, 29807, 29826, 29833, 29854, 30225, 36199, 30225, 30238, 29946,
				30267, 30348, 30145, 30158, 30435, 30365, 31459, 30066, 30667, 30225,
				31572, 30225, 30225, 29710, 29209, 30014, 30292, 30225, 30132, 30600,
				30456, 30820, 31924, 30093, 30745, 30225, 32037, 31553, 29875, 29896,
				29905, 29974, 29939, 30925, 29959, 30510, 31101, 30618, 30039, 30794,
				29307, 31018, 30467, 30944, 30861, 30995, 31074, 30424, 30815, 30206,
				30177, 30536, 30771, 30672, 30319, 30891, 30846, 30968, 30388, 31175,
				31120, 31133, 31199, 31156, 31188, 30613, 31212, 31284, 31229, 31242,
				31265, 31352, 31297, 31310, 31333, 30839, 31365, 31433, 31378, 31391,
				31446, 31414, 31057, 30654, 31527, 31472, 31485, 31508, 31540, 30880,
				30750, 31640, 31585, 31598, 31664, 31621, 31653, 30697, 31677, 31749,
				31694, 31707, 31730, 31817, 31762, 31775, 31798, 31050, 31830, 31898,
				31843, 31856, 31911, 31879, 30912, 30732, 31992, 31937, 31950, 31973,
				32005, 30957, 32018
			};
			variableHandle = new Dictionary<string, int>();
			for (int i = 0; i < keyIds.Length; i++)
			{
				variableHandle[VectorProvider.FreeRegistry(keyIds[i])] = i;
			}
		}

		internal override OtfEncodingRecordTable[] CloseNode 
		{
			get { return filterInstance; }
		}
		
		/// <summary>
		/// The name must be non-empty because its first character is dropped. If no key matches,
		/// sessionCache and filterDisposed keep whatever they held before.
		/// </summary>
		internal void AddNetwork(string dataEnabled)
		{
			dataEnabled = CopyBitmap(dataEnabled.Substring(1));
			if (dataEnabled == VectorProvider.FreeRegistry(40721))
			{
				sessionCache = captionInstance;
				filterDisposed = variableMap;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40740))
			{
				sessionCache = messageCollection;
				filterDisposed = rootName;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40769))
			{
				sessionCache = variableCount;
				filterDisposed = previousUri;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40812))
			{
				sessionCache = namesInitialized;
				filterDisposed = currentSyncObject;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40847))
			{
				sessionCache = activeQuery;
				filterDisposed = @lock;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40862))
			{
				sessionCache = sessionAvailable;
				filterDisposed = versionMap;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40887))
			{
				sessionCache = windowPosition;
				filterDisposed = parentLog;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40926))
			{
				sessionCache = variableHandle;
				filterDisposed = queryAvailable;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40957))
			{
				sessionCache = handlerPosition;
				filterDisposed = urlMap;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40980))
			{
				sessionCache = filterSet;
				filterDisposed = containerCollection;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(41001))
			{
				sessionCache = activeColor;
				filterDisposed = colorHeader;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(41034))
			{
				sessionCache = currentName;
				filterDisposed = addressInstance;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40286))
			{
				// Only these last two keys also set SaveMenu and RemoveClient.
				sessionCache = previousNames;
				filterDisposed = categoryHandle;
				SaveMenu = 4;
				RemoveClient = VectorProvider.FreeRegistry(40286);
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40299))
			{
				sessionCache = outputInitialized;
				filterDisposed = cancelLength;
				SaveMenu = 4;
				RemoveClient = VectorProvider.FreeRegistry(40299);
			}
			// These steps run whatever the name was. They give a unit bounding box and one cmap
			// record with platform 3, encoding 1, which is read back through CloseNode and
			// activeTimer.
			manager = new BoundingBox(0, 0, 1, 1);
			filterInstance = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable record = new OtfEncodingRecordTable();
			record.PlatformID = 3;
			record.EncodingID = 1;
			record.Encoding = PdfFontEncoding.UnicodeCmap;
			filterInstance[0] = record;
			activeTimer = record;
		}
		
		/// <summary>
		/// Maps five Unicode punctuation code points to single-byte codes, and returns every other
		/// value unchanged. For example, U+2018 (8216) becomes 145 and U+2013 (8211) becomes 150.
		/// </summary>
		internal override int QuoteReference(int dataEnabled)
		{
			switch (dataEnabled)
			{
				case 8216:
					dataEnabled = 145;
					break;
				case 8217:
					dataEnabled = 146;
					break;
				case 8220:
					dataEnabled = 147;
					break;
				case 8221:
					dataEnabled = 148;
					break;
				case 8211:
					dataEnabled = 150;
					break;
			}
			return dataEnabled;
		}
		
		protected override GlyphDefinition RebuildWindow(int dataEnabled, double wrapperDisposed, ExtensibleGraphicPath wrapperHandle)
		{
			// Builds a new TreeNodeList over this instance on each call and lets it produce the
			// glyph.
			TreeNodeList nodeList = new TreeNodeList(this);
			return nodeList.FreeRegistry(dataEnabled, wrapperHandle);
		}
		
		/// <summary>
		/// Returns the data entry for a code below 256. It looks up the code's name in
		/// colorDisposed, then finds that name's index in the map chosen by AddNetwork. The result
		/// is null for codes of 256 or more, for codes with no name, and for names not in the map.
		/// </summary>
		internal byte[] FreeSymbol(int dataEnabled)
		{
			byte[] result = null;
			if (dataEnabled < 256)
			{
				string name = null;
				name = colorDisposed[dataEnabled];
				if (name != null)
				{
					int index = 0;
					if (sessionCache.TryGetValue(name, out index))
					{
						result = filterDisposed[index];
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Searches linearly and returns the first matching position. An unknown name also gives 0,
		/// the same result as a match at position 0.
		/// </summary>
		internal override int CloseDeployment(string dataEnabled)
		{
			int result = 0;
			for (int i = 0; i < colorDisposed.Length; i++)
			{
				if (colorDisposed[i] == dataEnabled)
				{
					result = i;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Picks the widths and map with the same keys as AddNetwork, but does not touch instance
		/// state. Without a match it keeps the first pair.
		/// </summary>
		internal static int[] ClearTextFile(string dataEnabled, string[] wrapperDisposed)
		{
			int[] values = addressLength;
			int[] result = null;
			Dictionary<string, int> indexMap = captionInstance;
			dataEnabled = CopyBitmap(dataEnabled.Substring(1));
			if (dataEnabled == VectorProvider.FreeRegistry(40721))
			{
				values = addressLength;
				indexMap = captionInstance;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40740))
			{
				values = previousOptions;
				indexMap = messageCollection;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40769))
			{
				values = childReason;
				indexMap = variableCount;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40812))
			{
				values = logToken;
				indexMap = namesInitialized;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40847))
			{
				values = versionList;
				indexMap = activeQuery;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40862))
			{
				values = childOutput;
				indexMap = sessionAvailable;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40887))
			{
				values = timerCount;
				indexMap = windowPosition;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40926))
			{
				values = firstHandler;
				indexMap = variableHandle;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40957))
			{
				values = managerCollection;
				indexMap = handlerPosition;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40980))
			{
				values = nameInstance;
				indexMap = filterSet;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(41001))
			{
				values = nameToken;
				indexMap = activeColor;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(41034))
			{
				values = propStoreInstance;
				indexMap = currentName;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40286))
			{
				values = currentOutput;
				indexMap = previousNames;
			}
			else if (dataEnabled == VectorProvider.FreeRegistry(40299))
			{
				values = userDataList;
				indexMap = outputInitialized;
			}
			double width = 0;
			// Builds 768 ints, three for each code 0..255: the code twice, then its width cut to
			// an int. A code with no name or an unmapped name gets width 0, so code 65 with a
			// width of 722.0 gives 65, 65, 722 at offsets 195 to 197. The names array needs at
			// least 256 entries.
			if (values != null)
			{
				result = new int[768];
				for (int i = 0; i < 256; i++)
				{
					width = 0;
					string glyphName = wrapperDisposed[i];
					if (glyphName != null)
					{
						int index = 0;
						if (indexMap.TryGetValue(glyphName, out index))
						{
							width = values[index];
						}
					}
					result[3 * i] = i;
					result[3 * i + 1] = i;
					result[3 * i + 2] = (int)width;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Removes one leading prefix if present, then every occurrence of a second substring. It
		/// reports whether the remaining name appears in any alias group.
		/// </summary>
		internal static bool DisableFile(string dataEnabled)
		{
			if (dataEnabled.StartsWith(VectorProvider.FreeRegistry(41059)))
			{
				dataEnabled = dataEnabled.Substring(1);
			}
			dataEnabled = dataEnabled.Replace(VectorProvider.FreeRegistry(41062), "");
			for (int i = 0; i < namesCount.Length; i++)
			{
				if (Array.IndexOf(namesCount[i], dataEnabled) != -1)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Removes the same substring as DisableFile but does not strip a prefix. It returns the
		/// original name only when a group is found, and then it returns that group's first entry.
		/// Otherwise it returns the first key tested by AddNetwork, so every name resolves to
		/// something.
		/// </summary>
		internal static string CopyBitmap(string dataEnabled)
		{
			string result = dataEnabled;
			dataEnabled = dataEnabled.Replace(VectorProvider.FreeRegistry(41062), "");
			bool found = false;
			for (int i = 0; i < namesCount.Length; i++)
			{
				if (Array.IndexOf(namesCount[i], dataEnabled) != -1)
				{
					result = namesCount[i][0];
					found = true;
					break;
				}
			}
			if (!found)
			{
				result = VectorProvider.FreeRegistry(40721);
			}
			return result;
		}
	}
}
