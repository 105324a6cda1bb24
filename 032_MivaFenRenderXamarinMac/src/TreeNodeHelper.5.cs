/*
 * Builds lookup tables that turn glyph names into per-code integer values and byte arrays for one
 * of a fixed set of named tables. SearchDisk and RebuildRegistry normalise a name against the rows
 * of handlerHeader, and BuildNode and FreeContext use the resolved name to pick a matching pair of
 * static tables. A name-to-index dictionary supplies an index, and that index is read from a
 * parallel array. BuildNode stores its dictionary and array on the instance for DisconnectWindow
 * to read, and it also creates a single encoding record that SortStore returns. BuildNode must
 * therefore run before DisconnectWindow and SortStore can give results. FreeContext needs no
 * instance and returns a flat array of code triples.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class TreeNodeHelper : ControlConverter
	{
		#region Static Methods

		/// <summary>
		/// Fills keywordsAvailable, the name-to-index dictionary that BuildNode and FreeContext
		/// select for the resolved name ComponentLoader.AttachToolbar(42546). In FreeContext its
		/// values index previousData, and through BuildNode's nameMap they index containerLength.
		/// Each key is the string returned by ComponentLoader.AttachToolbar for the given argument,
		/// and the values run in order from 0 to 222.
		/// </summary>
		private static void ViewStub()
		{
			// Assigning a new dictionary discards any table built before, so running this method
			// again rebuilds the table from scratch rather than adding to it.
			TreeNodeHelper.keywordsAvailable = new Dictionary<string, int>();
			// The dictionary indexer, unlike Add, replaces the value of a key that is already
			// present instead of throwing. If two calls return the same string, the later
			// assignment decides which index that key ends up with.
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(30922)] = 0;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(30933)] = 1;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(30946)] = 2;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(30963)] = 3;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(30984)] = 4;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(30997)] = 5;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31012)] = 6;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31807)] = 7;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31052)] = 8;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31071)] = 9;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31092)] = 10;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31109)] = 11;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31118)] = 12;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31129)] = 13;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31142)] = 14;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31155)] = 15;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31166)] = 16;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31175)] = 17;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31182)] = 18;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31189)] = 19;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31200)] = 20;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31209)] = 21;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31218)] = 22;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31225)] = 23;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31236)] = 24;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31247)] = 25;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31256)] = 26;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31267)] = 27;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31286)] = 28;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31295)] = 29;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31306)] = 30;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31321)] = 31;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31338)] = 32;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31343)] = 33;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31346)] = 34;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31349)] = 35;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31352)] = 36;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31355)] = 37;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31358)] = 38;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31361)] = 39;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(166)] = 40;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31364)] = 41;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31367)] = 42;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31370)] = 43;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31373)] = 44;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31376)] = 45;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31379)] = 46;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31382)] = 47;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31385)] = 48;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31388)] = 49;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31391)] = 50;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31394)] = 51;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31397)] = 52;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31400)] = 53;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(163)] = 54;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31403)] = 55;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31406)] = 56;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31409)] = 57;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31412)] = 58;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31415)] = 59;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31438)] = 60;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31457)] = 61;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31482)] = 62;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31505)] = 63;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32229)] = 64;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31545)] = 65;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31548)] = 66;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31551)] = 67;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31554)] = 68;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31557)] = 69;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31560)] = 70;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31563)] = 71;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31566)] = 72;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31569)] = 73;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31572)] = 74;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31575)] = 75;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31578)] = 76;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31581)] = 77;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31584)] = 78;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31587)] = 79;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31590)] = 80;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31593)] = 81;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31596)] = 82;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31599)] = 83;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31602)] = 84;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31605)] = 85;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31608)] = 86;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31611)] = 87;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31614)] = 88;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31617)] = 89;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31620)] = 90;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31623)] = 91;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31642)] = 92;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31649)] = 93;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31670)] = 94;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32041)] = 95;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(38015)] = 96;
			// The argument 32041 was already used for index 95 two lines above, and it recurs at
			// 109, 111, 112, 117 and 125. If each call returns the same string, this key's final
			// value is 125, the last one assigned.
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32041)] = 97;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32054)] = 98;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31762)] = 99;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32083)] = 100;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32164)] = 101;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31961)] = 102;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31974)] = 103;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32251)] = 104;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32181)] = 105;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33275)] = 106;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31882)] = 107;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32483)] = 108;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32041)] = 109;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33388)] = 110;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32041)] = 111;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32041)] = 112;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31526)] = 113;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31031)] = 114;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31830)] = 115;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32108)] = 116;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32041)] = 117;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31948)] = 118;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32416)] = 119;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32272)] = 120;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32636)] = 121;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33740)] = 122;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31909)] = 123;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32561)] = 124;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32041)] = 125;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33853)] = 126;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33369)] = 127;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31691)] = 128;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31712)] = 129;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31721)] = 130;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31790)] = 131;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31755)] = 132;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32741)] = 133;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31775)] = 134;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32326)] = 135;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32917)] = 136;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32434)] = 137;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31855)] = 138;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32610)] = 139;
			// The argument 31129 was already used for index 13. If it yields the same key again,
			// that key ends up mapped to 140.
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31129)] = 140;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32834)] = 141;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32283)] = 142;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32760)] = 143;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32677)] = 144;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32811)] = 145;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32890)] = 146;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32240)] = 147;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32631)] = 148;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32022)] = 149;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(31993)] = 150;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32352)] = 151;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32587)] = 152;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32488)] = 153;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32135)] = 154;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32707)] = 155;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32662)] = 156;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32784)] = 157;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32204)] = 158;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32991)] = 159;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32936)] = 160;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32949)] = 161;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33015)] = 162;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32972)] = 163;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33004)] = 164;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32429)] = 165;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33028)] = 166;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33100)] = 167;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33045)] = 168;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33058)] = 169;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33081)] = 170;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33168)] = 171;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33113)] = 172;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33126)] = 173;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33149)] = 174;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32655)] = 175;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33181)] = 176;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33249)] = 177;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33194)] = 178;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33207)] = 179;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33262)] = 180;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33230)] = 181;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32873)] = 182;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32470)] = 183;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33343)] = 184;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33288)] = 185;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33301)] = 186;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33324)] = 187;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33356)] = 188;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32696)] = 189;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32566)] = 190;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33456)] = 191;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33401)] = 192;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33414)] = 193;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33480)] = 194;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33437)] = 195;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33469)] = 196;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32513)] = 197;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33493)] = 198;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33565)] = 199;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33510)] = 200;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33523)] = 201;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33546)] = 202;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33633)] = 203;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33578)] = 204;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33591)] = 205;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33614)] = 206;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32866)] = 207;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33646)] = 208;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33714)] = 209;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33659)] = 210;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33672)] = 211;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33727)] = 212;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33695)] = 213;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32728)] = 214;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32548)] = 215;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33808)] = 216;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33753)] = 217;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33766)] = 218;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33789)] = 219;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33821)] = 220;
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(32773)] = 221;
			// The highest value stored is 222. Any array indexed with these values, such as
			// previousData in FreeContext or containerLength via nameMap, needs at least 223
			// entries, or a lookup of the last keys throws.
			TreeNodeHelper.keywordsAvailable[ComponentLoader.AttachToolbar(33834)] = 222;
		}

		#endregion

		/// <summary>
		/// Returns the one-element encoding record array that BuildNode creates. It reflects
		/// whatever BuildNode last stored, so it must be read after BuildNode has run.
		/// </summary>
		internal override OtfEncodingRecordTable[] SortStore
		{
			get
			{
				return this.propStorePosition;
			}
		}

		/// <summary>
		/// Chooses this instance's name-to-index dictionary (reasonCollection) and index-to-bytes
		/// table (nameMap) from the table name, then sets up one encoding record. Each branch pairs
		/// a dictionary with the byte table in the same position, so an index found in
		/// reasonCollection is read from the matching nameMap by DisconnectWindow.
		/// </summary>
		internal void BuildNode(string previousFilter)
		{
			// Drops the first character whatever it is, then canonicalises the rest through
			// SearchDisk. An empty or null argument throws here. An unknown name comes back as
			// ComponentLoader.AttachToolbar(42341), so it takes the first branch below.
			previousFilter = TreeNodeHelper.SearchDisk(previousFilter.Substring(1));
			// The comparisons run in order, and the first match wins. If the resolved name matches
			// none of them, reasonCollection and nameMap keep whatever values they already had.
			if (previousFilter == ComponentLoader.AttachToolbar(42341))
			{
				this.reasonCollection = TreeNodeHelper.uriHandle;
				this.nameMap = TreeNodeHelper.previousHandler;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42360))
			{
				this.reasonCollection = TreeNodeHelper.cancelInstance;
				this.nameMap = TreeNodeHelper.fontCollection;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42389))
			{
				this.reasonCollection = TreeNodeHelper.parentLock;
				this.nameMap = TreeNodeHelper.windowLength;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42432))
			{
				this.reasonCollection = TreeNodeHelper.nodeCollection;
				this.nameMap = TreeNodeHelper.firstCancel;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42467))
			{
				this.reasonCollection = TreeNodeHelper.cancelID;
				this.nameMap = TreeNodeHelper.filterMap;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42482))
			{
				this.reasonCollection = TreeNodeHelper.queryPosition;
				this.nameMap = TreeNodeHelper.dataEnabled;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42507))
			{
				this.reasonCollection = TreeNodeHelper.rootLine;
				this.nameMap = TreeNodeHelper.parentVariable;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42546))
			{
				this.reasonCollection = TreeNodeHelper.keywordsAvailable;
				this.nameMap = TreeNodeHelper.containerLength;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42577))
			{
				this.reasonCollection = TreeNodeHelper.rootMessage;
				this.nameMap = TreeNodeHelper.propStoreMap;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42600))
			{
				this.reasonCollection = TreeNodeHelper.handlerMap;
				this.nameMap = TreeNodeHelper.childVariable;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42621))
			{
				this.reasonCollection = TreeNodeHelper.currentReason;
				this.nameMap = TreeNodeHelper.parentNames;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42654))
			{
				this.reasonCollection = TreeNodeHelper.colorInitialized;
				this.nameMap = TreeNodeHelper.keywordsInstance;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42102))
			{
				this.reasonCollection = TreeNodeHelper.containerCollection;
				this.nameMap = TreeNodeHelper.addressLength;
				// Only the last two table names also set ReduceDeployment to 4 and store the name
				// itself in DisableEmulator on the base converter. The other branches leave both
				// base properties unchanged.
				base.ReduceDeployment = 4;
				base.DisableEmulator = ComponentLoader.AttachToolbar(42102);
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42115))
			{
				this.reasonCollection = TreeNodeHelper.activeFilter;
				this.nameMap = TreeNodeHelper.syncObjectToken;
				base.ReduceDeployment = 4;
				base.DisableEmulator = ComponentLoader.AttachToolbar(42115);
			}
			// These steps run on every call whatever branch was taken. Calling BuildNode again
			// replaces the bounding box and the encoding record array with new objects.
			this.colorDisposed = new BoundingBox(0, 0, 1, 1);
			this.propStorePosition = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable nodeDisposed = new OtfEncodingRecordTable();
			// The single record carries platform 3, encoding 1 and the Unicode encoding.
			nodeDisposed.PlatformID = 3;
			nodeDisposed.EncodingID = 1;
			nodeDisposed.Encoding = PdfFontEncoding.Unicode;
			this.propStorePosition[0] = nodeDisposed;
			// The same record object is kept both as element 0 of propStorePosition and in
			// nodeDisposed. A change made through one reference is therefore seen through the
			// other.
			this.nodeDisposed = nodeDisposed;
		}

		/// <summary>
		/// Remaps five specific input codes to small values and returns every other code unchanged.
		/// For example, 8216 becomes 145, 8221 becomes 148 and 8211 becomes 150, while 65 is
		/// returned as 65.
		/// </summary>
		internal override int DisableAssembly(int previousFilter)
		{
			// The code 8211 is handled apart from the switch. Codes that match no case fall
			// through the switch with previousFilter left as it was.
			if (previousFilter != 8211)
			{
				switch (previousFilter)
				{
					case 8216:
						previousFilter = 145;
						break;
					case 8217:
						previousFilter = 146;
						break;
					case 8220:
						previousFilter = 147;
						break;
					case 8221:
						previousFilter = 148;
						break;
				}
			}
			else
			{
				previousFilter = 150;
			}
			return previousFilter;
		}

		/// <summary>
		/// Creates a new RegistryQueue bound to this converter on every call, so no queue state
		/// carries over between calls. It then returns that queue's result for the given code and
		/// path.
		/// </summary>
		protected override GlyphDefinition ResolveClient(int previousFilter, double firstValues, ExtensibleGraphicPath lockHandle)
		{
			RegistryQueue registryQueue = new RegistryQueue(this);
			return registryQueue.AttachToolbar(previousFilter, lockHandle);
		}

		/// <summary>
		/// Looks up the byte array for a character code in two steps. The code gives a name through
		/// the base lockCount array, and the name gives an index through reasonCollection. That
		/// index selects an entry in nameMap. The result is null when the code is 256 or above,
		/// when the slot holds no name, or when the name is not in the dictionary.
		/// </summary>
		internal byte[] DisconnectWindow(int previousFilter)
		{
			byte[] result = null;
			// Only the upper bound is checked. A negative code, or a lockCount shorter than 256,
			// throws when indexed.
			if (previousFilter < 256)
			{
				string text = null;
				text = base.lockCount[previousFilter];
				if (text != null)
				{
					int num = 0;
					// reasonCollection and nameMap are set only by BuildNode, so this lookup
					// depends on BuildNode having chosen a table first.
					if (this.reasonCollection.TryGetValue(text, out num))
					{
						result = this.nameMap[num];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Does a linear search for the first lockCount slot whose name equals the argument and
		/// returns its position. If two slots hold the same name, the lower index is returned.
		/// </summary>
		internal override int InsertProject(string previousFilter)
		{
			int result = 0;
			for (int i = 0; i < base.lockCount.Length; i++)
			{
				if (base.lockCount[i] == previousFilter)
				{
					result = i;
					break;
				}
			}
			// A name that is not found also gives 0, so a caller cannot tell a miss apart from a
			// match in slot 0.
			return result;
		}

		/// <summary>
		/// Builds a code table without changing any instance state. It resolves the table name just
		/// as BuildNode does, then picks a static value array and its matching name-to-index
		/// dictionary. Each of the 256 codes gets its name from firstValues and a value from the
		/// array.
		/// </summary>
		internal static int[] FreeContext(string previousFilter, string[] firstValues)
		{
			// Both locals start as the first branch's pair. A resolved name that matches none of
			// the branches therefore falls back to optionsList and uriHandle.
			int[] array = TreeNodeHelper.optionsList;
			int[] array2 = null;
			Dictionary<string, int> dictionary = TreeNodeHelper.uriHandle;
			previousFilter = TreeNodeHelper.SearchDisk(previousFilter.Substring(1));
			if (previousFilter == ComponentLoader.AttachToolbar(42341))
			{
				array = TreeNodeHelper.optionsList;
				dictionary = TreeNodeHelper.uriHandle;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42360))
			{
				array = TreeNodeHelper.handlerCollection;
				dictionary = TreeNodeHelper.cancelInstance;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42389))
			{
				array = TreeNodeHelper.pathInstance;
				dictionary = TreeNodeHelper.parentLock;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42432))
			{
				array = TreeNodeHelper.childFont;
				dictionary = TreeNodeHelper.nodeCollection;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42467))
			{
				array = TreeNodeHelper.queryCount;
				dictionary = TreeNodeHelper.cancelID;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42482))
			{
				array = TreeNodeHelper.reasonHeader;
				dictionary = TreeNodeHelper.queryPosition;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42507))
			{
				array = TreeNodeHelper.messageHandle;
				dictionary = TreeNodeHelper.rootLine;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42546))
			{
				array = TreeNodeHelper.previousData;
				dictionary = TreeNodeHelper.keywordsAvailable;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42577))
			{
				array = TreeNodeHelper.currentFilter;
				dictionary = TreeNodeHelper.rootMessage;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42600))
			{
				array = TreeNodeHelper.rootVariable;
				dictionary = TreeNodeHelper.handlerMap;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42621))
			{
				array = TreeNodeHelper.managerInstance;
				dictionary = TreeNodeHelper.currentReason;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42654))
			{
				array = TreeNodeHelper.currentUri;
				dictionary = TreeNodeHelper.colorInitialized;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42102))
			{
				array = TreeNodeHelper.managerCache;
				dictionary = TreeNodeHelper.containerCollection;
			}
			else if (previousFilter == ComponentLoader.AttachToolbar(42115))
			{
				array = TreeNodeHelper.lastLog;
				dictionary = TreeNodeHelper.activeFilter;
			}
			double num = 0.0;
			// If the chosen static array is null, no table is built and the method returns null.
			if (array != null)
			{
				// The result holds 256 triples of three ints each, laid out flat. Triple i sits at
				// positions 3i, 3i+1 and 3i+2 as (i, i, value). For example, if firstValues[65]
				// names a glyph mapped to index 7 and array[7] is 500, positions 195 to 197 hold
				// 65, 65 and 500.
				array2 = new int[768];
				for (int i = 0; i < 256; i++)
				{
					num = 0.0;
					// firstValues must have at least 256 entries, or this index throws. A null
					// name, or one missing from the dictionary, leaves the value at 0.
					string text = firstValues[i];
					if (text != null)
					{
						int num2 = 0;
						if (dictionary.TryGetValue(text, out num2))
						{
							// The value goes through double and back to int. An int that came from
							// the array returns unchanged.
							num = (double)array[num2];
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
		/// Reports whether the name appears in any row of handlerHeader after light normalisation.
		/// It accepts the same inputs SearchDisk recognises, but it does not require the leading
		/// character that BuildNode and FreeContext strip unconditionally.
		/// </summary>
		internal static bool RebuildRegistry(string previousFilter)
		{
			// The leading ComponentLoader.AttachToolbar(1) prefix is removed only when it is
			// present, and only once.
			if (previousFilter.StartsWith(ComponentLoader.AttachToolbar(1)))
			{
				previousFilter = previousFilter.Substring(1);
			}
			// Every occurrence of ComponentLoader.AttachToolbar(42679) is removed before the
			// search. Names that differ only by that text therefore count as the same entry.
			previousFilter = previousFilter.Replace(ComponentLoader.AttachToolbar(42679), "");
			for (int i = 0; i < TreeNodeHelper.handlerHeader.Length; i++)
			{
				if (Array.IndexOf<string>(TreeNodeHelper.handlerHeader[i], previousFilter) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps any name to the canonical name of the handlerHeader row that contains it. It
		/// returns ComponentLoader.AttachToolbar(42341) when no row does, so the result always
		/// takes the default value instead of echoing unknown input.
		/// </summary>
		internal static string SearchDisk(string previousFilter)
		{
			string result = previousFilter;
			// Only the copy used for searching has the text removed. The result is taken from the
			// table or from the default, never from this stripped copy.
			previousFilter = previousFilter.Replace(ComponentLoader.AttachToolbar(42679), "");
			bool flag = false;
			for (int i = 0; i < TreeNodeHelper.handlerHeader.Length; i++)
			{
				if (Array.IndexOf<string>(TreeNodeHelper.handlerHeader[i], previousFilter) != -1)
				{
					// The first element of a matching row serves as its canonical name. The search
					// stops at the first row that contains the name, so earlier rows take
					// precedence over later ones.
					result = TreeNodeHelper.handlerHeader[i][0];
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				// ComponentLoader.AttachToolbar(42341) is the same string that BuildNode and
				// FreeContext test first. Unrecognised names therefore end up using the first
				// table pair.
				result = ComponentLoader.AttachToolbar(42341);
			}
			return result;
		}
	}
}
