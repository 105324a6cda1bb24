/*
 * Builds two static string-to-number lookup tables for LineTree, one in captionInstance and one in
 * versionDisposed. Each key is a string returned by ConfigStream.SplitClient for a numeric
 * argument, and the stored values count up from 0 to 222 in the order the lines run. The two
 * methods are nearly identical: each swaps in a fresh Dictionary and then fills it. Nothing here
 * reads the tables, so callers elsewhere in the class decide when to run these methods. Because
 * dictionary keys are unique, a string that comes back more than once keeps only the last number
 * assigned to it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class LineTree : ControlEditor
	{
		/// <summary>
		/// Rebuilds captionInstance from scratch on every call, so calling it again produces the
		/// same table rather than adding to the old one. The field points to the new dictionary
		/// before any entry is added. If a SplitClient call throws, or returns null (which the
		/// Dictionary indexer rejects with ArgumentNullException), the field is left holding a
		/// partly filled table. For example, a failure on the line that stores 50 leaves only the
		/// earlier entries, with numbers 0 through 49.
		/// </summary>
		private static void DeleteXmlFile()
		{
			// The Dictionary is built with its default string comparer, which is ordinal and
			// case-sensitive. Two keys that differ only in letter case therefore stay separate
			// entries. Any reference to the previous table taken before this assignment still sees
			// the old contents.
			captionInstance = new global::System.Collections.Generic.Dictionary<string, int>();
			// Each key is computed by calling SplitClient at the moment this line runs. The table
			// therefore holds whatever that method returns now, not a fixed literal. Indexer
			// assignment adds the key if it is new and replaces the value if it already exists,
			// and neither case throws.
			captionInstance[ConfigStream.SplitClient(30922)] = 0;
			captionInstance[ConfigStream.SplitClient(30933)] = 1;
			captionInstance[ConfigStream.SplitClient(30946)] = 2;
			captionInstance[ConfigStream.SplitClient(30963)] = 3;
			captionInstance[ConfigStream.SplitClient(30984)] = 4;
			captionInstance[ConfigStream.SplitClient(30997)] = 5;
			captionInstance[ConfigStream.SplitClient(31012)] = 6;
			captionInstance[ConfigStream.SplitClient(31807)] = 7;
			captionInstance[ConfigStream.SplitClient(31052)] = 8;
			captionInstance[ConfigStream.SplitClient(31071)] = 9;
			captionInstance[ConfigStream.SplitClient(31092)] = 10;
			captionInstance[ConfigStream.SplitClient(31109)] = 11;
			captionInstance[ConfigStream.SplitClient(31118)] = 12;
			captionInstance[ConfigStream.SplitClient(31129)] = 13;
			captionInstance[ConfigStream.SplitClient(31142)] = 14;
			captionInstance[ConfigStream.SplitClient(31155)] = 15;
			captionInstance[ConfigStream.SplitClient(31166)] = 16;
			captionInstance[ConfigStream.SplitClient(31175)] = 17;
			captionInstance[ConfigStream.SplitClient(31182)] = 18;
			captionInstance[ConfigStream.SplitClient(31189)] = 19;
			captionInstance[ConfigStream.SplitClient(31200)] = 20;
			captionInstance[ConfigStream.SplitClient(31209)] = 21;
			captionInstance[ConfigStream.SplitClient(31218)] = 22;
			captionInstance[ConfigStream.SplitClient(31225)] = 23;
			captionInstance[ConfigStream.SplitClient(31236)] = 24;
			captionInstance[ConfigStream.SplitClient(31247)] = 25;
			captionInstance[ConfigStream.SplitClient(31256)] = 26;
			captionInstance[ConfigStream.SplitClient(31267)] = 27;
			captionInstance[ConfigStream.SplitClient(31286)] = 28;
			captionInstance[ConfigStream.SplitClient(31295)] = 29;
			captionInstance[ConfigStream.SplitClient(31306)] = 30;
			captionInstance[ConfigStream.SplitClient(31321)] = 31;
			captionInstance[ConfigStream.SplitClient(31338)] = 32;
			captionInstance[ConfigStream.SplitClient(31343)] = 33;
			captionInstance[ConfigStream.SplitClient(31346)] = 34;
			captionInstance[ConfigStream.SplitClient(31349)] = 35;
			captionInstance[ConfigStream.SplitClient(31352)] = 36;
			captionInstance[ConfigStream.SplitClient(31355)] = 37;
			captionInstance[ConfigStream.SplitClient(31358)] = 38;
			captionInstance[ConfigStream.SplitClient(31361)] = 39;
			// The stored number does not come from the argument. It is only this line's position
			// in the sequence, so argument 166 here is stored with 40, one more than the line
			// before.
			captionInstance[ConfigStream.SplitClient(166)] = 40;
			captionInstance[ConfigStream.SplitClient(31364)] = 41;
			captionInstance[ConfigStream.SplitClient(31367)] = 42;
			captionInstance[ConfigStream.SplitClient(31370)] = 43;
			captionInstance[ConfigStream.SplitClient(31373)] = 44;
			captionInstance[ConfigStream.SplitClient(31376)] = 45;
			captionInstance[ConfigStream.SplitClient(31379)] = 46;
			captionInstance[ConfigStream.SplitClient(31382)] = 47;
			captionInstance[ConfigStream.SplitClient(31385)] = 48;
			captionInstance[ConfigStream.SplitClient(31388)] = 49;
			captionInstance[ConfigStream.SplitClient(31391)] = 50;
			captionInstance[ConfigStream.SplitClient(31394)] = 51;
			captionInstance[ConfigStream.SplitClient(31397)] = 52;
			captionInstance[ConfigStream.SplitClient(31400)] = 53;
			// Argument 163 is stored with 54 by the same rule: each line stores one more than the
			// line before it, whatever the argument. To renumber an entry, change the stored
			// number, not the argument.
			captionInstance[ConfigStream.SplitClient(163)] = 54;
			captionInstance[ConfigStream.SplitClient(31403)] = 55;
			captionInstance[ConfigStream.SplitClient(31406)] = 56;
			captionInstance[ConfigStream.SplitClient(31409)] = 57;
			captionInstance[ConfigStream.SplitClient(31412)] = 58;
			captionInstance[ConfigStream.SplitClient(31415)] = 59;
			captionInstance[ConfigStream.SplitClient(31438)] = 60;
			captionInstance[ConfigStream.SplitClient(31457)] = 61;
			captionInstance[ConfigStream.SplitClient(31482)] = 62;
			captionInstance[ConfigStream.SplitClient(31505)] = 63;
			// The argument here falls out of the surrounding run, but the stored value still
			// follows the line order and becomes 64. Reordering these lines would change which
			// number each string receives.
			captionInstance[ConfigStream.SplitClient(32229)] = 64;
			captionInstance[ConfigStream.SplitClient(31545)] = 65;
			captionInstance[ConfigStream.SplitClient(31548)] = 66;
			captionInstance[ConfigStream.SplitClient(31551)] = 67;
			captionInstance[ConfigStream.SplitClient(31554)] = 68;
			captionInstance[ConfigStream.SplitClient(31557)] = 69;
			captionInstance[ConfigStream.SplitClient(31560)] = 70;
			captionInstance[ConfigStream.SplitClient(31563)] = 71;
			captionInstance[ConfigStream.SplitClient(31566)] = 72;
			captionInstance[ConfigStream.SplitClient(31569)] = 73;
			captionInstance[ConfigStream.SplitClient(31572)] = 74;
			captionInstance[ConfigStream.SplitClient(31575)] = 75;
			captionInstance[ConfigStream.SplitClient(31578)] = 76;
			captionInstance[ConfigStream.SplitClient(31581)] = 77;
			captionInstance[ConfigStream.SplitClient(31584)] = 78;
			captionInstance[ConfigStream.SplitClient(31587)] = 79;
			captionInstance[ConfigStream.SplitClient(31590)] = 80;
			captionInstance[ConfigStream.SplitClient(31593)] = 81;
			captionInstance[ConfigStream.SplitClient(31596)] = 82;
			captionInstance[ConfigStream.SplitClient(31599)] = 83;
			captionInstance[ConfigStream.SplitClient(31602)] = 84;
			captionInstance[ConfigStream.SplitClient(31605)] = 85;
			captionInstance[ConfigStream.SplitClient(31608)] = 86;
			captionInstance[ConfigStream.SplitClient(31611)] = 87;
			captionInstance[ConfigStream.SplitClient(31614)] = 88;
			captionInstance[ConfigStream.SplitClient(31617)] = 89;
			captionInstance[ConfigStream.SplitClient(31620)] = 90;
			captionInstance[ConfigStream.SplitClient(31623)] = 91;
			captionInstance[ConfigStream.SplitClient(31642)] = 92;
			captionInstance[ConfigStream.SplitClient(31649)] = 93;
			captionInstance[ConfigStream.SplitClient(31670)] = 94;
			// SplitClient(32041) is called first here with 95. The same argument comes back on
			// later lines for 97, 109, 111, 112, 117 and 125. If it yields the same string each
			// time, each later line overwrites this one.
			captionInstance[ConfigStream.SplitClient(32041)] = 95;
			captionInstance[ConfigStream.SplitClient(38015)] = 96;
			// The repeated argument stores 97 under the key written two lines above. If the string
			// is the same, 95 is replaced, and no key in the finished table is left with 95.
			captionInstance[ConfigStream.SplitClient(32041)] = 97;
			captionInstance[ConfigStream.SplitClient(32054)] = 98;
			captionInstance[ConfigStream.SplitClient(31762)] = 99;
			captionInstance[ConfigStream.SplitClient(32083)] = 100;
			captionInstance[ConfigStream.SplitClient(32164)] = 101;
			captionInstance[ConfigStream.SplitClient(31961)] = 102;
			captionInstance[ConfigStream.SplitClient(31974)] = 103;
			captionInstance[ConfigStream.SplitClient(32251)] = 104;
			captionInstance[ConfigStream.SplitClient(32181)] = 105;
			captionInstance[ConfigStream.SplitClient(33275)] = 106;
			captionInstance[ConfigStream.SplitClient(31882)] = 107;
			captionInstance[ConfigStream.SplitClient(32483)] = 108;
			// The same argument is used a third time and now stores 109. If the string is
			// unchanged, only the latest value survives, and lookups no longer see 95 or 97.
			captionInstance[ConfigStream.SplitClient(32041)] = 109;
			captionInstance[ConfigStream.SplitClient(33388)] = 110;
			// Two lines in a row, this one and the next, repeat the same argument, storing 111 and
			// then 112. With a same-string result, the entry ends this pair at 112.
			captionInstance[ConfigStream.SplitClient(32041)] = 111;
			captionInstance[ConfigStream.SplitClient(32041)] = 112;
			captionInstance[ConfigStream.SplitClient(31526)] = 113;
			captionInstance[ConfigStream.SplitClient(31031)] = 114;
			captionInstance[ConfigStream.SplitClient(31830)] = 115;
			captionInstance[ConfigStream.SplitClient(32108)] = 116;
			// A further repeat of the earlier argument stores 117. If the string has not changed,
			// 117 replaces 112 for that key.
			captionInstance[ConfigStream.SplitClient(32041)] = 117;
			captionInstance[ConfigStream.SplitClient(31948)] = 118;
			captionInstance[ConfigStream.SplitClient(32416)] = 119;
			captionInstance[ConfigStream.SplitClient(32272)] = 120;
			captionInstance[ConfigStream.SplitClient(32636)] = 121;
			captionInstance[ConfigStream.SplitClient(33740)] = 122;
			captionInstance[ConfigStream.SplitClient(31909)] = 123;
			captionInstance[ConfigStream.SplitClient(32561)] = 124;
			// This is the last use of argument 32041. If every call returned the same string, the
			// key finally maps to 125. Worked through: 95, then 97, 109, 111, 112, 117, and
			// finally 125. Lookups of that string return 125.
			captionInstance[ConfigStream.SplitClient(32041)] = 125;
			captionInstance[ConfigStream.SplitClient(33853)] = 126;
			captionInstance[ConfigStream.SplitClient(33369)] = 127;
			captionInstance[ConfigStream.SplitClient(31691)] = 128;
			captionInstance[ConfigStream.SplitClient(31712)] = 129;
			captionInstance[ConfigStream.SplitClient(31721)] = 130;
			captionInstance[ConfigStream.SplitClient(31790)] = 131;
			captionInstance[ConfigStream.SplitClient(31755)] = 132;
			captionInstance[ConfigStream.SplitClient(32741)] = 133;
			captionInstance[ConfigStream.SplitClient(31775)] = 134;
			captionInstance[ConfigStream.SplitClient(32326)] = 135;
			captionInstance[ConfigStream.SplitClient(32917)] = 136;
			captionInstance[ConfigStream.SplitClient(32434)] = 137;
			captionInstance[ConfigStream.SplitClient(31855)] = 138;
			captionInstance[ConfigStream.SplitClient(32610)] = 139;
			// In this table, argument 32855 is stored with 140. The matching line in AttachCommand
			// uses a different argument for 140, so the two tables can disagree at this point.
			captionInstance[ConfigStream.SplitClient(32855)] = 140;
			captionInstance[ConfigStream.SplitClient(32834)] = 141;
			captionInstance[ConfigStream.SplitClient(32283)] = 142;
			captionInstance[ConfigStream.SplitClient(32760)] = 143;
			captionInstance[ConfigStream.SplitClient(32677)] = 144;
			captionInstance[ConfigStream.SplitClient(32811)] = 145;
			captionInstance[ConfigStream.SplitClient(32890)] = 146;
			captionInstance[ConfigStream.SplitClient(32240)] = 147;
			captionInstance[ConfigStream.SplitClient(32631)] = 148;
			captionInstance[ConfigStream.SplitClient(32022)] = 149;
			captionInstance[ConfigStream.SplitClient(31993)] = 150;
			captionInstance[ConfigStream.SplitClient(32352)] = 151;
			captionInstance[ConfigStream.SplitClient(32587)] = 152;
			captionInstance[ConfigStream.SplitClient(32488)] = 153;
			captionInstance[ConfigStream.SplitClient(32135)] = 154;
			captionInstance[ConfigStream.SplitClient(32707)] = 155;
			captionInstance[ConfigStream.SplitClient(32662)] = 156;
			captionInstance[ConfigStream.SplitClient(32784)] = 157;
			captionInstance[ConfigStream.SplitClient(32204)] = 158;
			captionInstance[ConfigStream.SplitClient(32991)] = 159;
			captionInstance[ConfigStream.SplitClient(32936)] = 160;
			captionInstance[ConfigStream.SplitClient(32949)] = 161;
			captionInstance[ConfigStream.SplitClient(33015)] = 162;
			captionInstance[ConfigStream.SplitClient(32972)] = 163;
			captionInstance[ConfigStream.SplitClient(33004)] = 164;
			captionInstance[ConfigStream.SplitClient(32429)] = 165;
			captionInstance[ConfigStream.SplitClient(33028)] = 166;
			captionInstance[ConfigStream.SplitClient(33100)] = 167;
			captionInstance[ConfigStream.SplitClient(33045)] = 168;
			captionInstance[ConfigStream.SplitClient(33058)] = 169;
			captionInstance[ConfigStream.SplitClient(33081)] = 170;
			captionInstance[ConfigStream.SplitClient(33168)] = 171;
			captionInstance[ConfigStream.SplitClient(33113)] = 172;
			captionInstance[ConfigStream.SplitClient(33126)] = 173;
			captionInstance[ConfigStream.SplitClient(33149)] = 174;
			captionInstance[ConfigStream.SplitClient(32655)] = 175;
			captionInstance[ConfigStream.SplitClient(33181)] = 176;
			captionInstance[ConfigStream.SplitClient(33249)] = 177;
			captionInstance[ConfigStream.SplitClient(33194)] = 178;
			captionInstance[ConfigStream.SplitClient(33207)] = 179;
			captionInstance[ConfigStream.SplitClient(33262)] = 180;
			captionInstance[ConfigStream.SplitClient(33230)] = 181;
			captionInstance[ConfigStream.SplitClient(32873)] = 182;
			captionInstance[ConfigStream.SplitClient(32470)] = 183;
			captionInstance[ConfigStream.SplitClient(33343)] = 184;
			captionInstance[ConfigStream.SplitClient(33288)] = 185;
			captionInstance[ConfigStream.SplitClient(33301)] = 186;
			captionInstance[ConfigStream.SplitClient(33324)] = 187;
			captionInstance[ConfigStream.SplitClient(33356)] = 188;
			captionInstance[ConfigStream.SplitClient(32696)] = 189;
			captionInstance[ConfigStream.SplitClient(32566)] = 190;
			captionInstance[ConfigStream.SplitClient(33456)] = 191;
			captionInstance[ConfigStream.SplitClient(33401)] = 192;
			captionInstance[ConfigStream.SplitClient(33414)] = 193;
			captionInstance[ConfigStream.SplitClient(33480)] = 194;
			captionInstance[ConfigStream.SplitClient(33437)] = 195;
			captionInstance[ConfigStream.SplitClient(33469)] = 196;
			captionInstance[ConfigStream.SplitClient(32513)] = 197;
			captionInstance[ConfigStream.SplitClient(33493)] = 198;
			captionInstance[ConfigStream.SplitClient(33565)] = 199;
			captionInstance[ConfigStream.SplitClient(33510)] = 200;
			captionInstance[ConfigStream.SplitClient(33523)] = 201;
			captionInstance[ConfigStream.SplitClient(33546)] = 202;
			captionInstance[ConfigStream.SplitClient(33633)] = 203;
			captionInstance[ConfigStream.SplitClient(33578)] = 204;
			captionInstance[ConfigStream.SplitClient(33591)] = 205;
			captionInstance[ConfigStream.SplitClient(33614)] = 206;
			captionInstance[ConfigStream.SplitClient(32866)] = 207;
			captionInstance[ConfigStream.SplitClient(33646)] = 208;
			captionInstance[ConfigStream.SplitClient(33714)] = 209;
			captionInstance[ConfigStream.SplitClient(33659)] = 210;
			captionInstance[ConfigStream.SplitClient(33672)] = 211;
			captionInstance[ConfigStream.SplitClient(33727)] = 212;
			captionInstance[ConfigStream.SplitClient(33695)] = 213;
			captionInstance[ConfigStream.SplitClient(32728)] = 214;
			captionInstance[ConfigStream.SplitClient(32548)] = 215;
			captionInstance[ConfigStream.SplitClient(33808)] = 216;
			captionInstance[ConfigStream.SplitClient(33753)] = 217;
			captionInstance[ConfigStream.SplitClient(33766)] = 218;
			captionInstance[ConfigStream.SplitClient(33789)] = 219;
			captionInstance[ConfigStream.SplitClient(33821)] = 220;
			captionInstance[ConfigStream.SplitClient(32773)] = 221;
			// The last entry stores 222, so the values cover 0 through 222, which is 223 numbers.
			// The final count of entries is lower whenever a string repeats. With the repeats of
			// argument 32041 alone giving one string, seven lines make one key, so at most 217
			// entries remain.
			captionInstance[ConfigStream.SplitClient(33834)] = 222;

		}
		/// <summary>
		/// Fills versionDisposed the same way DeleteXmlFile fills captionInstance. It assigns a
		/// fresh dictionary first and then adds entries numbered 0 through 222 in line order. A
		/// failure partway through leaves the field holding the partial table, exactly as in the
		/// other method. The argument lists match line for line except at value 140, so the two
		/// tables differ only where that change reaches.
		/// </summary>
		private static void AttachCommand()
		{
			// Replaces the whole table on each call. Nothing carries over from a previous call,
			// and earlier references keep the old dictionary. Lookups go through the default
			// ordinal, case-sensitive string comparer.
			versionDisposed = new global::System.Collections.Generic.Dictionary<string, int>();
			versionDisposed[ConfigStream.SplitClient(30922)] = 0;
			versionDisposed[ConfigStream.SplitClient(30933)] = 1;
			versionDisposed[ConfigStream.SplitClient(30946)] = 2;
			versionDisposed[ConfigStream.SplitClient(30963)] = 3;
			versionDisposed[ConfigStream.SplitClient(30984)] = 4;
			versionDisposed[ConfigStream.SplitClient(30997)] = 5;
			versionDisposed[ConfigStream.SplitClient(31012)] = 6;
			versionDisposed[ConfigStream.SplitClient(31807)] = 7;
			versionDisposed[ConfigStream.SplitClient(31052)] = 8;
			versionDisposed[ConfigStream.SplitClient(31071)] = 9;
			versionDisposed[ConfigStream.SplitClient(31092)] = 10;
			versionDisposed[ConfigStream.SplitClient(31109)] = 11;
			versionDisposed[ConfigStream.SplitClient(31118)] = 12;
			// SplitClient(31129) stores 13 here. The same argument comes back later for 140, so if
			// the string matches, this 13 is overwritten. No key in versionDisposed then maps to
			// 13, while captionInstance keeps 13 for it.
			versionDisposed[ConfigStream.SplitClient(31129)] = 13;
			versionDisposed[ConfigStream.SplitClient(31142)] = 14;
			versionDisposed[ConfigStream.SplitClient(31155)] = 15;
			versionDisposed[ConfigStream.SplitClient(31166)] = 16;
			versionDisposed[ConfigStream.SplitClient(31175)] = 17;
			versionDisposed[ConfigStream.SplitClient(31182)] = 18;
			versionDisposed[ConfigStream.SplitClient(31189)] = 19;
			versionDisposed[ConfigStream.SplitClient(31200)] = 20;
			versionDisposed[ConfigStream.SplitClient(31209)] = 21;
			versionDisposed[ConfigStream.SplitClient(31218)] = 22;
			versionDisposed[ConfigStream.SplitClient(31225)] = 23;
			versionDisposed[ConfigStream.SplitClient(31236)] = 24;
			versionDisposed[ConfigStream.SplitClient(31247)] = 25;
			versionDisposed[ConfigStream.SplitClient(31256)] = 26;
			versionDisposed[ConfigStream.SplitClient(31267)] = 27;
			versionDisposed[ConfigStream.SplitClient(31286)] = 28;
			versionDisposed[ConfigStream.SplitClient(31295)] = 29;
			versionDisposed[ConfigStream.SplitClient(31306)] = 30;
			versionDisposed[ConfigStream.SplitClient(31321)] = 31;
			versionDisposed[ConfigStream.SplitClient(31338)] = 32;
			versionDisposed[ConfigStream.SplitClient(31343)] = 33;
			versionDisposed[ConfigStream.SplitClient(31346)] = 34;
			versionDisposed[ConfigStream.SplitClient(31349)] = 35;
			versionDisposed[ConfigStream.SplitClient(31352)] = 36;
			versionDisposed[ConfigStream.SplitClient(31355)] = 37;
			versionDisposed[ConfigStream.SplitClient(31358)] = 38;
			versionDisposed[ConfigStream.SplitClient(31361)] = 39;
			versionDisposed[ConfigStream.SplitClient(166)] = 40;
			versionDisposed[ConfigStream.SplitClient(31364)] = 41;
			versionDisposed[ConfigStream.SplitClient(31367)] = 42;
			versionDisposed[ConfigStream.SplitClient(31370)] = 43;
			versionDisposed[ConfigStream.SplitClient(31373)] = 44;
			versionDisposed[ConfigStream.SplitClient(31376)] = 45;
			versionDisposed[ConfigStream.SplitClient(31379)] = 46;
			versionDisposed[ConfigStream.SplitClient(31382)] = 47;
			versionDisposed[ConfigStream.SplitClient(31385)] = 48;
			versionDisposed[ConfigStream.SplitClient(31388)] = 49;
			versionDisposed[ConfigStream.SplitClient(31391)] = 50;
			versionDisposed[ConfigStream.SplitClient(31394)] = 51;
			versionDisposed[ConfigStream.SplitClient(31397)] = 52;
			versionDisposed[ConfigStream.SplitClient(31400)] = 53;
			versionDisposed[ConfigStream.SplitClient(163)] = 54;
			versionDisposed[ConfigStream.SplitClient(31403)] = 55;
			versionDisposed[ConfigStream.SplitClient(31406)] = 56;
			versionDisposed[ConfigStream.SplitClient(31409)] = 57;
			versionDisposed[ConfigStream.SplitClient(31412)] = 58;
			versionDisposed[ConfigStream.SplitClient(31415)] = 59;
			versionDisposed[ConfigStream.SplitClient(31438)] = 60;
			versionDisposed[ConfigStream.SplitClient(31457)] = 61;
			versionDisposed[ConfigStream.SplitClient(31482)] = 62;
			versionDisposed[ConfigStream.SplitClient(31505)] = 63;
			versionDisposed[ConfigStream.SplitClient(32229)] = 64;
			versionDisposed[ConfigStream.SplitClient(31545)] = 65;
			versionDisposed[ConfigStream.SplitClient(31548)] = 66;
			versionDisposed[ConfigStream.SplitClient(31551)] = 67;
			versionDisposed[ConfigStream.SplitClient(31554)] = 68;
			versionDisposed[ConfigStream.SplitClient(31557)] = 69;
			versionDisposed[ConfigStream.SplitClient(31560)] = 70;
			versionDisposed[ConfigStream.SplitClient(31563)] = 71;
			versionDisposed[ConfigStream.SplitClient(31566)] = 72;
			versionDisposed[ConfigStream.SplitClient(31569)] = 73;
			versionDisposed[ConfigStream.SplitClient(31572)] = 74;
			versionDisposed[ConfigStream.SplitClient(31575)] = 75;
			versionDisposed[ConfigStream.SplitClient(31578)] = 76;
			versionDisposed[ConfigStream.SplitClient(31581)] = 77;
			versionDisposed[ConfigStream.SplitClient(31584)] = 78;
			versionDisposed[ConfigStream.SplitClient(31587)] = 79;
			versionDisposed[ConfigStream.SplitClient(31590)] = 80;
			versionDisposed[ConfigStream.SplitClient(31593)] = 81;
			versionDisposed[ConfigStream.SplitClient(31596)] = 82;
			versionDisposed[ConfigStream.SplitClient(31599)] = 83;
			versionDisposed[ConfigStream.SplitClient(31602)] = 84;
			versionDisposed[ConfigStream.SplitClient(31605)] = 85;
			versionDisposed[ConfigStream.SplitClient(31608)] = 86;
			versionDisposed[ConfigStream.SplitClient(31611)] = 87;
			versionDisposed[ConfigStream.SplitClient(31614)] = 88;
			versionDisposed[ConfigStream.SplitClient(31617)] = 89;
			versionDisposed[ConfigStream.SplitClient(31620)] = 90;
			versionDisposed[ConfigStream.SplitClient(31623)] = 91;
			versionDisposed[ConfigStream.SplitClient(31642)] = 92;
			versionDisposed[ConfigStream.SplitClient(31649)] = 93;
			versionDisposed[ConfigStream.SplitClient(31670)] = 94;
			// The same argument sequence as in DeleteXmlFile starts here. Argument 32041 is used
			// for 95, 97, 109, 111, 112, 117 and 125, so with a same-string result the key ends at
			// 125. Every value in between is replaced.
			versionDisposed[ConfigStream.SplitClient(32041)] = 95;
			versionDisposed[ConfigStream.SplitClient(38015)] = 96;
			versionDisposed[ConfigStream.SplitClient(32041)] = 97;
			versionDisposed[ConfigStream.SplitClient(32054)] = 98;
			versionDisposed[ConfigStream.SplitClient(31762)] = 99;
			versionDisposed[ConfigStream.SplitClient(32083)] = 100;
			versionDisposed[ConfigStream.SplitClient(32164)] = 101;
			versionDisposed[ConfigStream.SplitClient(31961)] = 102;
			versionDisposed[ConfigStream.SplitClient(31974)] = 103;
			versionDisposed[ConfigStream.SplitClient(32251)] = 104;
			versionDisposed[ConfigStream.SplitClient(32181)] = 105;
			versionDisposed[ConfigStream.SplitClient(33275)] = 106;
			versionDisposed[ConfigStream.SplitClient(31882)] = 107;
			versionDisposed[ConfigStream.SplitClient(32483)] = 108;
			versionDisposed[ConfigStream.SplitClient(32041)] = 109;
			versionDisposed[ConfigStream.SplitClient(33388)] = 110;
			versionDisposed[ConfigStream.SplitClient(32041)] = 111;
			versionDisposed[ConfigStream.SplitClient(32041)] = 112;
			versionDisposed[ConfigStream.SplitClient(31526)] = 113;
			versionDisposed[ConfigStream.SplitClient(31031)] = 114;
			versionDisposed[ConfigStream.SplitClient(31830)] = 115;
			versionDisposed[ConfigStream.SplitClient(32108)] = 116;
			versionDisposed[ConfigStream.SplitClient(32041)] = 117;
			versionDisposed[ConfigStream.SplitClient(31948)] = 118;
			versionDisposed[ConfigStream.SplitClient(32416)] = 119;
			versionDisposed[ConfigStream.SplitClient(32272)] = 120;
			versionDisposed[ConfigStream.SplitClient(32636)] = 121;
			versionDisposed[ConfigStream.SplitClient(33740)] = 122;
			versionDisposed[ConfigStream.SplitClient(31909)] = 123;
			versionDisposed[ConfigStream.SplitClient(32561)] = 124;
			versionDisposed[ConfigStream.SplitClient(32041)] = 125;
			versionDisposed[ConfigStream.SplitClient(33853)] = 126;
			versionDisposed[ConfigStream.SplitClient(33369)] = 127;
			versionDisposed[ConfigStream.SplitClient(31691)] = 128;
			versionDisposed[ConfigStream.SplitClient(31712)] = 129;
			versionDisposed[ConfigStream.SplitClient(31721)] = 130;
			versionDisposed[ConfigStream.SplitClient(31790)] = 131;
			versionDisposed[ConfigStream.SplitClient(31755)] = 132;
			versionDisposed[ConfigStream.SplitClient(32741)] = 133;
			versionDisposed[ConfigStream.SplitClient(31775)] = 134;
			versionDisposed[ConfigStream.SplitClient(32326)] = 135;
			versionDisposed[ConfigStream.SplitClient(32917)] = 136;
			versionDisposed[ConfigStream.SplitClient(32434)] = 137;
			versionDisposed[ConfigStream.SplitClient(31855)] = 138;
			versionDisposed[ConfigStream.SplitClient(32610)] = 139;
			// Here 140 reuses argument 31129, the one already stored with 13, in place of the
			// 32855 used in captionInstance. With the same string, that key becomes 140. The
			// string produced by 32855 is absent from this table unless another line yields it, so
			// looking it up here finds nothing.
			versionDisposed[ConfigStream.SplitClient(31129)] = 140;
			// From here on, the arguments and stored numbers match DeleteXmlFile again. A string
			// present in both tables, other than those touched at 13 and 140, maps to the same
			// number in each.
			versionDisposed[ConfigStream.SplitClient(32834)] = 141;
			versionDisposed[ConfigStream.SplitClient(32283)] = 142;
			versionDisposed[ConfigStream.SplitClient(32760)] = 143;
			versionDisposed[ConfigStream.SplitClient(32677)] = 144;
			versionDisposed[ConfigStream.SplitClient(32811)] = 145;
			versionDisposed[ConfigStream.SplitClient(32890)] = 146;
			versionDisposed[ConfigStream.SplitClient(32240)] = 147;
			versionDisposed[ConfigStream.SplitClient(32631)] = 148;
			versionDisposed[ConfigStream.SplitClient(32022)] = 149;
			versionDisposed[ConfigStream.SplitClient(31993)] = 150;
			versionDisposed[ConfigStream.SplitClient(32352)] = 151;
			versionDisposed[ConfigStream.SplitClient(32587)] = 152;
			versionDisposed[ConfigStream.SplitClient(32488)] = 153;
			versionDisposed[ConfigStream.SplitClient(32135)] = 154;
			versionDisposed[ConfigStream.SplitClient(32707)] = 155;
			versionDisposed[ConfigStream.SplitClient(32662)] = 156;
			versionDisposed[ConfigStream.SplitClient(32784)] = 157;
			versionDisposed[ConfigStream.SplitClient(32204)] = 158;
			versionDisposed[ConfigStream.SplitClient(32991)] = 159;
			versionDisposed[ConfigStream.SplitClient(32936)] = 160;
			versionDisposed[ConfigStream.SplitClient(32949)] = 161;
			versionDisposed[ConfigStream.SplitClient(33015)] = 162;
			versionDisposed[ConfigStream.SplitClient(32972)] = 163;
			versionDisposed[ConfigStream.SplitClient(33004)] = 164;
			versionDisposed[ConfigStream.SplitClient(32429)] = 165;
			versionDisposed[ConfigStream.SplitClient(33028)] = 166;
			versionDisposed[ConfigStream.SplitClient(33100)] = 167;
			versionDisposed[ConfigStream.SplitClient(33045)] = 168;
			versionDisposed[ConfigStream.SplitClient(33058)] = 169;
			versionDisposed[ConfigStream.SplitClient(33081)] = 170;
			versionDisposed[ConfigStream.SplitClient(33168)] = 171;
			versionDisposed[ConfigStream.SplitClient(33113)] = 172;
			versionDisposed[ConfigStream.SplitClient(33126)] = 173;
			versionDisposed[ConfigStream.SplitClient(33149)] = 174;
			versionDisposed[ConfigStream.SplitClient(32655)] = 175;
			versionDisposed[ConfigStream.SplitClient(33181)] = 176;
			versionDisposed[ConfigStream.SplitClient(33249)] = 177;
			versionDisposed[ConfigStream.SplitClient(33194)] = 178;
			versionDisposed[ConfigStream.SplitClient(33207)] = 179;
			versionDisposed[ConfigStream.SplitClient(33262)] = 180;
			versionDisposed[ConfigStream.SplitClient(33230)] = 181;
			versionDisposed[ConfigStream.SplitClient(32873)] = 182;
			versionDisposed[ConfigStream.SplitClient(32470)] = 183;
			versionDisposed[ConfigStream.SplitClient(33343)] = 184;
			versionDisposed[ConfigStream.SplitClient(33288)] = 185;
			versionDisposed[ConfigStream.SplitClient(33301)] = 186;
			versionDisposed[ConfigStream.SplitClient(33324)] = 187;
			versionDisposed[ConfigStream.SplitClient(33356)] = 188;
			versionDisposed[ConfigStream.SplitClient(32696)] = 189;
			versionDisposed[ConfigStream.SplitClient(32566)] = 190;
			versionDisposed[ConfigStream.SplitClient(33456)] = 191;
			versionDisposed[ConfigStream.SplitClient(33401)] = 192;
			versionDisposed[ConfigStream.SplitClient(33414)] = 193;
			versionDisposed[ConfigStream.SplitClient(33480)] = 194;
			versionDisposed[ConfigStream.SplitClient(33437)] = 195;
			versionDisposed[ConfigStream.SplitClient(33469)] = 196;
			versionDisposed[ConfigStream.SplitClient(32513)] = 197;
			versionDisposed[ConfigStream.SplitClient(33493)] = 198;
			versionDisposed[ConfigStream.SplitClient(33565)] = 199;
			versionDisposed[ConfigStream.SplitClient(33510)] = 200;
			versionDisposed[ConfigStream.SplitClient(33523)] = 201;
			versionDisposed[ConfigStream.SplitClient(33546)] = 202;
			versionDisposed[ConfigStream.SplitClient(33633)] = 203;
			versionDisposed[ConfigStream.SplitClient(33578)] = 204;
			versionDisposed[ConfigStream.SplitClient(33591)] = 205;
			versionDisposed[ConfigStream.SplitClient(33614)] = 206;
			versionDisposed[ConfigStream.SplitClient(32866)] = 207;
			versionDisposed[ConfigStream.SplitClient(33646)] = 208;
			versionDisposed[ConfigStream.SplitClient(33714)] = 209;
			versionDisposed[ConfigStream.SplitClient(33659)] = 210;
			versionDisposed[ConfigStream.SplitClient(33672)] = 211;
			versionDisposed[ConfigStream.SplitClient(33727)] = 212;
			versionDisposed[ConfigStream.SplitClient(33695)] = 213;
			versionDisposed[ConfigStream.SplitClient(32728)] = 214;
			versionDisposed[ConfigStream.SplitClient(32548)] = 215;
			versionDisposed[ConfigStream.SplitClient(33808)] = 216;
			versionDisposed[ConfigStream.SplitClient(33753)] = 217;
			versionDisposed[ConfigStream.SplitClient(33766)] = 218;
			versionDisposed[ConfigStream.SplitClient(33789)] = 219;
			versionDisposed[ConfigStream.SplitClient(33821)] = 220;
			versionDisposed[ConfigStream.SplitClient(32773)] = 221;
			// The last entry stores 222, as in the other table. With repeats for arguments 32041
			// and 31129 both collapsing, this table holds at most 216 entries, one fewer than
			// captionInstance.
			versionDisposed[ConfigStream.SplitClient(33834)] = 222;
		}
	}
}
