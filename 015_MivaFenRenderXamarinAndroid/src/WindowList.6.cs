/*
 * Builds a shared lookup table from strings to small integer indices. DisconnectDeployment
 * replaces the static captionHandle field with a new Dictionary and fills it with one indexer
 * assignment per entry. Each key is whatever PackageDesigner.EditDockingPane returns for a fixed
 * integer argument, and each value is the position of that assignment, counting 0 through 223.
 * Because every assignment goes through the indexer, a key produced more than once keeps the value
 * of its last assignment instead of causing an exception. Code that reads captionHandle depends on
 * DisconnectDeployment having run first, since the field is null until then.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class WindowList : StoreOptions
	{
		/// <summary>
		/// Static, so one table is shared by every WindowList and by any code in the class that
		/// reads it, and it holds only what the latest DisconnectDeployment call stored. Stored
		/// values lie between 0 and 223, but the entry count can be lower than 224. If
		/// EditDockingPane returns equal strings for equal arguments, the 224 assignments minus six
		/// repeats of argument 32041 and one repeat of 31129 leave at most 217 entries, and indices
		/// such as 95 and 97 end up with no key mapping to them.
		/// </summary>
		static Dictionary<string, int> captionHandle;

		/// <summary>
		/// Takes no arguments and returns nothing; its whole effect is the new value of
		/// captionHandle. Calling it again builds a new dictionary rather than editing the old one.
		/// Code that looks the field up afresh sees the new table, while code still holding a
		/// reference to the previous dictionary keeps its earlier contents.
		/// </summary>
		static void DisconnectDeployment()
		{
			// No comparer is passed, so keys match by the default string equality, which is
			// ordinal and case-sensitive: two strings differing only in letter case become
			// separate entries.
			captionHandle = new Dictionary<string, int>();
			// The indexer set inserts when the key is new and overwrites the value when the key
			// already exists, so a repeated string never throws here, unlike Add. A null key would
			// still make the dictionary throw ArgumentNullException.
			captionHandle[PackageDesigner.EditDockingPane(30922)] = 0;
			captionHandle[PackageDesigner.EditDockingPane(30933)] = 1;
			captionHandle[PackageDesigner.EditDockingPane(30946)] = 2;
			captionHandle[PackageDesigner.EditDockingPane(30963)] = 3;
			captionHandle[PackageDesigner.EditDockingPane(30984)] = 4;
			captionHandle[PackageDesigner.EditDockingPane(30997)] = 5;
			captionHandle[PackageDesigner.EditDockingPane(31012)] = 6;
			// The value is the assignment position and is not derived from the argument. For
			// example, 31807 gets 7 even though it is far larger than its neighbours 31012 and
			// 31052, so a lookup of its string returns 7.
			captionHandle[PackageDesigner.EditDockingPane(31807)] = 7;
			captionHandle[PackageDesigner.EditDockingPane(31052)] = 8;
			captionHandle[PackageDesigner.EditDockingPane(31071)] = 9;
			captionHandle[PackageDesigner.EditDockingPane(31092)] = 10;
			captionHandle[PackageDesigner.EditDockingPane(31109)] = 11;
			captionHandle[PackageDesigner.EditDockingPane(31118)] = 12;
			captionHandle[PackageDesigner.EditDockingPane(31129)] = 13;
			captionHandle[PackageDesigner.EditDockingPane(31142)] = 14;
			captionHandle[PackageDesigner.EditDockingPane(31155)] = 15;
			captionHandle[PackageDesigner.EditDockingPane(31166)] = 16;
			captionHandle[PackageDesigner.EditDockingPane(31175)] = 17;
			captionHandle[PackageDesigner.EditDockingPane(31182)] = 18;
			captionHandle[PackageDesigner.EditDockingPane(31189)] = 19;
			captionHandle[PackageDesigner.EditDockingPane(31200)] = 20;
			captionHandle[PackageDesigner.EditDockingPane(31209)] = 21;
			captionHandle[PackageDesigner.EditDockingPane(31218)] = 22;
			captionHandle[PackageDesigner.EditDockingPane(31225)] = 23;
			captionHandle[PackageDesigner.EditDockingPane(31236)] = 24;
			captionHandle[PackageDesigner.EditDockingPane(31247)] = 25;
			captionHandle[PackageDesigner.EditDockingPane(31256)] = 26;
			captionHandle[PackageDesigner.EditDockingPane(31267)] = 27;
			captionHandle[PackageDesigner.EditDockingPane(31286)] = 28;
			captionHandle[PackageDesigner.EditDockingPane(31295)] = 29;
			captionHandle[PackageDesigner.EditDockingPane(31306)] = 30;
			captionHandle[PackageDesigner.EditDockingPane(31321)] = 31;
			captionHandle[PackageDesigner.EditDockingPane(31338)] = 32;
			// Each value is written as a literal, so inserting or removing a line does not
			// renumber the others. Keeping the values unique and in sequence is left to whoever
			// edits this list.
			captionHandle[PackageDesigner.EditDockingPane(31343)] = 33;
			captionHandle[PackageDesigner.EditDockingPane(31346)] = 34;
			captionHandle[PackageDesigner.EditDockingPane(31349)] = 35;
			captionHandle[PackageDesigner.EditDockingPane(31352)] = 36;
			captionHandle[PackageDesigner.EditDockingPane(31355)] = 37;
			captionHandle[PackageDesigner.EditDockingPane(31358)] = 38;
			captionHandle[PackageDesigner.EditDockingPane(31361)] = 39;
			// Index 40 comes from an argument far below the surrounding ones. The value is still
			// just the next position in the sequence, so the gap in arguments has no effect on the
			// numbering.
			captionHandle[PackageDesigner.EditDockingPane(166)] = 40;
			captionHandle[PackageDesigner.EditDockingPane(31364)] = 41;
			captionHandle[PackageDesigner.EditDockingPane(31367)] = 42;
			captionHandle[PackageDesigner.EditDockingPane(31370)] = 43;
			captionHandle[PackageDesigner.EditDockingPane(31373)] = 44;
			captionHandle[PackageDesigner.EditDockingPane(31376)] = 45;
			captionHandle[PackageDesigner.EditDockingPane(31379)] = 46;
			captionHandle[PackageDesigner.EditDockingPane(31382)] = 47;
			captionHandle[PackageDesigner.EditDockingPane(31385)] = 48;
			captionHandle[PackageDesigner.EditDockingPane(31388)] = 49;
			captionHandle[PackageDesigner.EditDockingPane(31391)] = 50;
			captionHandle[PackageDesigner.EditDockingPane(31394)] = 51;
			captionHandle[PackageDesigner.EditDockingPane(31397)] = 52;
			captionHandle[PackageDesigner.EditDockingPane(31400)] = 53;
			captionHandle[PackageDesigner.EditDockingPane(163)] = 54;
			captionHandle[PackageDesigner.EditDockingPane(31403)] = 55;
			captionHandle[PackageDesigner.EditDockingPane(31406)] = 56;
			captionHandle[PackageDesigner.EditDockingPane(31409)] = 57;
			captionHandle[PackageDesigner.EditDockingPane(31412)] = 58;
			captionHandle[PackageDesigner.EditDockingPane(31415)] = 59;
			captionHandle[PackageDesigner.EditDockingPane(31438)] = 60;
			captionHandle[PackageDesigner.EditDockingPane(31457)] = 61;
			captionHandle[PackageDesigner.EditDockingPane(31482)] = 62;
			captionHandle[PackageDesigner.EditDockingPane(31505)] = 63;
			captionHandle[PackageDesigner.EditDockingPane(32229)] = 64;
			captionHandle[PackageDesigner.EditDockingPane(31545)] = 65;
			captionHandle[PackageDesigner.EditDockingPane(31548)] = 66;
			captionHandle[PackageDesigner.EditDockingPane(31551)] = 67;
			captionHandle[PackageDesigner.EditDockingPane(31554)] = 68;
			captionHandle[PackageDesigner.EditDockingPane(31557)] = 69;
			captionHandle[PackageDesigner.EditDockingPane(31560)] = 70;
			captionHandle[PackageDesigner.EditDockingPane(31563)] = 71;
			captionHandle[PackageDesigner.EditDockingPane(31566)] = 72;
			captionHandle[PackageDesigner.EditDockingPane(31569)] = 73;
			captionHandle[PackageDesigner.EditDockingPane(31572)] = 74;
			captionHandle[PackageDesigner.EditDockingPane(31575)] = 75;
			captionHandle[PackageDesigner.EditDockingPane(31578)] = 76;
			captionHandle[PackageDesigner.EditDockingPane(31581)] = 77;
			captionHandle[PackageDesigner.EditDockingPane(31584)] = 78;
			captionHandle[PackageDesigner.EditDockingPane(31587)] = 79;
			captionHandle[PackageDesigner.EditDockingPane(31590)] = 80;
			captionHandle[PackageDesigner.EditDockingPane(31593)] = 81;
			captionHandle[PackageDesigner.EditDockingPane(31596)] = 82;
			captionHandle[PackageDesigner.EditDockingPane(31599)] = 83;
			captionHandle[PackageDesigner.EditDockingPane(31602)] = 84;
			captionHandle[PackageDesigner.EditDockingPane(31605)] = 85;
			captionHandle[PackageDesigner.EditDockingPane(31608)] = 86;
			captionHandle[PackageDesigner.EditDockingPane(31611)] = 87;
			captionHandle[PackageDesigner.EditDockingPane(31614)] = 88;
			captionHandle[PackageDesigner.EditDockingPane(31617)] = 89;
			captionHandle[PackageDesigner.EditDockingPane(31620)] = 90;
			captionHandle[PackageDesigner.EditDockingPane(31623)] = 91;
			captionHandle[PackageDesigner.EditDockingPane(31642)] = 92;
			captionHandle[PackageDesigner.EditDockingPane(31649)] = 93;
			captionHandle[PackageDesigner.EditDockingPane(31670)] = 94;
			// This is the first of seven assignments with argument 32041, at indices 95, 97, 109,
			// 111, 112, 117 and 125. If EditDockingPane returns the same string each time, only
			// the last write survives, so a lookup of that string returns 125, not 95.
			captionHandle[PackageDesigner.EditDockingPane(32041)] = 95;
			captionHandle[PackageDesigner.EditDockingPane(38015)] = 96;
			// Under the same-string condition, this overwrites the 95 just stored with 97, and the
			// entry count does not grow.
			captionHandle[PackageDesigner.EditDockingPane(32041)] = 97;
			captionHandle[PackageDesigner.EditDockingPane(32054)] = 98;
			captionHandle[PackageDesigner.EditDockingPane(31762)] = 99;
			captionHandle[PackageDesigner.EditDockingPane(32083)] = 100;
			captionHandle[PackageDesigner.EditDockingPane(32164)] = 101;
			captionHandle[PackageDesigner.EditDockingPane(31961)] = 102;
			captionHandle[PackageDesigner.EditDockingPane(31974)] = 103;
			captionHandle[PackageDesigner.EditDockingPane(32251)] = 104;
			captionHandle[PackageDesigner.EditDockingPane(32181)] = 105;
			captionHandle[PackageDesigner.EditDockingPane(33275)] = 106;
			captionHandle[PackageDesigner.EditDockingPane(31882)] = 107;
			captionHandle[PackageDesigner.EditDockingPane(32483)] = 108;
			// Third write for argument 32041: 109 replaces 97 and is itself replaced further down.
			captionHandle[PackageDesigner.EditDockingPane(32041)] = 109;
			captionHandle[PackageDesigner.EditDockingPane(33388)] = 110;
			// Two consecutive writes for argument 32041 follow. 111 is replaced by 112 on the very
			// next line, so a reader can never observe 111 once the method returns.
			captionHandle[PackageDesigner.EditDockingPane(32041)] = 111;
			captionHandle[PackageDesigner.EditDockingPane(32041)] = 112;
			captionHandle[PackageDesigner.EditDockingPane(31526)] = 113;
			captionHandle[PackageDesigner.EditDockingPane(31031)] = 114;
			captionHandle[PackageDesigner.EditDockingPane(31830)] = 115;
			captionHandle[PackageDesigner.EditDockingPane(32108)] = 116;
			// 117 replaces 112 for the key from argument 32041.
			captionHandle[PackageDesigner.EditDockingPane(32041)] = 117;
			captionHandle[PackageDesigner.EditDockingPane(31948)] = 118;
			captionHandle[PackageDesigner.EditDockingPane(32416)] = 119;
			captionHandle[PackageDesigner.EditDockingPane(32272)] = 120;
			captionHandle[PackageDesigner.EditDockingPane(32636)] = 121;
			captionHandle[PackageDesigner.EditDockingPane(33740)] = 122;
			captionHandle[PackageDesigner.EditDockingPane(31909)] = 123;
			captionHandle[PackageDesigner.EditDockingPane(32561)] = 124;
			// Last write for argument 32041, so 125 is the value that key keeps once the method
			// finishes.
			captionHandle[PackageDesigner.EditDockingPane(32041)] = 125;
			captionHandle[PackageDesigner.EditDockingPane(33853)] = 126;
			captionHandle[PackageDesigner.EditDockingPane(33369)] = 127;
			captionHandle[PackageDesigner.EditDockingPane(31691)] = 128;
			captionHandle[PackageDesigner.EditDockingPane(31712)] = 129;
			captionHandle[PackageDesigner.EditDockingPane(31721)] = 130;
			captionHandle[PackageDesigner.EditDockingPane(31790)] = 131;
			captionHandle[PackageDesigner.EditDockingPane(31755)] = 132;
			captionHandle[PackageDesigner.EditDockingPane(32741)] = 133;
			captionHandle[PackageDesigner.EditDockingPane(31775)] = 134;
			captionHandle[PackageDesigner.EditDockingPane(32326)] = 135;
			captionHandle[PackageDesigner.EditDockingPane(32917)] = 136;
			captionHandle[PackageDesigner.EditDockingPane(32434)] = 137;
			captionHandle[PackageDesigner.EditDockingPane(31855)] = 138;
			captionHandle[PackageDesigner.EditDockingPane(32610)] = 139;
			// Argument 31129 was already used for index 13. With equal strings this replaces 13
			// with 140, so no key maps to 13 afterwards.
			captionHandle[PackageDesigner.EditDockingPane(31129)] = 140;
			captionHandle[PackageDesigner.EditDockingPane(32834)] = 141;
			captionHandle[PackageDesigner.EditDockingPane(32283)] = 142;
			captionHandle[PackageDesigner.EditDockingPane(32760)] = 143;
			captionHandle[PackageDesigner.EditDockingPane(32677)] = 144;
			captionHandle[PackageDesigner.EditDockingPane(32811)] = 145;
			captionHandle[PackageDesigner.EditDockingPane(32890)] = 146;
			captionHandle[PackageDesigner.EditDockingPane(32240)] = 147;
			captionHandle[PackageDesigner.EditDockingPane(32631)] = 148;
			captionHandle[PackageDesigner.EditDockingPane(32022)] = 149;
			captionHandle[PackageDesigner.EditDockingPane(31993)] = 150;
			captionHandle[PackageDesigner.EditDockingPane(32352)] = 151;
			captionHandle[PackageDesigner.EditDockingPane(32587)] = 152;
			captionHandle[PackageDesigner.EditDockingPane(32488)] = 153;
			captionHandle[PackageDesigner.EditDockingPane(32135)] = 154;
			captionHandle[PackageDesigner.EditDockingPane(32707)] = 155;
			captionHandle[PackageDesigner.EditDockingPane(32662)] = 156;
			captionHandle[PackageDesigner.EditDockingPane(32784)] = 157;
			captionHandle[PackageDesigner.EditDockingPane(32204)] = 158;
			captionHandle[PackageDesigner.EditDockingPane(32991)] = 159;
			captionHandle[PackageDesigner.EditDockingPane(32936)] = 160;
			captionHandle[PackageDesigner.EditDockingPane(32949)] = 161;
			captionHandle[PackageDesigner.EditDockingPane(33015)] = 162;
			captionHandle[PackageDesigner.EditDockingPane(32972)] = 163;
			captionHandle[PackageDesigner.EditDockingPane(33004)] = 164;
			captionHandle[PackageDesigner.EditDockingPane(32429)] = 165;
			captionHandle[PackageDesigner.EditDockingPane(33028)] = 166;
			captionHandle[PackageDesigner.EditDockingPane(33100)] = 167;
			captionHandle[PackageDesigner.EditDockingPane(33045)] = 168;
			captionHandle[PackageDesigner.EditDockingPane(33058)] = 169;
			captionHandle[PackageDesigner.EditDockingPane(33081)] = 170;
			captionHandle[PackageDesigner.EditDockingPane(33168)] = 171;
			captionHandle[PackageDesigner.EditDockingPane(33113)] = 172;
			captionHandle[PackageDesigner.EditDockingPane(33126)] = 173;
			captionHandle[PackageDesigner.EditDockingPane(33149)] = 174;
			captionHandle[PackageDesigner.EditDockingPane(32655)] = 175;
			captionHandle[PackageDesigner.EditDockingPane(33181)] = 176;
			captionHandle[PackageDesigner.EditDockingPane(33249)] = 177;
			captionHandle[PackageDesigner.EditDockingPane(33194)] = 178;
			captionHandle[PackageDesigner.EditDockingPane(33207)] = 179;
			captionHandle[PackageDesigner.EditDockingPane(33262)] = 180;
			captionHandle[PackageDesigner.EditDockingPane(33230)] = 181;
			captionHandle[PackageDesigner.EditDockingPane(32873)] = 182;
			captionHandle[PackageDesigner.EditDockingPane(32470)] = 183;
			captionHandle[PackageDesigner.EditDockingPane(33343)] = 184;
			captionHandle[PackageDesigner.EditDockingPane(33288)] = 185;
			captionHandle[PackageDesigner.EditDockingPane(33301)] = 186;
			captionHandle[PackageDesigner.EditDockingPane(33324)] = 187;
			captionHandle[PackageDesigner.EditDockingPane(33356)] = 188;
			captionHandle[PackageDesigner.EditDockingPane(32696)] = 189;
			captionHandle[PackageDesigner.EditDockingPane(32566)] = 190;
			captionHandle[PackageDesigner.EditDockingPane(33456)] = 191;
			captionHandle[PackageDesigner.EditDockingPane(33401)] = 192;
			captionHandle[PackageDesigner.EditDockingPane(33414)] = 193;
			captionHandle[PackageDesigner.EditDockingPane(33480)] = 194;
			captionHandle[PackageDesigner.EditDockingPane(33437)] = 195;
			captionHandle[PackageDesigner.EditDockingPane(33469)] = 196;
			captionHandle[PackageDesigner.EditDockingPane(32513)] = 197;
			captionHandle[PackageDesigner.EditDockingPane(33493)] = 198;
			captionHandle[PackageDesigner.EditDockingPane(33565)] = 199;
			captionHandle[PackageDesigner.EditDockingPane(33510)] = 200;
			captionHandle[PackageDesigner.EditDockingPane(33523)] = 201;
			captionHandle[PackageDesigner.EditDockingPane(33546)] = 202;
			captionHandle[PackageDesigner.EditDockingPane(33633)] = 203;
			captionHandle[PackageDesigner.EditDockingPane(33578)] = 204;
			captionHandle[PackageDesigner.EditDockingPane(33591)] = 205;
			captionHandle[PackageDesigner.EditDockingPane(33614)] = 206;
			captionHandle[PackageDesigner.EditDockingPane(32866)] = 207;
			captionHandle[PackageDesigner.EditDockingPane(33646)] = 208;
			captionHandle[PackageDesigner.EditDockingPane(33714)] = 209;
			captionHandle[PackageDesigner.EditDockingPane(33659)] = 210;
			captionHandle[PackageDesigner.EditDockingPane(33672)] = 211;
			captionHandle[PackageDesigner.EditDockingPane(33727)] = 212;
			captionHandle[PackageDesigner.EditDockingPane(33695)] = 213;
			captionHandle[PackageDesigner.EditDockingPane(32728)] = 214;
			captionHandle[PackageDesigner.EditDockingPane(32548)] = 215;
			captionHandle[PackageDesigner.EditDockingPane(33808)] = 216;
			captionHandle[PackageDesigner.EditDockingPane(33753)] = 217;
			captionHandle[PackageDesigner.EditDockingPane(33766)] = 218;
			captionHandle[PackageDesigner.EditDockingPane(33789)] = 219;
			captionHandle[PackageDesigner.EditDockingPane(33821)] = 220;
			captionHandle[PackageDesigner.EditDockingPane(32773)] = 221;
			captionHandle[PackageDesigner.EditDockingPane(33834)] = 222;
			// Last assignment, giving the highest stored value, 223. The number of entries is
			// whatever Count reports, which the overwrites above bring to at most 217 rather than
			// 224.
			captionHandle[PackageDesigner.EditDockingPane(32855)] = 223;
		}
	}
}
