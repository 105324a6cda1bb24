/*
 * Builds a static lookup from strings to integer indexes for ContextEditor, and sets two members
 * to fixed numbers when an instance is created. FormatDatabase creates a fresh Dictionary<string,
 * int> and stores it in the static member activeFilter. It then makes 223 assignments with values
 * 0 to 222 in order, each key being whatever AssemblyDesigner.QuoteXmlFile returns for an integer
 * argument. Entries are written through the indexer, so a key that comes back more than once keeps
 * the value from its last assignment instead of raising an error. The constructor and
 * FormatDatabase touch no common member in this file.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ContextEditor : DockingPaneAttribute
	{
		/// <summary>
		/// Sets timerHandle to 2048 and DetachPath to 256. The parameterless base
		/// DockingPaneAttribute constructor runs before this body, so any value it gave either
		/// member is replaced here.
		/// </summary>
		internal ContextEditor()
		{
			// The two assignments are independent of each other, so their order inside this
			// constructor does not change the result.
			timerHandle = 2048;
			// Set after the base constructor has finished, so this is the value seen once
			// construction completes, unless later code changes it.
			DetachPath = 256;
		}

		/// <summary>
		/// Static, so it needs no ContextEditor instance and rebuilds the whole map on every call.
		/// A lookup returns the position of the key's last assignment in the list below. For
		/// example, the string from QuoteXmlFile(30946) is written on the third assignment, so
		/// activeFilter[that string] yields 2.
		/// </summary>
		private static void FormatDatabase()
		{
			// The new dictionary is stored before any entry is written, so each call discards the
			// previous map rather than adding to it. Any code that kept a reference to an earlier
			// dictionary still sees that old object, not this one.
			activeFilter = new Dictionary<string, int>();
			// Uses the indexer setter, not Add: a new key is inserted, and an existing key has its
			// value replaced with no exception. A null key from QuoteXmlFile would make the setter
			// throw ArgumentNullException, leaving activeFilter already assigned but only partly
			// filled.
			activeFilter[AssemblyDesigner.QuoteXmlFile(30922)] = 0;
			activeFilter[AssemblyDesigner.QuoteXmlFile(30933)] = 1;
			activeFilter[AssemblyDesigner.QuoteXmlFile(30946)] = 2;
			activeFilter[AssemblyDesigner.QuoteXmlFile(30963)] = 3;
			activeFilter[AssemblyDesigner.QuoteXmlFile(30984)] = 4;
			activeFilter[AssemblyDesigner.QuoteXmlFile(30997)] = 5;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31012)] = 6;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31807)] = 7;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31052)] = 8;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31071)] = 9;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31092)] = 10;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31109)] = 11;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31118)] = 12;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31129)] = 13;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31142)] = 14;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31155)] = 15;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31166)] = 16;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31175)] = 17;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31182)] = 18;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31189)] = 19;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31200)] = 20;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31209)] = 21;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31218)] = 22;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31225)] = 23;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31236)] = 24;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31247)] = 25;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31256)] = 26;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31267)] = 27;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31286)] = 28;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31295)] = 29;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31306)] = 30;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31321)] = 31;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31338)] = 32;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31343)] = 33;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31346)] = 34;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31349)] = 35;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31352)] = 36;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31355)] = 37;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31358)] = 38;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31361)] = 39;
			// The arguments do not rise steadily through the list, and the stored value depends
			// only on the line's position. Inserting, removing or reordering lines therefore
			// shifts every later index. Here the key from argument 166 maps to 40.
			activeFilter[AssemblyDesigner.QuoteXmlFile(166)] = 40;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31364)] = 41;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31367)] = 42;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31370)] = 43;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31373)] = 44;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31376)] = 45;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31379)] = 46;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31382)] = 47;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31385)] = 48;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31388)] = 49;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31391)] = 50;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31394)] = 51;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31397)] = 52;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31400)] = 53;
			// Another argument out of the surrounding run; the key from QuoteXmlFile(163) maps to
			// 54.
			activeFilter[AssemblyDesigner.QuoteXmlFile(163)] = 54;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31403)] = 55;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31406)] = 56;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31409)] = 57;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31412)] = 58;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31415)] = 59;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31438)] = 60;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31457)] = 61;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31482)] = 62;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31505)] = 63;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32229)] = 64;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31545)] = 65;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31548)] = 66;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31551)] = 67;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31554)] = 68;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31557)] = 69;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31560)] = 70;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31563)] = 71;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31566)] = 72;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31569)] = 73;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31572)] = 74;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31575)] = 75;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31578)] = 76;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31581)] = 77;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31584)] = 78;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31587)] = 79;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31590)] = 80;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31593)] = 81;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31596)] = 82;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31599)] = 83;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31602)] = 84;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31605)] = 85;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31608)] = 86;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31611)] = 87;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31614)] = 88;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31617)] = 89;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31620)] = 90;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31623)] = 91;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31642)] = 92;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31649)] = 93;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31670)] = 94;
			// First of seven assignments with argument 32041, with values 95, 97, 109, 111, 112,
			// 117 and 125. If QuoteXmlFile gives the same string for the same argument, each later
			// one overwrites this entry. A lookup of that string then returns 125, and 95 cannot
			// be reached through it.
			activeFilter[AssemblyDesigner.QuoteXmlFile(32041)] = 95;
			activeFilter[AssemblyDesigner.QuoteXmlFile(38015)] = 96;
			// Same argument as two lines above; under that condition 97 replaces 95 for the same
			// key.
			activeFilter[AssemblyDesigner.QuoteXmlFile(32041)] = 97;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32054)] = 98;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31762)] = 99;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32083)] = 100;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32164)] = 101;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31961)] = 102;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31974)] = 103;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32251)] = 104;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32181)] = 105;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33275)] = 106;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31882)] = 107;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32483)] = 108;
			// Third write for argument 32041; the key's value moves to 109 until the next repeat.
			activeFilter[AssemblyDesigner.QuoteXmlFile(32041)] = 109;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33388)] = 110;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32041)] = 111;
			// Uses the same argument as the line above, so 111 is written and at once replaced by
			// 112 for that key.
			activeFilter[AssemblyDesigner.QuoteXmlFile(32041)] = 112;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31526)] = 113;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31031)] = 114;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31830)] = 115;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32108)] = 116;
			// Sixth write for argument 32041; 117 also stays only until the final repeat below.
			activeFilter[AssemblyDesigner.QuoteXmlFile(32041)] = 117;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31948)] = 118;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32416)] = 119;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32272)] = 120;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32636)] = 121;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33740)] = 122;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31909)] = 123;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32561)] = 124;
			// Last assignment with argument 32041, so under the same-string condition 125 is the
			// value that remains for that key.
			activeFilter[AssemblyDesigner.QuoteXmlFile(32041)] = 125;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33853)] = 126;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33369)] = 127;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31691)] = 128;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31712)] = 129;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31721)] = 130;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31790)] = 131;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31755)] = 132;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32741)] = 133;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31775)] = 134;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32326)] = 135;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32917)] = 136;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32434)] = 137;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31855)] = 138;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32610)] = 139;
			// Argument 31129 was already used for index 13. Under the same condition the key's
			// value becomes 140, and no key points at 13 any more.
			activeFilter[AssemblyDesigner.QuoteXmlFile(31129)] = 140;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32834)] = 141;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32283)] = 142;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32760)] = 143;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32677)] = 144;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32811)] = 145;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32890)] = 146;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32240)] = 147;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32631)] = 148;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32022)] = 149;
			activeFilter[AssemblyDesigner.QuoteXmlFile(31993)] = 150;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32352)] = 151;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32587)] = 152;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32488)] = 153;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32135)] = 154;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32707)] = 155;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32662)] = 156;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32784)] = 157;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32204)] = 158;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32991)] = 159;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32936)] = 160;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32949)] = 161;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33015)] = 162;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32972)] = 163;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33004)] = 164;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32429)] = 165;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33028)] = 166;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33100)] = 167;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33045)] = 168;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33058)] = 169;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33081)] = 170;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33168)] = 171;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33113)] = 172;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33126)] = 173;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33149)] = 174;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32655)] = 175;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33181)] = 176;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33249)] = 177;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33194)] = 178;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33207)] = 179;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33262)] = 180;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33230)] = 181;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32873)] = 182;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32470)] = 183;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33343)] = 184;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33288)] = 185;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33301)] = 186;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33324)] = 187;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33356)] = 188;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32696)] = 189;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32566)] = 190;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33456)] = 191;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33401)] = 192;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33414)] = 193;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33480)] = 194;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33437)] = 195;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33469)] = 196;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32513)] = 197;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33493)] = 198;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33565)] = 199;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33510)] = 200;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33523)] = 201;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33546)] = 202;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33633)] = 203;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33578)] = 204;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33591)] = 205;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33614)] = 206;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32866)] = 207;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33646)] = 208;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33714)] = 209;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33659)] = 210;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33672)] = 211;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33727)] = 212;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33695)] = 213;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32728)] = 214;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32548)] = 215;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33808)] = 216;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33753)] = 217;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33766)] = 218;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33789)] = 219;
			activeFilter[AssemblyDesigner.QuoteXmlFile(33821)] = 220;
			activeFilter[AssemblyDesigner.QuoteXmlFile(32773)] = 221;
			// Final and highest index, 222. There are 223 assignments, with six extra writes for
			// 32041 and one for 31129. If QuoteXmlFile is repeatable, activeFilter.Count therefore
			// ends at 223 − 7 = 216 at most. Different arguments that return equal strings would
			// lower it further.
			activeFilter[AssemblyDesigner.QuoteXmlFile(33834)] = 222;
		}
	}
}
