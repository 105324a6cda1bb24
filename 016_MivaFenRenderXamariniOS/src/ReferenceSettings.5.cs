/*
 * Selects per-name character tables for a renderer's settings. A requested name is first reduced
 * to a canonical name by AllocateView, which searches the groups in managerDisposed. AttachToolbar
 * then picks a name-to-index dictionary (rootNode) and a parallel array (cancelDisposed).
 * UncheckEmulator reads both to turn a code below 256 into bytes by way of the per-code name in
 * queryHeader, so it depends on AttachToolbar having run first. PrintGroup makes the same choice
 * statically and builds a flat array of code triples. SelectCondition fills namesLength, one of
 * the dictionaries these selections use.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ReferenceSettings : ResourceStack
	{
		private static void SelectCondition()
		{
			// Each call replaces namesLength with a new dictionary. Every string produced from the
			// ids below is mapped to its position in the list.
			namesLength = new global::System.Collections.Generic.Dictionary<string, int>();
			int[] nameIds =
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
			for (int nameIndex = 0; nameIndex < nameIds.Length; nameIndex++)
			{
				// The indexer assigns rather than adds, so ids that yield the same string do not
				// throw. The later position overwrites the earlier one; for example, an id that
				// occurs at positions 95 and 97 ends up mapped to 97.
				namesLength[ToolbarService.NavigateProcess(nameIds[nameIndex])] = nameIndex;
			}
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DetachTeltanex
		{
			get
			{
				// Returns the single-record array that AttachToolbar last built.
				return lineHandle;
			}
		}

		internal void AttachToolbar(string nodeInitialized)
		{
			string propInitialized;
			// The first character of the argument is dropped before canonicalizing. A null
			// argument throws, and so does an empty string, because Substring(1) is out of range
			// on "".
			propInitialized = AllocateView(nodeInitialized.Substring(1));
			// Each branch binds a dictionary to its matching value array; UncheckEmulator indexes
			// the array with the dictionary's result, so a pair must stay matched. Unknown names
			// become AllocateView's fallback, which is the name tested here. If no branch matches
			// at all, the previous selection is kept.
			if (propInitialized == ToolbarService.NavigateProcess(42341))
			{
				rootNode = idCount;
				cancelDisposed = previousTimer;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42360))
			{
				rootNode = pathSet;
				cancelDisposed = namesHeader;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42389))
			{
				rootNode = cancelLength;
				cancelDisposed = nodeAvailable;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42432))
			{
				rootNode = variableHandle;
				cancelDisposed = addressInstance;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42467))
			{
				rootNode = wrapperCount;
				cancelDisposed = fontDisposed;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42482))
			{
				rootNode = fontToken;
				cancelDisposed = urlDisposed;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42507))
			{
				rootNode = rootWrapper;
				cancelDisposed = handlerInitialized;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42546))
			{
				rootNode = namesLength;
				cancelDisposed = activeWrapper;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42577))
			{
				rootNode = outputCollection;
				cancelDisposed = reasonHeader;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42600))
			{
				rootNode = cancelCache;
				cancelDisposed = rootUrl;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42621))
			{
				rootNode = filterList;
				cancelDisposed = firstCategory;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42654))
			{
				rootNode = firstManager;
				cancelDisposed = captionHeader;
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42102))
			{
				rootNode = timerCollection;
				cancelDisposed = categoryInstance;
				// Only the last two branches also set InsertPage to 4 and CopyPackage to the
				// matched name; the other branches leave both fields as they were.
				InsertPage = 4;
				CopyPackage = ToolbarService.NavigateProcess(42102);
			}
			else if (propInitialized == ToolbarService.NavigateProcess(42115))
			{
				rootNode = lockCache;
				cancelDisposed = childTimer;
				InsertPage = 4;
				CopyPackage = ToolbarService.NavigateProcess(42115);
			}

			// These steps run whatever branch was taken, so every call resets the box to the unit
			// square and rebuilds the encoding record.
			addressToken = new global::MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			lineHandle = new global::MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			global::MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable localOtfEncodingRecordTablePoint = new global::MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			// In the OpenType cmap table, platform 3 with encoding 1 is the Windows Unicode BMP
			// subtable.
			localOtfEncodingRecordTablePoint.PlatformID = 3;
			localOtfEncodingRecordTablePoint.EncodingID = 1;
			localOtfEncodingRecordTablePoint.Encoding = (global::MivaFen.Core.Encodings.PdfFontEncoding) 2;
			lineHandle[0] = localOtfEncodingRecordTablePoint;
			// The same record instance is shared by cancelHeader and by lineHandle, so a change
			// through one is seen through the other.
			cancelHeader = localOtfEncodingRecordTablePoint;
		}

		/// <summary>
		/// Maps Unicode dashes and typographic quotes to single-byte codes: 8211/8212 (en/em
		/// dash) become 150/151, 8216/8217 become 145/146 and 8220/8221 become 147/148. Any other code is returned
		/// unchanged.
		/// </summary>
		internal override int DeployControl(int nodeInitialized)
		{
			if (nodeInitialized == 8211)
			{
				nodeInitialized = 150;
			}
			else
			{
				switch (nodeInitialized)
				{
					case 8212:
						nodeInitialized = 151;
						break;
					case 8216:
						nodeInitialized = 145;
						break;
					case 8217:
						nodeInitialized = 146;
						break;
					case 8220:
						nodeInitialized = 147;
						break;
					case 8221:
						nodeInitialized = 148;
						break;
				}
			}

			return nodeInitialized;
		}

		protected override global::MivaFen.Rendering.Core.Fonts.GlyphDefinition TestForm(int nodeInitialized, double nextData, global::MivaFen.Rendering.Core.ExtensibleGraphicPath childId)
		{
			LineManager localSchemaPage;
			// A new LineManager is created for every call and given this settings object, which
			// carries the current selection.
			localSchemaPage = new LineManager(this);
			return localSchemaPage.NavigateProcess(nodeInitialized, childId);
		}

		internal byte[] UncheckEmulator(int nodeInitialized)
		{
			byte[] netNode;
			netNode = null;
			// Codes of 256 and above return null. A code is turned into a name through
			// queryHeader, then into an index through rootNode. A null name or a name missing from
			// the dictionary also returns null.
			if (nodeInitialized < 256)
			{
				string nextNode;
				nextNode = null;
				nextNode = queryHeader[nodeInitialized];
				if (nextNode != null) {
					int enable = 0;
					if (rootNode.TryGetValue(nextNode, out enable))
						netNode = cancelDisposed[enable];
				}
			}

			return netNode;
		}

		internal override int TestBookmark(string nodeInitialized)
		{
			int idPage;
			idPage = 0;
			// This is a linear search that stops at the first equal entry. A name that is not
			// found returns 0, which cannot be told apart from a match at index 0.
			for (int packageInitialized = 0; packageInitialized < queryHeader.Length; packageInitialized++)
			{
				if (queryHeader[packageInitialized] == nodeInitialized)
				{
					idPage = packageInitialized;
					break;
				}
			}

			return idPage;
		}

		internal static int[] PrintGroup(string nodeInitialized, string[] nextData)
		{
			int thisInitialized;
			int[] idPage;
			// These defaults equal the first branch's pair. A null idPage makes the method return
			// null instead of an array.
			idPage = firstCancel;
			int[] cancelInitialized;
			cancelInitialized = null;
			global::System.Collections.Generic.Dictionary<string, int> fromPage;
			fromPage = idCount;

			// The parameter is replaced by its canonical name; the same Substring(1) rule applies,
			// so empty or null input throws.
			nodeInitialized = AllocateView(nodeInitialized.Substring(1));
			if (nodeInitialized == ToolbarService.NavigateProcess(42341))
			{
				idPage = firstCancel;
				fromPage = idCount;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42360))
			{
				idPage = urlInstance;
				fromPage = pathSet;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42389))
			{
				idPage = captionMap;
				fromPage = cancelLength;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42432))
			{
				idPage = categoryPosition;
				fromPage = variableHandle;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42467))
			{
				idPage = cancelID;
				fromPage = wrapperCount;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42482))
			{
				idPage = currentNames;
				fromPage = fontToken;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42507))
			{
				idPage = optionsHandle;
				fromPage = rootWrapper;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42546))
			{
				idPage = rootWindow;
				fromPage = namesLength;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42577))
			{
				idPage = firstWrapper;
				fromPage = outputCollection;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42600))
			{
				idPage = lastValues;
				fromPage = cancelCache;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42621))
			{
				idPage = userDataMap;
				fromPage = filterList;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42654))
			{
				idPage = outputDisposed;
				fromPage = firstManager;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42102))
			{
				idPage = wrapperCache;
				fromPage = timerCollection;
			}
			else if (nodeInitialized == ToolbarService.NavigateProcess(42115))
			{
				idPage = uriToken;
				fromPage = lockCache;
			}

			double idName;
			idName = 0;
			if (idPage != null)
			{
				// The array holds 256 triples of code, code and value. For code 65, slots 195, 196
				// and 197 receive 65, 65 and the looked-up value. nextData needs at least 256
				// entries.
				cancelInitialized = new int[768];
				for (thisInitialized = 0; thisInitialized < 256; thisInitialized++)
				{
					// The value is reset for each code, so a null or unknown name gives 0 rather
					// than the previous code's value.
					idName = 0;
					string targetName;
					targetName = nextData[thisInitialized];
					if (targetName != null) {
						int splitInitialized = 0;
						if (fromPage.TryGetValue(targetName, out splitInitialized))
							idName = idPage[splitInitialized];
					}

					cancelInitialized[3 * thisInitialized] = thisInitialized;
					cancelInitialized[3 * thisInitialized + 1] = thisInitialized;
					cancelInitialized[3 * thisInitialized + 2] = (int) idName;
				}
			}

			return cancelInitialized;
		}

		internal static bool SplitWindow(string nodeInitialized)
		{
			// The leading character is removed only when it matches this string. AllocateView's
			// callers, by contrast, always drop the first character.
			if (nodeInitialized.StartsWith(ToolbarService.NavigateProcess(1)))
				nodeInitialized = nodeInitialized.Substring(1);

			// All occurrences of this substring are removed before the membership test;
			// AllocateView strips it the same way.
			nodeInitialized = nodeInitialized.Replace(ToolbarService.NavigateProcess(42679), "");
			for (int packageInitialized = 0; packageInitialized < managerDisposed.Length; packageInitialized++)
			{
				if (global::System.Array.IndexOf(managerDisposed[packageInitialized], nodeInitialized) != -1)
				{
					return true;
				}
			}

			return false;
		}

		internal static string AllocateView(string nodeInitialized)
		{
			string fitPage;
			// The input is never returned as it stands: it is replaced either by a group's first
			// entry or by the fallback.
			fitPage = nodeInitialized;
			nodeInitialized = nodeInitialized.Replace(ToolbarService.NavigateProcess(42679), "");
			bool idToken;
			idToken = false;
			for (int packageInitialized = 0; packageInitialized < managerDisposed.Length; packageInitialized++)
			{
				if (global::System.Array.IndexOf(managerDisposed[packageInitialized], nodeInitialized) != -1)
				{
					// The first group that contains the name wins, and that group's first element
					// is its canonical name.
					fitPage = managerDisposed[packageInitialized][0];
					idToken = true;
					break;
				}
			}

			if (!idToken)
				fitPage = ToolbarService.NavigateProcess(42341);
			return fitPage;
		}
	}
}
