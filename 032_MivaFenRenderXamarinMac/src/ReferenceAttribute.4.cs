/*
 * Builds and uses per-font lookup tables that turn a single-byte character code into a glyph name
 * and then into that glyph's data or width. A font name is first reduced to a canonical name by
 * GenerateNetwork, using the rows of lastHandler, and unknown names fall back to one default name.
 * DisconnectImage uses the canonical name to pick a name-to-index dictionary and a matching
 * per-index table into instance fields. IncreaseTextFile then reads those fields through the
 * code-to-name array messageLength, so DisconnectImage must run first. SortOutline does the same
 * selection statically and yields a 256-entry table of code, code and width triples.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ReferenceAttribute
		: NodeTable
	{
		/// <summary>
		/// Fills the static rootCategory dictionary with keys from PageConverter.PublishPlugin and
		/// their positions 0 to 222. The positions are the indices that IncreaseTextFile and
		/// SortOutline read from the per-index table paired with rootCategory. Each run creates a
		/// new dictionary rather than adding to an existing one, so calling it again resets the
		/// contents.
		/// </summary>
		private static void SplitResource()
		{
			// A fresh instance replaces any earlier dictionary, so references taken before this
			// call still see the old contents.
			rootCategory = new System.Collections.Generic.Dictionary<string, int>();
			rootCategory[PageConverter.PublishPlugin(30750)] = 0;
			rootCategory[PageConverter.PublishPlugin(30761)] = 1;
			rootCategory[PageConverter.PublishPlugin(30774)] = 2;
			rootCategory[PageConverter.PublishPlugin(30791)] = 3;
			rootCategory[PageConverter.PublishPlugin(30812)] = 4;
			rootCategory[PageConverter.PublishPlugin(30825)] = 5;
			rootCategory[PageConverter.PublishPlugin(30840)] = 6;
			rootCategory[PageConverter.PublishPlugin(31614)] = 7;
			rootCategory[PageConverter.PublishPlugin(30880)] = 8;
			rootCategory[PageConverter.PublishPlugin(30899)] = 9;
			rootCategory[PageConverter.PublishPlugin(30920)] = 10;
			rootCategory[PageConverter.PublishPlugin(30937)] = 11;
			rootCategory[PageConverter.PublishPlugin(30946)] = 12;
			rootCategory[PageConverter.PublishPlugin(30957)] = 13;
			rootCategory[PageConverter.PublishPlugin(30970)] = 14;
			rootCategory[PageConverter.PublishPlugin(30983)] = 15;
			rootCategory[PageConverter.PublishPlugin(30994)] = 16;
			rootCategory[PageConverter.PublishPlugin(31003)] = 17;
			rootCategory[PageConverter.PublishPlugin(31010)] = 18;
			rootCategory[PageConverter.PublishPlugin(31017)] = 19;
			rootCategory[PageConverter.PublishPlugin(31028)] = 20;
			rootCategory[PageConverter.PublishPlugin(31037)] = 21;
			rootCategory[PageConverter.PublishPlugin(31046)] = 22;
			rootCategory[PageConverter.PublishPlugin(31053)] = 23;
			rootCategory[PageConverter.PublishPlugin(31064)] = 24;
			rootCategory[PageConverter.PublishPlugin(31075)] = 25;
			rootCategory[PageConverter.PublishPlugin(31084)] = 26;
			rootCategory[PageConverter.PublishPlugin(31095)] = 27;
			rootCategory[PageConverter.PublishPlugin(31114)] = 28;
			rootCategory[PageConverter.PublishPlugin(31123)] = 29;
			rootCategory[PageConverter.PublishPlugin(31134)] = 30;
			rootCategory[PageConverter.PublishPlugin(31149)] = 31;
			rootCategory[PageConverter.PublishPlugin(31166)] = 32;
			rootCategory[PageConverter.PublishPlugin(31171)] = 33;
			rootCategory[PageConverter.PublishPlugin(31174)] = 34;
			rootCategory[PageConverter.PublishPlugin(31177)] = 35;
			rootCategory[PageConverter.PublishPlugin(31180)] = 36;
			rootCategory[PageConverter.PublishPlugin(31183)] = 37;
			rootCategory[PageConverter.PublishPlugin(31186)] = 38;
			rootCategory[PageConverter.PublishPlugin(31189)] = 39;
			// The key comes from a much lower PublishPlugin argument than its neighbours, but the
			// index it maps to still follows the running sequence.
			rootCategory[PageConverter.PublishPlugin(166)] = 40;
			rootCategory[PageConverter.PublishPlugin(31192)] = 41;
			rootCategory[PageConverter.PublishPlugin(31195)] = 42;
			rootCategory[PageConverter.PublishPlugin(31198)] = 43;
			rootCategory[PageConverter.PublishPlugin(31201)] = 44;
			rootCategory[PageConverter.PublishPlugin(31204)] = 45;
			rootCategory[PageConverter.PublishPlugin(31207)] = 46;
			rootCategory[PageConverter.PublishPlugin(31210)] = 47;
			rootCategory[PageConverter.PublishPlugin(31213)] = 48;
			rootCategory[PageConverter.PublishPlugin(31216)] = 49;
			rootCategory[PageConverter.PublishPlugin(31219)] = 50;
			rootCategory[PageConverter.PublishPlugin(31222)] = 51;
			rootCategory[PageConverter.PublishPlugin(31225)] = 52;
			rootCategory[PageConverter.PublishPlugin(31228)] = 53;
			rootCategory[PageConverter.PublishPlugin(163)] = 54;
			rootCategory[PageConverter.PublishPlugin(31231)] = 55;
			rootCategory[PageConverter.PublishPlugin(30680)] = 56;
			rootCategory[PageConverter.PublishPlugin(31234)] = 57;
			rootCategory[PageConverter.PublishPlugin(31237)] = 58;
			rootCategory[PageConverter.PublishPlugin(31240)] = 59;
			rootCategory[PageConverter.PublishPlugin(31263)] = 60;
			rootCategory[PageConverter.PublishPlugin(31282)] = 61;
			rootCategory[PageConverter.PublishPlugin(31307)] = 62;
			rootCategory[PageConverter.PublishPlugin(31330)] = 63;
			rootCategory[PageConverter.PublishPlugin(32036)] = 64;
			rootCategory[PageConverter.PublishPlugin(31370)] = 65;
			rootCategory[PageConverter.PublishPlugin(31373)] = 66;
			rootCategory[PageConverter.PublishPlugin(30689)] = 67;
			rootCategory[PageConverter.PublishPlugin(31376)] = 68;
			rootCategory[PageConverter.PublishPlugin(31379)] = 69;
			rootCategory[PageConverter.PublishPlugin(31382)] = 70;
			rootCategory[PageConverter.PublishPlugin(31385)] = 71;
			rootCategory[PageConverter.PublishPlugin(30698)] = 72;
			rootCategory[PageConverter.PublishPlugin(31388)] = 73;
			rootCategory[PageConverter.PublishPlugin(31391)] = 74;
			rootCategory[PageConverter.PublishPlugin(31394)] = 75;
			rootCategory[PageConverter.PublishPlugin(30686)] = 76;
			rootCategory[PageConverter.PublishPlugin(30683)] = 77;
			rootCategory[PageConverter.PublishPlugin(31397)] = 78;
			rootCategory[PageConverter.PublishPlugin(31400)] = 79;
			rootCategory[PageConverter.PublishPlugin(31403)] = 80;
			rootCategory[PageConverter.PublishPlugin(31406)] = 81;
			rootCategory[PageConverter.PublishPlugin(31409)] = 82;
			rootCategory[PageConverter.PublishPlugin(31412)] = 83;
			rootCategory[PageConverter.PublishPlugin(31415)] = 84;
			rootCategory[PageConverter.PublishPlugin(31418)] = 85;
			rootCategory[PageConverter.PublishPlugin(30692)] = 86;
			rootCategory[PageConverter.PublishPlugin(31421)] = 87;
			rootCategory[PageConverter.PublishPlugin(31424)] = 88;
			rootCategory[PageConverter.PublishPlugin(30695)] = 89;
			rootCategory[PageConverter.PublishPlugin(31427)] = 90;
			rootCategory[PageConverter.PublishPlugin(31430)] = 91;
			rootCategory[PageConverter.PublishPlugin(31449)] = 92;
			rootCategory[PageConverter.PublishPlugin(31456)] = 93;
			rootCategory[PageConverter.PublishPlugin(31477)] = 94;

			// The entries from here on continue the same index sequence after 94.
			rootCategory[PageConverter.PublishPlugin(31848)] = 95;
			rootCategory[PageConverter.PublishPlugin(37822)] = 96;
			rootCategory[PageConverter.PublishPlugin(31848)] = 97;
			rootCategory[PageConverter.PublishPlugin(31861)] = 98;
			rootCategory[PageConverter.PublishPlugin(31569)] = 99;
			rootCategory[PageConverter.PublishPlugin(31890)] = 100;
			rootCategory[PageConverter.PublishPlugin(31971)] = 101;
			rootCategory[PageConverter.PublishPlugin(31768)] = 102;
			rootCategory[PageConverter.PublishPlugin(31781)] = 103;
			rootCategory[PageConverter.PublishPlugin(32058)] = 104;
			rootCategory[PageConverter.PublishPlugin(31988)] = 105;
			rootCategory[PageConverter.PublishPlugin(33082)] = 106;
			rootCategory[PageConverter.PublishPlugin(31689)] = 107;
			rootCategory[PageConverter.PublishPlugin(32290)] = 108;
			rootCategory[PageConverter.PublishPlugin(31848)] = 109;
			rootCategory[PageConverter.PublishPlugin(33195)] = 110;
			rootCategory[PageConverter.PublishPlugin(31848)] = 111;
			rootCategory[PageConverter.PublishPlugin(31848)] = 112;
			rootCategory[PageConverter.PublishPlugin(31351)] = 113;
			rootCategory[PageConverter.PublishPlugin(30859)] = 114;
			rootCategory[PageConverter.PublishPlugin(31637)] = 115;
			rootCategory[PageConverter.PublishPlugin(31915)] = 116;
			rootCategory[PageConverter.PublishPlugin(31848)] = 117;
			rootCategory[PageConverter.PublishPlugin(31755)] = 118;
			rootCategory[PageConverter.PublishPlugin(32223)] = 119;
			rootCategory[PageConverter.PublishPlugin(32079)] = 120;
			rootCategory[PageConverter.PublishPlugin(32443)] = 121;
			rootCategory[PageConverter.PublishPlugin(33547)] = 122;
			rootCategory[PageConverter.PublishPlugin(31716)] = 123;
			rootCategory[PageConverter.PublishPlugin(32368)] = 124;
			rootCategory[PageConverter.PublishPlugin(31848)] = 125;
			rootCategory[PageConverter.PublishPlugin(33660)] = 126;
			rootCategory[PageConverter.PublishPlugin(33176)] = 127;
			rootCategory[PageConverter.PublishPlugin(31498)] = 128;
			rootCategory[PageConverter.PublishPlugin(31519)] = 129;
			rootCategory[PageConverter.PublishPlugin(31528)] = 130;
			rootCategory[PageConverter.PublishPlugin(31597)] = 131;
			rootCategory[PageConverter.PublishPlugin(31562)] = 132;
			rootCategory[PageConverter.PublishPlugin(32548)] = 133;
			rootCategory[PageConverter.PublishPlugin(31582)] = 134;
			rootCategory[PageConverter.PublishPlugin(32133)] = 135;
			rootCategory[PageConverter.PublishPlugin(32724)] = 136;
			rootCategory[PageConverter.PublishPlugin(32241)] = 137;
			rootCategory[PageConverter.PublishPlugin(31662)] = 138;
			rootCategory[PageConverter.PublishPlugin(32417)] = 139;
			rootCategory[PageConverter.PublishPlugin(30957)] = 140;
			rootCategory[PageConverter.PublishPlugin(32641)] = 141;
			rootCategory[PageConverter.PublishPlugin(32090)] = 142;
			rootCategory[PageConverter.PublishPlugin(32567)] = 143;
			rootCategory[PageConverter.PublishPlugin(32484)] = 144;
			rootCategory[PageConverter.PublishPlugin(32618)] = 145;
			rootCategory[PageConverter.PublishPlugin(32697)] = 146;
			rootCategory[PageConverter.PublishPlugin(32047)] = 147;
			rootCategory[PageConverter.PublishPlugin(32438)] = 148;
			rootCategory[PageConverter.PublishPlugin(31829)] = 149;
			rootCategory[PageConverter.PublishPlugin(31800)] = 150;
			rootCategory[PageConverter.PublishPlugin(32159)] = 151;
			rootCategory[PageConverter.PublishPlugin(32394)] = 152;
			rootCategory[PageConverter.PublishPlugin(32295)] = 153;
			rootCategory[PageConverter.PublishPlugin(31942)] = 154;
			rootCategory[PageConverter.PublishPlugin(32514)] = 155;
			rootCategory[PageConverter.PublishPlugin(32469)] = 156;
			rootCategory[PageConverter.PublishPlugin(32591)] = 157;
			rootCategory[PageConverter.PublishPlugin(32011)] = 158;
			rootCategory[PageConverter.PublishPlugin(32798)] = 159;
			rootCategory[PageConverter.PublishPlugin(32743)] = 160;
			rootCategory[PageConverter.PublishPlugin(32756)] = 161;
			rootCategory[PageConverter.PublishPlugin(32822)] = 162;
			rootCategory[PageConverter.PublishPlugin(32779)] = 163;
			rootCategory[PageConverter.PublishPlugin(32811)] = 164;
			rootCategory[PageConverter.PublishPlugin(32236)] = 165;
			rootCategory[PageConverter.PublishPlugin(32835)] = 166;
			rootCategory[PageConverter.PublishPlugin(32907)] = 167;
			rootCategory[PageConverter.PublishPlugin(32852)] = 168;
			rootCategory[PageConverter.PublishPlugin(32865)] = 169;
			rootCategory[PageConverter.PublishPlugin(32888)] = 170;
			rootCategory[PageConverter.PublishPlugin(32975)] = 171;
			rootCategory[PageConverter.PublishPlugin(32920)] = 172;
			rootCategory[PageConverter.PublishPlugin(32933)] = 173;
			rootCategory[PageConverter.PublishPlugin(32956)] = 174;
			rootCategory[PageConverter.PublishPlugin(32462)] = 175;
			rootCategory[PageConverter.PublishPlugin(32988)] = 176;
			rootCategory[PageConverter.PublishPlugin(33056)] = 177;
			rootCategory[PageConverter.PublishPlugin(33001)] = 178;
			rootCategory[PageConverter.PublishPlugin(33014)] = 179;
			rootCategory[PageConverter.PublishPlugin(33069)] = 180;
			rootCategory[PageConverter.PublishPlugin(33037)] = 181;
			rootCategory[PageConverter.PublishPlugin(32680)] = 182;
			rootCategory[PageConverter.PublishPlugin(32277)] = 183;
			rootCategory[PageConverter.PublishPlugin(33150)] = 184;
			rootCategory[PageConverter.PublishPlugin(33095)] = 185;
			rootCategory[PageConverter.PublishPlugin(33108)] = 186;
			rootCategory[PageConverter.PublishPlugin(33131)] = 187;
			rootCategory[PageConverter.PublishPlugin(33163)] = 188;
			rootCategory[PageConverter.PublishPlugin(32503)] = 189;
			rootCategory[PageConverter.PublishPlugin(32373)] = 190;
			rootCategory[PageConverter.PublishPlugin(33263)] = 191;
			rootCategory[PageConverter.PublishPlugin(33208)] = 192;
			rootCategory[PageConverter.PublishPlugin(33221)] = 193;
			rootCategory[PageConverter.PublishPlugin(33287)] = 194;
			rootCategory[PageConverter.PublishPlugin(33244)] = 195;
			rootCategory[PageConverter.PublishPlugin(33276)] = 196;
			rootCategory[PageConverter.PublishPlugin(32320)] = 197;
			rootCategory[PageConverter.PublishPlugin(33300)] = 198;
			rootCategory[PageConverter.PublishPlugin(33372)] = 199;
			rootCategory[PageConverter.PublishPlugin(33317)] = 200;
			rootCategory[PageConverter.PublishPlugin(33330)] = 201;
			rootCategory[PageConverter.PublishPlugin(33353)] = 202;
			rootCategory[PageConverter.PublishPlugin(33440)] = 203;
			rootCategory[PageConverter.PublishPlugin(33385)] = 204;
			rootCategory[PageConverter.PublishPlugin(33398)] = 205;
			rootCategory[PageConverter.PublishPlugin(33421)] = 206;
			rootCategory[PageConverter.PublishPlugin(32673)] = 207;
			rootCategory[PageConverter.PublishPlugin(33453)] = 208;
			rootCategory[PageConverter.PublishPlugin(33521)] = 209;
			rootCategory[PageConverter.PublishPlugin(33466)] = 210;
			rootCategory[PageConverter.PublishPlugin(33479)] = 211;
			rootCategory[PageConverter.PublishPlugin(33534)] = 212;
			rootCategory[PageConverter.PublishPlugin(33502)] = 213;
			rootCategory[PageConverter.PublishPlugin(32535)] = 214;
			rootCategory[PageConverter.PublishPlugin(32355)] = 215;
			rootCategory[PageConverter.PublishPlugin(33615)] = 216;
			rootCategory[PageConverter.PublishPlugin(33560)] = 217;
			rootCategory[PageConverter.PublishPlugin(33573)] = 218;
			rootCategory[PageConverter.PublishPlugin(33596)] = 219;
			rootCategory[PageConverter.PublishPlugin(33628)] = 220;
			rootCategory[PageConverter.PublishPlugin(32580)] = 221;
			rootCategory[PageConverter.PublishPlugin(33641)] = 222;
		}

		/// <summary>
		/// Exposes the encoding record array that DisconnectImage creates. It stays null until
		/// DisconnectImage has run on this instance.
		/// </summary>
		internal override OtfEncodingRecordTable[] ToggleOutline
		{
			get
			{
				return lockAvailable;
			}
		}

		/// <summary>
		/// Selects this instance's lookup tables for the font named by activeWindow. Each known
		/// canonical name pairs a name-to-index dictionary (previousData) with a per-index table
		/// (nodeHeader), and IncreaseTextFile later reads both. It ends by setting a unit bounding
		/// box and one Windows Unicode encoding record.
		/// </summary>
		internal void DisconnectImage(string activeWindow)
		{
			// The first character is always dropped before the name is normalised, so an empty
			// string throws here and a null string throws a NullReferenceException. Any name that
			// GenerateNetwork cannot match comes back as the first branch's key, so the first pair
			// of tables is the fallback.
			activeWindow = GenerateNetwork(activeWindow.Substring(1));

			// If none of the branches match, previousData and nodeHeader keep whatever values they
			// had before.
			if (activeWindow == PageConverter.PublishPlugin(42148))
			{
				this.previousData = fontCollection;
				this.nodeHeader = nextCategory;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42167))
			{
				this.previousData = captionLength;
				this.nodeHeader = nextLog;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42196))
			{
				this.previousData = namesPosition;
				this.nodeHeader = colorSet;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42239))
			{
				this.previousData = addressToken;
				this.nodeHeader = dataAvailable;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42274))
			{
				this.previousData = currentFont;
				this.nodeHeader = parentCancel;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42289))
			{
				this.previousData = versionCollection;
				this.nodeHeader = activeLine;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42314))
			{
				this.previousData = firstReason;
				this.nodeHeader = previousContainer;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42353))
			{
				this.previousData = rootCategory;
				this.nodeHeader = timer;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42384))
			{
				this.previousData = childOutput;
				this.nodeHeader = lineList;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42407))
			{
				this.previousData = keywordsSet;
				this.nodeHeader = wrapperHandle;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42428))
			{
				this.previousData = handlerPosition;
				this.nodeHeader = versionPosition;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42461))
			{
				this.previousData = valuesLength;
				this.nodeHeader = containerAvailable;
			}
			else if (activeWindow == PageConverter.PublishPlugin(41909))
			{
				// Only this branch and the next set IncreaseStream to 4 and store their own name
				// in UncheckToolbox; every other branch leaves those two properties unchanged.
				this.previousData = nodeList;
				this.nodeHeader = valuesDisposed;
				this.IncreaseStream = 4;
				this.UncheckToolbox = PageConverter.PublishPlugin(41909);
			}
			else if (activeWindow == PageConverter.PublishPlugin(41922))
			{
				this.previousData = nameInstance;
				this.nodeHeader = windowToken;
				this.IncreaseStream = 4;
				this.UncheckToolbox = PageConverter.PublishPlugin(41922);
			}

			// Every font gets the same unit box from 0,0 to 1,1, whichever branch ran above.
			this.handlerEnabled = new BoundingBox(0, 0, 1, 1);
			this.lockAvailable = new OtfEncodingRecordTable[1];
            // In the OpenType cmap scheme, platform 3 with encoding 1 is the Windows Unicode BMP
            // record. It is the only entry in the array that ToggleOutline returns.
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.UnicodeEqualValue;
            this.lockAvailable[0] = encodingRecord;
            // valuesPosition refers to the same record object held in the array, so a change made
            // through either one shows through the other.
            this.valuesPosition = encodingRecord;
		}

		/// <summary>
		/// Maps a few large code values to small single-byte codes and returns every other value
		/// unchanged. For example, 8216 becomes 145 and 8211 becomes 150.
		/// </summary>
		internal override int DeployTemplate(int activeWindow)
		{
			// adjust invalid mappings
			switch (activeWindow)
			{
				case 8216:
					{
						activeWindow = 145;
						break;
					}
				case 8217:
					{
						activeWindow = 146;
						break;
					}
				case 8220:
					{
						activeWindow = 147;
						break;
					}
				case 8221:
					{
						activeWindow = 148;
						break;
					}
				case 8211:
					{
						activeWindow = 150;
						break;
					}
				// 8218 and 8219 are listed but left as they are, so they return unchanged like any
				// value without a case.
				case 8218:
					{
						break;
					}
				case 8219:
					{
						break;
					}
			}

			return activeWindow;
		}

		/// <summary>
		/// Builds a new OptionsHelper around this instance for every call and hands the code to it,
		/// so no helper state carries over between calls. The double argument is not passed on.
		/// </summary>
		protected override GlyphDefinition CloneTeltanex(int activeWindow, double optionsAvailable)
		{
			OptionsHelper dashPattern = new OptionsHelper(this);
			return dashPattern.PublishPlugin(activeWindow);
		}

		/// <summary>
		/// Returns the per-glyph data for a character code, or null when the code is 256 or higher,
		/// has no name, or has a name that is not in the selected dictionary. It reads previousData
		/// and nodeHeader, so DisconnectImage must have run first on this instance.
		/// </summary>
		internal byte[] IncreaseTextFile(int activeWindow)
		{
			byte[] activeReason = null;

			// Only codes below 256 reach messageLength. Negative codes are not filtered out here
			// and go straight to the array index.
			if (activeWindow < 256)
			{
				string glyphName = null;
				// A null entry in messageLength marks a code with no glyph name, which leads to a
				// null result.
				glyphName = messageLength[activeWindow];
				if (glyphName != null)
				{
					int index = 0;

					// TryGetValue leaves index at 0 when the lookup fails, but that path returns
					// null without ever reading nodeHeader.
					if (this.previousData.TryGetValue(glyphName, out index))
					{
						activeReason = this.nodeHeader[index];
					}
				}
			}

			return activeReason;
		}

		/// <summary>
		/// Finds the first position in messageLength whose name equals activeWindow, using ordinal
		/// string equality.
		/// </summary>
		internal override int EditDevice(string activeWindow)
		{
			int index = 0;

			for (int i = 0; i < messageLength.Length; i++)
			{
				if (messageLength[i] == activeWindow)
				{
					index = i;
					break;
				}
			}

			// A name that is not found also returns 0, so a result of 0 cannot tell a miss apart
			// from a name stored at position 0.
			return index;
		}

		/// <summary>
		/// A static form of DisconnectImage's selection that pairs a per-index int table with its
		/// name-to-index dictionary. For each of the 256 codes it looks up optionsAvailable[i] and
		/// writes a triple of code, code and value. optionsAvailable must hold at least 256
		/// entries, or the loop throws.
		/// </summary>
		internal static int[] SortOutline(string activeWindow, string[] optionsAvailable)
		{
			// The defaults match the first branch, which is also where GenerateNetwork's fallback
			// name leads.
			int[] activeCategory = activePath;
			int[] sourceCache = null;

			System.Collections.Generic.Dictionary<string, int> activeFlags = ReferenceAttribute.fontCollection;

			// As in DisconnectImage, the first character is dropped without checking it, so an
			// empty name throws.
			activeWindow = GenerateNetwork(activeWindow.Substring(1));

			if (activeWindow == PageConverter.PublishPlugin(42148))
			{
				activeCategory = activePath;
				activeFlags = ReferenceAttribute.fontCollection;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42167))
			{
				activeCategory = generatorPosition;
				activeFlags = ReferenceAttribute.captionLength;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42196))
			{
				activeCategory = keywordsEnabled;
				activeFlags = ReferenceAttribute.namesPosition;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42239))
			{
				activeCategory = parentSession;
				activeFlags = ReferenceAttribute.addressToken;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42274))
			{
				activeCategory = lastUri;
				activeFlags = ReferenceAttribute.currentFont;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42289))
			{
				activeCategory = nodeLength;
				activeFlags = ReferenceAttribute.versionCollection;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42314))
			{
				activeCategory = nameList;
				activeFlags = ReferenceAttribute.firstReason;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42353))
			{
				activeCategory = filterInstance;
				activeFlags = ReferenceAttribute.rootCategory;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42384))
			{
				activeCategory = addressAvailable;
				activeFlags = ReferenceAttribute.childOutput;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42407))
			{
				activeCategory = outputInitialized;
				activeFlags = ReferenceAttribute.keywordsSet;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42428))
			{
				activeCategory = timerLength;
				activeFlags = ReferenceAttribute.handlerPosition;
			}
			else if (activeWindow == PageConverter.PublishPlugin(42461))
			{
				activeCategory = namesCache;
				activeFlags = ReferenceAttribute.valuesLength;
			}
			else if (activeWindow == PageConverter.PublishPlugin(41909))
			{
				activeCategory = nextAddress;
				activeFlags = ReferenceAttribute.nodeList;
			}
			else if (activeWindow == PageConverter.PublishPlugin(41922))
			{
				activeCategory = optionsID;
				activeFlags = ReferenceAttribute.nameInstance;
			}

			double activeOutput = 0d;

			// If the selected int table is null, no triples are built and the method returns null.
			if (activeCategory != null)
			{
				// Three ints per code for 256 codes gives 768 slots.
				sourceCache = new int[768];

				for (int i = 0; i < 256; i++)
				{
					activeOutput = 0;

					// A null name, or a name missing from the dictionary, leaves the value at 0
					// for that code.
					string glyphName = optionsAvailable[i];

					if (glyphName != null)
					{
						int index = 0;

						if (activeFlags.TryGetValue(glyphName, out index))
						{
							activeOutput = activeCategory[index];
						}
					}

					// Code i fills slots 3i to 3i+2. For example, code 65 writes 65, 65 and its
					// looked-up value into slots 195, 196 and 197. The value comes from an int
					// table, so casting it back from double loses nothing.
					sourceCache[3 * i] = i;
					sourceCache[3 * i + 1] = i;
					sourceCache[3 * i + 2] = (int)activeOutput;
				}
			}

			return sourceCache;
		}

		/// <summary>
		/// Tells whether a font name belongs to any row of lastHandler, after the same cleanup that
		/// GenerateNetwork applies. Unlike DisconnectImage, it removes the first character only
		/// when the name starts with the PublishPlugin(1) string.
		/// </summary>
		internal static bool FindImage(string activeWindow)
		{
			if (activeWindow.StartsWith(PageConverter.PublishPlugin(1)))
			{
				activeWindow = activeWindow.Substring(1);
			}

			// Every occurrence of this substring is removed before matching, not just a leading or
			// trailing one.
			activeWindow = activeWindow.Replace(PageConverter.PublishPlugin(30650), "");

			// Array.IndexOf compares each element with string equality, so the match is exact and
			// case-sensitive.
			for (int i = 0; i < lastHandler.Length; i++)
			{
				if (System.Array.IndexOf(lastHandler[i], activeWindow) != -1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Maps a name to the first element of the first lastHandler row that contains it. Names
		/// that no row contains map to the PublishPlugin(42148) key, so callers always get a name
		/// that their first branch or a later branch handles. The value that activeReason starts
		/// with is always replaced before the return.
		/// </summary>
		internal static string GenerateNetwork(string activeWindow)
		{
			string activeReason = activeWindow;

			// The same substring removal as in FindImage, so both methods agree on which names are
			// known.
			activeWindow = activeWindow.Replace(PageConverter.PublishPlugin(30650), "");

			bool activeFlag = false;

			for (int i = 0; i < lastHandler.Length; i++)
			{
				if (System.Array.IndexOf(lastHandler[i], activeWindow) != -1)
				{
					// Element 0 of a row serves as the canonical name for every alias in that row.
					// Since rows are scanned in order, a name that appears in several rows takes
					// the first one.
					activeReason = lastHandler[i][0];
					activeFlag = true;
					break;
				}
			}

			if (!activeFlag)
			{
				// This key is the one the first branch in DisconnectImage and SortOutline tests
				// for, which makes that table pair the default.
				activeReason = PageConverter.PublishPlugin(42148);
			}

			return activeReason;
		}
	}
}
