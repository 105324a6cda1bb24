/*
 * Resolves a name to one of several lookup tables and serves per-code data from them.
 * PublishVector reduces a name to the first entry of the containerCount group that holds it, or to
 * a default name when no group does. AttachActivator uses that result to pick a name-to-index
 * dictionary and a matching byte-array table into the shared fields sessionDisposed and
 * categoryCount, and it builds a one-record encoding table. ChangePath reads those fields through
 * userDataMap, so AttachActivator has to run first. UncheckAction repeats the same selection
 * statically, pairing each dictionary with an integer array to build a 256-code table, and
 * ToggleStream fills the urlCache dictionary that one branch of each selection uses.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ActionInvoker : ReferenceHelper
	{
		/// <summary>
		/// Builds the urlCache name-to-index dictionary with indices 0 through 222, in the order of
		/// the assignments below. AttachActivator and UncheckAction read urlCache when their input
		/// resolves to the ExtractTreeNode(42546) name, so this has to run before either of them is
		/// given that name.
		/// </summary>
		static void ToggleStream()
		{
			// A new dictionary replaces whatever urlCache held before, so calling this again
			// discards earlier entries instead of merging with them.
			urlCache = new Dictionary<String, Int32>();
			// The indexer is used rather than Add, so a key that appears twice does not throw. The
			// later assignment replaces the earlier index. If ExtractTreeNode returns the same
			// string for a repeated argument, that key keeps only the last index written for it.
			urlCache[MethodInvoker.ExtractTreeNode(30922)] = 0;
			urlCache[MethodInvoker.ExtractTreeNode(30933)] = 1;
			urlCache[MethodInvoker.ExtractTreeNode(30946)] = 2;
			urlCache[MethodInvoker.ExtractTreeNode(30963)] = 3;
			urlCache[MethodInvoker.ExtractTreeNode(30984)] = 4;
			urlCache[MethodInvoker.ExtractTreeNode(30997)] = 5;
			urlCache[MethodInvoker.ExtractTreeNode(31012)] = 6;
			urlCache[MethodInvoker.ExtractTreeNode(31807)] = 7;
			urlCache[MethodInvoker.ExtractTreeNode(31052)] = 8;
			urlCache[MethodInvoker.ExtractTreeNode(31071)] = 9;
			urlCache[MethodInvoker.ExtractTreeNode(31092)] = 10;
			urlCache[MethodInvoker.ExtractTreeNode(31109)] = 11;
			urlCache[MethodInvoker.ExtractTreeNode(31118)] = 12;
			urlCache[MethodInvoker.ExtractTreeNode(31129)] = 13;
			urlCache[MethodInvoker.ExtractTreeNode(31142)] = 14;
			urlCache[MethodInvoker.ExtractTreeNode(31155)] = 15;
			urlCache[MethodInvoker.ExtractTreeNode(31166)] = 16;
			urlCache[MethodInvoker.ExtractTreeNode(31175)] = 17;
			urlCache[MethodInvoker.ExtractTreeNode(31182)] = 18;
			urlCache[MethodInvoker.ExtractTreeNode(31189)] = 19;
			urlCache[MethodInvoker.ExtractTreeNode(31200)] = 20;
			urlCache[MethodInvoker.ExtractTreeNode(31209)] = 21;
			urlCache[MethodInvoker.ExtractTreeNode(31218)] = 22;
			urlCache[MethodInvoker.ExtractTreeNode(31225)] = 23;
			urlCache[MethodInvoker.ExtractTreeNode(31236)] = 24;
			urlCache[MethodInvoker.ExtractTreeNode(31247)] = 25;
			urlCache[MethodInvoker.ExtractTreeNode(31256)] = 26;
			urlCache[MethodInvoker.ExtractTreeNode(31267)] = 27;
			urlCache[MethodInvoker.ExtractTreeNode(31286)] = 28;
			urlCache[MethodInvoker.ExtractTreeNode(31295)] = 29;
			urlCache[MethodInvoker.ExtractTreeNode(31306)] = 30;
			urlCache[MethodInvoker.ExtractTreeNode(31321)] = 31;
			urlCache[MethodInvoker.ExtractTreeNode(31338)] = 32;
			urlCache[MethodInvoker.ExtractTreeNode(31343)] = 33;
			urlCache[MethodInvoker.ExtractTreeNode(31346)] = 34;
			urlCache[MethodInvoker.ExtractTreeNode(31349)] = 35;
			urlCache[MethodInvoker.ExtractTreeNode(31352)] = 36;
			urlCache[MethodInvoker.ExtractTreeNode(31355)] = 37;
			urlCache[MethodInvoker.ExtractTreeNode(31358)] = 38;
			urlCache[MethodInvoker.ExtractTreeNode(31361)] = 39;
			urlCache[MethodInvoker.ExtractTreeNode(166)] = 40;
			urlCache[MethodInvoker.ExtractTreeNode(31364)] = 41;
			urlCache[MethodInvoker.ExtractTreeNode(31367)] = 42;
			urlCache[MethodInvoker.ExtractTreeNode(31370)] = 43;
			urlCache[MethodInvoker.ExtractTreeNode(31373)] = 44;
			urlCache[MethodInvoker.ExtractTreeNode(31376)] = 45;
			urlCache[MethodInvoker.ExtractTreeNode(31379)] = 46;
			urlCache[MethodInvoker.ExtractTreeNode(31382)] = 47;
			urlCache[MethodInvoker.ExtractTreeNode(31385)] = 48;
			urlCache[MethodInvoker.ExtractTreeNode(31388)] = 49;
			urlCache[MethodInvoker.ExtractTreeNode(31391)] = 50;
			urlCache[MethodInvoker.ExtractTreeNode(31394)] = 51;
			urlCache[MethodInvoker.ExtractTreeNode(31397)] = 52;
			urlCache[MethodInvoker.ExtractTreeNode(31400)] = 53;
			urlCache[MethodInvoker.ExtractTreeNode(163)] = 54;
			urlCache[MethodInvoker.ExtractTreeNode(31403)] = 55;
			urlCache[MethodInvoker.ExtractTreeNode(31406)] = 56;
			urlCache[MethodInvoker.ExtractTreeNode(31409)] = 57;
			urlCache[MethodInvoker.ExtractTreeNode(31412)] = 58;
			urlCache[MethodInvoker.ExtractTreeNode(31415)] = 59;
			urlCache[MethodInvoker.ExtractTreeNode(31438)] = 60;
			urlCache[MethodInvoker.ExtractTreeNode(31457)] = 61;
			urlCache[MethodInvoker.ExtractTreeNode(31482)] = 62;
			urlCache[MethodInvoker.ExtractTreeNode(31505)] = 63;
			urlCache[MethodInvoker.ExtractTreeNode(32229)] = 64;
			urlCache[MethodInvoker.ExtractTreeNode(31545)] = 65;
			urlCache[MethodInvoker.ExtractTreeNode(31548)] = 66;
			urlCache[MethodInvoker.ExtractTreeNode(31551)] = 67;
			urlCache[MethodInvoker.ExtractTreeNode(31554)] = 68;
			urlCache[MethodInvoker.ExtractTreeNode(31557)] = 69;
			urlCache[MethodInvoker.ExtractTreeNode(31560)] = 70;
			urlCache[MethodInvoker.ExtractTreeNode(31563)] = 71;
			urlCache[MethodInvoker.ExtractTreeNode(31566)] = 72;
			urlCache[MethodInvoker.ExtractTreeNode(31569)] = 73;
			urlCache[MethodInvoker.ExtractTreeNode(31572)] = 74;
			urlCache[MethodInvoker.ExtractTreeNode(31575)] = 75;
			urlCache[MethodInvoker.ExtractTreeNode(31578)] = 76;
			urlCache[MethodInvoker.ExtractTreeNode(31581)] = 77;
			urlCache[MethodInvoker.ExtractTreeNode(31584)] = 78;
			urlCache[MethodInvoker.ExtractTreeNode(31587)] = 79;
			urlCache[MethodInvoker.ExtractTreeNode(31590)] = 80;
			urlCache[MethodInvoker.ExtractTreeNode(31593)] = 81;
			urlCache[MethodInvoker.ExtractTreeNode(31596)] = 82;
			urlCache[MethodInvoker.ExtractTreeNode(31599)] = 83;
			urlCache[MethodInvoker.ExtractTreeNode(31602)] = 84;
			urlCache[MethodInvoker.ExtractTreeNode(31605)] = 85;
			urlCache[MethodInvoker.ExtractTreeNode(31608)] = 86;
			urlCache[MethodInvoker.ExtractTreeNode(31611)] = 87;
			urlCache[MethodInvoker.ExtractTreeNode(31614)] = 88;
			urlCache[MethodInvoker.ExtractTreeNode(31617)] = 89;
			urlCache[MethodInvoker.ExtractTreeNode(31620)] = 90;
			urlCache[MethodInvoker.ExtractTreeNode(31623)] = 91;
			urlCache[MethodInvoker.ExtractTreeNode(31642)] = 92;
			urlCache[MethodInvoker.ExtractTreeNode(31649)] = 93;
			urlCache[MethodInvoker.ExtractTreeNode(31670)] = 94;
			urlCache[MethodInvoker.ExtractTreeNode(32041)] = 95;
			urlCache[MethodInvoker.ExtractTreeNode(38015)] = 96;
			urlCache[MethodInvoker.ExtractTreeNode(32041)] = 97;
			urlCache[MethodInvoker.ExtractTreeNode(32054)] = 98;
			urlCache[MethodInvoker.ExtractTreeNode(31762)] = 99;
			urlCache[MethodInvoker.ExtractTreeNode(32083)] = 100;
			urlCache[MethodInvoker.ExtractTreeNode(32164)] = 101;
			urlCache[MethodInvoker.ExtractTreeNode(31961)] = 102;
			urlCache[MethodInvoker.ExtractTreeNode(31974)] = 103;
			urlCache[MethodInvoker.ExtractTreeNode(32251)] = 104;
			urlCache[MethodInvoker.ExtractTreeNode(32181)] = 105;
			urlCache[MethodInvoker.ExtractTreeNode(33275)] = 106;
			urlCache[MethodInvoker.ExtractTreeNode(31882)] = 107;
			urlCache[MethodInvoker.ExtractTreeNode(32483)] = 108;
			urlCache[MethodInvoker.ExtractTreeNode(32041)] = 109;
			urlCache[MethodInvoker.ExtractTreeNode(33388)] = 110;
			urlCache[MethodInvoker.ExtractTreeNode(32041)] = 111;
			urlCache[MethodInvoker.ExtractTreeNode(32041)] = 112;
			urlCache[MethodInvoker.ExtractTreeNode(31526)] = 113;
			urlCache[MethodInvoker.ExtractTreeNode(31031)] = 114;
			urlCache[MethodInvoker.ExtractTreeNode(31830)] = 115;
			urlCache[MethodInvoker.ExtractTreeNode(32108)] = 116;
			urlCache[MethodInvoker.ExtractTreeNode(32041)] = 117;
			urlCache[MethodInvoker.ExtractTreeNode(31948)] = 118;
			urlCache[MethodInvoker.ExtractTreeNode(32416)] = 119;
			urlCache[MethodInvoker.ExtractTreeNode(32272)] = 120;
			urlCache[MethodInvoker.ExtractTreeNode(32636)] = 121;
			urlCache[MethodInvoker.ExtractTreeNode(33740)] = 122;
			urlCache[MethodInvoker.ExtractTreeNode(31909)] = 123;
			urlCache[MethodInvoker.ExtractTreeNode(32561)] = 124;
			urlCache[MethodInvoker.ExtractTreeNode(32041)] = 125;
			urlCache[MethodInvoker.ExtractTreeNode(33853)] = 126;
			urlCache[MethodInvoker.ExtractTreeNode(33369)] = 127;
			urlCache[MethodInvoker.ExtractTreeNode(31691)] = 128;
			urlCache[MethodInvoker.ExtractTreeNode(31712)] = 129;
			urlCache[MethodInvoker.ExtractTreeNode(31721)] = 130;
			urlCache[MethodInvoker.ExtractTreeNode(31790)] = 131;
			urlCache[MethodInvoker.ExtractTreeNode(31755)] = 132;
			urlCache[MethodInvoker.ExtractTreeNode(32741)] = 133;
			urlCache[MethodInvoker.ExtractTreeNode(31775)] = 134;
			urlCache[MethodInvoker.ExtractTreeNode(32326)] = 135;
			urlCache[MethodInvoker.ExtractTreeNode(32917)] = 136;
			urlCache[MethodInvoker.ExtractTreeNode(32434)] = 137;
			urlCache[MethodInvoker.ExtractTreeNode(31855)] = 138;
			urlCache[MethodInvoker.ExtractTreeNode(32610)] = 139;
			urlCache[MethodInvoker.ExtractTreeNode(31129)] = 140;
			urlCache[MethodInvoker.ExtractTreeNode(32834)] = 141;
			urlCache[MethodInvoker.ExtractTreeNode(32283)] = 142;
			urlCache[MethodInvoker.ExtractTreeNode(32760)] = 143;
			urlCache[MethodInvoker.ExtractTreeNode(32677)] = 144;
			urlCache[MethodInvoker.ExtractTreeNode(32811)] = 145;
			urlCache[MethodInvoker.ExtractTreeNode(32890)] = 146;
			urlCache[MethodInvoker.ExtractTreeNode(32240)] = 147;
			urlCache[MethodInvoker.ExtractTreeNode(32631)] = 148;
			urlCache[MethodInvoker.ExtractTreeNode(32022)] = 149;
			urlCache[MethodInvoker.ExtractTreeNode(31993)] = 150;
			urlCache[MethodInvoker.ExtractTreeNode(32352)] = 151;
			urlCache[MethodInvoker.ExtractTreeNode(32587)] = 152;
			urlCache[MethodInvoker.ExtractTreeNode(32488)] = 153;
			urlCache[MethodInvoker.ExtractTreeNode(32135)] = 154;
			urlCache[MethodInvoker.ExtractTreeNode(32707)] = 155;
			urlCache[MethodInvoker.ExtractTreeNode(32662)] = 156;
			urlCache[MethodInvoker.ExtractTreeNode(32784)] = 157;
			urlCache[MethodInvoker.ExtractTreeNode(32204)] = 158;
			urlCache[MethodInvoker.ExtractTreeNode(32991)] = 159;
			urlCache[MethodInvoker.ExtractTreeNode(32936)] = 160;
			urlCache[MethodInvoker.ExtractTreeNode(32949)] = 161;
			urlCache[MethodInvoker.ExtractTreeNode(33015)] = 162;
			urlCache[MethodInvoker.ExtractTreeNode(32972)] = 163;
			urlCache[MethodInvoker.ExtractTreeNode(33004)] = 164;
			urlCache[MethodInvoker.ExtractTreeNode(32429)] = 165;
			urlCache[MethodInvoker.ExtractTreeNode(33028)] = 166;
			urlCache[MethodInvoker.ExtractTreeNode(33100)] = 167;
			urlCache[MethodInvoker.ExtractTreeNode(33045)] = 168;
			urlCache[MethodInvoker.ExtractTreeNode(33058)] = 169;
			urlCache[MethodInvoker.ExtractTreeNode(33081)] = 170;
			urlCache[MethodInvoker.ExtractTreeNode(33168)] = 171;
			urlCache[MethodInvoker.ExtractTreeNode(33113)] = 172;
			urlCache[MethodInvoker.ExtractTreeNode(33126)] = 173;
			urlCache[MethodInvoker.ExtractTreeNode(33149)] = 174;
			urlCache[MethodInvoker.ExtractTreeNode(32655)] = 175;
			urlCache[MethodInvoker.ExtractTreeNode(33181)] = 176;
			urlCache[MethodInvoker.ExtractTreeNode(33249)] = 177;
			urlCache[MethodInvoker.ExtractTreeNode(33194)] = 178;
			urlCache[MethodInvoker.ExtractTreeNode(33207)] = 179;
			urlCache[MethodInvoker.ExtractTreeNode(33262)] = 180;
			urlCache[MethodInvoker.ExtractTreeNode(33230)] = 181;
			urlCache[MethodInvoker.ExtractTreeNode(32873)] = 182;
			urlCache[MethodInvoker.ExtractTreeNode(32470)] = 183;
			urlCache[MethodInvoker.ExtractTreeNode(33343)] = 184;
			urlCache[MethodInvoker.ExtractTreeNode(33288)] = 185;
			urlCache[MethodInvoker.ExtractTreeNode(33301)] = 186;
			urlCache[MethodInvoker.ExtractTreeNode(33324)] = 187;
			urlCache[MethodInvoker.ExtractTreeNode(33356)] = 188;
			urlCache[MethodInvoker.ExtractTreeNode(32696)] = 189;
			urlCache[MethodInvoker.ExtractTreeNode(32566)] = 190;
			urlCache[MethodInvoker.ExtractTreeNode(33456)] = 191;
			urlCache[MethodInvoker.ExtractTreeNode(33401)] = 192;
			urlCache[MethodInvoker.ExtractTreeNode(33414)] = 193;
			urlCache[MethodInvoker.ExtractTreeNode(33480)] = 194;
			urlCache[MethodInvoker.ExtractTreeNode(33437)] = 195;
			urlCache[MethodInvoker.ExtractTreeNode(33469)] = 196;
			urlCache[MethodInvoker.ExtractTreeNode(32513)] = 197;
			urlCache[MethodInvoker.ExtractTreeNode(33493)] = 198;
			urlCache[MethodInvoker.ExtractTreeNode(33565)] = 199;
			urlCache[MethodInvoker.ExtractTreeNode(33510)] = 200;
			urlCache[MethodInvoker.ExtractTreeNode(33523)] = 201;
			urlCache[MethodInvoker.ExtractTreeNode(33546)] = 202;
			urlCache[MethodInvoker.ExtractTreeNode(33633)] = 203;
			urlCache[MethodInvoker.ExtractTreeNode(33578)] = 204;
			urlCache[MethodInvoker.ExtractTreeNode(33591)] = 205;
			urlCache[MethodInvoker.ExtractTreeNode(33614)] = 206;
			urlCache[MethodInvoker.ExtractTreeNode(32866)] = 207;
			urlCache[MethodInvoker.ExtractTreeNode(33646)] = 208;
			urlCache[MethodInvoker.ExtractTreeNode(33714)] = 209;
			urlCache[MethodInvoker.ExtractTreeNode(33659)] = 210;
			urlCache[MethodInvoker.ExtractTreeNode(33672)] = 211;
			urlCache[MethodInvoker.ExtractTreeNode(33727)] = 212;
			urlCache[MethodInvoker.ExtractTreeNode(33695)] = 213;
			urlCache[MethodInvoker.ExtractTreeNode(32728)] = 214;
			urlCache[MethodInvoker.ExtractTreeNode(32548)] = 215;
			urlCache[MethodInvoker.ExtractTreeNode(33808)] = 216;
			urlCache[MethodInvoker.ExtractTreeNode(33753)] = 217;
			urlCache[MethodInvoker.ExtractTreeNode(33766)] = 218;
			urlCache[MethodInvoker.ExtractTreeNode(33789)] = 219;
			urlCache[MethodInvoker.ExtractTreeNode(33821)] = 220;
			urlCache[MethodInvoker.ExtractTreeNode(32773)] = 221;
			urlCache[MethodInvoker.ExtractTreeNode(33834)] = 222;
		}
		
		/// <summary>
		/// Exposes the encoding-record array that AttachActivator creates. Before AttachActivator
		/// runs, this returns whatever nextHandler already holds.
		/// </summary>
		internal override OtfEncodingRecordTable[] LoadConnection {
			get { return nextHandler; }
		}
		
		/// <summary>
		/// Selects the tables that ChangePath reads and resets the bounding box and encoding
		/// record. It drops the first character, canonicalises the rest and compares the result
		/// against fixed names, one branch per supported name.
		/// </summary>
		internal void AttachActivator(String variableID)
		{
			// Removes the leading character. A one-character input becomes the empty string, an
			// empty input throws ArgumentOutOfRangeException, and a null input throws
			// NullReferenceException.
			variableID = variableID.Substring(1);
			// PublishVector always returns either the first entry of a containerCount group or the
			// ExtractTreeNode(42341) name. Names that no group holds therefore fall through to the
			// first branch below.
			variableID = PublishVector(variableID);
			// The comparisons are ordinal string equality. If nothing matches, sessionDisposed and
			// categoryCount keep the tables chosen by an earlier call.
			if (variableID == MethodInvoker.ExtractTreeNode(42341))
			{
				sessionDisposed = lastManager;
				categoryCount = generatorHeader;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42360))
			{
				sessionDisposed = wrapperLength;
				categoryCount = activeName;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42389))
			{
				sessionDisposed = childCancel;
				categoryCount = nodeList;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42432))
			{
				sessionDisposed = lineAvailable;
				categoryCount = nameMap;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42467))
			{
				sessionDisposed = timerCollection;
				categoryCount = nodeMap;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42482))
			{
				sessionDisposed = lockToken;
				categoryCount = lineMap;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42507))
			{
				sessionDisposed = timerDisposed;
				categoryCount = wrapperToken;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42546))
			{
				// This pair uses urlCache, which ToggleStream builds. If ToggleStream has not run,
				// this branch installs whatever urlCache currently holds.
				sessionDisposed = urlCache;
				categoryCount = activeCancel;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42577))
			{
				sessionDisposed = categoryMap;
				categoryCount = categoryID;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42600))
			{
				sessionDisposed = syncObjectAvailable;
				categoryCount = handlerList;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42621))
			{
				sessionDisposed = valuesList;
				categoryCount = filterCache;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42654))
			{
				sessionDisposed = previousVersion;
				categoryCount = fontPosition;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42102))
			{
				// Only this branch and the next one also set AddRegistry to 4 and store the
				// matched name in EditConfig. The other branches leave both fields as they were.
				sessionDisposed = activeMessage;
				categoryCount = reason;
				AddRegistry = 4;
				EditConfig = MethodInvoker.ExtractTreeNode(42102);
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42115))
			{
				sessionDisposed = handlerInitialized;
				categoryCount = namesCache;
				AddRegistry = 4;
				EditConfig = MethodInvoker.ExtractTreeNode(42115);
			}
			
			// The bounding box is reset to the unit square on every call, whichever branch ran.
			managerInstance = new BoundingBox(0, 0, 1, 1);
			// A fresh one-element array is created each time, so an array obtained earlier through
			// LoadConnection no longer reflects later calls.
			nextHandler = new OtfEncodingRecordTable[1];
			var encodingTable = new OtfEncodingRecordTable();
			// The record is fixed to platform 3, encoding 1 and UnicodeFormat4, whichever name was
			// selected.
			encodingTable.PlatformID = 3;
			encodingTable.EncodingID = 1;
			encodingTable.Encoding = PdfFontEncoding.UnicodeFormat4;
			nextHandler[0] = encodingTable;
			
			// timerAvailable refers to the same object stored in nextHandler[0], so a change made
			// through either field is visible through the other.
			timerAvailable = encodingTable;
		}
		
		/// <summary>
		/// Maps five specific input codes to fixed small values and returns every other code
		/// unchanged. For example, 8220 becomes 147 and 65 stays 65.
		/// </summary>
		internal override Int32 CloseDomain(Int32 variableID)
		{
			switch (variableID)
			{
			case 8216:
                    variableID = 145;
				break;
			case 8217:
				variableID = 146;
				break;
			
			case 8220:
				variableID = 147;
				break;
			
			case 8221:
				variableID = 148;
				break;
			
			case 8211:
				variableID = 150;
				break;
			
			// These two cases leave the value as it is, which matches the default path; they are
			// listed without any remapping.
			case 8218:
				break;
			
			case 8219:
				break;
			}
			
			return variableID;
		}
		
		/// <summary>
		/// Creates a new ToolboxSite bound to this instance on each call and delegates the lookup
		/// to it, passing on only the code and the path.
		/// </summary>
		protected override GlyphDefinition EditAspect(Int32 variableID, Double categoryHeader, ExtensibleGraphicPath urlID)
		{
			var bundleReceiver = new ToolboxSite(this);
			return bundleReceiver.ExtractTreeNode(variableID, urlID);
		}
		
		/// <summary>
		/// Returns the byte array for a code below 256 by going from code to name through
		/// userDataMap, then from name to index through sessionDisposed, then from index into
		/// categoryCount. It returns null when the code is 256 or more, when the slot has no name,
		/// or when the selected dictionary lacks that name.
		/// </summary>
		internal Byte[] ChangePath(Int32 variableID)
		{
			Byte[] b = null;
			if (variableID < 256)
			{
				String glyphName = null;
				// userDataMap has to have an entry for every code this check lets through.
				glyphName = userDataMap[variableID];
				if (glyphName != null)
				{
					Int32 index = 0;
					// The result depends on the tables AttachActivator selected last. For example,
					// if userDataMap[65] names an entry that sessionDisposed maps to 12, the
					// result is categoryCount[12].
					if (sessionDisposed.TryGetValue(glyphName, out index))
					{
						b = categoryCount[index];
					}
				}
			}
			return b;
		}
		
		/// <summary>
		/// Reverse of the userDataMap lookup: scans from index 0 and returns the first position
		/// whose name equals the argument. A name that is not present yields 0, the same value as a
		/// match at position 0.
		/// </summary>
		internal override Int32 HidePage(String variableID)
		{
			Int32 GlyphNameID = 0;
			for (Int32 i = 0; i < userDataMap.Length; i++)
			{
				if (userDataMap[i] == variableID)
				{
					GlyphNameID = i;
					break;
				}
			}
			return GlyphNameID;
		}
		
		/// <summary>
		/// Picks an integer array and the name-to-index dictionary that goes with it, in the same
		/// way AttachActivator picks its tables. It then builds a flat table of 256 triples from
		/// the names in categoryHeader. The result is null when the chosen array is null.
		/// </summary>
		internal static Int32[] UncheckAction(String variableID, String[] categoryHeader)
		{
			// Starts with the pair for the default name. An unmatched name therefore keeps this
			// pair, unlike AttachActivator, which keeps earlier state.
			Int32[] values = nextSyncObject;
			Int32[] encodingToUnicode = null;
			Dictionary<String, Int32> nameIndex = lastManager;
			// Like AttachActivator, this throws on an empty or null name.
			variableID = variableID.Substring(1);
			variableID = PublishVector(variableID);
			if (variableID == MethodInvoker.ExtractTreeNode(42341))
			{
				values = nextSyncObject;
				nameIndex = lastManager;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42360))
			{
				values = activeWindow;
				nameIndex = wrapperLength;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42389))
			{
				values = keywordsMap;
				nameIndex = childCancel;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42432))
			{
				values = firstName;
				nameIndex = lineAvailable;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42467))
			{
				values = namesCollection;
				nameIndex = timerCollection;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42482))
			{
				values = outputHandle;
				nameIndex = lockToken;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42507))
			{
				values = idToken;
				nameIndex = timerDisposed;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42546))
			{
				values = sessionCollection;
				nameIndex = urlCache;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42577))
			{
				values = generatorPosition;
				nameIndex = categoryMap;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42600))
			{
				values = logPosition;
				nameIndex = syncObjectAvailable;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42621))
			{
				values = syncObjectLength;
				nameIndex = valuesList;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42654))
			{
				values = generator;
				nameIndex = previousVersion;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42102))
			{
				values = currentKeywords;
				nameIndex = activeMessage;
			}
			
			else if (variableID == MethodInvoker.ExtractTreeNode(42115))
			{
				values = activeUri;
				nameIndex = handlerInitialized;
			}
			
			var glyphYOffset = 0.0;
			if (values != null)
			{
				// Three ints per code for codes 0 to 255, so 768 entries. categoryHeader must have
				// at least 256 elements or the loop throws IndexOutOfRangeException.
				encodingToUnicode = new Int32[3 * 256];
				for (var i = 0; i < 256; i++)
				{
					glyphYOffset = 0.0; //specific encoding->glyph names offsets.
					var glyphName = categoryHeader[i];
					if (glyphName != null)
					{
						Int32 index = 0;
						// When the name is null or the dictionary lacks it, the third value of the
						// triple stays 0.
						if (nameIndex.TryGetValue(glyphName, out index))
						{
							glyphYOffset = values[index];
						}
					}
					
					// Each triple holds the code twice and then the looked-up value. For example,
					// if categoryHeader[65] maps to index 7 and values[7] is 556, entries 195, 196
					// and 197 become 65, 65 and 556.
					encodingToUnicode[3 * i] = i;
					encodingToUnicode[3 * i + 1] = i;
					// The value passes through a Double and is cast back, so the integer read from
					// values is stored unchanged.
					encodingToUnicode[3 * i + 2] = (Int32)glyphYOffset;
				}
			}
			return encodingToUnicode;
		}
		
		/// <summary>
		/// Reports whether a name belongs to any containerCount group after the same cleanup
		/// PublishVector applies. It first strips one leading ExtractTreeNode(1) prefix if present,
		/// which PublishVector does not do.
		/// </summary>
		internal static Boolean ChangeRegistry(String variableID)
		{
			if (variableID.StartsWith(MethodInvoker.ExtractTreeNode(1)))
			{
				variableID = variableID.Substring(1);
			}
			// Replace removes every occurrence of this substring, not only a trailing one.
			variableID = variableID.Replace(MethodInvoker.ExtractTreeNode(42679), "");
			for (var i = 0; i < containerCount.Length; i++)
			{
				// Array.IndexOf compares with string equality, so the match is exact and
				// case-sensitive. Any member of a group counts, not only its first entry.
				if (Array.IndexOf(containerCount[i], variableID) != -1)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Canonicalises a name to the first entry of the first containerCount group that contains
		/// it, after removing every occurrence of the ExtractTreeNode(42679) substring.
		/// AttachActivator and UncheckAction compare this result against their branch names.
		/// </summary>
		internal static String PublishVector(String variableID)
		{
			// This initial value is never returned, because both outcomes below overwrite
			// glyphName.
			String glyphName = variableID;
			variableID = variableID.Replace(MethodInvoker.ExtractTreeNode(42679), "");
			var synonym = false;
			// Groups are searched in array order and the first group containing the name wins. A
			// name listed in two groups therefore resolves to the earlier group's head.
			for (var i = 0; i < containerCount.Length; i++)
			{
				if (Array.IndexOf(containerCount[i], variableID) != -1)
				{
					glyphName = containerCount[i][0];
					synonym = true;
					break;
				}
			}
			// A name that no group holds resolves to the ExtractTreeNode(42341) name. That is the
			// default table pair in both AttachActivator and UncheckAction.
			if (!synonym)
			{
				glyphName = MethodInvoker.ExtractTreeNode(42341);
			}
			return glyphName;
		}
	}
}
