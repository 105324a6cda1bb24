/*
 * Selects one of several name-to-index dictionaries and its matching table by a normalized name,
 * then uses that pair to turn character codes into table entries. ShowDomain fills the static
 * dictionary optionsDisposed, which is one of the selectable dictionaries. SplitMemory normalizes
 * the name through FormatToolbox, stores the chosen dictionary and table in lineInitialized and
 * generatorEnabled, and builds a one-entry encoding record. UnregisterResource reads that stored
 * pair, so SplitMemory has to run first. TestToolbox makes the same choice statically but pairs
 * each dictionary with an int array and returns a flat table for codes 0 to 255.
 */
#pragma warning disable 1591

namespace MivaFen.Render.Win
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Utils;

	internal partial class MenuService : WindowTree
	{
		/// <summary>
		/// Builds a fresh dictionary from strings to indexes 0 through 222 and replaces the static
		/// optionsDisposed on every call. Keys are set with the indexer, so a repeated key keeps
		/// the last value written. RebuildEmulator(31188) is written seven times and ends mapped to
		/// 125. RebuildEmulator(30276) is written twice and ends mapped to 140. The dictionary
		/// therefore holds at most 216 distinct keys, even though 223 values are assigned.
		/// </summary>
		private static void ShowDomain()
		{
			optionsDisposed = new Dictionary<string, int>();
			optionsDisposed[BuilderDesigner.RebuildEmulator(30069)] = 0;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30080)] = 1;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30093)] = 2;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30110)] = 3;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30131)] = 4;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30144)] = 5;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30159)] = 6;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30954)] = 7;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30199)] = 8;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30218)] = 9;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30239)] = 10;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30256)] = 11;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30265)] = 12;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30276)] = 13;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30289)] = 14;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30302)] = 15;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30313)] = 16;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30322)] = 17;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30329)] = 18;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30336)] = 19;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30347)] = 20;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30356)] = 21;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30365)] = 22;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30372)] = 23;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30383)] = 24;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30394)] = 25;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30403)] = 26;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30414)] = 27;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30433)] = 28;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30442)] = 29;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30453)] = 30;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30468)] = 31;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30485)] = 32;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30490)] = 33;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30493)] = 34;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30496)] = 35;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30499)] = 36;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30502)] = 37;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30505)] = 38;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30508)] = 39;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30511)] = 40;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30514)] = 41;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30517)] = 42;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30520)] = 43;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30523)] = 44;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30526)] = 45;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30529)] = 46;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30532)] = 47;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30535)] = 48;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30538)] = 49;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30541)] = 50;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30544)] = 51;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30547)] = 52;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30550)] = 53;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30553)] = 54;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30556)] = 55;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30559)] = 56;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30562)] = 57;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30565)] = 58;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30568)] = 59;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30591)] = 60;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30610)] = 61;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30635)] = 62;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30658)] = 63;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31376)] = 64;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30698)] = 65;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30701)] = 66;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30704)] = 67;
			optionsDisposed[BuilderDesigner.RebuildEmulator(28812)] = 68;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30707)] = 69;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30710)] = 70;
			optionsDisposed[BuilderDesigner.RebuildEmulator(29210)] = 71;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30713)] = 72;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30716)] = 73;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30719)] = 74;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30722)] = 75;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30725)] = 76;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30728)] = 77;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30731)] = 78;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30734)] = 79;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30737)] = 80;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30740)] = 81;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30743)] = 82;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30746)] = 83;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30749)] = 84;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30752)] = 85;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30755)] = 86;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30758)] = 87;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30761)] = 88;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30764)] = 89;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30767)] = 90;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30770)] = 91;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30789)] = 92;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30796)] = 93;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30817)] = 94;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31188)] = 95;
			optionsDisposed[BuilderDesigner.RebuildEmulator(37162)] = 96;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31188)] = 97;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31201)] = 98;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30909)] = 99;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31230)] = 100;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31311)] = 101;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31108)] = 102;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31121)] = 103;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31398)] = 104;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31328)] = 105;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32422)] = 106;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31029)] = 107;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31630)] = 108;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31188)] = 109;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32535)] = 110;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31188)] = 111;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31188)] = 112;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30679)] = 113;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30178)] = 114;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30977)] = 115;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31255)] = 116;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31188)] = 117;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31095)] = 118;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31563)] = 119;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31419)] = 120;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31783)] = 121;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32887)] = 122;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31056)] = 123;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31708)] = 124;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31188)] = 125;
			optionsDisposed[BuilderDesigner.RebuildEmulator(33000)] = 126;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32516)] = 127;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30838)] = 128;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30859)] = 129;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30868)] = 130;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30937)] = 131;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30902)] = 132;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31888)] = 133;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30922)] = 134;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31473)] = 135;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32064)] = 136;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31581)] = 137;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31002)] = 138;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31757)] = 139;
			optionsDisposed[BuilderDesigner.RebuildEmulator(30276)] = 140;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31981)] = 141;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31430)] = 142;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31907)] = 143;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31824)] = 144;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31958)] = 145;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32037)] = 146;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31387)] = 147;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31778)] = 148;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31169)] = 149;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31140)] = 150;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31499)] = 151;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31734)] = 152;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31635)] = 153;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31282)] = 154;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31854)] = 155;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31809)] = 156;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31931)] = 157;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31351)] = 158;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32138)] = 159;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32083)] = 160;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32096)] = 161;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32162)] = 162;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32119)] = 163;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32151)] = 164;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31576)] = 165;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32175)] = 166;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32247)] = 167;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32192)] = 168;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32205)] = 169;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32228)] = 170;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32315)] = 171;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32260)] = 172;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32273)] = 173;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32296)] = 174;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31802)] = 175;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32328)] = 176;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32396)] = 177;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32341)] = 178;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32354)] = 179;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32409)] = 180;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32377)] = 181;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32020)] = 182;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31617)] = 183;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32490)] = 184;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32435)] = 185;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32448)] = 186;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32471)] = 187;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32503)] = 188;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31843)] = 189;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31713)] = 190;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32603)] = 191;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32548)] = 192;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32561)] = 193;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32627)] = 194;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32584)] = 195;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32616)] = 196;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31660)] = 197;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32640)] = 198;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32712)] = 199;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32657)] = 200;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32670)] = 201;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32693)] = 202;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32780)] = 203;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32725)] = 204;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32738)] = 205;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32761)] = 206;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32013)] = 207;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32793)] = 208;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32861)] = 209;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32806)] = 210;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32819)] = 211;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32874)] = 212;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32842)] = 213;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31875)] = 214;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31695)] = 215;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32955)] = 216;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32900)] = 217;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32913)] = 218;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32936)] = 219;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32968)] = 220;
			optionsDisposed[BuilderDesigner.RebuildEmulator(31920)] = 221;
			optionsDisposed[BuilderDesigner.RebuildEmulator(32981)] = 222;
		}

		#region Methods

		/// <summary>
		/// Drops the first character of the name, then maps it to a group head through
		/// FormatToolbox. Each branch stores one dictionary in lineInitialized and its parallel
		/// table in generatorEnabled. UnregisterResource later reads this pair. A null name throws
		/// from Substring, and so does an empty one. A name matching no branch leaves both fields
		/// as they were.
		/// </summary>
		internal void SplitMemory(string previousMessage)
		{
			previousMessage = FormatToolbox(previousMessage.Substring(1));
			// FormatToolbox returns RebuildEmulator(41684) when it finds no group, so this is the
			// same value an unknown name falls back to.
			if (previousMessage == BuilderDesigner.RebuildEmulator(41684))
			{
				lineInitialized = rootPath;
				generatorEnabled = urlDisposed;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41703))
			{
				lineInitialized = valuesAvailable;
				generatorEnabled = firstGenerator;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41732))
			{
				lineInitialized = nextUrl;
				generatorEnabled = generatorHandle;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41775))
			{
				lineInitialized = cancelInstance;
				generatorEnabled = keywordsCollection;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41810))
			{
				lineInitialized = timerCollection;
				generatorEnabled = previousOptions;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41825))
			{
				lineInitialized = syncObjectEnabled;
				generatorEnabled = firstCaption;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41850))
			{
				lineInitialized = colorEnabled;
				generatorEnabled = filterList;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41889))
			{
				lineInitialized = optionsDisposed;
				generatorEnabled = colorInstance;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41920))
			{
				lineInitialized = userDataMap;
				generatorEnabled = uriList;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41943))
			{
				lineInitialized = addressID;
				generatorEnabled = userDataDisposed;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41964))
			{
				lineInitialized = queryCache;
				generatorEnabled = activeData;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41997))
			{
				lineInitialized = urlCollection;
				generatorEnabled = outputDisposed;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41249))
			{
				// Only this branch and the next also set FormatPane to 4 and AddStore to the
				// matched name. The other branches leave those two members unchanged.
				lineInitialized = handler;
				generatorEnabled = lineCount;

				FormatPane = 4;
				AddStore = BuilderDesigner.RebuildEmulator(41249);
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41262))
			{
				lineInitialized = idEnabled;
				generatorEnabled = parentPath;
				FormatPane = 4;
				AddStore = BuilderDesigner.RebuildEmulator(41262);
			}
			// The steps from here run for every name, matched or not. They reset the box to the
			// unit square and rebuild the encoding record array that InsertSelection returns.
			previousSession = new BoundingBox(0, 0, 1, 1);
			timerDisposed = new OtfEncodingRecordTable[1];
			// Platform 3 with encoding 1 is the Windows Unicode BMP pair in the OpenType cmap
			// table.
			var encodingRecord = new OtfEncodingRecordTable();
			encodingRecord.PlatformID = 3;
			encodingRecord.EncodingID = 1;
			encodingRecord.Encoding = (PdfFontEncoding)2;
			timerDisposed[0] = encodingRecord;
			// The same record object is kept both in the one-element array and in
			// previousContainer, so a change through either reference shows in both.
			previousContainer = encodingRecord;
		}

		/// <summary>
		/// Maps five Unicode code points to single-byte codes: U+2018 and U+2019 (single curly
		/// quotes) to 145 and 146, U+201C and U+201D (double curly quotes) to 147 and 148, and
		/// U+2013 (en dash) to 150. Every other value is returned unchanged. For example, 8220
		/// becomes 147, while 65 stays 65.
		/// </summary>
		internal override int OpenNode(int previousMessage)
		{
			switch (previousMessage)
			{
				case 8216:
					previousMessage = 145;
					break;
				case 8217:
					previousMessage = 146;
					break;
				case 8220:
					previousMessage = 147;
					break;
				case 8221:
					previousMessage = 148;
					break;
				case 8211:
					previousMessage = 150;
					break;
			}
			return previousMessage;
		}
		  
		/// <summary>
		/// Creates a new TextFileInfo bound to this service on each call and lets it build the
		/// glyph from the code and the path.
		/// </summary>
		protected override GlyphDefinition BatchBuildComponent(int previousMessage, double wrapperInitialized, ExtensibleGraphicPath fontCollection)
		{
			TextFileInfo ret = new TextFileInfo(this);
			return ret.RebuildEmulator(previousMessage, fontCollection);
		}
		  
		/// <summary>
		/// Resolves a code in two lookups. optionsInstance turns the code into a name,
		/// lineInitialized turns the name into an index, and that index selects the entry in
		/// generatorEnabled. It returns null for codes of 256 or more, for an empty name slot, and
		/// for a name missing from the dictionary. The code is used directly as an array index, so
		/// it must also be non-negative and inside optionsInstance.
		/// </summary>
		internal byte[] UnregisterResource(int previousMessage)
		{
			byte[] eventInfo = null;
			if (previousMessage < 256)
			{
				string glyphName = null;
				glyphName = optionsInstance[previousMessage];
				if (glyphName != null)
				{
					int encodingGlyphIndex = 0;
					// lineInitialized must already have been set by SplitMemory, because this call
					// reads it without a null check.
					if (lineInitialized.TryGetValue(glyphName, out encodingGlyphIndex))
					{
						eventInfo = generatorEnabled[encodingGlyphIndex];
					}
				}
			}
			return eventInfo;
		}

		/// <summary>
		/// Linear search that returns the index of the first slot whose name equals the given one.
		/// For example, if slot 65 is the first to hold the name, it returns 65. String equality
		/// here is by value, so a null name matches the first null slot.
		/// </summary>
		internal override int SplitStream(string previousMessage)
		{
			int retMessage = 0; //.notdef

			for (int i = 0; i < optionsInstance.Length; i++)
			{
				if (optionsInstance[i] == previousMessage)
				{
					retMessage = i;
					break;
				}
			}
			return retMessage;
		}
		  
		/// <summary>
		/// Static counterpart of SplitMemory. It chooses an int array and a dictionary by the
		/// normalized name without touching instance fields. The starting values equal the first
		/// branch, so they still apply if no branch matches. The string array must hold at least
		/// 256 entries, because every index from 0 to 255 is read.
		/// </summary>
		internal static int[] TestToolbox(string previousMessage, string[] wrapperInitialized)
		{
			int[] pBuffer = nextLine;
			int[] targetGlyphIDs = null;
			var pDictBuffer = rootPath;

			// The first character is removed before normalizing, as in SplitMemory, so a null name
			// or an empty one throws here.
			previousMessage = FormatToolbox(previousMessage.Substring(1));
			if (previousMessage == BuilderDesigner.RebuildEmulator(41684))
			{
				pBuffer = nextLine;
				pDictBuffer = rootPath;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41703))
			{
				pBuffer = currentUri;
				pDictBuffer = valuesAvailable;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41732))
			{
				pBuffer = nameMap;
				pDictBuffer = nextUrl;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41775))
			{
				pBuffer = fontEnabled;
				pDictBuffer = cancelInstance;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41810))
			{
				pBuffer = namesLength;
				pDictBuffer = timerCollection;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41825))
			{
				pBuffer = optionsPosition;
				pDictBuffer = syncObjectEnabled;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41850))
			{
				pBuffer = wrapperID;
				pDictBuffer = colorEnabled;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41889))
			{
				pBuffer = namesCollection;
				pDictBuffer = optionsDisposed;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41920))
			{
				pBuffer = parentId;
				pDictBuffer = userDataMap;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41943))
			{
				pBuffer = timerInstance;
				pDictBuffer = addressID;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41964))
			{
				pBuffer = childPropStore;
				pDictBuffer = queryCache;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41997))
			{
				pBuffer = activeFont;
				pDictBuffer = urlCollection;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41249))
			{
				pBuffer = filterPosition;
				pDictBuffer = handler;
			}
			else if (previousMessage == BuilderDesigner.RebuildEmulator(41262))
			{
				pBuffer = filterEnabled;
				pDictBuffer = idEnabled;
			}
			double generationFailed = 0;

			// If the chosen int array is null, the method returns null rather than a table.
			if (pBuffer != null)
			{
				// Holds three ints for each of the 256 codes, stored at 3*i, 3*i+1 and 3*i+2.
				targetGlyphIDs = new int[768];
				for (int i = 0; i < 256; i++)
				{
					// Reset for each code, so a code with no name, or with a name missing from the
					// dictionary, gets 0 in its third slot.
					generationFailed = 0;
					string pKey = wrapperInitialized[i];
					if (pKey != null)
					{
						int pValue = 0;
						if (pDictBuffer.TryGetValue(pKey, out pValue))
						{
							generationFailed = pBuffer[pValue];
						}
					}
					targetGlyphIDs[3 * i] = i; //Input
					targetGlyphIDs[3 * i + 1] = i; //Char
					// Worked example: code 65 whose name maps to index 34, with pBuffer[34] = 667,
					// fills slots 195, 196 and 197 with 65, 65 and 667. The value comes from an
					// int array, so the cast back from double keeps it exactly.
					targetGlyphIDs[3 * i + 2] = (int)generationFailed;
				} //for i
			} //if pBuffer != null
			return targetGlyphIDs;
		}
		  
		/// <summary>
		/// Reports whether a name belongs to any alias group in node. One leading character is
		/// removed only when the name starts with RebuildEmulator(42025) is not involved here; the
		/// strip depends on RebuildEmulator(42022). Every occurrence of RebuildEmulator(42025) is
		/// then removed before matching. A null name throws at StartsWith.
		/// </summary>
		internal static bool ConnectComponent(string previousMessage)
		{
			if (previousMessage.StartsWith(BuilderDesigner.RebuildEmulator(42022)))
			{
				// Only one character is removed, whatever the length of the prefix string tested
				// above.
				previousMessage = previousMessage.Substring(1);
			}
			previousMessage = previousMessage.Replace(BuilderDesigner.RebuildEmulator(42025), "");
			for (int i = 0; i < node.Length; i++)
			{
				// Array.IndexOf compares with string equality, so the match is exact and
				// case-sensitive.
				if (System.Array.IndexOf(node[i], previousMessage) != -1)
				{
					return true;
				}
			} //for
			return false;
		}

		/// <summary>
		/// Normalizes a name to the first entry of the first node group that contains it, after
		/// removing every RebuildEmulator(42025) from the input. The group head is returned as
		/// stored, not the stripped input. Unlike ConnectComponent, no leading character is removed
		/// here, so callers strip it themselves.
		/// </summary>
		internal static string FormatToolbox(string previousMessage)
		{
			string ret = previousMessage;
			previousMessage = previousMessage.Replace(BuilderDesigner.RebuildEmulator(42025), "");
			bool found = false;
			for (int i = 0; i < node.Length; i++)
			{
				if (System.Array.IndexOf(node[i], previousMessage) != -1)
				{
					// If the name appears in more than one group, the earliest group wins because
					// the loop breaks here.
					ret = node[i][0];
					found = true;
					break;
				}
			} //for
			// Any name found in no group becomes RebuildEmulator(41684). The result is therefore
			// always either a group head or that value, never the caller's input.
			if (!found)
			{
				ret = BuilderDesigner.RebuildEmulator(41684);
			}
			return ret;
		}

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Returns the array field itself, not a copy, so changes callers make to its elements are
		/// visible to this service. SplitMemory replaces it with a new one-element array on every
		/// call.
		/// </summary>
		internal override OtfEncodingRecordTable[] InsertSelection
		{
			get
			{
				return timerDisposed;
			}
		}
		  
		#endregion //Properties
	} //MenuService
} //MivaFen.Render.Win

#pragma warning restore 1591
