/*
 * Maps names to per-name data arrays for one class of text-rendering service, chosen by a selector
 * string. CopyCommand fills one name-to-index dictionary. SplitPartition normalizes a selector
 * through ReplaceDirectory and then points the instance fields captionToken and urlCache at a
 * matching pair of dictionary and byte-array table. CopyBitmap resolves a code below 256 through
 * syncObjectHeader, captionToken and urlCache. ExitConnection does the same selection statically
 * against int tables and emits a flat 768-entry triple array. SplitPartition must run before
 * CopyBitmap, since CopyBitmap reads the fields it assigns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class EmulatorService : EmulatorEventArgs
	{
		/// <summary>
		/// Rebuilds the static nextWrapper dictionary from scratch, mapping each string returned by
		/// ServerLayout.CleanContext to a position from 0 to 222. SplitPartition and ExitConnection
		/// use those positions to index the arrays paired with nextWrapper (keywordsInitialized and
		/// propStoreID).
		/// </summary>
		static void CopyCommand()
		{
			// A new dictionary is created, so a second call discards any entries from an earlier
			// one rather than merging with them.
			nextWrapper = new Dictionary<string, int>();
			// Each index is the position in the paired arrays that the name resolves to. For
			// example, the key from CleanContext(30922) resolves to slot 0.
			nextWrapper[ServerLayout.CleanContext(30922)] = 0;
			nextWrapper[ServerLayout.CleanContext(30933)] = 1;
			nextWrapper[ServerLayout.CleanContext(30946)] = 2;
			nextWrapper[ServerLayout.CleanContext(30963)] = 3;
			nextWrapper[ServerLayout.CleanContext(30984)] = 4;
			nextWrapper[ServerLayout.CleanContext(30997)] = 5;
			nextWrapper[ServerLayout.CleanContext(31012)] = 6;
			nextWrapper[ServerLayout.CleanContext(31807)] = 7;
			nextWrapper[ServerLayout.CleanContext(31052)] = 8;
			nextWrapper[ServerLayout.CleanContext(31071)] = 9;
			nextWrapper[ServerLayout.CleanContext(31092)] = 10;
			nextWrapper[ServerLayout.CleanContext(31109)] = 11;
			nextWrapper[ServerLayout.CleanContext(31118)] = 12;
			nextWrapper[ServerLayout.CleanContext(31129)] = 13;
			nextWrapper[ServerLayout.CleanContext(31142)] = 14;
			nextWrapper[ServerLayout.CleanContext(31155)] = 15;
			nextWrapper[ServerLayout.CleanContext(31166)] = 16;
			nextWrapper[ServerLayout.CleanContext(31175)] = 17;
			nextWrapper[ServerLayout.CleanContext(31182)] = 18;
			nextWrapper[ServerLayout.CleanContext(31189)] = 19;
			nextWrapper[ServerLayout.CleanContext(31200)] = 20;
			nextWrapper[ServerLayout.CleanContext(31209)] = 21;
			nextWrapper[ServerLayout.CleanContext(31218)] = 22;
			nextWrapper[ServerLayout.CleanContext(31225)] = 23;
			nextWrapper[ServerLayout.CleanContext(31236)] = 24;
			nextWrapper[ServerLayout.CleanContext(31247)] = 25;
			nextWrapper[ServerLayout.CleanContext(31256)] = 26;
			nextWrapper[ServerLayout.CleanContext(31267)] = 27;
			nextWrapper[ServerLayout.CleanContext(31286)] = 28;
			nextWrapper[ServerLayout.CleanContext(31295)] = 29;
			nextWrapper[ServerLayout.CleanContext(31306)] = 30;
			nextWrapper[ServerLayout.CleanContext(31321)] = 31;
			nextWrapper[ServerLayout.CleanContext(31338)] = 32;
			nextWrapper[ServerLayout.CleanContext(31343)] = 33;
			nextWrapper[ServerLayout.CleanContext(31346)] = 34;
			nextWrapper[ServerLayout.CleanContext(31349)] = 35;
			nextWrapper[ServerLayout.CleanContext(31352)] = 36;
			nextWrapper[ServerLayout.CleanContext(31355)] = 37;
			nextWrapper[ServerLayout.CleanContext(31358)] = 38;
			nextWrapper[ServerLayout.CleanContext(31361)] = 39;
			nextWrapper[ServerLayout.CleanContext(166)] = 40;
			nextWrapper[ServerLayout.CleanContext(31364)] = 41;
			nextWrapper[ServerLayout.CleanContext(31367)] = 42;
			nextWrapper[ServerLayout.CleanContext(31370)] = 43;
			nextWrapper[ServerLayout.CleanContext(31373)] = 44;
			nextWrapper[ServerLayout.CleanContext(31376)] = 45;
			nextWrapper[ServerLayout.CleanContext(31379)] = 46;
			nextWrapper[ServerLayout.CleanContext(31382)] = 47;
			nextWrapper[ServerLayout.CleanContext(31385)] = 48;
			nextWrapper[ServerLayout.CleanContext(31388)] = 49;
			nextWrapper[ServerLayout.CleanContext(31391)] = 50;
			nextWrapper[ServerLayout.CleanContext(31394)] = 51;
			nextWrapper[ServerLayout.CleanContext(31397)] = 52;
			nextWrapper[ServerLayout.CleanContext(31400)] = 53;
			nextWrapper[ServerLayout.CleanContext(163)] = 54;
			nextWrapper[ServerLayout.CleanContext(31403)] = 55;
			nextWrapper[ServerLayout.CleanContext(31406)] = 56;
			nextWrapper[ServerLayout.CleanContext(31409)] = 57;
			nextWrapper[ServerLayout.CleanContext(31412)] = 58;
			nextWrapper[ServerLayout.CleanContext(31415)] = 59;
			nextWrapper[ServerLayout.CleanContext(31438)] = 60;
			nextWrapper[ServerLayout.CleanContext(31457)] = 61;
			nextWrapper[ServerLayout.CleanContext(31482)] = 62;
			nextWrapper[ServerLayout.CleanContext(31505)] = 63;
			nextWrapper[ServerLayout.CleanContext(32229)] = 64;
			nextWrapper[ServerLayout.CleanContext(31545)] = 65;
			nextWrapper[ServerLayout.CleanContext(31548)] = 66;
			nextWrapper[ServerLayout.CleanContext(31551)] = 67;
			nextWrapper[ServerLayout.CleanContext(31554)] = 68;
			nextWrapper[ServerLayout.CleanContext(31557)] = 69;
			nextWrapper[ServerLayout.CleanContext(31560)] = 70;
			nextWrapper[ServerLayout.CleanContext(31563)] = 71;
			nextWrapper[ServerLayout.CleanContext(31566)] = 72;
			nextWrapper[ServerLayout.CleanContext(31569)] = 73;
			nextWrapper[ServerLayout.CleanContext(31572)] = 74;
			nextWrapper[ServerLayout.CleanContext(31575)] = 75;
			nextWrapper[ServerLayout.CleanContext(31578)] = 76;
			nextWrapper[ServerLayout.CleanContext(31581)] = 77;
			nextWrapper[ServerLayout.CleanContext(31584)] = 78;
			nextWrapper[ServerLayout.CleanContext(31587)] = 79;
			nextWrapper[ServerLayout.CleanContext(31590)] = 80;
			nextWrapper[ServerLayout.CleanContext(31593)] = 81;
			nextWrapper[ServerLayout.CleanContext(31596)] = 82;
			nextWrapper[ServerLayout.CleanContext(31599)] = 83;
			nextWrapper[ServerLayout.CleanContext(31602)] = 84;
			nextWrapper[ServerLayout.CleanContext(31605)] = 85;
			nextWrapper[ServerLayout.CleanContext(31608)] = 86;
			nextWrapper[ServerLayout.CleanContext(31611)] = 87;
			nextWrapper[ServerLayout.CleanContext(31614)] = 88;
			nextWrapper[ServerLayout.CleanContext(31617)] = 89;
			nextWrapper[ServerLayout.CleanContext(31620)] = 90;
			nextWrapper[ServerLayout.CleanContext(31623)] = 91;
			nextWrapper[ServerLayout.CleanContext(31642)] = 92;
			nextWrapper[ServerLayout.CleanContext(31649)] = 93;
			nextWrapper[ServerLayout.CleanContext(31670)] = 94;
			// Assigning through the indexer replaces any earlier value for an equal key. When
			// CleanContext returns the same string more than once, as for 32041 here and at 97,
			// 109, 111, 112, 117 and 125, the dictionary keeps only the last index written.
			nextWrapper[ServerLayout.CleanContext(32041)] = 95;
			nextWrapper[ServerLayout.CleanContext(38015)] = 96;
			nextWrapper[ServerLayout.CleanContext(32041)] = 97;
			nextWrapper[ServerLayout.CleanContext(32054)] = 98;
			nextWrapper[ServerLayout.CleanContext(31762)] = 99;
			nextWrapper[ServerLayout.CleanContext(32083)] = 100;
			nextWrapper[ServerLayout.CleanContext(32164)] = 101;
			nextWrapper[ServerLayout.CleanContext(31961)] = 102;
			nextWrapper[ServerLayout.CleanContext(31974)] = 103;
			nextWrapper[ServerLayout.CleanContext(32251)] = 104;
			nextWrapper[ServerLayout.CleanContext(32181)] = 105;
			nextWrapper[ServerLayout.CleanContext(33275)] = 106;
			nextWrapper[ServerLayout.CleanContext(31882)] = 107;
			nextWrapper[ServerLayout.CleanContext(32483)] = 108;
			nextWrapper[ServerLayout.CleanContext(32041)] = 109;
			nextWrapper[ServerLayout.CleanContext(33388)] = 110;
			nextWrapper[ServerLayout.CleanContext(32041)] = 111;
			nextWrapper[ServerLayout.CleanContext(32041)] = 112;
			nextWrapper[ServerLayout.CleanContext(31526)] = 113;
			nextWrapper[ServerLayout.CleanContext(31031)] = 114;
			nextWrapper[ServerLayout.CleanContext(31830)] = 115;
			nextWrapper[ServerLayout.CleanContext(32108)] = 116;
			nextWrapper[ServerLayout.CleanContext(32041)] = 117;
			nextWrapper[ServerLayout.CleanContext(31948)] = 118;
			nextWrapper[ServerLayout.CleanContext(32416)] = 119;
			nextWrapper[ServerLayout.CleanContext(32272)] = 120;
			nextWrapper[ServerLayout.CleanContext(32636)] = 121;
			nextWrapper[ServerLayout.CleanContext(33740)] = 122;
			nextWrapper[ServerLayout.CleanContext(31909)] = 123;
			nextWrapper[ServerLayout.CleanContext(32561)] = 124;
			nextWrapper[ServerLayout.CleanContext(32041)] = 125;
			nextWrapper[ServerLayout.CleanContext(33853)] = 126;
			nextWrapper[ServerLayout.CleanContext(33369)] = 127;
			nextWrapper[ServerLayout.CleanContext(31691)] = 128;
			nextWrapper[ServerLayout.CleanContext(31712)] = 129;
			nextWrapper[ServerLayout.CleanContext(31721)] = 130;
			nextWrapper[ServerLayout.CleanContext(31790)] = 131;
			nextWrapper[ServerLayout.CleanContext(31755)] = 132;
			nextWrapper[ServerLayout.CleanContext(32741)] = 133;
			nextWrapper[ServerLayout.CleanContext(31775)] = 134;
			nextWrapper[ServerLayout.CleanContext(32326)] = 135;
			nextWrapper[ServerLayout.CleanContext(32917)] = 136;
			nextWrapper[ServerLayout.CleanContext(32434)] = 137;
			nextWrapper[ServerLayout.CleanContext(31855)] = 138;
			nextWrapper[ServerLayout.CleanContext(32610)] = 139;
			// The key from CleanContext(31129) was already stored at 13. This later assignment
			// leaves it pointing at 140.
			nextWrapper[ServerLayout.CleanContext(31129)] = 140;
			nextWrapper[ServerLayout.CleanContext(32834)] = 141;
			nextWrapper[ServerLayout.CleanContext(32283)] = 142;
			nextWrapper[ServerLayout.CleanContext(32760)] = 143;
			nextWrapper[ServerLayout.CleanContext(32677)] = 144;
			nextWrapper[ServerLayout.CleanContext(32811)] = 145;
			nextWrapper[ServerLayout.CleanContext(32890)] = 146;
			nextWrapper[ServerLayout.CleanContext(32240)] = 147;
			nextWrapper[ServerLayout.CleanContext(32631)] = 148;
			nextWrapper[ServerLayout.CleanContext(32022)] = 149;
			nextWrapper[ServerLayout.CleanContext(31993)] = 150;
			nextWrapper[ServerLayout.CleanContext(32352)] = 151;
			nextWrapper[ServerLayout.CleanContext(32587)] = 152;
			nextWrapper[ServerLayout.CleanContext(32488)] = 153;
			nextWrapper[ServerLayout.CleanContext(32135)] = 154;
			nextWrapper[ServerLayout.CleanContext(32707)] = 155;
			nextWrapper[ServerLayout.CleanContext(32662)] = 156;
			nextWrapper[ServerLayout.CleanContext(32784)] = 157;
			nextWrapper[ServerLayout.CleanContext(32204)] = 158;
			nextWrapper[ServerLayout.CleanContext(32991)] = 159;
			nextWrapper[ServerLayout.CleanContext(32936)] = 160;
			nextWrapper[ServerLayout.CleanContext(32949)] = 161;
			nextWrapper[ServerLayout.CleanContext(33015)] = 162;
			nextWrapper[ServerLayout.CleanContext(32972)] = 163;
			nextWrapper[ServerLayout.CleanContext(33004)] = 164;
			nextWrapper[ServerLayout.CleanContext(32429)] = 165;
			nextWrapper[ServerLayout.CleanContext(33028)] = 166;
			nextWrapper[ServerLayout.CleanContext(33100)] = 167;
			nextWrapper[ServerLayout.CleanContext(33045)] = 168;
			nextWrapper[ServerLayout.CleanContext(33058)] = 169;
			nextWrapper[ServerLayout.CleanContext(33081)] = 170;
			nextWrapper[ServerLayout.CleanContext(33168)] = 171;
			nextWrapper[ServerLayout.CleanContext(33113)] = 172;
			nextWrapper[ServerLayout.CleanContext(33126)] = 173;
			nextWrapper[ServerLayout.CleanContext(33149)] = 174;
			nextWrapper[ServerLayout.CleanContext(32655)] = 175;
			nextWrapper[ServerLayout.CleanContext(33181)] = 176;
			nextWrapper[ServerLayout.CleanContext(33249)] = 177;
			nextWrapper[ServerLayout.CleanContext(33194)] = 178;
			nextWrapper[ServerLayout.CleanContext(33207)] = 179;
			nextWrapper[ServerLayout.CleanContext(33262)] = 180;
			nextWrapper[ServerLayout.CleanContext(33230)] = 181;
			nextWrapper[ServerLayout.CleanContext(32873)] = 182;
			nextWrapper[ServerLayout.CleanContext(32470)] = 183;
			nextWrapper[ServerLayout.CleanContext(33343)] = 184;
			nextWrapper[ServerLayout.CleanContext(33288)] = 185;
			nextWrapper[ServerLayout.CleanContext(33301)] = 186;
			nextWrapper[ServerLayout.CleanContext(33324)] = 187;
			nextWrapper[ServerLayout.CleanContext(33356)] = 188;
			nextWrapper[ServerLayout.CleanContext(32696)] = 189;
			nextWrapper[ServerLayout.CleanContext(32566)] = 190;
			nextWrapper[ServerLayout.CleanContext(33456)] = 191;
			nextWrapper[ServerLayout.CleanContext(33401)] = 192;
			nextWrapper[ServerLayout.CleanContext(33414)] = 193;
			nextWrapper[ServerLayout.CleanContext(33480)] = 194;
			nextWrapper[ServerLayout.CleanContext(33437)] = 195;
			nextWrapper[ServerLayout.CleanContext(33469)] = 196;
			nextWrapper[ServerLayout.CleanContext(32513)] = 197;
			nextWrapper[ServerLayout.CleanContext(33493)] = 198;
			nextWrapper[ServerLayout.CleanContext(33565)] = 199;
			nextWrapper[ServerLayout.CleanContext(33510)] = 200;
			nextWrapper[ServerLayout.CleanContext(33523)] = 201;
			nextWrapper[ServerLayout.CleanContext(33546)] = 202;
			nextWrapper[ServerLayout.CleanContext(33633)] = 203;
			nextWrapper[ServerLayout.CleanContext(33578)] = 204;
			nextWrapper[ServerLayout.CleanContext(33591)] = 205;
			nextWrapper[ServerLayout.CleanContext(33614)] = 206;
			nextWrapper[ServerLayout.CleanContext(32866)] = 207;
			nextWrapper[ServerLayout.CleanContext(33646)] = 208;
			nextWrapper[ServerLayout.CleanContext(33714)] = 209;
			nextWrapper[ServerLayout.CleanContext(33659)] = 210;
			nextWrapper[ServerLayout.CleanContext(33672)] = 211;
			nextWrapper[ServerLayout.CleanContext(33727)] = 212;
			nextWrapper[ServerLayout.CleanContext(33695)] = 213;
			nextWrapper[ServerLayout.CleanContext(32728)] = 214;
			nextWrapper[ServerLayout.CleanContext(32548)] = 215;
			nextWrapper[ServerLayout.CleanContext(33808)] = 216;
			nextWrapper[ServerLayout.CleanContext(33753)] = 217;
			nextWrapper[ServerLayout.CleanContext(33766)] = 218;
			nextWrapper[ServerLayout.CleanContext(33789)] = 219;
			nextWrapper[ServerLayout.CleanContext(33821)] = 220;
			nextWrapper[ServerLayout.CleanContext(32773)] = 221;
			nextWrapper[ServerLayout.CleanContext(33834)] = 222;
		}

		/// <summary>
		/// Exposes the encoding-record array that SplitPartition fills with a single
		/// Windows-platform record.
		/// </summary>
		internal override OtfEncodingRecordTable[] ExtractRegistry
		{
			get { return variableSet; }
		}

		/// <summary>
		/// Selects the active name dictionary (captionToken) and byte-array table (urlCache) for a
		/// selector string, then resets the bounding box and the single encoding record. CopyBitmap
		/// depends on the two fields set here.
		/// </summary>
		internal void SplitPartition(string versionEnabled)
		{
			// The first character is dropped before normalizing. An empty string makes
			// Substring(1) throw ArgumentOutOfRangeException, and null throws before that.
			// ReplaceDirectory returns either the first entry of a matching alias group or the
			// CleanContext(42341) fallback.
			versionEnabled = ReplaceDirectory(versionEnabled.Substring(1));

			// Each branch pairs a dictionary with the table it indexes. If no branch matches,
			// captionToken and urlCache keep whatever they held before.
			if (versionEnabled == ServerLayout.CleanContext(42341))
			{
				captionToken = fontInstance;
				urlCache = activeData;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42360))
			{
				captionToken = firstManager;
				urlCache = timerAvailable;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42389))
			{
				captionToken = pathDisposed;
				urlCache = logSet;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42432))
			{
				captionToken = firstWindow;
				urlCache = uriCollection ;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42467))
			{
				captionToken = nodeInstance;
				urlCache = outputMap;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42482))
			{
				captionToken = optionsToken;
				urlCache = childQuery;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42507))
			{
				captionToken = dataCollection;
				urlCache = nameToken;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42546))
			{
				captionToken = nextWrapper;
				urlCache = keywordsInitialized;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42577))
			{
				captionToken = lastUri;
				urlCache = keywordsInstance;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42600))
			{
				captionToken = previousCategory;
				urlCache = dataEnabled;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42621))
			{
				captionToken = session;
				urlCache = windowEnabled;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42654))
			{
				captionToken = activePropStore;
				urlCache = keywordsCollection;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42102))
			{
				// The last two selectors also set DisconnectPackage to 4 and store the selector
				// text in QuoteToolbar. The other branches leave those two members untouched.
				captionToken = messageCache;
				urlCache = optionsEnabled;
				DisconnectPackage = 4;
				QuoteToolbar = ServerLayout.CleanContext(42102);
			}
			else if (versionEnabled == ServerLayout.CleanContext(42115))
			{
				captionToken = uriList;
				urlCache = lastCategory;
				DisconnectPackage = 4;
				QuoteToolbar = ServerLayout.CleanContext(42115);
			}

			// Every call resets the box to the unit square from (0,0) to (1,1), whichever selector
			// matched.
			lineCache = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);

			// Every call replaces the array with a fresh one-element array. The same record object
			// is also kept in managerEnabled.
			variableSet = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable record = new OtfEncodingRecordTable();
			// Platform 3 with encoding 1 follows the OpenType cmap convention for Windows Unicode
			// BMP. The record's Encoding is fixed to WinAnsiEncoding.
			record.PlatformID = (ushort)3;
			record.EncodingID = (ushort)1;
			record.Encoding = PdfFontEncoding.WinAnsiEncoding;
			variableSet[0] = record;
			this.managerEnabled = record;
		}

		/// <summary>
		/// Remaps five specific input values to smaller codes and returns every other value
		/// unchanged. For example, 8216 returns 145, 8221 returns 148 and 65 returns 65.
		/// </summary>
		internal override int SplitEmulator(int versionEnabled)
		{
			// A value matching no case falls through the switch untouched.
			switch (versionEnabled)
			{
				case 8211:
					{
						versionEnabled = 150;
						break;
					}

				case 8216:
					{
						versionEnabled = 145;
						break;
					}

				case 8217:
					{
						versionEnabled = 146;
						break;
					}

				case 8220:
					{
						versionEnabled = 147;
						break;
					}

				case 8221:
					{
						versionEnabled = 148;
						break;
					}
			}
			return versionEnabled;
		}

		/// <summary>
		/// Builds a new LineResolver around this instance on each call and delegates glyph
		/// construction to it. It passes the code and the path but not the double argument.
		/// </summary>
		protected override GlyphDefinition FreeDomain(int versionEnabled, double colorEnabled, ExtensibleGraphicPath firstMessage)
		{
			LineResolver rasterizer = new LineResolver(this);
			return rasterizer.CleanContext(versionEnabled, firstMessage);
		}

		/// <summary>
		/// Returns the byte array for a code by going code, then name in syncObjectHeader, then
		/// index in captionToken, then entry in urlCache. It returns null whenever any step fails.
		/// </summary>
		internal byte[] CopyBitmap(int versionEnabled)
		{
			byte[] idArr = null;

			// Codes of 256 or more return null without lookup. A negative code is not filtered
			// here, so indexing syncObjectHeader with it throws.
			if (versionEnabled < 256)
			{
				string n = null;
				// A null slot means the code has no name, and the result stays null.
				n = this.syncObjectHeader[versionEnabled];
				if (n != null)
				{
					int idx = 0;

					// Uses the dictionary chosen by the last SplitPartition call. A name it lacks
					// also leaves the result null.
					if (captionToken.TryGetValue(n, out idx))
					{
						idArr = urlCache[idx];
					}
				}
			}

			// The returned array is the table's own element, not a copy.
			return idArr;
		}

		/// <summary>
		/// Returns the position of the first syncObjectHeader entry equal to the given name by
		/// linear search.
		/// </summary>
		internal override int AttachVector(string versionEnabled)
		{
			int navigation = 0;

			// String equality here is ordinal through ==, so names differing only in case do not
			// match.
			for (int i = 0; i < syncObjectHeader.Length; i++)
			{
				if (syncObjectHeader[i] == versionEnabled)
				{
					navigation = i;
					break;
				}
			}

			// A name that is not found also yields 0, which cannot be told apart from a match in
			// slot 0.
			return navigation;
		}

		/// <summary>
		/// Static counterpart of SplitPartition. It picks an int table (af) and a name dictionary
		/// (ad) for the selector, then builds triples for codes 0 to 255 from the 256 names in
		/// colorEnabled.
		/// </summary>
		internal static int[] ExitConnection(string versionEnabled, string[] colorEnabled)
		{
			// These starting values are also what the first branch assigns, so they apply both for
			// that selector and when no branch matches.
			int[] af = versionInitialized;
			int[] ap = null;
			Dictionary<string, int> ad = fontInstance;

			// As in SplitPartition, the first character is dropped and the rest normalized, so an
			// empty selector throws.
			versionEnabled = ReplaceDirectory(versionEnabled.Substring(1));

			if (versionEnabled == ServerLayout.CleanContext(42341))
			{
				af = versionInitialized;
				ad = fontInstance;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42360))
			{
				af = userDataCollection;
				ad = firstManager;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42389))
			{
				af = namesHeader;
				ad = pathDisposed;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42432))
			{
				af = queryDisposed;
				ad = firstWindow;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42467))
			{
				af = reasonCollection;
				ad = nodeInstance;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42482))
			{
				af = parentLine;
				ad = optionsToken;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42507))
			{
				af = syncObjectCache;
				ad = dataCollection;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42546))
			{
				af = propStoreID;
				ad = nextWrapper;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42577))
			{
				af = activeKeywords;
				ad = lastUri;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42600))
			{
				af = containerHandle;
				ad = previousCategory;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42621))
			{
				af = activeLock;
				ad = session;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42654))
			{
				af = nameEnabled;
				ad = activePropStore;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42102))
			{
				af = managerCollection;
				ad = messageCache;
			}
			else if (versionEnabled == ServerLayout.CleanContext(42115))
			{
				af = childSyncObject;
				ad = uriList;
			}

			double v = 0;

			// If the chosen table is null, the method returns null instead of an array.
			if (af != null)
			{
				// Three ints per code, giving 768 entries for codes 0 to 255.
				ap = new int[256 * 3];

				for (int i = 0; i < 256; i++)
				{
					v = 0;

					// colorEnabled must hold at least 256 entries, or this indexing throws
					// IndexOutOfRangeException.
					string m = colorEnabled[i];

					if (m != null)
					{
						int idx = 0;

						// A null or unknown name leaves v at 0, so that code's third value is 0.
						if (ad.TryGetValue(m, out idx))
						{
							v = af[idx];
						}
					}

					// Each triple repeats the code twice and then gives its table value. For
					// example, if code 65's name maps to index 34 and af[34] is 600, entries 195,
					// 196 and 197 hold 65, 65 and 600.
					ap[3 * i + 0] = i;
					ap[3 * i + 1] = i;
					// v only ever holds an int read from af, so the cast returns that int
					// unchanged.
					ap[3 * i + 2] = (int)v;
				}
			}

			return ap;
		}

		/// <summary>
		/// Reports whether a name, after normalization, appears in any alias group of parentCancel.
		/// </summary>
		internal static bool AddDrive(string versionEnabled)
		{
			// Only a leading match is stripped, and only once. A string starting with a different
			// character keeps it.
			if (versionEnabled.StartsWith(ServerLayout.CleanContext(1)))
			{
				versionEnabled = versionEnabled.Substring(1);
			}

			// Every occurrence of the CleanContext(42679) text is removed, not just the first.
			versionEnabled = versionEnabled.Replace(ServerLayout.CleanContext(42679), "");

			// Array.IndexOf compares with the element type's default equality, so the match is
			// exact and case-sensitive.
			for (int i = 0; i < parentCancel.Length; i++)
			{
				if (Array.IndexOf(parentCancel[i], versionEnabled) != -1)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Normalizes a name to the canonical entry of its alias group. The result is always either
		/// the first element of the first group that contains the cleaned name, or the
		/// CleanContext(42341) fallback.
		/// </summary>
		internal static string ReplaceDirectory(string versionEnabled)
		{
			string address = versionEnabled;

			// The same removal as in AddDrive, so both methods test group membership against
			// identically cleaned text.
			versionEnabled = versionEnabled.Replace(ServerLayout.CleanContext(42679), "");

			bool z = false;

			// Groups are checked in order, and the first containing group wins if a name appears
			// in more than one.
			for (int i = 0; i < parentCancel.Length; i++)
			{
				if (Array.IndexOf(parentCancel[i], versionEnabled) != -1)
				{
					// Element 0 of a group serves as the canonical name that the selector branches
					// in SplitPartition and ExitConnection compare against.
					address = parentCancel[i][0];
					z = true;
					break;
				}
			}
            
			// Any name that no group contains falls back to the CleanContext(42341) selector,
			// which the first branch in SplitPartition and ExitConnection handles.
			if(!z)
				address = ServerLayout.CleanContext(42341);

			return address;
		}
	}
}
