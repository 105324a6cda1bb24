/*
 * Sets two fixed numeric values on each new WindowList and fills a shared static table that maps
 * strings to small integer codes. The constructor body only writes nextLock and UnregisterPage; it
 * neither reads nor fills the table. GenerateAssistant replaces activeSyncObject with a new
 * Dictionary<string, int> and makes 223 assignments, numbered 0 through 222 in statement order,
 * each keyed by the string PackageDesigner.EditDockingPane returns for an integer argument. Every
 * write goes through the indexer, so a repeated key overwrites the earlier code instead of
 * throwing, and the last write for a key is the one later lookups see.
 */
using MivaFen.Render;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class WindowList : StoreOptions
	{
		/// <summary>
		/// Gives each new list fixed starting values: nextLock becomes 2048 and UnregisterPage
		/// becomes 256, so the first is eight times the second. The implicit base StoreOptions
		/// constructor runs before this body, so if either member is also set during base
		/// construction, these assignments replace that value. Neither member depends on the table
		/// built by GenerateAssistant, so the two can be set up in either order.
		/// </summary>
		internal WindowList()
		{
			this.nextLock = 2048;
			// Assigned without the this. prefix used on the line above, but both forms write to
			// the same instance member when no local or parameter shadows it.
			UnregisterPage = 256;
		}

		/// <summary>
		/// Rebuilds the static string-to-code table from scratch on every call. Codes are handed
		/// out by statement position, not by argument value: the first statement yields 0 and each
		/// later one adds 1, ending at 222. Because it is static and stores into a static field,
		/// one call serves every WindowList instance. A caller that needs a particular code must
		/// ask with the exact string EditDockingPane produced for the matching argument.
		/// </summary>
		private static void GenerateAssistant()
		{
			// A new dictionary on every call: entries from an earlier run are dropped rather than
			// merged, and code still holding a reference to the old dictionary keeps seeing the
			// old contents. The dictionary uses the default string comparer, so keys match only on
			// exact, case-sensitive text. The field is assigned before any entry is added, so code
			// reading it while this method runs can see a partly filled table.
			activeSyncObject = new Dictionary<string, int>();

			// Example of the numbering: looking up the string returned for argument 30922 yields
			// 0. If EditDockingPane returned null here or on any later line, the indexer would
			// throw ArgumentNullException and the table would stay filled only up to that point.
			activeSyncObject[PackageDesigner.EditDockingPane(30922)] = 0;
			activeSyncObject[PackageDesigner.EditDockingPane(30933)] = 1;
			activeSyncObject[PackageDesigner.EditDockingPane(30946)] = 2;
			activeSyncObject[PackageDesigner.EditDockingPane(30963)] = 3;
			activeSyncObject[PackageDesigner.EditDockingPane(30984)] = 4;
			activeSyncObject[PackageDesigner.EditDockingPane(30997)] = 5;
			activeSyncObject[PackageDesigner.EditDockingPane(31012)] = 6;
			activeSyncObject[PackageDesigner.EditDockingPane(31807)] = 7;
			activeSyncObject[PackageDesigner.EditDockingPane(31052)] = 8;
			activeSyncObject[PackageDesigner.EditDockingPane(31071)] = 9;
			activeSyncObject[PackageDesigner.EditDockingPane(31092)] = 10;
			activeSyncObject[PackageDesigner.EditDockingPane(31109)] = 11;
			activeSyncObject[PackageDesigner.EditDockingPane(31118)] = 12;
			// Argument 31129 is used again further down for code 140. If equal arguments give
			// equal strings, that later write replaces this one, and a lookup returns 140, not 13.
			activeSyncObject[PackageDesigner.EditDockingPane(31129)] = 13;
			activeSyncObject[PackageDesigner.EditDockingPane(31142)] = 14;
			activeSyncObject[PackageDesigner.EditDockingPane(31155)] = 15;
			activeSyncObject[PackageDesigner.EditDockingPane(31166)] = 16;
			activeSyncObject[PackageDesigner.EditDockingPane(31175)] = 17;
			activeSyncObject[PackageDesigner.EditDockingPane(31182)] = 18;
			activeSyncObject[PackageDesigner.EditDockingPane(31189)] = 19;
			activeSyncObject[PackageDesigner.EditDockingPane(31200)] = 20;
			activeSyncObject[PackageDesigner.EditDockingPane(31209)] = 21;
			activeSyncObject[PackageDesigner.EditDockingPane(31218)] = 22;
			activeSyncObject[PackageDesigner.EditDockingPane(31225)] = 23;
			activeSyncObject[PackageDesigner.EditDockingPane(31236)] = 24;
			activeSyncObject[PackageDesigner.EditDockingPane(31247)] = 25;
			activeSyncObject[PackageDesigner.EditDockingPane(31256)] = 26;
			activeSyncObject[PackageDesigner.EditDockingPane(31267)] = 27;
			activeSyncObject[PackageDesigner.EditDockingPane(31286)] = 28;
			activeSyncObject[PackageDesigner.EditDockingPane(31295)] = 29;
			activeSyncObject[PackageDesigner.EditDockingPane(31306)] = 30;
			activeSyncObject[PackageDesigner.EditDockingPane(31321)] = 31;
			activeSyncObject[PackageDesigner.EditDockingPane(31338)] = 32;
			// From here to code 53 the arguments rise in steps of 3 (31343, 31346, 31349 and so
			// on). The codes still just count up by one per statement, so the step size has no
			// effect on the stored values.
			activeSyncObject[PackageDesigner.EditDockingPane(31343)] = 33;
			activeSyncObject[PackageDesigner.EditDockingPane(31346)] = 34;
			activeSyncObject[PackageDesigner.EditDockingPane(31349)] = 35;
			activeSyncObject[PackageDesigner.EditDockingPane(31352)] = 36;
			activeSyncObject[PackageDesigner.EditDockingPane(31355)] = 37;
			activeSyncObject[PackageDesigner.EditDockingPane(31358)] = 38;
			activeSyncObject[PackageDesigner.EditDockingPane(31361)] = 39;
			// Argument 166 breaks the rising run of arguments around it, yet the entry still takes
			// the next code in order, 40, since codes follow statement position only.
			activeSyncObject[PackageDesigner.EditDockingPane(166)] = 40;
			activeSyncObject[PackageDesigner.EditDockingPane(31364)] = 41;
			activeSyncObject[PackageDesigner.EditDockingPane(31367)] = 42;
			activeSyncObject[PackageDesigner.EditDockingPane(31370)] = 43;
			activeSyncObject[PackageDesigner.EditDockingPane(31373)] = 44;
			activeSyncObject[PackageDesigner.EditDockingPane(31376)] = 45;
			activeSyncObject[PackageDesigner.EditDockingPane(31379)] = 46;
			activeSyncObject[PackageDesigner.EditDockingPane(31382)] = 47;
			activeSyncObject[PackageDesigner.EditDockingPane(31385)] = 48;
			activeSyncObject[PackageDesigner.EditDockingPane(31388)] = 49;
			activeSyncObject[PackageDesigner.EditDockingPane(31391)] = 50;
			activeSyncObject[PackageDesigner.EditDockingPane(31394)] = 51;
			activeSyncObject[PackageDesigner.EditDockingPane(31397)] = 52;
			activeSyncObject[PackageDesigner.EditDockingPane(31400)] = 53;
			// As with 166 above, argument 163 sits outside the surrounding run and still gets the
			// next positional code, 54.
			activeSyncObject[PackageDesigner.EditDockingPane(163)] = 54;
			activeSyncObject[PackageDesigner.EditDockingPane(31403)] = 55;
			activeSyncObject[PackageDesigner.EditDockingPane(31406)] = 56;
			activeSyncObject[PackageDesigner.EditDockingPane(31409)] = 57;
			activeSyncObject[PackageDesigner.EditDockingPane(31412)] = 58;
			activeSyncObject[PackageDesigner.EditDockingPane(31415)] = 59;
			activeSyncObject[PackageDesigner.EditDockingPane(31438)] = 60;
			activeSyncObject[PackageDesigner.EditDockingPane(31457)] = 61;
			activeSyncObject[PackageDesigner.EditDockingPane(31482)] = 62;
			activeSyncObject[PackageDesigner.EditDockingPane(31505)] = 63;
			activeSyncObject[PackageDesigner.EditDockingPane(32229)] = 64;
			// Another run rising in steps of 3 starts here and lasts through code 91, argument
			// 31623.
			activeSyncObject[PackageDesigner.EditDockingPane(31545)] = 65;
			activeSyncObject[PackageDesigner.EditDockingPane(31548)] = 66;
			activeSyncObject[PackageDesigner.EditDockingPane(31551)] = 67;
			activeSyncObject[PackageDesigner.EditDockingPane(31554)] = 68;
			activeSyncObject[PackageDesigner.EditDockingPane(31557)] = 69;
			activeSyncObject[PackageDesigner.EditDockingPane(31560)] = 70;
			activeSyncObject[PackageDesigner.EditDockingPane(31563)] = 71;
			activeSyncObject[PackageDesigner.EditDockingPane(31566)] = 72;
			activeSyncObject[PackageDesigner.EditDockingPane(31569)] = 73;
			activeSyncObject[PackageDesigner.EditDockingPane(31572)] = 74;
			activeSyncObject[PackageDesigner.EditDockingPane(31575)] = 75;
			activeSyncObject[PackageDesigner.EditDockingPane(31578)] = 76;
			activeSyncObject[PackageDesigner.EditDockingPane(31581)] = 77;
			activeSyncObject[PackageDesigner.EditDockingPane(31584)] = 78;
			activeSyncObject[PackageDesigner.EditDockingPane(31587)] = 79;
			activeSyncObject[PackageDesigner.EditDockingPane(31590)] = 80;
			activeSyncObject[PackageDesigner.EditDockingPane(31593)] = 81;
			activeSyncObject[PackageDesigner.EditDockingPane(31596)] = 82;
			activeSyncObject[PackageDesigner.EditDockingPane(31599)] = 83;
			activeSyncObject[PackageDesigner.EditDockingPane(31602)] = 84;
			activeSyncObject[PackageDesigner.EditDockingPane(31605)] = 85;
			activeSyncObject[PackageDesigner.EditDockingPane(31608)] = 86;
			activeSyncObject[PackageDesigner.EditDockingPane(31611)] = 87;
			activeSyncObject[PackageDesigner.EditDockingPane(31614)] = 88;
			activeSyncObject[PackageDesigner.EditDockingPane(31617)] = 89;
			activeSyncObject[PackageDesigner.EditDockingPane(31620)] = 90;
			activeSyncObject[PackageDesigner.EditDockingPane(31623)] = 91;
			activeSyncObject[PackageDesigner.EditDockingPane(31642)] = 92;
			activeSyncObject[PackageDesigner.EditDockingPane(31649)] = 93;
			activeSyncObject[PackageDesigner.EditDockingPane(31670)] = 94;
			// First of seven writes with argument 32041, here with code 95. The same argument
			// comes back for 97, 109, 111, 112, 117 and 125. If equal arguments give equal
			// strings, each write replaces the one before, a lookup ends up returning 125, and the
			// codes in between cannot be read back from the table.
			activeSyncObject[PackageDesigner.EditDockingPane(32041)] = 95;
			// Argument 38015 lies well above the others near it, but the code it receives is still
			// simply its position, 96.
			activeSyncObject[PackageDesigner.EditDockingPane(38015)] = 96;
			// Second write for 32041; under the same condition it replaces 95 with 97, which is
			// itself replaced later.
			activeSyncObject[PackageDesigner.EditDockingPane(32041)] = 97;
			activeSyncObject[PackageDesigner.EditDockingPane(32054)] = 98;
			activeSyncObject[PackageDesigner.EditDockingPane(31762)] = 99;
			activeSyncObject[PackageDesigner.EditDockingPane(32083)] = 100;
			activeSyncObject[PackageDesigner.EditDockingPane(32164)] = 101;
			activeSyncObject[PackageDesigner.EditDockingPane(31961)] = 102;
			activeSyncObject[PackageDesigner.EditDockingPane(31974)] = 103;
			activeSyncObject[PackageDesigner.EditDockingPane(32251)] = 104;
			activeSyncObject[PackageDesigner.EditDockingPane(32181)] = 105;
			activeSyncObject[PackageDesigner.EditDockingPane(33275)] = 106;
			activeSyncObject[PackageDesigner.EditDockingPane(31882)] = 107;
			activeSyncObject[PackageDesigner.EditDockingPane(32483)] = 108;
			// Third write for 32041, replacing the previous code with 109.
			activeSyncObject[PackageDesigner.EditDockingPane(32041)] = 109;
			activeSyncObject[PackageDesigner.EditDockingPane(33388)] = 110;
			activeSyncObject[PackageDesigner.EditDockingPane(32041)] = 111;
			// Two writes in a row with the same argument: if the strings match, code 111 from the
			// line above is replaced here by 112.
			activeSyncObject[PackageDesigner.EditDockingPane(32041)] = 112;
			activeSyncObject[PackageDesigner.EditDockingPane(31526)] = 113;
			activeSyncObject[PackageDesigner.EditDockingPane(31031)] = 114;
			activeSyncObject[PackageDesigner.EditDockingPane(31830)] = 115;
			activeSyncObject[PackageDesigner.EditDockingPane(32108)] = 116;
			// Sixth write for 32041, storing 117 until the write for code 125 below.
			activeSyncObject[PackageDesigner.EditDockingPane(32041)] = 117;
			activeSyncObject[PackageDesigner.EditDockingPane(31948)] = 118;
			activeSyncObject[PackageDesigner.EditDockingPane(32416)] = 119;
			activeSyncObject[PackageDesigner.EditDockingPane(32272)] = 120;
			activeSyncObject[PackageDesigner.EditDockingPane(32636)] = 121;
			activeSyncObject[PackageDesigner.EditDockingPane(33740)] = 122;
			activeSyncObject[PackageDesigner.EditDockingPane(31909)] = 123;
			activeSyncObject[PackageDesigner.EditDockingPane(32561)] = 124;
			// Last write for 32041 in the method, so under the equal-strings condition 125 is the
			// code that stays for that key.
			activeSyncObject[PackageDesigner.EditDockingPane(32041)] = 125;
			activeSyncObject[PackageDesigner.EditDockingPane(33853)] = 126;
			activeSyncObject[PackageDesigner.EditDockingPane(33369)] = 127;
			activeSyncObject[PackageDesigner.EditDockingPane(31691)] = 128;
			activeSyncObject[PackageDesigner.EditDockingPane(31712)] = 129;
			activeSyncObject[PackageDesigner.EditDockingPane(31721)] = 130;
			activeSyncObject[PackageDesigner.EditDockingPane(31790)] = 131;
			activeSyncObject[PackageDesigner.EditDockingPane(31755)] = 132;
			activeSyncObject[PackageDesigner.EditDockingPane(32741)] = 133;
			activeSyncObject[PackageDesigner.EditDockingPane(31775)] = 134;
			activeSyncObject[PackageDesigner.EditDockingPane(32326)] = 135;
			activeSyncObject[PackageDesigner.EditDockingPane(32917)] = 136;
			activeSyncObject[PackageDesigner.EditDockingPane(32434)] = 137;
			activeSyncObject[PackageDesigner.EditDockingPane(31855)] = 138;
			activeSyncObject[PackageDesigner.EditDockingPane(32610)] = 139;
			// Second write for 31129, replacing the earlier code 13 with 140 when both calls
			// return the same string.
			activeSyncObject[PackageDesigner.EditDockingPane(31129)] = 140;
			activeSyncObject[PackageDesigner.EditDockingPane(32834)] = 141;
			activeSyncObject[PackageDesigner.EditDockingPane(32283)] = 142;
			activeSyncObject[PackageDesigner.EditDockingPane(32760)] = 143;
			activeSyncObject[PackageDesigner.EditDockingPane(32677)] = 144;
			activeSyncObject[PackageDesigner.EditDockingPane(32811)] = 145;
			activeSyncObject[PackageDesigner.EditDockingPane(32890)] = 146;
			activeSyncObject[PackageDesigner.EditDockingPane(32240)] = 147;
			activeSyncObject[PackageDesigner.EditDockingPane(32631)] = 148;
			activeSyncObject[PackageDesigner.EditDockingPane(32022)] = 149;
			activeSyncObject[PackageDesigner.EditDockingPane(31993)] = 150;
			activeSyncObject[PackageDesigner.EditDockingPane(32352)] = 151;
			activeSyncObject[PackageDesigner.EditDockingPane(32587)] = 152;
			activeSyncObject[PackageDesigner.EditDockingPane(32488)] = 153;
			activeSyncObject[PackageDesigner.EditDockingPane(32135)] = 154;
			activeSyncObject[PackageDesigner.EditDockingPane(32707)] = 155;
			activeSyncObject[PackageDesigner.EditDockingPane(32662)] = 156;
			activeSyncObject[PackageDesigner.EditDockingPane(32784)] = 157;
			activeSyncObject[PackageDesigner.EditDockingPane(32204)] = 158;
			activeSyncObject[PackageDesigner.EditDockingPane(32991)] = 159;
			activeSyncObject[PackageDesigner.EditDockingPane(32936)] = 160;
			activeSyncObject[PackageDesigner.EditDockingPane(32949)] = 161;
			activeSyncObject[PackageDesigner.EditDockingPane(33015)] = 162;
			activeSyncObject[PackageDesigner.EditDockingPane(32972)] = 163;
			activeSyncObject[PackageDesigner.EditDockingPane(33004)] = 164;
			activeSyncObject[PackageDesigner.EditDockingPane(32429)] = 165;
			activeSyncObject[PackageDesigner.EditDockingPane(33028)] = 166;
			activeSyncObject[PackageDesigner.EditDockingPane(33100)] = 167;
			activeSyncObject[PackageDesigner.EditDockingPane(33045)] = 168;
			activeSyncObject[PackageDesigner.EditDockingPane(33058)] = 169;
			activeSyncObject[PackageDesigner.EditDockingPane(33081)] = 170;
			activeSyncObject[PackageDesigner.EditDockingPane(33168)] = 171;
			activeSyncObject[PackageDesigner.EditDockingPane(33113)] = 172;
			activeSyncObject[PackageDesigner.EditDockingPane(33126)] = 173;
			activeSyncObject[PackageDesigner.EditDockingPane(33149)] = 174;
			activeSyncObject[PackageDesigner.EditDockingPane(32655)] = 175;
			activeSyncObject[PackageDesigner.EditDockingPane(33181)] = 176;
			activeSyncObject[PackageDesigner.EditDockingPane(33249)] = 177;
			activeSyncObject[PackageDesigner.EditDockingPane(33194)] = 178;
			activeSyncObject[PackageDesigner.EditDockingPane(33207)] = 179;
			activeSyncObject[PackageDesigner.EditDockingPane(33262)] = 180;
			activeSyncObject[PackageDesigner.EditDockingPane(33230)] = 181;
			activeSyncObject[PackageDesigner.EditDockingPane(32873)] = 182;
			activeSyncObject[PackageDesigner.EditDockingPane(32470)] = 183;
			activeSyncObject[PackageDesigner.EditDockingPane(33343)] = 184;
			activeSyncObject[PackageDesigner.EditDockingPane(33288)] = 185;
			activeSyncObject[PackageDesigner.EditDockingPane(33301)] = 186;
			activeSyncObject[PackageDesigner.EditDockingPane(33324)] = 187;
			activeSyncObject[PackageDesigner.EditDockingPane(33356)] = 188;
			activeSyncObject[PackageDesigner.EditDockingPane(32696)] = 189;
			activeSyncObject[PackageDesigner.EditDockingPane(32566)] = 190;
			activeSyncObject[PackageDesigner.EditDockingPane(33456)] = 191;
			activeSyncObject[PackageDesigner.EditDockingPane(33401)] = 192;
			activeSyncObject[PackageDesigner.EditDockingPane(33414)] = 193;
			activeSyncObject[PackageDesigner.EditDockingPane(33480)] = 194;
			activeSyncObject[PackageDesigner.EditDockingPane(33437)] = 195;
			activeSyncObject[PackageDesigner.EditDockingPane(33469)] = 196;
			activeSyncObject[PackageDesigner.EditDockingPane(32513)] = 197;
			activeSyncObject[PackageDesigner.EditDockingPane(33493)] = 198;
			activeSyncObject[PackageDesigner.EditDockingPane(33565)] = 199;
			activeSyncObject[PackageDesigner.EditDockingPane(33510)] = 200;
			activeSyncObject[PackageDesigner.EditDockingPane(33523)] = 201;
			activeSyncObject[PackageDesigner.EditDockingPane(33546)] = 202;
			activeSyncObject[PackageDesigner.EditDockingPane(33633)] = 203;
			activeSyncObject[PackageDesigner.EditDockingPane(33578)] = 204;
			activeSyncObject[PackageDesigner.EditDockingPane(33591)] = 205;
			activeSyncObject[PackageDesigner.EditDockingPane(33614)] = 206;
			activeSyncObject[PackageDesigner.EditDockingPane(32866)] = 207;
			activeSyncObject[PackageDesigner.EditDockingPane(33646)] = 208;
			activeSyncObject[PackageDesigner.EditDockingPane(33714)] = 209;
			activeSyncObject[PackageDesigner.EditDockingPane(33659)] = 210;
			activeSyncObject[PackageDesigner.EditDockingPane(33672)] = 211;
			activeSyncObject[PackageDesigner.EditDockingPane(33727)] = 212;
			activeSyncObject[PackageDesigner.EditDockingPane(33695)] = 213;
			activeSyncObject[PackageDesigner.EditDockingPane(32728)] = 214;
			activeSyncObject[PackageDesigner.EditDockingPane(32548)] = 215;
			activeSyncObject[PackageDesigner.EditDockingPane(33808)] = 216;
			activeSyncObject[PackageDesigner.EditDockingPane(33753)] = 217;
			activeSyncObject[PackageDesigner.EditDockingPane(33766)] = 218;
			activeSyncObject[PackageDesigner.EditDockingPane(33789)] = 219;
			activeSyncObject[PackageDesigner.EditDockingPane(33821)] = 220;
			activeSyncObject[PackageDesigner.EditDockingPane(32773)] = 221;
			// Final assignment, code 222, so codes span 0 to 222. Because arguments 32041 and
			// 31129 repeat, the dictionary's Count ends below 223 whenever equal arguments produce
			// equal strings: seven writes for 32041 and two for 31129 leave seven fewer keys, 216
			// in total, unless other distinct arguments also happen to return matching strings.
			activeSyncObject[PackageDesigner.EditDockingPane(33834)] = 222;
		}
	}
}
