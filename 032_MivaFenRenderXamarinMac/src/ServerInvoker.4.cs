/*
 * Maps small integer codes and names onto glyph data and integer tables for a font-backed addin
 * collection. DisposeFile turns a code below 256 into a name through idDisposed, then into an
 * index through currentFont, and returns the byte array at that index in rootKeywords. ToggleStub
 * searches in the other direction, from name to code. ConnectEditor normalizes a name with
 * UncheckPath, picks one of several pairs of an int array and a name-to-index dictionary, and
 * builds a 768-slot triplet table for codes 0 to 255. IncreaseStub and UncheckPath both match
 * names against the groups in variableSet, and OpenView fills previousNames, the dictionary
 * ConnectEditor falls back to.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AppKit;
using Foundation;
using CoreText;
using MivaFen;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ServerInvoker : AddinCollection
	{
		/// <summary>
		/// Builds a new TemplateInvoker bound to this collection on every call, with no caching,
		/// and returns whatever its ClearVector produces for the given options and path.
		/// </summary>
		protected override GlyphDefinition InsertSymbol(int activeOptions, double parentFilter, ExtensibleGraphicPath messageCount)
		{
			TemplateInvoker i = new TemplateInvoker(this);
			return i.ClearVector(activeOptions, messageCount);
		}

		/// <summary>
		/// Returns null in three cases: the code is 256 or more, idDisposed holds no name for it,
		/// or currentFont does not know that name. A negative code passes the range check and
		/// reaches the array index, where it throws IndexOutOfRangeException.
		/// </summary>
		internal byte[] DisposeFile(int activeOptions)
		{

			byte[] a = null;

			if (activeOptions < 256)
			{

				string b = null;

				b = idDisposed[activeOptions];

				if (b != null)
				{
					int c = 0;
					// The index from currentFont selects the slot in rootKeywords. The name table
					// and the byte-array table are therefore joined only through this dictionary.
					if (currentFont.TryGetValue(b, out c))
					{
						a = rootKeywords[c];
					}
				}
			}


			return a;
		}

		/// <summary>
		/// Does a linear search and returns the first slot whose name equals the argument, using
		/// ordinal, case-sensitive string equality. When nothing matches it returns 0, so a miss
		/// cannot be told apart from a match at slot 0. A null argument matches the first empty
		/// slot.
		/// </summary>
		internal override int ToggleStub(string activeOptions)
		{
			int a = 0;

			for (int i = 0; i < idDisposed.Length; i++)
			{
				if (idDisposed[i] == activeOptions)
				{
					a = i;
					break;
				}
			}

			return a;
		}

		/// <summary>
		/// The first character of the name is always dropped before normalization, so an empty
		/// string throws ArgumentOutOfRangeException and null throws NullReferenceException. The
		/// default pair, currentId with previousNames, is kept when no branch matches. The same
		/// pair is also the one picked for UncheckPath's fallback name, so unknown names use the
		/// table that OpenView builds.
		/// </summary>
		internal static int[] ConnectEditor(string activeOptions, string[] parentFilter)
		{
			int[] a = currentId;
			int[] b = null;
			Dictionary<string, int> c = previousNames;

			activeOptions = UncheckPath(activeOptions.Substring(1));

			// Every branch swaps in a parallel pair: an int array holding the values and a
			// dictionary giving each name's index in that array. The two members of a pair must
			// stay aligned.
			if (activeOptions == PathSite.ClearVector(42341))
			{
				a = currentId;
				c = previousNames;
			}
			else if (activeOptions == PathSite.ClearVector(42360))
			{
				a = nodeInstance;
				c = windowHeader;
			}
			else if (activeOptions == PathSite.ClearVector(42389))
			{
				a = syncObjectMap;
				c = timerLength;
			}
			else if (activeOptions == PathSite.ClearVector(42432))
			{
				a = filterID;
				c = idList;
			}
			else if (activeOptions == PathSite.ClearVector(42467))
			{
				a = lastData;
				c = wrapperLength;
			}
			else if (activeOptions == PathSite.ClearVector(42482))
			{
				a = outputToken;
				c = cancelSet;
			}
			else if (activeOptions == PathSite.ClearVector(42507))
			{
				a = activeFilter;
				c = containerInstance;
			}
			else if (activeOptions == PathSite.ClearVector(42546))
			{
				a = lockCache;
				c = managerID;
			}
			else if (activeOptions == PathSite.ClearVector(42577))
			{
				a = childKeywords;
				c = childUri;
			}
			else if (activeOptions == PathSite.ClearVector(42600))
			{
				a = logSet;
				c = dataMap;
			}
			else if (activeOptions == PathSite.ClearVector(42621))
			{
				a = parentManager;
				c = previousUri;
			}
			else if (activeOptions == PathSite.ClearVector(42654))
			{
				a = namesPosition;
				c = nodePosition;
			}
			else if (activeOptions == PathSite.ClearVector(42102))
			{
				a = queryAvailable;
				c = nextHandler;
			}
			else if (activeOptions == PathSite.ClearVector(42115))
			{
				a = addressDisposed;
				c = idInitialized;
			}
				
			// The value for each code defaults to 0.0. It stays 0 when the code has no name or the
			// name is missing from the chosen dictionary.
			double e = 0.0;

			// The method returns null only if the selected int array is null. Otherwise
			// parentFilter must hold at least 256 entries, or the indexing throws.
			if (a != null)
			{
				// Each of the 256 codes gets three consecutive ints: the code, the code again, and
				// the looked-up value.
				b = new int[256 * 3];

				for (int i = 0; i < 256; i++)
				{

					// The value is reset on every pass so that a miss never inherits the previous
					// code's value.
					e = 0.0;

					string d = parentFilter[i];

					if (d != null)
					{
						int f = 0;
						if (c.TryGetValue(d, out f))
						{
							e = a[f];
						}
					}


					// Worked example: for i = 65, if parentFilter[65] maps to index f, then b[195]
					// = 65, b[196] = 65 and b[197] = a[f]. The round trip through double does not
					// change the int value.
					b[3 * i] = i;
					b[3 * i + 1] = i;
					b[3 * i + 2] = (int)e;
				}
			}

			return b;
		}

		/// <summary>
		/// Removes one leading prefix if it is present, deletes every occurrence of a second
		/// fragment, then reports whether the result equals any entry in any group of variableSet.
		/// The search stops at the first hit, and a null argument throws.
		/// </summary>
		internal static bool IncreaseStub(string activeOptions)
		{
			if (activeOptions.StartsWith(PathSite.ClearVector(1)))
			{
				activeOptions = activeOptions.Substring(1);
			}

			// This removal matches the one in UncheckPath, so the two methods agree on which
			// spellings count as the same name.
			activeOptions = activeOptions.Replace(PathSite.ClearVector(42679), "");

			for (int i = 0; i < variableSet.Length; i++)
			{
				int a = Array.IndexOf(variableSet[i], activeOptions);

				if (a != -1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the first entry of the first variableSet group that contains the cleaned name,
		/// so every spelling in a group collapses to that group's first entry. If no group matches,
		/// the result is the same fallback name that ConnectEditor's first branch tests for. Unlike
		/// IncreaseStub, this method does not strip a leading prefix, because ConnectEditor strips
		/// the first character before calling it.
		/// </summary>
		internal static string UncheckPath(string activeOptions)
		{
			string a = activeOptions;
			bool b = false;
			activeOptions = activeOptions.Replace(PathSite.ClearVector(42679), "");


			for (int i = 0; i < variableSet.Length; i++)
			{
				int c = Array.IndexOf(variableSet[i], activeOptions);

				if (c != -1)
				{
					// Entry 0 of each group serves as the canonical form and is what
					// ConnectEditor's branches compare against.
					a = variableSet[i][0];
					b = true;
					break;
				}
			}

			// The initial copy of the input in a is overwritten on both paths, so the unnormalized
			// input is never returned.
			if (!b)
			{
				a = PathSite.ClearVector(42341);
			}

			return a;
		}


		/// <summary>
		/// Replaces previousNames with a new dictionary mapping names to indices 0 through 223,
		/// which ConnectEditor then uses to index currentId. The indexer overwrites existing keys,
		/// so a name assigned more than once keeps only its last index. Calling this again rebuilds
		/// the map from scratch.
		/// </summary>
		static void OpenView()
		{
			// A fresh instance is created each time, so any reference to the old dictionary taken
			// earlier keeps the old contents.
			previousNames = new Dictionary<string, int>();
			previousNames[PathSite.ClearVector(30922)] = 0;
			previousNames[PathSite.ClearVector(30933)] = 1;
			previousNames[PathSite.ClearVector(30946)] = 2;
			previousNames[PathSite.ClearVector(30963)] = 3;
			previousNames[PathSite.ClearVector(30984)] = 4;
			previousNames[PathSite.ClearVector(30997)] = 5;
			previousNames[PathSite.ClearVector(31012)] = 6;
			previousNames[PathSite.ClearVector(31807)] = 7;
			previousNames[PathSite.ClearVector(31052)] = 8;
			previousNames[PathSite.ClearVector(31071)] = 9;
			previousNames[PathSite.ClearVector(31092)] = 10;
			previousNames[PathSite.ClearVector(31109)] = 11;
			previousNames[PathSite.ClearVector(31118)] = 12;
			previousNames[PathSite.ClearVector(31129)] = 13;
			previousNames[PathSite.ClearVector(31142)] = 14;
			previousNames[PathSite.ClearVector(31155)] = 15;
			previousNames[PathSite.ClearVector(31166)] = 16;
			previousNames[PathSite.ClearVector(31175)] = 17;
			previousNames[PathSite.ClearVector(31182)] = 18;
			previousNames[PathSite.ClearVector(31189)] = 19;
			previousNames[PathSite.ClearVector(31200)] = 20;
			previousNames[PathSite.ClearVector(31209)] = 21;
			previousNames[PathSite.ClearVector(31218)] = 22;
			previousNames[PathSite.ClearVector(31225)] = 23;
			previousNames[PathSite.ClearVector(31236)] = 24;
			previousNames[PathSite.ClearVector(31247)] = 25;
			previousNames[PathSite.ClearVector(31256)] = 26;
			previousNames[PathSite.ClearVector(31267)] = 27;
			previousNames[PathSite.ClearVector(31286)] = 28;
			previousNames[PathSite.ClearVector(31295)] = 29;
			previousNames[PathSite.ClearVector(31306)] = 30;
			previousNames[PathSite.ClearVector(31321)] = 31;
			previousNames[PathSite.ClearVector(31338)] = 32;
			previousNames[PathSite.ClearVector(31343)] = 33;
			previousNames[PathSite.ClearVector(31346)] = 34;
			previousNames[PathSite.ClearVector(31349)] = 35;
			previousNames[PathSite.ClearVector(31352)] = 36;
			previousNames[PathSite.ClearVector(31355)] = 37;
			previousNames[PathSite.ClearVector(31358)] = 38;
			previousNames[PathSite.ClearVector(31361)] = 39;
			previousNames[PathSite.ClearVector(166)] = 40;
			previousNames[PathSite.ClearVector(31364)] = 41;
			previousNames[PathSite.ClearVector(31367)] = 42;
			previousNames[PathSite.ClearVector(31370)] = 43;
			previousNames[PathSite.ClearVector(31373)] = 44;
			previousNames[PathSite.ClearVector(31376)] = 45;
			previousNames[PathSite.ClearVector(31379)] = 46;
			previousNames[PathSite.ClearVector(31382)] = 47;
			previousNames[PathSite.ClearVector(31385)] = 48;
			previousNames[PathSite.ClearVector(31388)] = 49;
			previousNames[PathSite.ClearVector(31391)] = 50;
			previousNames[PathSite.ClearVector(31394)] = 51;
			previousNames[PathSite.ClearVector(31397)] = 52;
			previousNames[PathSite.ClearVector(31400)] = 53;
			previousNames[PathSite.ClearVector(163)] = 54;
			previousNames[PathSite.ClearVector(31403)] = 55;
			previousNames[PathSite.ClearVector(31406)] = 56;
			previousNames[PathSite.ClearVector(31409)] = 57;
			previousNames[PathSite.ClearVector(31412)] = 58;
			previousNames[PathSite.ClearVector(31415)] = 59;
			previousNames[PathSite.ClearVector(31438)] = 60;
			previousNames[PathSite.ClearVector(31457)] = 61;
			previousNames[PathSite.ClearVector(31482)] = 62;
			previousNames[PathSite.ClearVector(31505)] = 63;
			previousNames[PathSite.ClearVector(32229)] = 64;
			previousNames[PathSite.ClearVector(31545)] = 65;
			previousNames[PathSite.ClearVector(31548)] = 66;
			previousNames[PathSite.ClearVector(31551)] = 67;
			previousNames[PathSite.ClearVector(31554)] = 68;
			previousNames[PathSite.ClearVector(31557)] = 69;
			previousNames[PathSite.ClearVector(31560)] = 70;
			previousNames[PathSite.ClearVector(31563)] = 71;
			previousNames[PathSite.ClearVector(31566)] = 72;
			previousNames[PathSite.ClearVector(31569)] = 73;
			previousNames[PathSite.ClearVector(31572)] = 74;
			previousNames[PathSite.ClearVector(31575)] = 75;
			previousNames[PathSite.ClearVector(31578)] = 76;
			previousNames[PathSite.ClearVector(31581)] = 77;
			previousNames[PathSite.ClearVector(31584)] = 78;
			previousNames[PathSite.ClearVector(31587)] = 79;
			previousNames[PathSite.ClearVector(31590)] = 80;
			previousNames[PathSite.ClearVector(31593)] = 81;
			previousNames[PathSite.ClearVector(31596)] = 82;
			previousNames[PathSite.ClearVector(31599)] = 83;
			previousNames[PathSite.ClearVector(31602)] = 84;
			previousNames[PathSite.ClearVector(31605)] = 85;
			previousNames[PathSite.ClearVector(31608)] = 86;
			previousNames[PathSite.ClearVector(31611)] = 87;
			previousNames[PathSite.ClearVector(31614)] = 88;
			previousNames[PathSite.ClearVector(31617)] = 89;
			previousNames[PathSite.ClearVector(31620)] = 90;
			previousNames[PathSite.ClearVector(31623)] = 91;
			previousNames[PathSite.ClearVector(31642)] = 92;
			previousNames[PathSite.ClearVector(31649)] = 93;
			previousNames[PathSite.ClearVector(31670)] = 94;
			// ClearVector(32041) is assigned here and again for 97, 109, 111, 112, 117 and 125.
			// After the last assignment it maps to 125, so the earlier indices are not reachable
			// through this key.
			previousNames[PathSite.ClearVector(32041)] = 95;
			previousNames[PathSite.ClearVector(38015)] = 96;
			previousNames[PathSite.ClearVector(32041)] = 97;
			previousNames[PathSite.ClearVector(32054)] = 98;
			previousNames[PathSite.ClearVector(31762)] = 99;
			previousNames[PathSite.ClearVector(32083)] = 100;
			previousNames[PathSite.ClearVector(32164)] = 101;
			previousNames[PathSite.ClearVector(31961)] = 102;
			previousNames[PathSite.ClearVector(31974)] = 103;
			previousNames[PathSite.ClearVector(32251)] = 104;
			previousNames[PathSite.ClearVector(32181)] = 105;
			previousNames[PathSite.ClearVector(33275)] = 106;
			previousNames[PathSite.ClearVector(31882)] = 107;
			previousNames[PathSite.ClearVector(32483)] = 108;
			previousNames[PathSite.ClearVector(32041)] = 109;
			previousNames[PathSite.ClearVector(33388)] = 110;
			previousNames[PathSite.ClearVector(32041)] = 111;
			previousNames[PathSite.ClearVector(32041)] = 112;
			previousNames[PathSite.ClearVector(31526)] = 113;
			previousNames[PathSite.ClearVector(31031)] = 114;
			previousNames[PathSite.ClearVector(31830)] = 115;
			previousNames[PathSite.ClearVector(32108)] = 116;
			previousNames[PathSite.ClearVector(32041)] = 117;
			previousNames[PathSite.ClearVector(31948)] = 118;
			previousNames[PathSite.ClearVector(32416)] = 119;
			previousNames[PathSite.ClearVector(32272)] = 120;
			previousNames[PathSite.ClearVector(32636)] = 121;
			previousNames[PathSite.ClearVector(33740)] = 122;
			previousNames[PathSite.ClearVector(31909)] = 123;
			previousNames[PathSite.ClearVector(32561)] = 124;
			previousNames[PathSite.ClearVector(32041)] = 125;
			previousNames[PathSite.ClearVector(33853)] = 126;
			previousNames[PathSite.ClearVector(33369)] = 127;
			previousNames[PathSite.ClearVector(31691)] = 128;
			previousNames[PathSite.ClearVector(31712)] = 129;
			previousNames[PathSite.ClearVector(31721)] = 130;
			previousNames[PathSite.ClearVector(31790)] = 131;
			previousNames[PathSite.ClearVector(31755)] = 132;
			previousNames[PathSite.ClearVector(32741)] = 133;
			previousNames[PathSite.ClearVector(31775)] = 134;
			previousNames[PathSite.ClearVector(32326)] = 135;
			previousNames[PathSite.ClearVector(32917)] = 136;
			previousNames[PathSite.ClearVector(32434)] = 137;
			previousNames[PathSite.ClearVector(31855)] = 138;
			previousNames[PathSite.ClearVector(32610)] = 139;
			// ClearVector(31129) was already mapped to 13. This assignment moves it to 140, so
			// index 13 has no name in this dictionary.
			previousNames[PathSite.ClearVector(31129)] = 140;
			previousNames[PathSite.ClearVector(32834)] = 141;
			previousNames[PathSite.ClearVector(32283)] = 142;
			previousNames[PathSite.ClearVector(32760)] = 143;
			previousNames[PathSite.ClearVector(32677)] = 144;
			previousNames[PathSite.ClearVector(32811)] = 145;
			previousNames[PathSite.ClearVector(32890)] = 146;
			previousNames[PathSite.ClearVector(32240)] = 147;
			previousNames[PathSite.ClearVector(32631)] = 148;
			previousNames[PathSite.ClearVector(32022)] = 149;
			previousNames[PathSite.ClearVector(31993)] = 150;
			previousNames[PathSite.ClearVector(32352)] = 151;
			previousNames[PathSite.ClearVector(32587)] = 152;
			previousNames[PathSite.ClearVector(32488)] = 153;
			previousNames[PathSite.ClearVector(32135)] = 154;
			previousNames[PathSite.ClearVector(32707)] = 155;
			previousNames[PathSite.ClearVector(32662)] = 156;
			previousNames[PathSite.ClearVector(32784)] = 157;
			previousNames[PathSite.ClearVector(32204)] = 158;
			previousNames[PathSite.ClearVector(32991)] = 159;
			previousNames[PathSite.ClearVector(32936)] = 160;
			previousNames[PathSite.ClearVector(32949)] = 161;
			previousNames[PathSite.ClearVector(33015)] = 162;
			previousNames[PathSite.ClearVector(32972)] = 163;
			previousNames[PathSite.ClearVector(33004)] = 164;
			previousNames[PathSite.ClearVector(32429)] = 165;
			previousNames[PathSite.ClearVector(33028)] = 166;
			previousNames[PathSite.ClearVector(33100)] = 167;
			previousNames[PathSite.ClearVector(33045)] = 168;
			previousNames[PathSite.ClearVector(33058)] = 169;
			previousNames[PathSite.ClearVector(33081)] = 170;
			previousNames[PathSite.ClearVector(33168)] = 171;
			previousNames[PathSite.ClearVector(33113)] = 172;
			previousNames[PathSite.ClearVector(33126)] = 173;
			previousNames[PathSite.ClearVector(33149)] = 174;
			previousNames[PathSite.ClearVector(32655)] = 175;
			previousNames[PathSite.ClearVector(33181)] = 176;
			previousNames[PathSite.ClearVector(33249)] = 177;
			previousNames[PathSite.ClearVector(33194)] = 178;
			previousNames[PathSite.ClearVector(33207)] = 179;
			previousNames[PathSite.ClearVector(33262)] = 180;
			previousNames[PathSite.ClearVector(33230)] = 181;
			previousNames[PathSite.ClearVector(32873)] = 182;
			previousNames[PathSite.ClearVector(32470)] = 183;
			previousNames[PathSite.ClearVector(33343)] = 184;
			previousNames[PathSite.ClearVector(33288)] = 185;
			previousNames[PathSite.ClearVector(33301)] = 186;
			previousNames[PathSite.ClearVector(33324)] = 187;
			previousNames[PathSite.ClearVector(33356)] = 188;
			previousNames[PathSite.ClearVector(32696)] = 189;
			previousNames[PathSite.ClearVector(32566)] = 190;
			previousNames[PathSite.ClearVector(33456)] = 191;
			previousNames[PathSite.ClearVector(33401)] = 192;
			previousNames[PathSite.ClearVector(33414)] = 193;
			previousNames[PathSite.ClearVector(33480)] = 194;
			previousNames[PathSite.ClearVector(33437)] = 195;
			previousNames[PathSite.ClearVector(33469)] = 196;
			previousNames[PathSite.ClearVector(32513)] = 197;
			previousNames[PathSite.ClearVector(33493)] = 198;
			previousNames[PathSite.ClearVector(33565)] = 199;
			previousNames[PathSite.ClearVector(33510)] = 200;
			previousNames[PathSite.ClearVector(33523)] = 201;
			previousNames[PathSite.ClearVector(33546)] = 202;
			previousNames[PathSite.ClearVector(33633)] = 203;
			previousNames[PathSite.ClearVector(33578)] = 204;
			previousNames[PathSite.ClearVector(33591)] = 205;
			previousNames[PathSite.ClearVector(33614)] = 206;
			previousNames[PathSite.ClearVector(32866)] = 207;
			previousNames[PathSite.ClearVector(33646)] = 208;
			previousNames[PathSite.ClearVector(33714)] = 209;
			previousNames[PathSite.ClearVector(33659)] = 210;
			previousNames[PathSite.ClearVector(33672)] = 211;
			previousNames[PathSite.ClearVector(33727)] = 212;
			previousNames[PathSite.ClearVector(33695)] = 213;
			previousNames[PathSite.ClearVector(32728)] = 214;
			previousNames[PathSite.ClearVector(32548)] = 215;
			previousNames[PathSite.ClearVector(33808)] = 216;
			previousNames[PathSite.ClearVector(33753)] = 217;
			previousNames[PathSite.ClearVector(33766)] = 218;
			previousNames[PathSite.ClearVector(33789)] = 219;
			previousNames[PathSite.ClearVector(33821)] = 220;
			previousNames[PathSite.ClearVector(32773)] = 221;
			previousNames[PathSite.ClearVector(33834)] = 222;
			// Index 223 is the highest value written, so lookups through previousNames never read
			// past slot 223 of currentId.
			previousNames[PathSite.ClearVector(32855)] = 223;
		}
	}
}
