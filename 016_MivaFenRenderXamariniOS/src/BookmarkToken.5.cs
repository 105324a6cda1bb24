/*
 * Maps a font name to one set of glyph-name tables and then uses that set to turn character codes
 * into byte arrays or integer triples. DeployDockingPane reduces a name to the first entry of its
 * keywordsPosition group. PublishOutline and ChangeImage use that result to pick a name-to-index
 * dictionary together with its parallel byte-array or int-array table. PublishOutline stores its
 * choice in rootId and firstCancel, and OpenNode reads them, so PublishOutline has to run first.
 * AllocateDeployment fills one of the static dictionaries.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class BookmarkToken : PluginInvoker
	{
		/// <summary>
		/// Stays null until PublishOutline runs. After that it holds a single Unicode BMP record.
		/// </summary>
		internal override OtfEncodingRecordTable[] HideMenu => versionInstance;

		/// <summary>
		/// Drops the first character and normalizes the rest before comparing, so an empty string
		/// throws in Substring. If no branch matches, rootId and firstCancel keep their earlier
		/// values.
		/// </summary>
		internal void PublishOutline(string parentReason)
		{
			parentReason = DeployDockingPane(parentReason.Substring(1));
			if (parentReason == PageSerializer.UpdateCommand(42341))
			{
				rootId = childAddress;
				firstCancel = lastCategory;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42360))
			{
				rootId = versionHandle;
				firstCancel = urlPosition;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42389))
			{
				rootId = previousId;
				firstCancel = addressDisposed;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42432))
			{
				rootId = lastTimer;
				firstCancel = previousWrapper;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42467))
			{
				rootId = nextUrl;
				firstCancel = rootReason;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42482))
			{
				rootId = activeVariable;
				firstCancel = nextWrapper;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42507))
			{
				rootId = fontHeader;
				firstCancel = logPosition;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42546))
			{
				rootId = lockAvailable;
				firstCancel = propStoreCollection;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42577))
			{
				rootId = activeUri;
				firstCancel = addressCollection;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42600))
			{
				rootId = lastUserData;
				firstCancel = lastGenerator;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42621))
			{
				rootId = rootUrl;
				firstCancel = reasonAvailable;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42654))
			{
				rootId = manager;
				firstCancel = rootQuery;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42102))
			{
				rootId = rootValues;
				firstCancel = syncObjectPosition;
				// Only these last two branches set SelectProcess and ClearTemplate. Every other
				// branch leaves them as they were.
				SelectProcess = 4;
				ClearTemplate = PageSerializer.UpdateCommand(42102);
			}
			else if (parentReason == PageSerializer.UpdateCommand(42115))
			{
				rootId = cancelList;
				firstCancel = parentWrapper;
				SelectProcess = 4;
				ClearTemplate = PageSerializer.UpdateCommand(42115);
			}
			// Runs whether or not any branch matched, so the bounding box and encoding record are
			// reset on every call.
			keywordsInitialized = new BoundingBox(0, 0, 1, 1);
			versionInstance = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable obj = new OtfEncodingRecordTable();
			// In the OpenType cmap scheme, platform 3 with encoding 1 is the Windows Unicode BMP
			// record, which matches PdfFontEncoding.UnicodeBmp.
			obj.PlatformID = 3;
			obj.EncodingID = 1;
			obj.Encoding = PdfFontEncoding.UnicodeBmp;
			versionInstance[0] = obj;
			// nodeHandle and versionInstance[0] refer to the same object.
			nodeHandle = obj;
		}

		/// <summary>
		/// Maps a few Unicode punctuation code points to single-byte codes 145 to 151, for example
		/// 8217 to 146. All other values are returned unchanged.
		/// </summary>
		internal override int TestFile(int parentReason)
		{
			// 8211 is tested before the switch and becomes 150. Any code outside the six handled
			// values is returned as is, so 8212 gives 151 while 8213 stays 8213.
			if (parentReason != 8211)
			{
				switch (parentReason)
				{
				case 8212:
					parentReason = 151;
					break;
				case 8216:
					parentReason = 145;
					break;
				case 8217:
					parentReason = 146;
					break;
				case 8220:
					parentReason = 147;
					break;
				case 8221:
					parentReason = 148;
					break;
				}
			}
			else
			{
				parentReason = 150;
			}
			return parentReason;
		}

		/// <summary>
		/// Creates a new PageSettings for each call and does not use sessionEnabled.
		/// </summary>
		protected override GlyphDefinition HideMemory(int parentReason, double sessionEnabled, ExtensibleGraphicPath activeAddress)
		{
			PageSettings pageSettings = new PageSettings(this);
			return pageSettings.UpdateCommand(parentReason, activeAddress);
		}

		/// <summary>
		/// The code goes through three lookups: sessionLength gives a glyph name, rootId gives that
		/// name's index, and firstCancel gives the bytes at that index. The result is null when the
		/// code is 256 or above, when the slot is null, or when the name is missing. A negative
		/// code throws.
		/// </summary>
		internal byte[] OpenNode(int parentReason)
		{
			byte[] array = null;
			if (parentReason < 256)
			{
				string text = sessionLength[parentReason];
				if (text != null)
				{
					int value = 0;
					if (rootId.TryGetValue(text, out value))
					{
						array = firstCancel[value];
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Linear search that returns the first matching slot. If nothing matches it returns 0,
		/// which looks the same as a match in slot 0.
		/// </summary>
		internal override int DisconnectTreeNode(string parentReason)
		{
			int num = 0;
			for (int i = 0; i < sessionLength.Length; i++)
			{
				if (sessionLength[i] == parentReason)
				{
					num = i;
					break;
				}
			}
			return num;
		}

		/// <summary>
		/// Resolves the name the same way as PublishOutline but reads only static fields and keeps
		/// no state. An unmatched name falls back to reasonDisposed and childAddress.
		/// </summary>
		internal static int[] ChangeImage(string parentReason, string[] sessionEnabled)
		{
			int[] array = reasonDisposed;
			int[] array2 = null;
			var dictionary = childAddress;
			parentReason = DeployDockingPane(parentReason.Substring(1));
			if (parentReason == PageSerializer.UpdateCommand(42341))
			{
				array = reasonDisposed;
				dictionary = childAddress;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42360))
			{
				array = previousVersion;
				dictionary = versionHandle;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42389))
			{
				array = handlerEnabled;
				dictionary = previousId;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42432))
			{
				array = parentFont;
				dictionary = lastTimer;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42467))
			{
				array = versionID;
				dictionary = nextUrl;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42482))
			{
				array = generatorAvailable;
				dictionary = activeVariable;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42507))
			{
				array = filterInitialized;
				dictionary = fontHeader;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42546))
			{
				array = handlerID;
				dictionary = lockAvailable;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42577))
			{
				array = fontCount;
				dictionary = activeUri;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42600))
			{
				array = filterDisposed;
				dictionary = lastUserData;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42621))
			{
				array = messageToken;
				dictionary = rootUrl;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42654))
			{
				array = uriEnabled;
				dictionary = manager;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42102))
			{
				array = fontInitialized;
				dictionary = rootValues;
			}
			else if (parentReason == PageSerializer.UpdateCommand(42115))
			{
				array = nextNames;
				dictionary = cancelList;
			}
			double num = 0.0;
			if (array != null)
			{
				// Holds 256 triples of (code, code, value). sessionEnabled must have at least 256
				// entries.
				array2 = new int[768];
				for (int i = 0; i < 256; i++)
				{
					num = 0.0;
					string text = sessionEnabled[i];
					if (text != null)
					{
						int value = 0;
						if (dictionary.TryGetValue(text, out value))
						{
							// A null or unknown name leaves num at 0. For example, code 65 whose
							// name maps to index 7 writes 65, 65 and array[7] at positions 195 to
							// 197.
							num = array[value];
						}
					}
					array2[3 * i] = i;
					array2[3 * i + 1] = i;
					array2[3 * i + 2] = (int)num;
				}
			}
			return array2;
		}

		/// <summary>
		/// Strips the leading UpdateCommand(1) prefix at most once and removes every occurrence of
		/// UpdateCommand(42679). It then reports whether any keywordsPosition group contains the
		/// result exactly.
		/// </summary>
		internal static bool TestAssistant(string parentReason)
		{
			if (parentReason.StartsWith(PageSerializer.UpdateCommand(1)))
			{
				parentReason = parentReason.Substring(1);
			}
			parentReason = parentReason.Replace(PageSerializer.UpdateCommand(42679), "");
			for (int i = 0; i < keywordsPosition.Length; i++)
			{
				if (Array.IndexOf(keywordsPosition[i], parentReason) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The input without the UpdateCommand(42679) text is used only for the lookup. The method
		/// returns either the matching group's first entry or the UpdateCommand(42341) fallback,
		/// never the input itself. Because the fallback equals the first branch in both selectors,
		/// unknown names end up with the childAddress tables.
		/// </summary>
		internal static string DeployDockingPane(string parentReason)
		{
			string text = parentReason;
			parentReason = parentReason.Replace(PageSerializer.UpdateCommand(42679), "");
			bool flag = false;
			for (int i = 0; i < keywordsPosition.Length; i++)
			{
				if (Array.IndexOf(keywordsPosition[i], parentReason) != -1)
				{
					text = keywordsPosition[i][0];
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				text = PageSerializer.UpdateCommand(42341);
			}
			return text;
		}

		/// <summary>
		/// Maps each name to its position, and ChangeImage and PublishOutline use that position to
		/// index handlerID and propStoreCollection.
		/// </summary>
		private static void AllocateDeployment()
		{
			lockAvailable = new Dictionary<string, int>();
			int[] nameIds = new int[]
			{
				30922, 30933, 30946, 30963, 30984, 30997, 31012, 31807, 31052, 31071,
				31092, 31109, 31118, 31129, 31142, 31155, 31166, 31175, 31182, 31189,
				31200, 31209, 31218, 31225, 31236, 31247, 31256, 31267, 31286, 31295,
				31306, 31321, 31338, 31343, 31346, 31349, 31352, 31355, 31358, 31361,
				166, 31364, 31367, 31370, 31373, 31376, 31379, 31382, 31385, 31388,
				31391, 31394, 31397, 31400, 163, 31403, 31406, 31409, 31412, 31415,
				31438, 31457, 31482, 31505, 32229, 31545, 31548, 31551, 31554, 31557,
				31560, 31563, 31566, 31569, 31572, 31575, 31578, 31581, 31584, 31587,
				31590, 31593, 31596, 31599, 31602, 31605, 31608, 31611, 31614, 31617,
				31620, 31623, 31642, 31649, 31670, 32041, 38015, 32041, 32054, 31762,
				32083, 32164, 31961, 31974, 32251, 32181, 33275, 31882, 32483, 32041,
				33388, 32041, 32041, 31526, 31031, 31830, 32108, 32041, 31948, 32416,
				32272, 32636, 33740, 31909, 32561, 32041, 33853, 33369, 31691, 31712,
				31721, 31790, 31755, 32741, 31775, 32326, 32917, 32434, 31855, 32610,
				31129, 32834, 32283, 32760, 32677, 32811, 32890, 32240, 32631, 32022,
				31993, 32352, 32587, 32488, 32135, 32707, 32662, 32784, 32204, 32991,
				32936, 32949, 33015, 32972, 33004, 32429, 33028, 33100, 33045, 33058,
				33081, 33168, 33113, 33126, 33149, 32655, 33181, 33249, 33194, 33207,
				33262, 33230, 32873, 32470, 33343, 33288, 33301, 33324, 33356, 32696,
				32566, 33456, 33401, 33414, 33480, 33437, 33469, 32513, 33493, 33565,
				33510, 33523, 33546, 33633, 33578, 33591, 33614, 32866, 33646, 33714,
				33659, 33672, 33727, 33695, 32728, 32548, 33808, 33753, 33766, 33789,
				33821, 32773, 33834
			};
			for (int i = 0; i < nameIds.Length; i++)
			{
				// This uses the indexer rather than Add, so repeated ids such as 32041 do not
				// throw. The entry keeps the last position, and the dictionary ends up with fewer
				// entries than nameIds.
				lockAvailable[PageSerializer.UpdateCommand(nameIds[i])] = i;
			}
		}
	}
}
