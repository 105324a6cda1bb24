/*
 * Resolves a font name to one of a fixed set of canonical names and uses that name to pick which
 * static glyph-name map, glyph data table and width table the class reads. UnregisterDevice binds
 * an instance to one map and data pair and gives it a single Unicode BMP encoding record.
 * EnableDockingPane then turns a code below 256 into glyph bytes through filterDisposed and that
 * pair. NavigateView repeats the name resolution statically to build a width table, while
 * ChangeStore and LoadBuilder share one search over captionCollection, and SearchDevice fills the
 * default map rootOptions.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;

	internal partial class SolutionAttribute : PackageDictionary
	{
		/// <summary>
		/// Binds this instance to one font. The name loses its first character and is canonicalized
		/// by ChangeStore, and the result chooses the name-to-index map stored in containerID and
		/// the matching data table stored in messageHeader. Both fields then refer to the shared
		/// static objects rather than copies. A null name throws, and so does an empty one, because
		/// Substring(1) needs at least one character. Call this before EnableDockingPane, which
		/// reads both fields.
		/// </summary>
		internal void UnregisterDevice(string fontName)
		{
			fontName = ChangeStore(fontName.Substring(1));
			// ChangeStore returns this same CopyPackage(42148) value when the name is in no group
			// of captionCollection, so an unknown name selects this first pair instead of falling
			// through every branch.
			if (fontName == SelectionType.CopyPackage(42148))
			{
				containerID = rootOptions;
				messageHeader = lastSession;
			}
			else if (fontName == SelectionType.CopyPackage(42167))
			{
				containerID = rootData;
				messageHeader = firstId;
			}
			else if (fontName == SelectionType.CopyPackage(42196))
			{
				containerID = generatorInitialized;
				messageHeader = optionsID;
			}
			else if (fontName == SelectionType.CopyPackage(42239))
			{
				containerID = valuesLength;
				messageHeader = containerDisposed;
			}
			else if (fontName == SelectionType.CopyPackage(42274))
			{
				containerID = pathID;
				messageHeader = childSession;
			}
			else if (fontName == SelectionType.CopyPackage(42289))
			{
				containerID = nameDisposed;
				messageHeader = firstSyncObject;
			}
			else if (fontName == SelectionType.CopyPackage(42314))
			{
				containerID = previousColor;
				messageHeader = windowToken;
			}
			else if (fontName == SelectionType.CopyPackage(42353))
			{
				containerID = uriAvailable;
				messageHeader = reasonMap;
			}
			else if (fontName == SelectionType.CopyPackage(42384))
			{
				containerID = timerDisposed;
				messageHeader = childId;
			}
			else if (fontName == SelectionType.CopyPackage(42407))
			{
				containerID = valuesInstance;
				messageHeader = syncObjectEnabled;
			}
			else if (fontName == SelectionType.CopyPackage(42428))
			{
				containerID = variableList;
				messageHeader = sessionCache;
			}
			else if (fontName == SelectionType.CopyPackage(42461))
			{
				containerID = currentLog;
				messageHeader = childTimer;
			}
			else if (fontName == SelectionType.CopyPackage(41909))
			{
				containerID = outputMap;
				messageHeader = windowMap;
				ListDockingPane = 4;
				CopyTextFile = SelectionType.CopyPackage(41909);
			}
			else if (fontName == SelectionType.CopyPackage(41922))
			{
				containerID = pathToken;
				messageHeader = timerLength;
				ListDockingPane = 4;
				CopyTextFile = SelectionType.CopyPackage(41922);
			}
			// The steps below run whichever branch was taken, even if none matched and containerID
			// and messageHeader kept earlier values: a unit bounding box from (0,0) to (1,1) and a
			// one-element encoding table.
			uriID = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			variable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			// Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP,
			// matching the Encoding value set next; the same record object is kept both in
			// variable[0] and in childNode.
			encodingRecord.PlatformID = 0x3;
			encodingRecord.EncodingID = 0x1;
			encodingRecord.Encoding = global::MivaFen.Core.Encodings.PdfFontEncoding.UnicodeBMP;
			variable[0] = encodingRecord;
			childNode = encodingRecord;
		}

		/// <summary>
		/// Maps U+2013 (en dash) and the curly quotes U+2018, U+2019, U+201C and U+201D to 0x96 and
		/// 0x91 to 0x94, the slots those characters hold in Windows-1252. Any other code comes back
		/// unchanged, so 0x2019 yields 0x92 while 0x41 stays 0x41.
		/// </summary>
		internal override int FreeCommand(int charCode)
		{
			if (charCode != 0x2013)
			{
				switch (charCode)
				{
					case 0x2018:
				{
						charCode = 0x91;
						break;
					}
					case 0x2019:
				{
						charCode = 0x92;
						break;
					}
					case 0x201C:
				{
						charCode = 0x93;
						break;
					}
					case 0x201D:
				{
						charCode = 0x94;
						break;
					}
					default:
				{
						break;
					}
				}
			} else
			{
				charCode = 0x96;
			}
			return charCode;
		}

		/// <summary>
		/// Builds a fresh MenuItemDesigner around this font on each call and returns the glyph
		/// definition it produces for glyphIndex.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition RemoveDisk(int glyphIndex, double fontSize)
		{
			MenuItemDesigner designer = new MenuItemDesigner(this);
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = designer.CopyPackage(glyphIndex);
			return glyph;
		}

		/// <summary>
		/// Returns the stored bytes for a single-byte code in two lookups: filterDisposed turns the
		/// code into a glyph name, then containerID turns the name into an index into
		/// messageHeader. For example, if filterDisposed[65] names a glyph that containerID maps to
		/// 34, the result is messageHeader[34]. Codes of 256 or more, slots with no name and names
		/// the map lacks all give null.
		/// </summary>
		internal byte[] EnableDockingPane(int index)
		{
			byte[] glyphData = null;
			if (index < 0x100)
			{
				string glyphName = filterDisposed[index];
				if (glyphName != null)
				{
					int idArrayIndex = 0;
					if (containerID.TryGetValue(glyphName, out idArrayIndex))
					{
						glyphData = messageHeader[idArrayIndex];
					}
				}
			}
			return glyphData;
		}

		/// <summary>
		/// Linear search of filterDisposed for the first slot holding exactly this name. A name
		/// that is not there also yields 0, so a miss cannot be told apart from a match in slot 0.
		/// </summary>
		internal override int ProcessDisk(string glyphName)
		{
			int result = 0;
			for (int i = 0; i < filterDisposed.Length; i++)
			{
				if (filterDisposed[i] == glyphName)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Static counterpart of UnregisterDevice: the same name resolution picks a width array and
		/// the name map whose values index it, with variableLength and rootOptions as defaults
		/// before any branch runs. glyphNames must have at least 256 entries, because every slot
		/// from 0 to 255 is read.
		/// </summary>
		internal static int[] NavigateView(string fontName, string[] glyphNames)
		{
			int[] widths = variableLength;
			int[] result = null;
			System.Collections.Generic.Dictionary<string, int> nameMap = rootOptions;
			fontName = ChangeStore(fontName.Substring(1));
			// Branch order and the pairing of each width array with its map mirror
			// UnregisterDevice. Each width array is indexed by the values of the map it is paired
			// with, so changing one side of a pair alone breaks the lookups.
			if (fontName == SelectionType.CopyPackage(42148))
			{
				widths = variableLength;
				nameMap = rootOptions;
			}
			else if (fontName == SelectionType.CopyPackage(42167))
			{
				widths = namesToken;
				nameMap = rootData;
			}
			else if (fontName == SelectionType.CopyPackage(42196))
			{
				widths = lastTimer;
				nameMap = generatorInitialized;
			}
			else if (fontName == SelectionType.CopyPackage(42239))
			{
				widths = keywordsList;
				nameMap = valuesLength;
			}
			else if (fontName == SelectionType.CopyPackage(42274))
			{
				widths = handler;
				nameMap = pathID;
			}
			else if (fontName == SelectionType.CopyPackage(42289))
			{
				widths = propStoreCache;
				nameMap = nameDisposed;
			}
			else if (fontName == SelectionType.CopyPackage(42314))
			{
				widths = uriHandle;
				nameMap = previousColor;
			}
			else if (fontName == SelectionType.CopyPackage(42353))
			{
				widths = userDataToken;
				nameMap = uriAvailable;
			}
			else if (fontName == SelectionType.CopyPackage(42384))
			{
				widths = activeFont;
				nameMap = timerDisposed;
			}
			else if (fontName == SelectionType.CopyPackage(42407))
			{
				widths = urlCount;
				nameMap = valuesInstance;
			}
			else if (fontName == SelectionType.CopyPackage(42428))
			{
				widths = sessionList;
				nameMap = variableList;
			}
			else if (fontName == SelectionType.CopyPackage(42461))
			{
				widths = nameCount;
				nameMap = currentLog;
			}
			else if (fontName == SelectionType.CopyPackage(41909))
			{
				widths = captionLength;
				nameMap = outputMap;
			}
			else if (fontName == SelectionType.CopyPackage(41922))
			{
				widths = generatorCount;
				nameMap = pathToken;
			}
			double width = 0;
			// result stays null only when the selected width array is itself null.
			if (widths != null)
			{
				// Each code i fills three consecutive ints starting at 3*i: i twice, then the
				// width of its glyph, or 0 when the slot has no name or the map lacks it. With i =
				// 65 and a glyph whose width entry is 722, result[195] and result[196] become 65
				// and result[197] becomes 722; 256 codes give 0x300 = 768 ints.
				result = new int[0x300];
				for (int i = 0; i < 0x100; i++)
				{
					width = 0;
					string glyphName = glyphNames[i];
					if (glyphName != null)
					{
						int glyphIndex = 0;
						if (nameMap.TryGetValue(glyphName, out glyphIndex))
						{
							width = widths[glyphIndex];
						}
					}
					// Array.SetValue takes the value first and the index second, so this writes i
					// into result[i * 3].
					result.SetValue(i, i * 0x3 + 0);
					result.SetValue(i, i * 0x3 + 1);
					result.SetValue((int)width, i * 0x3 + 2);
				}
			}
			return result;
		}

		/// <summary>
		/// Tells whether a name belongs to any group of captionCollection after the same
		/// substitution ChangeStore applies. Unlike UnregisterDevice and NavigateView, which drop
		/// the first character unconditionally, this drops it only when the name starts with
		/// CopyPackage(1). A null name throws.
		/// </summary>
		internal static bool LoadBuilder(string fontName)
		{
			if (fontName.StartsWith(SelectionType.CopyPackage(1)))
			{
				fontName = fontName.Substring(1);
			}
			fontName = fontName.Replace(SelectionType.CopyPackage(30650), SelectionType.CopyPackage(91));
			for (int i = 0; i < captionCollection.Length; i++)
			{
				// Array.IndexOf on strings uses ordinal, case-sensitive equality, so names that
				// differ only in case do not match.
				if (System.Array.IndexOf(captionCollection[i], fontName) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Canonicalizes a font name. After replacing every CopyPackage(30650) with
		/// CopyPackage(91), it scans the groups of captionCollection in order and returns the first
		/// entry of the first group that contains the name. A name found in no group gives
		/// CopyPackage(42148), which is the first canonical name tested by UnregisterDevice and
		/// NavigateView.
		/// </summary>
		internal static string ChangeStore(string fontName)
		{
			string result = fontName;
			// The substitution affects only the copy used for searching; result starts from the
			// original string but is always replaced below, either by a group head or by the
			// fallback.
			fontName = fontName.Replace(SelectionType.CopyPackage(30650), SelectionType.CopyPackage(91));
			bool found = false;
			for (int i = 0; i < captionCollection.Length; i++)
			{
				if (System.Array.IndexOf(captionCollection[i], fontName) != -1)
				{
					result = captionCollection[i][0];
					found = true;
					break;
				}
			}
			if (!found)
			{
				result = SelectionType.CopyPackage(42148);
			}
			return result;
		}

		/// <summary>
		/// Fills rootOptions, the glyph-name-to-index map for the default canonical name, with
		/// indexes 0 through 223. The indexer overwrites a repeated key, so the last assignment
		/// wins: CopyPackage(31848) is assigned seven times and ends at 125, and CopyPackage(30957)
		/// ends at 140 rather than 13. The map therefore has at most 217 keys, and indexes whose
		/// only key was later reassigned, such as 13 and 95, are reachable through no name.
		/// </summary>
		static void SearchDevice()
		{
			// A new dictionary replaces any previous one. Anything that already holds the old
			// reference, such as containerID set by an earlier UnregisterDevice, keeps pointing at
			// the old dictionary.
			rootOptions = new System.Collections.Generic.Dictionary<string, int>();
			rootOptions[SelectionType.CopyPackage(30750)] = 0;
			rootOptions[SelectionType.CopyPackage(30761)] = 1;
			rootOptions[SelectionType.CopyPackage(30774)] = 2;
			rootOptions[SelectionType.CopyPackage(30791)] = 3;
			rootOptions[SelectionType.CopyPackage(30812)] = 4;
			rootOptions[SelectionType.CopyPackage(30825)] = 5;
			rootOptions[SelectionType.CopyPackage(30840)] = 6;
			rootOptions[SelectionType.CopyPackage(31614)] = 7;
			rootOptions[SelectionType.CopyPackage(30880)] = 8;
			rootOptions[SelectionType.CopyPackage(30899)] = 9;
			rootOptions[SelectionType.CopyPackage(30920)] = 10;
			rootOptions[SelectionType.CopyPackage(30937)] = 11;
			rootOptions[SelectionType.CopyPackage(30946)] = 12;
			rootOptions[SelectionType.CopyPackage(30957)] = 13;
			rootOptions[SelectionType.CopyPackage(30970)] = 14;
			rootOptions[SelectionType.CopyPackage(30983)] = 15;
			rootOptions[SelectionType.CopyPackage(30994)] = 16;
			rootOptions[SelectionType.CopyPackage(31003)] = 17;
			rootOptions[SelectionType.CopyPackage(31010)] = 18;
			rootOptions[SelectionType.CopyPackage(31017)] = 19;
			rootOptions[SelectionType.CopyPackage(31028)] = 20;
			rootOptions[SelectionType.CopyPackage(31037)] = 21;
			rootOptions[SelectionType.CopyPackage(31046)] = 22;
			rootOptions[SelectionType.CopyPackage(31053)] = 23;
			rootOptions[SelectionType.CopyPackage(31064)] = 24;
			rootOptions[SelectionType.CopyPackage(31075)] = 25;
			rootOptions[SelectionType.CopyPackage(31084)] = 26;
			rootOptions[SelectionType.CopyPackage(31095)] = 27;
			rootOptions[SelectionType.CopyPackage(31114)] = 28;
			rootOptions[SelectionType.CopyPackage(31123)] = 29;
			rootOptions[SelectionType.CopyPackage(31134)] = 30;
			rootOptions[SelectionType.CopyPackage(31149)] = 31;
			rootOptions[SelectionType.CopyPackage(31166)] = 32;
			rootOptions[SelectionType.CopyPackage(31171)] = 33;
			rootOptions[SelectionType.CopyPackage(31174)] = 34;
			rootOptions[SelectionType.CopyPackage(31177)] = 35;
			rootOptions[SelectionType.CopyPackage(31180)] = 36;
			rootOptions[SelectionType.CopyPackage(31183)] = 37;
			rootOptions[SelectionType.CopyPackage(31186)] = 38;
			rootOptions[SelectionType.CopyPackage(31189)] = 39;
			rootOptions[SelectionType.CopyPackage(166)] = 40;
			rootOptions[SelectionType.CopyPackage(31192)] = 41;
			rootOptions[SelectionType.CopyPackage(31195)] = 42;
			rootOptions[SelectionType.CopyPackage(31198)] = 43;
			rootOptions[SelectionType.CopyPackage(31201)] = 44;
			rootOptions[SelectionType.CopyPackage(31204)] = 45;
			rootOptions[SelectionType.CopyPackage(31207)] = 46;
			rootOptions[SelectionType.CopyPackage(31210)] = 47;
			rootOptions[SelectionType.CopyPackage(31213)] = 48;
			rootOptions[SelectionType.CopyPackage(31216)] = 49;
			rootOptions[SelectionType.CopyPackage(31219)] = 50;
			rootOptions[SelectionType.CopyPackage(31222)] = 51;
			rootOptions[SelectionType.CopyPackage(31225)] = 52;
			rootOptions[SelectionType.CopyPackage(31228)] = 53;
			rootOptions[SelectionType.CopyPackage(163)] = 54;
			rootOptions[SelectionType.CopyPackage(31231)] = 55;
			rootOptions[SelectionType.CopyPackage(30680)] = 56;
			rootOptions[SelectionType.CopyPackage(31234)] = 57;
			rootOptions[SelectionType.CopyPackage(31237)] = 58;
			rootOptions[SelectionType.CopyPackage(31240)] = 59;
			rootOptions[SelectionType.CopyPackage(31263)] = 60;
			rootOptions[SelectionType.CopyPackage(31282)] = 61;
			rootOptions[SelectionType.CopyPackage(31307)] = 62;
			rootOptions[SelectionType.CopyPackage(31330)] = 63;
			rootOptions[SelectionType.CopyPackage(32036)] = 64;
			rootOptions[SelectionType.CopyPackage(31370)] = 65;
			rootOptions[SelectionType.CopyPackage(31373)] = 66;
			rootOptions[SelectionType.CopyPackage(30689)] = 67;
			rootOptions[SelectionType.CopyPackage(31376)] = 68;
			rootOptions[SelectionType.CopyPackage(31379)] = 69;
			rootOptions[SelectionType.CopyPackage(31382)] = 70;
			rootOptions[SelectionType.CopyPackage(31385)] = 71;
			rootOptions[SelectionType.CopyPackage(30698)] = 72;
			rootOptions[SelectionType.CopyPackage(31388)] = 73;
			rootOptions[SelectionType.CopyPackage(31391)] = 74;
			rootOptions[SelectionType.CopyPackage(31394)] = 75;
			rootOptions[SelectionType.CopyPackage(30686)] = 76;
			rootOptions[SelectionType.CopyPackage(30683)] = 77;
			rootOptions[SelectionType.CopyPackage(31397)] = 78;
			rootOptions[SelectionType.CopyPackage(31400)] = 79;
			rootOptions[SelectionType.CopyPackage(31403)] = 80;
			rootOptions[SelectionType.CopyPackage(31406)] = 81;
			rootOptions[SelectionType.CopyPackage(31409)] = 82;
			rootOptions[SelectionType.CopyPackage(31412)] = 83;
			rootOptions[SelectionType.CopyPackage(31415)] = 84;
			rootOptions[SelectionType.CopyPackage(31418)] = 85;
			rootOptions[SelectionType.CopyPackage(30692)] = 86;
			rootOptions[SelectionType.CopyPackage(31421)] = 87;
			rootOptions[SelectionType.CopyPackage(31424)] = 88;
			rootOptions[SelectionType.CopyPackage(30695)] = 89;
			rootOptions[SelectionType.CopyPackage(31427)] = 90;
			rootOptions[SelectionType.CopyPackage(31430)] = 91;
			rootOptions[SelectionType.CopyPackage(31449)] = 92;
			rootOptions[SelectionType.CopyPackage(31456)] = 93;
			rootOptions[SelectionType.CopyPackage(31477)] = 94;
			rootOptions[SelectionType.CopyPackage(31848)] = 95;
			rootOptions[SelectionType.CopyPackage(37822)] = 96;
			rootOptions[SelectionType.CopyPackage(31848)] = 97;
			rootOptions[SelectionType.CopyPackage(31861)] = 98;
			rootOptions[SelectionType.CopyPackage(31569)] = 99;
			rootOptions[SelectionType.CopyPackage(31890)] = 100;
			rootOptions[SelectionType.CopyPackage(31971)] = 101;
			rootOptions[SelectionType.CopyPackage(31768)] = 102;
			rootOptions[SelectionType.CopyPackage(31781)] = 103;
			rootOptions[SelectionType.CopyPackage(32058)] = 104;
			rootOptions[SelectionType.CopyPackage(31988)] = 105;
			rootOptions[SelectionType.CopyPackage(33082)] = 106;
			rootOptions[SelectionType.CopyPackage(31689)] = 107;
			rootOptions[SelectionType.CopyPackage(32290)] = 108;
			rootOptions[SelectionType.CopyPackage(31848)] = 109;
			rootOptions[SelectionType.CopyPackage(33195)] = 110;
			rootOptions[SelectionType.CopyPackage(31848)] = 111;
			rootOptions[SelectionType.CopyPackage(31848)] = 112;
			rootOptions[SelectionType.CopyPackage(31351)] = 113;
			rootOptions[SelectionType.CopyPackage(30859)] = 114;
			rootOptions[SelectionType.CopyPackage(31637)] = 115;
			rootOptions[SelectionType.CopyPackage(31915)] = 116;
			rootOptions[SelectionType.CopyPackage(31848)] = 117;
			rootOptions[SelectionType.CopyPackage(31755)] = 118;
			rootOptions[SelectionType.CopyPackage(32223)] = 119;
			rootOptions[SelectionType.CopyPackage(32079)] = 120;
			rootOptions[SelectionType.CopyPackage(32443)] = 121;
			rootOptions[SelectionType.CopyPackage(33547)] = 122;
			rootOptions[SelectionType.CopyPackage(31716)] = 123;
			rootOptions[SelectionType.CopyPackage(32368)] = 124;
			rootOptions[SelectionType.CopyPackage(31848)] = 125;
			rootOptions[SelectionType.CopyPackage(33660)] = 126;
			rootOptions[SelectionType.CopyPackage(33176)] = 127;
			rootOptions[SelectionType.CopyPackage(31498)] = 128;
			rootOptions[SelectionType.CopyPackage(31519)] = 129;
			rootOptions[SelectionType.CopyPackage(31528)] = 130;
			rootOptions[SelectionType.CopyPackage(31597)] = 131;
			rootOptions[SelectionType.CopyPackage(31562)] = 132;
			rootOptions[SelectionType.CopyPackage(32548)] = 133;
			rootOptions[SelectionType.CopyPackage(31582)] = 134;
			rootOptions[SelectionType.CopyPackage(32133)] = 135;
			rootOptions[SelectionType.CopyPackage(32724)] = 136;
			rootOptions[SelectionType.CopyPackage(32241)] = 137;
			rootOptions[SelectionType.CopyPackage(31662)] = 138;
			rootOptions[SelectionType.CopyPackage(32417)] = 139;
			rootOptions[SelectionType.CopyPackage(30957)] = 140;
			rootOptions[SelectionType.CopyPackage(32641)] = 141;
			rootOptions[SelectionType.CopyPackage(32090)] = 142;
			rootOptions[SelectionType.CopyPackage(32567)] = 143;
			rootOptions[SelectionType.CopyPackage(32484)] = 144;
			rootOptions[SelectionType.CopyPackage(32618)] = 145;
			rootOptions[SelectionType.CopyPackage(32697)] = 146;
			rootOptions[SelectionType.CopyPackage(32047)] = 147;
			rootOptions[SelectionType.CopyPackage(32438)] = 148;
			rootOptions[SelectionType.CopyPackage(31829)] = 149;
			rootOptions[SelectionType.CopyPackage(31800)] = 150;
			rootOptions[SelectionType.CopyPackage(32159)] = 151;
			rootOptions[SelectionType.CopyPackage(32394)] = 152;
			rootOptions[SelectionType.CopyPackage(32295)] = 153;
			rootOptions[SelectionType.CopyPackage(31942)] = 154;
			rootOptions[SelectionType.CopyPackage(32514)] = 155;
			rootOptions[SelectionType.CopyPackage(32469)] = 156;
			rootOptions[SelectionType.CopyPackage(32591)] = 157;
			rootOptions[SelectionType.CopyPackage(32011)] = 158;
			rootOptions[SelectionType.CopyPackage(32798)] = 159;
			rootOptions[SelectionType.CopyPackage(32743)] = 160;
			rootOptions[SelectionType.CopyPackage(32756)] = 161;
			rootOptions[SelectionType.CopyPackage(32822)] = 162;
			rootOptions[SelectionType.CopyPackage(32779)] = 163;
			rootOptions[SelectionType.CopyPackage(32811)] = 164;
			rootOptions[SelectionType.CopyPackage(32236)] = 165;
			rootOptions[SelectionType.CopyPackage(32835)] = 166;
			rootOptions[SelectionType.CopyPackage(32907)] = 167;
			rootOptions[SelectionType.CopyPackage(32852)] = 168;
			rootOptions[SelectionType.CopyPackage(32865)] = 169;
			rootOptions[SelectionType.CopyPackage(32888)] = 170;
			rootOptions[SelectionType.CopyPackage(32975)] = 171;
			rootOptions[SelectionType.CopyPackage(32920)] = 172;
			rootOptions[SelectionType.CopyPackage(32933)] = 173;
			rootOptions[SelectionType.CopyPackage(32956)] = 174;
			rootOptions[SelectionType.CopyPackage(32462)] = 175;
			rootOptions[SelectionType.CopyPackage(32988)] = 176;
			rootOptions[SelectionType.CopyPackage(33056)] = 177;
			rootOptions[SelectionType.CopyPackage(33001)] = 178;
			rootOptions[SelectionType.CopyPackage(33014)] = 179;
			rootOptions[SelectionType.CopyPackage(33069)] = 180;
			rootOptions[SelectionType.CopyPackage(33037)] = 181;
			rootOptions[SelectionType.CopyPackage(32680)] = 182;
			rootOptions[SelectionType.CopyPackage(32277)] = 183;
			rootOptions[SelectionType.CopyPackage(33150)] = 184;
			rootOptions[SelectionType.CopyPackage(33095)] = 185;
			rootOptions[SelectionType.CopyPackage(33108)] = 186;
			rootOptions[SelectionType.CopyPackage(33131)] = 187;
			rootOptions[SelectionType.CopyPackage(33163)] = 188;
			rootOptions[SelectionType.CopyPackage(32503)] = 189;
			rootOptions[SelectionType.CopyPackage(32373)] = 190;
			rootOptions[SelectionType.CopyPackage(33263)] = 191;
			rootOptions[SelectionType.CopyPackage(33208)] = 192;
			rootOptions[SelectionType.CopyPackage(33221)] = 193;
			rootOptions[SelectionType.CopyPackage(33287)] = 194;
			rootOptions[SelectionType.CopyPackage(33244)] = 195;
			rootOptions[SelectionType.CopyPackage(33276)] = 196;
			rootOptions[SelectionType.CopyPackage(32320)] = 197;
			rootOptions[SelectionType.CopyPackage(33300)] = 198;
			rootOptions[SelectionType.CopyPackage(33372)] = 199;
			rootOptions[SelectionType.CopyPackage(33317)] = 200;
			rootOptions[SelectionType.CopyPackage(33330)] = 201;
			rootOptions[SelectionType.CopyPackage(33353)] = 202;
			rootOptions[SelectionType.CopyPackage(33440)] = 203;
			rootOptions[SelectionType.CopyPackage(33385)] = 204;
			rootOptions[SelectionType.CopyPackage(33398)] = 205;
			rootOptions[SelectionType.CopyPackage(33421)] = 206;
			rootOptions[SelectionType.CopyPackage(32673)] = 207;
			rootOptions[SelectionType.CopyPackage(33453)] = 208;
			rootOptions[SelectionType.CopyPackage(33521)] = 209;
			rootOptions[SelectionType.CopyPackage(33466)] = 210;
			rootOptions[SelectionType.CopyPackage(33479)] = 211;
			rootOptions[SelectionType.CopyPackage(33534)] = 212;
			rootOptions[SelectionType.CopyPackage(33502)] = 213;
			rootOptions[SelectionType.CopyPackage(32535)] = 214;
			rootOptions[SelectionType.CopyPackage(32355)] = 215;
			rootOptions[SelectionType.CopyPackage(33615)] = 216;
			rootOptions[SelectionType.CopyPackage(33560)] = 217;
			rootOptions[SelectionType.CopyPackage(33573)] = 218;
			rootOptions[SelectionType.CopyPackage(33596)] = 219;
			rootOptions[SelectionType.CopyPackage(33628)] = 220;
			rootOptions[SelectionType.CopyPackage(32580)] = 221;
			rootOptions[SelectionType.CopyPackage(33641)] = 222;
			// The highest index is 223, so any array read through this map, such as variableLength
			// in NavigateView or lastSession in EnableDockingPane, needs at least 224 entries to
			// serve every key.
			rootOptions[SelectionType.CopyPackage(32662)] = 223;
		}
	}
}
