/*
 * Selects per-font lookup tables by font name and uses them to map single-byte character codes to
 * glyph data. ExtractPane normalizes a name: it removes one substring, replaces any alias found in
 * a versionSet group with that group's first entry, and falls back to a default name when nothing
 * matches. ToggleTreeNode uses the normalized name to pick a shared static name-to-position
 * dictionary and its matching childHandler table, and sets a single Windows Unicode encoding
 * record. DisableActivity then resolves a code through syncObjectEnabled, lineCache and
 * childHandler. IncreaseContext makes the same kind of choice statically and returns code/value
 * triples, and CloneMenuItem fills one of the shared dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.Fonts.OpenType;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PageTree : AddinLoader
	{
		/// <summary>
		/// Fills filterCache so that each name WindowQueue.ExitOptions returns for an id maps to
		/// that id's position in glyphNameIds. The indexer overwrites, so a name that occurs more
		/// than once (32041 occurs several times) keeps the position of its last occurrence.
		/// ToggleTreeNode and IncreaseContext can both select the resulting dictionary.
		/// </summary>
		private static void CloneMenuItem()
		{
			int[] glyphNameIds = new int[]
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

			// A new dictionary replaces any earlier one, so a repeated call rebuilds the map
			// rather than merging into it.
			PageTree.filterCache = new Dictionary<string, int>();
			for (int cntr = 0; cntr < glyphNameIds.Length; cntr++)
			{
				PageTree.filterCache[WindowQueue.ExitOptions(glyphNameIds[cntr])] = cntr;
			}
		}

		/// <summary>
		/// Returns the array that ToggleTreeNode builds, which holds one encoding record.
		/// </summary>
		internal override OtfEncodingRecordTable[] UnregisterPage
		{
			get
			{
				return this.idSet;
			}
		}

		/// <summary>
		/// Expects a name with one leading character, which is dropped before normalizing, so an
		/// empty string makes Substring throw. Each recognized name selects a lineCache dictionary
		/// and the childHandler table indexed by the same positions, and DisableActivity later
		/// reads both. If the normalized name matches no branch, both fields keep their earlier
		/// values.
		/// </summary>
		internal void ToggleTreeNode(string messageAvailable)
		{
			messageAvailable = PageTree.ExtractPane(messageAvailable.Substring(1));

			if (messageAvailable == WindowQueue.ExitOptions(42341))
			{
				this.lineCache = PageTree.activeUrl;
				this.childHandler = PageTree.sessionInitialized;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42360))
			{
				this.lineCache = PageTree.lineHandle;
				this.childHandler = PageTree.nodeCache;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42389))
			{
				this.lineCache = PageTree.keywordsCollection;
				this.childHandler = PageTree.pathAvailable;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42432))
			{
				this.lineCache = PageTree.messageDisposed;
				this.childHandler = PageTree.fontInitialized;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42467))
			{
				this.lineCache = PageTree.rootNames;
				this.childHandler = PageTree.reasonID;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42482))
			{
				this.lineCache = PageTree.currentWrapper;
				this.childHandler = PageTree.filterHeader;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42507))
			{
				this.lineCache = PageTree.nodeAvailable;
				this.childHandler = PageTree.idCache;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42546))
			{
				this.lineCache = PageTree.filterCache;
				this.childHandler = PageTree.keywordsSet;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42577))
			{
				this.lineCache = PageTree.currentLock;
				this.childHandler = PageTree.handlerInstance;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42600))
			{
				this.lineCache = PageTree.reasonList;
				this.childHandler = PageTree.previousContainer;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42621))
			{
				this.lineCache = PageTree.idEnabled;
				this.childHandler = PageTree.addressHandle;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42654))
			{
				this.lineCache = PageTree.messageInstance;
				this.childHandler = PageTree.currentNode;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42102))
			{
				// Only these last two names also set SearchQueue to 4 and store the name in
				// InsertView. The other branches leave those members as they were.
				this.lineCache = PageTree.filterInitialized;
				this.childHandler = PageTree.userDataID;
				this.SearchQueue = 4;
				this.InsertView = WindowQueue.ExitOptions(42102);
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42115))
			{
				this.lineCache = PageTree.userDataToken;
				this.childHandler = PageTree.activeHandler;
				this.SearchQueue = 4;
				this.InsertView = WindowQueue.ExitOptions(42115);
			}
			// Runs for every name, matched or not: it sets a fixed 0,0,1,1 box and a fresh
			// one-record array.
			this.fontDisposed = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			this.idSet = new OtfEncodingRecordTable[1];

			// Platform ID 3 with encoding ID 1 is the OpenType pair for Windows Unicode BMP. The
			// same record object is shared by idSet[0] and wrapperLength.
			OtfEncodingRecordTable encoding = new OtfEncodingRecordTable();
			encoding.PlatformID = 3;
			encoding.EncodingID = 1;
			encoding.Encoding = (PdfFontEncoding)2;
			this.idSet[0] = encoding;
			this.wrapperLength = encoding;
		}

		internal override int BuildVector(int messageAvailable)
		{
			switch (messageAvailable)
			{
				// Curly single and double quotes and the en and em dashes map to their single-byte
				// codes 145 to 151; any other value passes through unchanged.
				case 8216:
					messageAvailable = 145;
					break;
				case 8217:
					messageAvailable = 146;
					break;
				case 8220:
					messageAvailable = 147;
					break;
				case 8221:
					messageAvailable = 148;
					break;
				case 8211:
					messageAvailable = 150;
					break;
				case 8212:
					messageAvailable = 151;
					break;
				// 8218 and 8219 are listed but left as they are, which gives the same result as
				// the default path.
				case 8218:
					break;
				case 8219:
					break;

			}
			// For example, 8220 returns 147, while 8218 and 65 are returned as given.
			return messageAvailable;
		}
		/// <summary>
		/// Each call creates a new PathCollection bound to this font, which builds the glyph for
		/// the code into rootPath. fontAvailable is not passed on.
		/// </summary>
		protected override GlyphDefinition ExtractContext(int messageAvailable, double fontAvailable, ExtensibleGraphicPath rootPath)
		{
			PathCollection collection = new PathCollection(this);
			return collection.ExitOptions(messageAvailable, rootPath);
		}

		/// <summary>
		/// Resolves a code in three steps: syncObjectEnabled gives its name, lineCache gives that
		/// name's position, and childHandler gives the byte array at that position. It returns null
		/// for codes of 256 and above, for codes without a name, and for names lineCache lacks; a
		/// negative code throws. lineCache and childHandler must already be set, as ToggleTreeNode
		/// does.
		/// </summary>
		internal byte[] DisableActivity(int messageAvailable)
		{
			byte[] lut = null;
			if (messageAvailable < 256)
			{
				string glyphName = null;
				glyphName = this.syncObjectEnabled[messageAvailable];
				if (glyphName != null)
				{
					int glyphIndex = 0;
					if (this.lineCache.TryGetValue(glyphName, out glyphIndex))
						lut = this.childHandler[glyphIndex];
				}
			}
			return lut;
		}

		/// <summary>
		/// Searches linearly for the first code whose name equals the argument. It returns 0 when
		/// nothing matches, which is the same result as a match at code 0.
		/// </summary>
		internal override int TestServer(string messageAvailable)
		{
			int glyphIndex = 0;

			for (int cntr = 0; cntr < this.syncObjectEnabled.Length; cntr++)
			{
				if (this.syncObjectEnabled[cntr] == messageAvailable)
				{
					glyphIndex = cntr;
					break;
				}
			}
			return glyphIndex;
		}

		/// <summary>
		/// Works like ToggleTreeNode but statically: the same font names choose a value array and
		/// its name dictionary. When no branch matches, it uses colorAvailable and activeUrl.
		/// fontAvailable must hold at least 256 names, one per code.
		/// </summary>
		internal static int[] IncreaseContext(string messageAvailable, string[] fontAvailable)
		{
			int[] colorsar = PageTree.colorAvailable;
			int[] colorArray = null;
			Dictionary<string, int> glyphNamesDictionary = PageTree.activeUrl;

			messageAvailable = PageTree.ExtractPane(messageAvailable.Substring(1));
			if (messageAvailable == WindowQueue.ExitOptions(42341))
			{
				colorsar = PageTree.colorAvailable;
				glyphNamesDictionary = PageTree.activeUrl;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42360))
			{
				colorsar = PageTree.valuesDisposed;
				glyphNamesDictionary = PageTree.lineHandle;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42389))
			{
				colorsar = PageTree.userDataHeader;
				glyphNamesDictionary = PageTree.keywordsCollection;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42432))
			{
				colorsar = PageTree.firstCategory;
				glyphNamesDictionary = PageTree.messageDisposed;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42467))
			{
				colorsar = PageTree.cancelEnabled;
				glyphNamesDictionary = PageTree.rootNames;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42482))
			{
				colorsar = PageTree.previousData;
				glyphNamesDictionary = PageTree.currentWrapper;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42507))
			{
				colorsar = PageTree.rootLog;
				glyphNamesDictionary = PageTree.nodeAvailable;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42546))
			{
				colorsar = PageTree.dataInitialized;
				glyphNamesDictionary = PageTree.filterCache;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42577))
			{
				colorsar = PageTree.firstTimer;
				glyphNamesDictionary = PageTree.currentLock;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42600))
			{
				colorsar = PageTree.syncObjectCount;
				glyphNamesDictionary = PageTree.reasonList;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42621))
			{
				colorsar = PageTree.queryLength;
				glyphNamesDictionary = PageTree.idEnabled;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42654))
			{
				colorsar = PageTree.fontCount;
				glyphNamesDictionary = PageTree.messageInstance;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42102))
			{
				colorsar = PageTree.firstWindow;
				glyphNamesDictionary = PageTree.filterInitialized;
			}
			else if (messageAvailable == WindowQueue.ExitOptions(42115))
			{
				colorsar = PageTree.cancelPosition;
				glyphNamesDictionary = PageTree.userDataToken;
			}

			double val = 0;

			// colorsar is null only if the selected static array is null, and then the method
			// returns null.
			if (colorsar != null)
			{
				// Holds three ints per code for codes 0 to 255: the code twice, then the value.
				// The value is 0 when the code has no name or its name is missing from the
				// dictionary. For example, if code 65's name sits at position 10 and colorsar[10]
				// is 722, slots 195, 196 and 197 hold 65, 65 and 722.
				colorArray = new int[768];

				for (int cntr = 0; cntr < 256; cntr++)
				{
					val = 0;
					string glyphName = fontAvailable[cntr];
					if (glyphName != null)
					{
						int glyphIndex = 0;
						if (glyphNamesDictionary.TryGetValue(glyphName, out glyphIndex))
							val = colorsar[glyphIndex];
					}

					colorArray[3 * cntr] = cntr;
					colorArray[3 * cntr + 1] = cntr;
					colorArray[3 * cntr + 2] = (int)val;
				}
			}
			return colorArray;
		}

		/// <summary>
		/// Reports whether the name appears in any versionSet group. Before the check, it drops one
		/// leading character when the name starts with ExitOptions(1) and removes every occurrence
		/// of ExitOptions(42679). A null name throws.
		/// </summary>
		internal static bool JoinDialog(string messageAvailable)
		{
			if (messageAvailable.StartsWith(WindowQueue.ExitOptions(1)))
				messageAvailable = messageAvailable.Substring(1);
			messageAvailable = messageAvailable.Replace(WindowQueue.ExitOptions(42679), "");
			for (int cntr = 0; cntr < PageTree.versionSet.Length; cntr++)
			{
				if (System.Array.IndexOf<string>(PageTree.versionSet[cntr], messageAvailable) != -1)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Applies the same removal as JoinDialog but skips the leading-character check, because
		/// its callers strip that character first. A match returns the group's first entry, so
		/// every alias in a group normalizes to one name. With no match it returns
		/// ExitOptions(42341), which selects the first branch in both ToggleTreeNode and
		/// IncreaseContext.
		/// </summary>
		internal static string ExtractPane(string messageAvailable)
		{
			string glyphName = messageAvailable;
			messageAvailable = messageAvailable.Replace(WindowQueue.ExitOptions(42679), "");
			bool isRootFolderFound = false;
			for (int cntr = 0; cntr < PageTree.versionSet.Length; cntr++)
			{
				if (System.Array.IndexOf<string>(PageTree.versionSet[cntr], messageAvailable) != -1)
				{
					glyphName = PageTree.versionSet[cntr][0];
					isRootFolderFound = true;
					break;
				}
			}
			if (!isRootFolderFound)
				glyphName = WindowQueue.ExitOptions(42341);
			return glyphName;
		}
	}
}
