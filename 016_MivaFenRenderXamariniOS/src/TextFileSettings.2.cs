/*
 * Builds a static lookup from strings to small integer codes, and gives each new instance two
 * fixed starting numbers. The constructor only writes two fixed numbers. FindToolbox is separate
 * from it and replaces the static keywordsSet with a fresh Dictionary<string, int>. The keys are
 * the strings that ToolbarType.UnregisterClient returns for a series of integer arguments, and
 * each value is that entry's position in the fill order, 0 through 222. Because keywordsSet is
 * static, every instance sees whatever the most recent FindToolbox call built.
 */
using System.Collections.Generic;
using UIKit;
using CoreGraphics;
using Foundation;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class TextFileSettings : BitmapConverter
	{
		/// <summary>
		/// Internal, so only code in the same assembly can create an instance through this
		/// constructor. It reads no arguments, so every instance built this way starts from the
		/// same pair of numbers.
		/// </summary>
		internal TextFileSettings()
		{
			// The number is written as it stands, with no check or derivation, before
			// InsertCondition is set.
			this.address = 2048;
			// Like address, this is a fixed literal, so changing either number here changes the
			// start state of every new instance.
			InsertCondition = 256;
		}

		/// <summary>
		/// Rebuilds the table from scratch, with keys from ToolbarType.UnregisterClient(int) and
		/// values given by the 0-based order of the assignments. It is static and private, so it
		/// touches no instance state. Each call discards the previous dictionary, so calling it
		/// twice leaves a single table with no stale entries. Dictionary&lt;string, int&gt; with
		/// the default comparer matches keys by exact, case-sensitive ordinal text.
		/// </summary>
		static void FindToolbox()
		{
			// The new dictionary is created and assigned before any entry is added. Code reading
			// keywordsSet during the fill therefore sees a partly filled table, while code that
			// kept the old reference still holds the old table.
			keywordsSet = new Dictionary<string, int>();
			// Each line uses the indexer, not Add. If UnregisterClient returns a string that is
			// already a key, the old value is replaced without an exception. If it returns null,
			// the indexer throws ArgumentNullException, which stops the fill and leaves
			// keywordsSet partly filled.
			keywordsSet[ToolbarType.UnregisterClient(30922)] = 0;
			keywordsSet[ToolbarType.UnregisterClient(30933)] = 1;
			keywordsSet[ToolbarType.UnregisterClient(30946)] = 2;
			keywordsSet[ToolbarType.UnregisterClient(30963)] = 3;
			keywordsSet[ToolbarType.UnregisterClient(30984)] = 4;
			keywordsSet[ToolbarType.UnregisterClient(30997)] = 5;
			keywordsSet[ToolbarType.UnregisterClient(31012)] = 6;
			// The arguments mostly rise along with the values but not always, as here. The stored
			// value is the fill position alone, 7 for this entry, so it cannot be worked out from
			// the argument.
			keywordsSet[ToolbarType.UnregisterClient(31807)] = 7;
			keywordsSet[ToolbarType.UnregisterClient(31052)] = 8;
			keywordsSet[ToolbarType.UnregisterClient(31071)] = 9;
			keywordsSet[ToolbarType.UnregisterClient(31092)] = 10;
			keywordsSet[ToolbarType.UnregisterClient(31109)] = 11;
			keywordsSet[ToolbarType.UnregisterClient(31118)] = 12;
			keywordsSet[ToolbarType.UnregisterClient(31129)] = 13;
			keywordsSet[ToolbarType.UnregisterClient(31142)] = 14;
			keywordsSet[ToolbarType.UnregisterClient(31155)] = 15;
			keywordsSet[ToolbarType.UnregisterClient(31166)] = 16;
			keywordsSet[ToolbarType.UnregisterClient(31175)] = 17;
			keywordsSet[ToolbarType.UnregisterClient(31182)] = 18;
			keywordsSet[ToolbarType.UnregisterClient(31189)] = 19;
			keywordsSet[ToolbarType.UnregisterClient(31200)] = 20;
			keywordsSet[ToolbarType.UnregisterClient(31209)] = 21;
			keywordsSet[ToolbarType.UnregisterClient(31218)] = 22;
			keywordsSet[ToolbarType.UnregisterClient(31225)] = 23;
			keywordsSet[ToolbarType.UnregisterClient(31236)] = 24;
			keywordsSet[ToolbarType.UnregisterClient(31247)] = 25;
			keywordsSet[ToolbarType.UnregisterClient(31256)] = 26;
			keywordsSet[ToolbarType.UnregisterClient(31267)] = 27;
			keywordsSet[ToolbarType.UnregisterClient(31286)] = 28;
			keywordsSet[ToolbarType.UnregisterClient(31295)] = 29;
			keywordsSet[ToolbarType.UnregisterClient(31306)] = 30;
			keywordsSet[ToolbarType.UnregisterClient(31321)] = 31;
			keywordsSet[ToolbarType.UnregisterClient(31338)] = 32;
			keywordsSet[ToolbarType.UnregisterClient(31343)] = 33;
			keywordsSet[ToolbarType.UnregisterClient(31346)] = 34;
			keywordsSet[ToolbarType.UnregisterClient(31349)] = 35;
			keywordsSet[ToolbarType.UnregisterClient(31352)] = 36;
			keywordsSet[ToolbarType.UnregisterClient(31355)] = 37;
			keywordsSet[ToolbarType.UnregisterClient(31358)] = 38;
			keywordsSet[ToolbarType.UnregisterClient(31361)] = 39;
			// This argument, like the one mapped to 54, falls well outside the run of larger
			// arguments around it. The value stored still follows the fill position, 40, and not
			// the argument.
			keywordsSet[ToolbarType.UnregisterClient(166)] = 40;
			keywordsSet[ToolbarType.UnregisterClient(31364)] = 41;
			keywordsSet[ToolbarType.UnregisterClient(31367)] = 42;
			keywordsSet[ToolbarType.UnregisterClient(31370)] = 43;
			keywordsSet[ToolbarType.UnregisterClient(31373)] = 44;
			keywordsSet[ToolbarType.UnregisterClient(31376)] = 45;
			keywordsSet[ToolbarType.UnregisterClient(31379)] = 46;
			keywordsSet[ToolbarType.UnregisterClient(31382)] = 47;
			keywordsSet[ToolbarType.UnregisterClient(31385)] = 48;
			keywordsSet[ToolbarType.UnregisterClient(31388)] = 49;
			keywordsSet[ToolbarType.UnregisterClient(31391)] = 50;
			keywordsSet[ToolbarType.UnregisterClient(31394)] = 51;
			keywordsSet[ToolbarType.UnregisterClient(31397)] = 52;
			keywordsSet[ToolbarType.UnregisterClient(31400)] = 53;
			keywordsSet[ToolbarType.UnregisterClient(163)] = 54;
			keywordsSet[ToolbarType.UnregisterClient(31403)] = 55;
			keywordsSet[ToolbarType.UnregisterClient(31406)] = 56;
			keywordsSet[ToolbarType.UnregisterClient(31409)] = 57;
			keywordsSet[ToolbarType.UnregisterClient(31412)] = 58;
			keywordsSet[ToolbarType.UnregisterClient(31415)] = 59;
			keywordsSet[ToolbarType.UnregisterClient(31438)] = 60;
			keywordsSet[ToolbarType.UnregisterClient(31457)] = 61;
			keywordsSet[ToolbarType.UnregisterClient(31482)] = 62;
			keywordsSet[ToolbarType.UnregisterClient(31505)] = 63;
			keywordsSet[ToolbarType.UnregisterClient(32229)] = 64;
			keywordsSet[ToolbarType.UnregisterClient(31545)] = 65;
			keywordsSet[ToolbarType.UnregisterClient(31548)] = 66;
			keywordsSet[ToolbarType.UnregisterClient(31551)] = 67;
			keywordsSet[ToolbarType.UnregisterClient(31554)] = 68;
			keywordsSet[ToolbarType.UnregisterClient(31557)] = 69;
			keywordsSet[ToolbarType.UnregisterClient(31560)] = 70;
			keywordsSet[ToolbarType.UnregisterClient(31563)] = 71;
			keywordsSet[ToolbarType.UnregisterClient(31566)] = 72;
			keywordsSet[ToolbarType.UnregisterClient(31569)] = 73;
			keywordsSet[ToolbarType.UnregisterClient(31572)] = 74;
			keywordsSet[ToolbarType.UnregisterClient(31575)] = 75;
			keywordsSet[ToolbarType.UnregisterClient(31578)] = 76;
			keywordsSet[ToolbarType.UnregisterClient(31581)] = 77;
			keywordsSet[ToolbarType.UnregisterClient(31584)] = 78;
			keywordsSet[ToolbarType.UnregisterClient(31587)] = 79;
			keywordsSet[ToolbarType.UnregisterClient(31590)] = 80;
			keywordsSet[ToolbarType.UnregisterClient(31593)] = 81;
			keywordsSet[ToolbarType.UnregisterClient(31596)] = 82;
			keywordsSet[ToolbarType.UnregisterClient(31599)] = 83;
			keywordsSet[ToolbarType.UnregisterClient(31602)] = 84;
			keywordsSet[ToolbarType.UnregisterClient(31605)] = 85;
			keywordsSet[ToolbarType.UnregisterClient(31608)] = 86;
			keywordsSet[ToolbarType.UnregisterClient(31611)] = 87;
			keywordsSet[ToolbarType.UnregisterClient(31614)] = 88;
			keywordsSet[ToolbarType.UnregisterClient(31617)] = 89;
			keywordsSet[ToolbarType.UnregisterClient(31620)] = 90;
			keywordsSet[ToolbarType.UnregisterClient(31623)] = 91;
			keywordsSet[ToolbarType.UnregisterClient(31642)] = 92;
			keywordsSet[ToolbarType.UnregisterClient(31649)] = 93;
			keywordsSet[ToolbarType.UnregisterClient(31670)] = 94;
			// The same argument, 32041, is passed again for 97, 109, 111, 112, 117 and 125. If
			// UnregisterClient gives the same string each time, that key ends up mapped to 125,
			// the last assignment. In that case the values 95, 97, 109, 111, 112 and 117 are not
			// held by any key in the finished table.
			keywordsSet[ToolbarType.UnregisterClient(32041)] = 95;
			keywordsSet[ToolbarType.UnregisterClient(38015)] = 96;
			keywordsSet[ToolbarType.UnregisterClient(32041)] = 97;
			keywordsSet[ToolbarType.UnregisterClient(32054)] = 98;
			keywordsSet[ToolbarType.UnregisterClient(31762)] = 99;
			keywordsSet[ToolbarType.UnregisterClient(32083)] = 100;
			keywordsSet[ToolbarType.UnregisterClient(32164)] = 101;
			keywordsSet[ToolbarType.UnregisterClient(31961)] = 102;
			keywordsSet[ToolbarType.UnregisterClient(31974)] = 103;
			keywordsSet[ToolbarType.UnregisterClient(32251)] = 104;
			keywordsSet[ToolbarType.UnregisterClient(32181)] = 105;
			keywordsSet[ToolbarType.UnregisterClient(33275)] = 106;
			keywordsSet[ToolbarType.UnregisterClient(31882)] = 107;
			keywordsSet[ToolbarType.UnregisterClient(32483)] = 108;
			keywordsSet[ToolbarType.UnregisterClient(32041)] = 109;
			keywordsSet[ToolbarType.UnregisterClient(33388)] = 110;
			keywordsSet[ToolbarType.UnregisterClient(32041)] = 111;
			keywordsSet[ToolbarType.UnregisterClient(32041)] = 112;
			keywordsSet[ToolbarType.UnregisterClient(31526)] = 113;
			keywordsSet[ToolbarType.UnregisterClient(31031)] = 114;
			keywordsSet[ToolbarType.UnregisterClient(31830)] = 115;
			keywordsSet[ToolbarType.UnregisterClient(32108)] = 116;
			keywordsSet[ToolbarType.UnregisterClient(32041)] = 117;
			keywordsSet[ToolbarType.UnregisterClient(31948)] = 118;
			keywordsSet[ToolbarType.UnregisterClient(32416)] = 119;
			keywordsSet[ToolbarType.UnregisterClient(32272)] = 120;
			keywordsSet[ToolbarType.UnregisterClient(32636)] = 121;
			keywordsSet[ToolbarType.UnregisterClient(33740)] = 122;
			keywordsSet[ToolbarType.UnregisterClient(31909)] = 123;
			keywordsSet[ToolbarType.UnregisterClient(32561)] = 124;
			keywordsSet[ToolbarType.UnregisterClient(32041)] = 125;
			keywordsSet[ToolbarType.UnregisterClient(33853)] = 126;
			keywordsSet[ToolbarType.UnregisterClient(33369)] = 127;
			keywordsSet[ToolbarType.UnregisterClient(31691)] = 128;
			keywordsSet[ToolbarType.UnregisterClient(31712)] = 129;
			keywordsSet[ToolbarType.UnregisterClient(31721)] = 130;
			keywordsSet[ToolbarType.UnregisterClient(31790)] = 131;
			keywordsSet[ToolbarType.UnregisterClient(31755)] = 132;
			keywordsSet[ToolbarType.UnregisterClient(32741)] = 133;
			keywordsSet[ToolbarType.UnregisterClient(31775)] = 134;
			keywordsSet[ToolbarType.UnregisterClient(32326)] = 135;
			keywordsSet[ToolbarType.UnregisterClient(32917)] = 136;
			keywordsSet[ToolbarType.UnregisterClient(32434)] = 137;
			keywordsSet[ToolbarType.UnregisterClient(31855)] = 138;
			keywordsSet[ToolbarType.UnregisterClient(32610)] = 139;
			// The same argument, 31129, was passed for 13. Under the same condition, that key
			// holds 140 after this line, so looking up its string yields 140 rather than 13.
			keywordsSet[ToolbarType.UnregisterClient(31129)] = 140;
			keywordsSet[ToolbarType.UnregisterClient(32834)] = 141;
			keywordsSet[ToolbarType.UnregisterClient(32283)] = 142;
			keywordsSet[ToolbarType.UnregisterClient(32760)] = 143;
			keywordsSet[ToolbarType.UnregisterClient(32677)] = 144;
			keywordsSet[ToolbarType.UnregisterClient(32811)] = 145;
			keywordsSet[ToolbarType.UnregisterClient(32890)] = 146;
			keywordsSet[ToolbarType.UnregisterClient(32240)] = 147;
			keywordsSet[ToolbarType.UnregisterClient(32631)] = 148;
			keywordsSet[ToolbarType.UnregisterClient(32022)] = 149;
			keywordsSet[ToolbarType.UnregisterClient(31993)] = 150;
			keywordsSet[ToolbarType.UnregisterClient(32352)] = 151;
			keywordsSet[ToolbarType.UnregisterClient(32587)] = 152;
			keywordsSet[ToolbarType.UnregisterClient(32488)] = 153;
			keywordsSet[ToolbarType.UnregisterClient(32135)] = 154;
			keywordsSet[ToolbarType.UnregisterClient(32707)] = 155;
			keywordsSet[ToolbarType.UnregisterClient(32662)] = 156;
			keywordsSet[ToolbarType.UnregisterClient(32784)] = 157;
			keywordsSet[ToolbarType.UnregisterClient(32204)] = 158;
			keywordsSet[ToolbarType.UnregisterClient(32991)] = 159;
			keywordsSet[ToolbarType.UnregisterClient(32936)] = 160;
			keywordsSet[ToolbarType.UnregisterClient(32949)] = 161;
			keywordsSet[ToolbarType.UnregisterClient(33015)] = 162;
			keywordsSet[ToolbarType.UnregisterClient(32972)] = 163;
			keywordsSet[ToolbarType.UnregisterClient(33004)] = 164;
			keywordsSet[ToolbarType.UnregisterClient(32429)] = 165;
			keywordsSet[ToolbarType.UnregisterClient(33028)] = 166;
			keywordsSet[ToolbarType.UnregisterClient(33100)] = 167;
			keywordsSet[ToolbarType.UnregisterClient(33045)] = 168;
			keywordsSet[ToolbarType.UnregisterClient(33058)] = 169;
			keywordsSet[ToolbarType.UnregisterClient(33081)] = 170;
			keywordsSet[ToolbarType.UnregisterClient(33168)] = 171;
			keywordsSet[ToolbarType.UnregisterClient(33113)] = 172;
			keywordsSet[ToolbarType.UnregisterClient(33126)] = 173;
			keywordsSet[ToolbarType.UnregisterClient(33149)] = 174;
			keywordsSet[ToolbarType.UnregisterClient(32655)] = 175;
			keywordsSet[ToolbarType.UnregisterClient(33181)] = 176;
			keywordsSet[ToolbarType.UnregisterClient(33249)] = 177;
			keywordsSet[ToolbarType.UnregisterClient(33194)] = 178;
			keywordsSet[ToolbarType.UnregisterClient(33207)] = 179;
			keywordsSet[ToolbarType.UnregisterClient(33262)] = 180;
			keywordsSet[ToolbarType.UnregisterClient(33230)] = 181;
			keywordsSet[ToolbarType.UnregisterClient(32873)] = 182;
			keywordsSet[ToolbarType.UnregisterClient(32470)] = 183;
			keywordsSet[ToolbarType.UnregisterClient(33343)] = 184;
			keywordsSet[ToolbarType.UnregisterClient(33288)] = 185;
			keywordsSet[ToolbarType.UnregisterClient(33301)] = 186;
			keywordsSet[ToolbarType.UnregisterClient(33324)] = 187;
			keywordsSet[ToolbarType.UnregisterClient(33356)] = 188;
			keywordsSet[ToolbarType.UnregisterClient(32696)] = 189;
			keywordsSet[ToolbarType.UnregisterClient(32566)] = 190;
			keywordsSet[ToolbarType.UnregisterClient(33456)] = 191;
			keywordsSet[ToolbarType.UnregisterClient(33401)] = 192;
			keywordsSet[ToolbarType.UnregisterClient(33414)] = 193;
			keywordsSet[ToolbarType.UnregisterClient(33480)] = 194;
			keywordsSet[ToolbarType.UnregisterClient(33437)] = 195;
			keywordsSet[ToolbarType.UnregisterClient(33469)] = 196;
			keywordsSet[ToolbarType.UnregisterClient(32513)] = 197;
			keywordsSet[ToolbarType.UnregisterClient(33493)] = 198;
			keywordsSet[ToolbarType.UnregisterClient(33565)] = 199;
			keywordsSet[ToolbarType.UnregisterClient(33510)] = 200;
			keywordsSet[ToolbarType.UnregisterClient(33523)] = 201;
			keywordsSet[ToolbarType.UnregisterClient(33546)] = 202;
			keywordsSet[ToolbarType.UnregisterClient(33633)] = 203;
			keywordsSet[ToolbarType.UnregisterClient(33578)] = 204;
			keywordsSet[ToolbarType.UnregisterClient(33591)] = 205;
			keywordsSet[ToolbarType.UnregisterClient(33614)] = 206;
			keywordsSet[ToolbarType.UnregisterClient(32866)] = 207;
			keywordsSet[ToolbarType.UnregisterClient(33646)] = 208;
			keywordsSet[ToolbarType.UnregisterClient(33714)] = 209;
			keywordsSet[ToolbarType.UnregisterClient(33659)] = 210;
			keywordsSet[ToolbarType.UnregisterClient(33672)] = 211;
			keywordsSet[ToolbarType.UnregisterClient(33727)] = 212;
			keywordsSet[ToolbarType.UnregisterClient(33695)] = 213;
			keywordsSet[ToolbarType.UnregisterClient(32728)] = 214;
			keywordsSet[ToolbarType.UnregisterClient(32548)] = 215;
			keywordsSet[ToolbarType.UnregisterClient(33808)] = 216;
			keywordsSet[ToolbarType.UnregisterClient(33753)] = 217;
			keywordsSet[ToolbarType.UnregisterClient(33766)] = 218;
			keywordsSet[ToolbarType.UnregisterClient(33789)] = 219;
			keywordsSet[ToolbarType.UnregisterClient(33821)] = 220;
			keywordsSet[ToolbarType.UnregisterClient(32773)] = 221;
			// Last entry, value 222. With 223 assignments the table holds at most 223 keys, one
			// fewer for each repeated string. Count alone therefore does not give the highest
			// value, and the values actually present need not be contiguous.
			keywordsSet[ToolbarType.UnregisterClient(33834)] = 222;
		}
	}
}
