/*
 * Selects lookup tables by a name and answers code, name and width queries against them. A name
 * given to SaveDisk or DisposeXmlFile loses its first character and is normalized by
 * UncheckProject against the name groups in nextNode. The result picks one of fourteen table
 * pairs, and names that match no group fall back to the first pair. SaveDisk stores the chosen
 * name-to-index dictionary and indexed byte data on the instance, and UncheckCondition reads them
 * through the cancelLength slot table, so SaveDisk must run before those lookups can succeed.
 * DisposeXmlFile makes the same choice statically and returns width triples; SortLine fills
 * pathLength, one of the dictionaries that can be chosen.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class AddinProvider : ToolbarSettings
	{
		/// <summary>
		/// Replaces pathLength with a new dictionary that maps names to positions 0 through 222,
		/// the positions used to index the data paired with pathLength. Assigning through the
		/// indexer replaces an existing key instead of throwing, so when two lines produce the same
		/// name the later position wins.
		/// </summary>
		private static void SortLine()
		{
			pathLength = new Dictionary<string, int>();
			pathLength[TemplateDesigner.OpenNode(30922)] = 0;
			pathLength[TemplateDesigner.OpenNode(30933)] = 1;
			pathLength[TemplateDesigner.OpenNode(30946)] = 2;
			pathLength[TemplateDesigner.OpenNode(30963)] = 3;
			pathLength[TemplateDesigner.OpenNode(30984)] = 4;
			pathLength[TemplateDesigner.OpenNode(30997)] = 5;
			pathLength[TemplateDesigner.OpenNode(31012)] = 6;
			pathLength[TemplateDesigner.OpenNode(31807)] = 7;
			pathLength[TemplateDesigner.OpenNode(31052)] = 8;
			pathLength[TemplateDesigner.OpenNode(31071)] = 9;
			pathLength[TemplateDesigner.OpenNode(31092)] = 10;
			pathLength[TemplateDesigner.OpenNode(31109)] = 11;
			pathLength[TemplateDesigner.OpenNode(31118)] = 12;
			pathLength[TemplateDesigner.OpenNode(31129)] = 13;
			pathLength[TemplateDesigner.OpenNode(31142)] = 14;
			pathLength[TemplateDesigner.OpenNode(31155)] = 15;
			pathLength[TemplateDesigner.OpenNode(31166)] = 16;
			pathLength[TemplateDesigner.OpenNode(31175)] = 17;
			pathLength[TemplateDesigner.OpenNode(31182)] = 18;
			pathLength[TemplateDesigner.OpenNode(31189)] = 19;
			pathLength[TemplateDesigner.OpenNode(31200)] = 20;
			pathLength[TemplateDesigner.OpenNode(31209)] = 21;
			pathLength[TemplateDesigner.OpenNode(31218)] = 22;
			pathLength[TemplateDesigner.OpenNode(31225)] = 23;
			pathLength[TemplateDesigner.OpenNode(31236)] = 24;
			pathLength[TemplateDesigner.OpenNode(31247)] = 25;
			pathLength[TemplateDesigner.OpenNode(31256)] = 26;
			pathLength[TemplateDesigner.OpenNode(31267)] = 27;
			pathLength[TemplateDesigner.OpenNode(31286)] = 28;
			pathLength[TemplateDesigner.OpenNode(31295)] = 29;
			pathLength[TemplateDesigner.OpenNode(31306)] = 30;
			pathLength[TemplateDesigner.OpenNode(31321)] = 31;
			pathLength[TemplateDesigner.OpenNode(31338)] = 32;
			pathLength[TemplateDesigner.OpenNode(31343)] = 33;
			pathLength[TemplateDesigner.OpenNode(31346)] = 34;
			pathLength[TemplateDesigner.OpenNode(31349)] = 35;
			pathLength[TemplateDesigner.OpenNode(31352)] = 36;
			pathLength[TemplateDesigner.OpenNode(31355)] = 37;
			pathLength[TemplateDesigner.OpenNode(31358)] = 38;
			pathLength[TemplateDesigner.OpenNode(31361)] = 39;
			pathLength[TemplateDesigner.OpenNode(166)] = 40;
			pathLength[TemplateDesigner.OpenNode(31364)] = 41;
			pathLength[TemplateDesigner.OpenNode(31367)] = 42;
			pathLength[TemplateDesigner.OpenNode(31370)] = 43;
			pathLength[TemplateDesigner.OpenNode(31373)] = 44;
			pathLength[TemplateDesigner.OpenNode(31376)] = 45;
			pathLength[TemplateDesigner.OpenNode(31379)] = 46;
			pathLength[TemplateDesigner.OpenNode(31382)] = 47;
			pathLength[TemplateDesigner.OpenNode(31385)] = 48;
			pathLength[TemplateDesigner.OpenNode(31388)] = 49;
			pathLength[TemplateDesigner.OpenNode(31391)] = 50;
			pathLength[TemplateDesigner.OpenNode(31394)] = 51;
			pathLength[TemplateDesigner.OpenNode(31397)] = 52;
			pathLength[TemplateDesigner.OpenNode(31400)] = 53;
			pathLength[TemplateDesigner.OpenNode(163)] = 54;
			pathLength[TemplateDesigner.OpenNode(31403)] = 55;
			pathLength[TemplateDesigner.OpenNode(31406)] = 56;
			pathLength[TemplateDesigner.OpenNode(31409)] = 57;
			pathLength[TemplateDesigner.OpenNode(31412)] = 58;
			pathLength[TemplateDesigner.OpenNode(31415)] = 59;
			pathLength[TemplateDesigner.OpenNode(31438)] = 60;
			pathLength[TemplateDesigner.OpenNode(31457)] = 61;
			pathLength[TemplateDesigner.OpenNode(31482)] = 62;
			pathLength[TemplateDesigner.OpenNode(31505)] = 63;
			pathLength[TemplateDesigner.OpenNode(32229)] = 64;
			pathLength[TemplateDesigner.OpenNode(31545)] = 65;
			pathLength[TemplateDesigner.OpenNode(31548)] = 66;
			pathLength[TemplateDesigner.OpenNode(31551)] = 67;
			pathLength[TemplateDesigner.OpenNode(31554)] = 68;
			pathLength[TemplateDesigner.OpenNode(31557)] = 69;
			pathLength[TemplateDesigner.OpenNode(31560)] = 70;
			pathLength[TemplateDesigner.OpenNode(31563)] = 71;
			pathLength[TemplateDesigner.OpenNode(31566)] = 72;
			pathLength[TemplateDesigner.OpenNode(31569)] = 73;
			pathLength[TemplateDesigner.OpenNode(31572)] = 74;
			pathLength[TemplateDesigner.OpenNode(31575)] = 75;
			pathLength[TemplateDesigner.OpenNode(31578)] = 76;
			pathLength[TemplateDesigner.OpenNode(31581)] = 77;
			pathLength[TemplateDesigner.OpenNode(31584)] = 78;
			pathLength[TemplateDesigner.OpenNode(31587)] = 79;
			pathLength[TemplateDesigner.OpenNode(31590)] = 80;
			pathLength[TemplateDesigner.OpenNode(31593)] = 81;
			pathLength[TemplateDesigner.OpenNode(31596)] = 82;
			pathLength[TemplateDesigner.OpenNode(31599)] = 83;
			pathLength[TemplateDesigner.OpenNode(31602)] = 84;
			pathLength[TemplateDesigner.OpenNode(31605)] = 85;
			pathLength[TemplateDesigner.OpenNode(31608)] = 86;
			pathLength[TemplateDesigner.OpenNode(31611)] = 87;
			pathLength[TemplateDesigner.OpenNode(31614)] = 88;
			pathLength[TemplateDesigner.OpenNode(31617)] = 89;
			pathLength[TemplateDesigner.OpenNode(31620)] = 90;
			pathLength[TemplateDesigner.OpenNode(31623)] = 91;
			pathLength[TemplateDesigner.OpenNode(31642)] = 92;
			pathLength[TemplateDesigner.OpenNode(31649)] = 93;
			pathLength[TemplateDesigner.OpenNode(31670)] = 94;
			pathLength[TemplateDesigner.OpenNode(32041)] = 95;
			// The argument 32041 is passed on several lines (95, 97, 109, 111, 112, 117 and 125);
			// since the last assignment wins, the name it produces ends up mapped to 125.
			pathLength[TemplateDesigner.OpenNode(38015)] = 96;
			pathLength[TemplateDesigner.OpenNode(32041)] = 97;
			pathLength[TemplateDesigner.OpenNode(32054)] = 98;
			pathLength[TemplateDesigner.OpenNode(31762)] = 99;
			pathLength[TemplateDesigner.OpenNode(32083)] = 100;
			pathLength[TemplateDesigner.OpenNode(32164)] = 101;
			pathLength[TemplateDesigner.OpenNode(31961)] = 102;
			pathLength[TemplateDesigner.OpenNode(31974)] = 103;
			pathLength[TemplateDesigner.OpenNode(32251)] = 104;
			pathLength[TemplateDesigner.OpenNode(32181)] = 105;
			pathLength[TemplateDesigner.OpenNode(33275)] = 106;
			pathLength[TemplateDesigner.OpenNode(31882)] = 107;
			pathLength[TemplateDesigner.OpenNode(32483)] = 108;
			pathLength[TemplateDesigner.OpenNode(32041)] = 109;
			pathLength[TemplateDesigner.OpenNode(33388)] = 110;
			pathLength[TemplateDesigner.OpenNode(32041)] = 111;
			pathLength[TemplateDesigner.OpenNode(32041)] = 112;
			pathLength[TemplateDesigner.OpenNode(31526)] = 113;
			pathLength[TemplateDesigner.OpenNode(31031)] = 114;
			pathLength[TemplateDesigner.OpenNode(31830)] = 115;
			pathLength[TemplateDesigner.OpenNode(32108)] = 116;
			pathLength[TemplateDesigner.OpenNode(32041)] = 117;
			pathLength[TemplateDesigner.OpenNode(31948)] = 118;
			pathLength[TemplateDesigner.OpenNode(32416)] = 119;
			pathLength[TemplateDesigner.OpenNode(32272)] = 120;
			pathLength[TemplateDesigner.OpenNode(32636)] = 121;
			pathLength[TemplateDesigner.OpenNode(33740)] = 122;
			pathLength[TemplateDesigner.OpenNode(31909)] = 123;
			pathLength[TemplateDesigner.OpenNode(32561)] = 124;
			pathLength[TemplateDesigner.OpenNode(32041)] = 125;
			pathLength[TemplateDesigner.OpenNode(33853)] = 126;
			pathLength[TemplateDesigner.OpenNode(33369)] = 127;
			pathLength[TemplateDesigner.OpenNode(31691)] = 128;
			pathLength[TemplateDesigner.OpenNode(31712)] = 129;
			pathLength[TemplateDesigner.OpenNode(31721)] = 130;
			pathLength[TemplateDesigner.OpenNode(31790)] = 131;
			pathLength[TemplateDesigner.OpenNode(31755)] = 132;
			pathLength[TemplateDesigner.OpenNode(32741)] = 133;
			pathLength[TemplateDesigner.OpenNode(31775)] = 134;
			pathLength[TemplateDesigner.OpenNode(32326)] = 135;
			pathLength[TemplateDesigner.OpenNode(32917)] = 136;
			pathLength[TemplateDesigner.OpenNode(32434)] = 137;
			pathLength[TemplateDesigner.OpenNode(31855)] = 138;
			pathLength[TemplateDesigner.OpenNode(32610)] = 139;
			// The argument 31129 was already used for position 13, so the name it produces is
			// remapped here to 140.
			pathLength[TemplateDesigner.OpenNode(31129)] = 140;
			pathLength[TemplateDesigner.OpenNode(32834)] = 141;
			pathLength[TemplateDesigner.OpenNode(32283)] = 142;
			pathLength[TemplateDesigner.OpenNode(32760)] = 143;
			pathLength[TemplateDesigner.OpenNode(32677)] = 144;
			pathLength[TemplateDesigner.OpenNode(32811)] = 145;
			pathLength[TemplateDesigner.OpenNode(32890)] = 146;
			pathLength[TemplateDesigner.OpenNode(32240)] = 147;
			pathLength[TemplateDesigner.OpenNode(32631)] = 148;
			pathLength[TemplateDesigner.OpenNode(32022)] = 149;
			pathLength[TemplateDesigner.OpenNode(31993)] = 150;
			pathLength[TemplateDesigner.OpenNode(32352)] = 151;
			pathLength[TemplateDesigner.OpenNode(32587)] = 152;
			pathLength[TemplateDesigner.OpenNode(32488)] = 153;
			pathLength[TemplateDesigner.OpenNode(32135)] = 154;
			pathLength[TemplateDesigner.OpenNode(32707)] = 155;
			pathLength[TemplateDesigner.OpenNode(32662)] = 156;
			pathLength[TemplateDesigner.OpenNode(32784)] = 157;
			pathLength[TemplateDesigner.OpenNode(32204)] = 158;
			pathLength[TemplateDesigner.OpenNode(32991)] = 159;
			pathLength[TemplateDesigner.OpenNode(32936)] = 160;
			pathLength[TemplateDesigner.OpenNode(32949)] = 161;
			pathLength[TemplateDesigner.OpenNode(33015)] = 162;
			pathLength[TemplateDesigner.OpenNode(32972)] = 163;
			pathLength[TemplateDesigner.OpenNode(33004)] = 164;
			pathLength[TemplateDesigner.OpenNode(32429)] = 165;
			pathLength[TemplateDesigner.OpenNode(33028)] = 166;
			pathLength[TemplateDesigner.OpenNode(33100)] = 167;
			pathLength[TemplateDesigner.OpenNode(33045)] = 168;
			pathLength[TemplateDesigner.OpenNode(33058)] = 169;
			pathLength[TemplateDesigner.OpenNode(33081)] = 170;
			pathLength[TemplateDesigner.OpenNode(33168)] = 171;
			pathLength[TemplateDesigner.OpenNode(33113)] = 172;
			pathLength[TemplateDesigner.OpenNode(33126)] = 173;
			pathLength[TemplateDesigner.OpenNode(33149)] = 174;
			pathLength[TemplateDesigner.OpenNode(32655)] = 175;
			pathLength[TemplateDesigner.OpenNode(33181)] = 176;
			pathLength[TemplateDesigner.OpenNode(33249)] = 177;
			pathLength[TemplateDesigner.OpenNode(33194)] = 178;
			pathLength[TemplateDesigner.OpenNode(33207)] = 179;
			pathLength[TemplateDesigner.OpenNode(33262)] = 180;
			pathLength[TemplateDesigner.OpenNode(33230)] = 181;
			pathLength[TemplateDesigner.OpenNode(32873)] = 182;
			pathLength[TemplateDesigner.OpenNode(32470)] = 183;
			pathLength[TemplateDesigner.OpenNode(33343)] = 184;
			pathLength[TemplateDesigner.OpenNode(33288)] = 185;
			pathLength[TemplateDesigner.OpenNode(33301)] = 186;
			pathLength[TemplateDesigner.OpenNode(33324)] = 187;
			pathLength[TemplateDesigner.OpenNode(33356)] = 188;
			pathLength[TemplateDesigner.OpenNode(32696)] = 189;
			pathLength[TemplateDesigner.OpenNode(32566)] = 190;
			pathLength[TemplateDesigner.OpenNode(33456)] = 191;
			pathLength[TemplateDesigner.OpenNode(33401)] = 192;
			pathLength[TemplateDesigner.OpenNode(33414)] = 193;
			pathLength[TemplateDesigner.OpenNode(33480)] = 194;
			pathLength[TemplateDesigner.OpenNode(33437)] = 195;
			pathLength[TemplateDesigner.OpenNode(33469)] = 196;
			pathLength[TemplateDesigner.OpenNode(32513)] = 197;
			pathLength[TemplateDesigner.OpenNode(33493)] = 198;
			pathLength[TemplateDesigner.OpenNode(33565)] = 199;
			pathLength[TemplateDesigner.OpenNode(33510)] = 200;
			pathLength[TemplateDesigner.OpenNode(33523)] = 201;
			pathLength[TemplateDesigner.OpenNode(33546)] = 202;
			pathLength[TemplateDesigner.OpenNode(33633)] = 203;
			pathLength[TemplateDesigner.OpenNode(33578)] = 204;
			pathLength[TemplateDesigner.OpenNode(33591)] = 205;
			pathLength[TemplateDesigner.OpenNode(33614)] = 206;
			pathLength[TemplateDesigner.OpenNode(32866)] = 207;
			pathLength[TemplateDesigner.OpenNode(33646)] = 208;
			pathLength[TemplateDesigner.OpenNode(33714)] = 209;
			pathLength[TemplateDesigner.OpenNode(33659)] = 210;
			pathLength[TemplateDesigner.OpenNode(33672)] = 211;
			pathLength[TemplateDesigner.OpenNode(33727)] = 212;
			pathLength[TemplateDesigner.OpenNode(33695)] = 213;
			pathLength[TemplateDesigner.OpenNode(32728)] = 214;
			pathLength[TemplateDesigner.OpenNode(32548)] = 215;
			pathLength[TemplateDesigner.OpenNode(33808)] = 216;
			pathLength[TemplateDesigner.OpenNode(33753)] = 217;
			pathLength[TemplateDesigner.OpenNode(33766)] = 218;
			pathLength[TemplateDesigner.OpenNode(33789)] = 219;
			pathLength[TemplateDesigner.OpenNode(33821)] = 220;
			pathLength[TemplateDesigner.OpenNode(32773)] = 221;
			pathLength[TemplateDesigner.OpenNode(33834)] = 222;
		}

		/// <summary>
		/// Returns the encoding-record array that SaveDisk builds, holding a single Unicode record.
		/// </summary>
		internal override OtfEncodingRecordTable[] DisableStream
		{
			get
			{
				return this.nodeID;
			}
		}
		/// <summary>
		/// Configures this instance for one named table set: it normalizes the name, stores the
		/// matching name-to-index dictionary in firstVariable and its indexed data in namesHandle,
		/// then installs a fixed bounding box and a single Unicode encoding record.
		/// UncheckCondition depends on the two fields set here.
		/// </summary>
		internal void SaveDisk(string iconHandler)
		{
			// Substring(1) drops the first character before normalizing; an empty string makes
			// Substring throw, and null throws before that. UncheckProject only returns a group's
			// first entry or its fallback name.
			iconHandler = AddinProvider.UncheckProject(iconHandler.Substring(1));
			// This name is also UncheckProject's fallback, so any name that matches no group lands
			// in this first branch.
			if (iconHandler == TemplateDesigner.OpenNode(42341))
			{
				this.firstVariable = logAvailable;
				this.namesHandle = idList;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42360))
			{
				this.firstVariable = lastMessage;
				this.namesHandle = managerInstance;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42389))
			{
				this.firstVariable = propStoreAvailable;
				this.namesHandle = uriID;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42432))
			{
				this.firstVariable = dataCache;
				this.namesHandle = currentValues;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42467))
			{
				this.firstVariable = syncObjectInstance;
				this.namesHandle = lineToken;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42482))
			{
				this.firstVariable = containerDisposed;
				this.namesHandle = valuesHeader;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42507))
			{
				this.firstVariable = cancelInstance;
				this.namesHandle = versionAvailable;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42546))
			{
				this.firstVariable = pathLength;
				this.namesHandle = dataHandle;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42577))
			{
				this.firstVariable = keywordsToken;
				this.namesHandle = pathHandle;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42600))
			{
				this.firstVariable = categoryInitialized;
				this.namesHandle = versionEnabled;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42621))
			{
				this.firstVariable = uriAvailable;
				this.namesHandle = activeOutput;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42654))
			{
				this.firstVariable = containerHeader;
				this.namesHandle = lineInstance;
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42102))
			{
				// Only this branch and the next one also set CleanDockingPane to 4 and record the
				// matched name in ReplaceMethod; the other twelve branches leave both fields as
				// they were.
				this.firstVariable = rootLock;
				this.namesHandle = fontToken;
				this.CleanDockingPane = 4;
				this.ReplaceMethod = TemplateDesigner.OpenNode(42102);
			}
			else if (iconHandler == TemplateDesigner.OpenNode(42115))
			{
				this.firstVariable = versionCount;
				this.namesHandle = colorCollection;
				this.CleanDockingPane = 4;
				this.ReplaceMethod = TemplateDesigner.OpenNode(42115);
			}
			// These steps run after every branch, so the bounding box and encoding record are
			// reset on each call whichever name was matched.
			this.urlDisposed = new BoundingBox(0, 0, 1, 1);
			this.nodeID = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[]
			{
				new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable
				{
					// In the OpenType cmap scheme, platform 3 with encoding 1 is the Windows
					// Unicode pairing, which agrees with the Unicode encoding set beside it.
					PlatformID = 3,
					EncodingID = 1,
					Encoding = PdfFontEncoding.Unicode
				}
			};
			// propStoreEnabled is set from the array built just above, so it holds the same record
			// that DisableStream returns.
			this.propStoreEnabled = this.nodeID[0];
		}

		/// <summary>
		/// Remaps five specific input numbers to values in the range 145 to 150 and returns every
		/// other number unchanged. For example, 8216 becomes 145 and 8221 becomes 148, while 65
		/// comes back as 65.
		/// </summary>
		internal override int InsertOutline(int number)
		{
			switch (number)
			{
				case 8211:
					number = 150;
					break;
				case 8216:
					number = 145;
					break;
				case 8217:
					number = 146;
					break;
				case 8220:
					number = 147;
					break;
				case 8221:
					number = 148;
					break;
			}
			return number;
		}

		/// <summary>
		/// Creates a new AssistantLoader over this provider on every call and passes the glyph
		/// number and the path to its OpenNode, returning whatever definition that produces.
		/// </summary>
		protected override GlyphDefinition PrintDevice(int number, double factory, ExtensibleGraphicPath instance)
		{
			AssistantLoader glyphLoader = new AssistantLoader(this);
			GlyphDefinition glyph = glyphLoader.OpenNode(number, instance);
			return glyph;
		}

		/// <summary>
		/// Resolves a code to its byte data in three steps: the code picks a name from
		/// cancelLength, firstVariable turns the name into an index, and namesHandle yields the
		/// bytes at that index. It returns null if the code is 256 or above, if the slot holds no
		/// name, or if the name is not in the current dictionary.
		/// </summary>
		internal byte[] UncheckCondition(int hash)
		{
			byte[] guid = null;
			if (hash < 256)
			{
				string index_ = null;
				index_ = this.cancelLength[hash];
				if (index_ != null)
				{
					int val = 0;
					// firstVariable and namesHandle must come from the same SaveDisk call, because
					// the index found here is only meaningful for the data it was paired with.
					if (this.firstVariable.TryGetValue(index_, out val))
					{
						guid = this.namesHandle[val];
					}
				}
			}
			return guid;
		}

		/// <summary>
		/// Returns the first slot in cancelLength whose name equals the argument under ordinal
		/// string equality. When nothing matches it also returns 0, so a miss looks the same as a
		/// match in slot 0.
		/// </summary>
		internal override int EnableFile(string extensionCache)
		{
			int number = 0;
			for (int i = 0; i < this.cancelLength.Length; i++)
			{
				if (this.cancelLength[i] == extensionCache)
				{
					number = i;
					break;
				}
			}
			return number;
		}

		/// <summary>
		/// Builds a flat width table for codes 0 to 255 using the width array and name-to-index
		/// dictionary that belong to the given name. It makes the same choice as SaveDisk, but from
		/// static fields, and needs no instance. names must have at least 256 entries, indexed by
		/// code.
		/// </summary>
		internal static int[] DisposeXmlFile(string hostFactory, string[] names)
		{
			// These defaults are the same pair the first branch assigns, so a name that matches no
			// branch still gets the first table pair.
			int[] width = AddinProvider.activeLock;
			int[] texture = null;
			Dictionary<string, int> values = AddinProvider.logAvailable;
			hostFactory = AddinProvider.UncheckProject(hostFactory.Substring(1));
			if (hostFactory == TemplateDesigner.OpenNode(42341))
			{
				width = AddinProvider.activeLock;
				values = AddinProvider.logAvailable;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42360))
			{
				width = AddinProvider.parentCancel;
				values = AddinProvider.lastMessage;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42389))
			{
				width = AddinProvider.windowInitialized;
				values = AddinProvider.propStoreAvailable;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42432))
			{
				width = AddinProvider.activeOptions;
				values = AddinProvider.dataCache;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42467))
			{
				width = AddinProvider.parentSyncObject;
				values = AddinProvider.syncObjectInstance;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42482))
			{
				width = AddinProvider.fontPosition;
				values = AddinProvider.containerDisposed;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42507))
			{
				width = AddinProvider.currentAddress;
				values = AddinProvider.cancelInstance;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42546))
			{
				width = AddinProvider.activeContainer;
				values = AddinProvider.pathLength;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42577))
			{
				width = AddinProvider.generator;
				values = AddinProvider.keywordsToken;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42600))
			{
				width = AddinProvider.pathDisposed;
				values = AddinProvider.categoryInitialized;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42621))
			{
				width = AddinProvider.rootHandler;
				values = AddinProvider.uriAvailable;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42654))
			{
				width = AddinProvider.cancelAvailable;
				values = AddinProvider.containerHeader;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42102))
			{
				width = AddinProvider.timerInstance;
				values = AddinProvider.rootLock;
			}
			else if (hostFactory == TemplateDesigner.OpenNode(42115))
			{
				width = AddinProvider.valuesMap;
				values = AddinProvider.versionCount;
			}
			double left = 0.0;
			// Returns null when the selected width array is null. Otherwise it returns 768
			// integers: three for each of the 256 codes.
			if (width != null)
			{
				texture = new int[768];
				for (int code = 0; code < 256; code++)
				{
					// left is reset for each code, so a code whose name is null or missing from
					// the dictionary gets width 0 instead of the previous code's width.
					left = 0.0;
					string key = names[code];
					if (key != null)
					{
						int num;
						if (values.TryGetValue(key, out num))
						{
							left = (double)width[num];
						}
					}
					// Each triple is (code, code, width). For example, if names[65] maps to index
					// 7 and width[7] is 600, then entries 195, 196 and 197 become 65, 65 and 600.
					int offset = 3 * code;
					texture[offset] = code;
					texture[offset + 1] = code;
					texture[offset + 2] = (int)left;
				}
			}
			return texture;
		}

		/// <summary>
		/// Reports whether a name belongs to any group in nextNode after the same cleanup
		/// UncheckProject applies. The name must match a group entry exactly.
		/// </summary>
		internal static bool UnregisterDirectory(string componentHandler)
		{
			// Unlike SaveDisk and DisposeXmlFile, which always drop the first character, this
			// removes it only when the name starts with the text OpenNode(1) returns.
			if (componentHandler.StartsWith(TemplateDesigner.OpenNode(1)))
			{
				componentHandler = componentHandler.Substring(1);
			}
			// Every occurrence of this text is removed, not just the first, before the group
			// search.
			componentHandler = componentHandler.Replace(TemplateDesigner.OpenNode(42679), "");
			for (int i = 0; i < AddinProvider.nextNode.Length; i++)
			{
				int index = Array.IndexOf<string>(AddinProvider.nextNode[i], componentHandler);
				if (index != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a name to the first entry of the first nextNode group that contains it, so any
		/// alias in a group comes back as that group's leading name. If no group contains it, the
		/// result is the fallback name that SaveDisk and DisposeXmlFile test first.
		/// </summary>
		internal static string UncheckProject(string element)
		{
			string cache = element;
			// The removal happens before the search, so group entries are compared against the
			// cleaned name, not the caller's original text.
			element = element.Replace(TemplateDesigner.OpenNode(42679), "");
			bool flag = false;
			for (int i = 0; i < AddinProvider.nextNode.Length; i++)
			{
				int index = Array.IndexOf<string>(AddinProvider.nextNode[i], element);
				if (index != -1)
				{
					cache = AddinProvider.nextNode[i][0];
					flag = true;
					break;
				}
			}
			// Without a match, cache is replaced by the fallback, so the caller's text is never
			// returned as is unless it equals a group's leading entry.
			if (!flag)
			{
				cache = TemplateDesigner.OpenNode(42341);
			}
			return cache;
		}
	}
}
