/*
 * Builds two static lookup tables that map strings to integer codes. EditToolbox fills
 * syncObjectHandle and QuoteCommand fills versionList. Each method creates a new
 * Dictionary<string, int>, stores it in its field at once, and then writes one entry per line. The
 * key of each entry is the string ConfigStream.SplitClient returns for an integer argument, and
 * the values run from 0 to 222 in line order. Both methods make the same SplitClient calls in the
 * same order with the same values, and neither reads the other's field, so they can be called in
 * either order.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS {
	internal partial class LineTree : ControlEditor
	{
        /// <summary>
        /// Fills the static syncObjectHandle table, replacing whatever dictionary the field held
        /// before. Each key is a string from ConfigStream.SplitClient and each value is the entry's
        /// position in the list below. Two arguments appear more than once, so the table ends with
        /// at most 216 entries rather than 223, and the codes that were overwritten cannot be found
        /// by lookup afterwards.
        /// </summary>
        private static void EditToolbox()
        {
            // The new dictionary is stored in the field before any entry is added. If a
            // SplitClient call throws part way through, the field keeps a partly filled table.
            // While the method runs, any code that reads the field sees only the entries written
            // so far.
            syncObjectHandle = new Dictionary<string, int>();
            // The indexer setter is used rather than Add, so a key that is already present has its
            // value replaced instead of raising ArgumentException. A null key from SplitClient
            // would still throw ArgumentNullException. The dictionary uses the default string
            // comparer, so keys match only when they are equal in ordinal, case-sensitive terms.
            syncObjectHandle[ConfigStream.SplitClient(30922)] = 0;
            syncObjectHandle[ConfigStream.SplitClient(30933)] = 1;
            syncObjectHandle[ConfigStream.SplitClient(30946)] = 2;
            syncObjectHandle[ConfigStream.SplitClient(30963)] = 3;
            syncObjectHandle[ConfigStream.SplitClient(30984)] = 4;
            syncObjectHandle[ConfigStream.SplitClient(30997)] = 5;
            syncObjectHandle[ConfigStream.SplitClient(31012)] = 6;
            // The arguments are not in ascending order; 31807 sits between 31012 and 31052. Values
            // follow line position, not argument size, so a lookup of the string for 31807 returns
            // 7. Do not reorder the lines, because that changes the codes.
            syncObjectHandle[ConfigStream.SplitClient(31807)] = 7;
            syncObjectHandle[ConfigStream.SplitClient(31052)] = 8;
            syncObjectHandle[ConfigStream.SplitClient(31071)] = 9;
            syncObjectHandle[ConfigStream.SplitClient(31092)] = 10;
            syncObjectHandle[ConfigStream.SplitClient(31109)] = 11;
            syncObjectHandle[ConfigStream.SplitClient(31118)] = 12;
            // This key is assigned again further down with value 140. That later write replaces
            // 13, so after the method returns a lookup of the string for 31129 gives 140, and no
            // entry holds 13.
            syncObjectHandle[ConfigStream.SplitClient(31129)] = 13;
            syncObjectHandle[ConfigStream.SplitClient(31142)] = 14;
            syncObjectHandle[ConfigStream.SplitClient(31155)] = 15;
            syncObjectHandle[ConfigStream.SplitClient(31166)] = 16;
            syncObjectHandle[ConfigStream.SplitClient(31175)] = 17;
            syncObjectHandle[ConfigStream.SplitClient(31182)] = 18;
            syncObjectHandle[ConfigStream.SplitClient(31189)] = 19;
            syncObjectHandle[ConfigStream.SplitClient(31200)] = 20;
            syncObjectHandle[ConfigStream.SplitClient(31209)] = 21;
            syncObjectHandle[ConfigStream.SplitClient(31218)] = 22;
            syncObjectHandle[ConfigStream.SplitClient(31225)] = 23;
            syncObjectHandle[ConfigStream.SplitClient(31236)] = 24;
            syncObjectHandle[ConfigStream.SplitClient(31247)] = 25;
            syncObjectHandle[ConfigStream.SplitClient(31256)] = 26;
            syncObjectHandle[ConfigStream.SplitClient(31267)] = 27;
            syncObjectHandle[ConfigStream.SplitClient(31286)] = 28;
            syncObjectHandle[ConfigStream.SplitClient(31295)] = 29;
            // Each value is exactly one more than the value on the line before it. Inserting or
            // removing a line in the middle shifts the code of every entry below it, including
            // entries whose keys did not change.
            syncObjectHandle[ConfigStream.SplitClient(31306)] = 30;
            syncObjectHandle[ConfigStream.SplitClient(31321)] = 31;
            syncObjectHandle[ConfigStream.SplitClient(31338)] = 32;
            syncObjectHandle[ConfigStream.SplitClient(31343)] = 33;
            syncObjectHandle[ConfigStream.SplitClient(31346)] = 34;
            syncObjectHandle[ConfigStream.SplitClient(31349)] = 35;
            syncObjectHandle[ConfigStream.SplitClient(31352)] = 36;
            syncObjectHandle[ConfigStream.SplitClient(31355)] = 37;
            syncObjectHandle[ConfigStream.SplitClient(31358)] = 38;
            syncObjectHandle[ConfigStream.SplitClient(31361)] = 39;
            // A small argument here interrupts the run of values near 31361 to 31364. The value is
            // still taken from the line's position, so this key maps to 40 whatever string
            // SplitClient returns for it.
            syncObjectHandle[ConfigStream.SplitClient(166)] = 40;
            syncObjectHandle[ConfigStream.SplitClient(31364)] = 41;
            syncObjectHandle[ConfigStream.SplitClient(31367)] = 42;
            syncObjectHandle[ConfigStream.SplitClient(31370)] = 43;
            syncObjectHandle[ConfigStream.SplitClient(31373)] = 44;
            syncObjectHandle[ConfigStream.SplitClient(31376)] = 45;
            syncObjectHandle[ConfigStream.SplitClient(31379)] = 46;
            syncObjectHandle[ConfigStream.SplitClient(31382)] = 47;
            syncObjectHandle[ConfigStream.SplitClient(31385)] = 48;
            syncObjectHandle[ConfigStream.SplitClient(31388)] = 49;
            syncObjectHandle[ConfigStream.SplitClient(31391)] = 50;
            syncObjectHandle[ConfigStream.SplitClient(31394)] = 51;
            syncObjectHandle[ConfigStream.SplitClient(31397)] = 52;
            syncObjectHandle[ConfigStream.SplitClient(31400)] = 53;
            // This is another small argument inside an ascending run. Like the one that maps to
            // 40, it gets its code from position, and here that code is 54.
            syncObjectHandle[ConfigStream.SplitClient(163)] = 54;
            syncObjectHandle[ConfigStream.SplitClient(31403)] = 55;
            syncObjectHandle[ConfigStream.SplitClient(31406)] = 56;
            syncObjectHandle[ConfigStream.SplitClient(31409)] = 57;
            syncObjectHandle[ConfigStream.SplitClient(31412)] = 58;
            syncObjectHandle[ConfigStream.SplitClient(31415)] = 59;
            syncObjectHandle[ConfigStream.SplitClient(31438)] = 60;
            syncObjectHandle[ConfigStream.SplitClient(31457)] = 61;
            syncObjectHandle[ConfigStream.SplitClient(31482)] = 62;
            syncObjectHandle[ConfigStream.SplitClient(31505)] = 63;
            // The argument 32229 breaks the step-by-three run around it, but the value still
            // counts on from 63 to 64.
            syncObjectHandle[ConfigStream.SplitClient(32229)] = 64;
            syncObjectHandle[ConfigStream.SplitClient(31545)] = 65;
            syncObjectHandle[ConfigStream.SplitClient(31548)] = 66;
            syncObjectHandle[ConfigStream.SplitClient(31551)] = 67;
            syncObjectHandle[ConfigStream.SplitClient(31554)] = 68;
            syncObjectHandle[ConfigStream.SplitClient(31557)] = 69;
            syncObjectHandle[ConfigStream.SplitClient(31560)] = 70;
            syncObjectHandle[ConfigStream.SplitClient(31563)] = 71;
            syncObjectHandle[ConfigStream.SplitClient(31566)] = 72;
            syncObjectHandle[ConfigStream.SplitClient(31569)] = 73;
            syncObjectHandle[ConfigStream.SplitClient(31572)] = 74;
            syncObjectHandle[ConfigStream.SplitClient(31575)] = 75;
            syncObjectHandle[ConfigStream.SplitClient(31578)] = 76;
            syncObjectHandle[ConfigStream.SplitClient(31581)] = 77;
            syncObjectHandle[ConfigStream.SplitClient(31584)] = 78;
            syncObjectHandle[ConfigStream.SplitClient(31587)] = 79;
            syncObjectHandle[ConfigStream.SplitClient(31590)] = 80;
            syncObjectHandle[ConfigStream.SplitClient(31593)] = 81;
            syncObjectHandle[ConfigStream.SplitClient(31596)] = 82;
            syncObjectHandle[ConfigStream.SplitClient(31599)] = 83;
            syncObjectHandle[ConfigStream.SplitClient(31602)] = 84;
            syncObjectHandle[ConfigStream.SplitClient(31605)] = 85;
            syncObjectHandle[ConfigStream.SplitClient(31608)] = 86;
            syncObjectHandle[ConfigStream.SplitClient(31611)] = 87;
            syncObjectHandle[ConfigStream.SplitClient(31614)] = 88;
            syncObjectHandle[ConfigStream.SplitClient(31617)] = 89;
            syncObjectHandle[ConfigStream.SplitClient(31620)] = 90;
            syncObjectHandle[ConfigStream.SplitClient(31623)] = 91;
            syncObjectHandle[ConfigStream.SplitClient(31642)] = 92;
            syncObjectHandle[ConfigStream.SplitClient(31649)] = 93;
            syncObjectHandle[ConfigStream.SplitClient(31670)] = 94;
            // The argument 32041 occurs seven times, with values 95, 97, 109, 111, 112, 117 and
            // 125. Each write replaces the previous one, so once the method finishes the key maps
            // to 125. No entry is left holding any of the six earlier values.
            syncObjectHandle[ConfigStream.SplitClient(32041)] = 95;
            // This entry sits between two writes of the same key. Its own key is distinct by
            // argument, so it keeps 96 unless SplitClient returns the same string for 38015 as for
            // a later argument.
            syncObjectHandle[ConfigStream.SplitClient(38015)] = 96;
            // This is the second write for 32041, and it replaces 95 with 97. Further writes below
            // replace this value too.
            syncObjectHandle[ConfigStream.SplitClient(32041)] = 97;
            syncObjectHandle[ConfigStream.SplitClient(32054)] = 98;
            syncObjectHandle[ConfigStream.SplitClient(31762)] = 99;
            syncObjectHandle[ConfigStream.SplitClient(32083)] = 100;
            syncObjectHandle[ConfigStream.SplitClient(32164)] = 101;
            syncObjectHandle[ConfigStream.SplitClient(31961)] = 102;
            syncObjectHandle[ConfigStream.SplitClient(31974)] = 103;
            syncObjectHandle[ConfigStream.SplitClient(32251)] = 104;
            syncObjectHandle[ConfigStream.SplitClient(32181)] = 105;
            // The steps no longer follow the arguments from here on. Values keep counting up by
            // one while the arguments jump back and forth across the 31000s to 33000s range.
            syncObjectHandle[ConfigStream.SplitClient(33275)] = 106;
            syncObjectHandle[ConfigStream.SplitClient(31882)] = 107;
            syncObjectHandle[ConfigStream.SplitClient(32483)] = 108;
            // This is the third write for 32041. The code 97 set above is replaced by 109 here,
            // and then by 111 and 112 on the lines that follow.
            syncObjectHandle[ConfigStream.SplitClient(32041)] = 109;
            syncObjectHandle[ConfigStream.SplitClient(33388)] = 110;
            syncObjectHandle[ConfigStream.SplitClient(32041)] = 111;
            syncObjectHandle[ConfigStream.SplitClient(32041)] = 112;
            syncObjectHandle[ConfigStream.SplitClient(31526)] = 113;
            syncObjectHandle[ConfigStream.SplitClient(31031)] = 114;
            syncObjectHandle[ConfigStream.SplitClient(31830)] = 115;
            syncObjectHandle[ConfigStream.SplitClient(32108)] = 116;
            // The sixth write for 32041 sets 117. Only the write with 125 further down remains in
            // effect.
            syncObjectHandle[ConfigStream.SplitClient(32041)] = 117;
            syncObjectHandle[ConfigStream.SplitClient(31948)] = 118;
            syncObjectHandle[ConfigStream.SplitClient(32416)] = 119;
            syncObjectHandle[ConfigStream.SplitClient(32272)] = 120;
            syncObjectHandle[ConfigStream.SplitClient(32636)] = 121;
            syncObjectHandle[ConfigStream.SplitClient(33740)] = 122;
            syncObjectHandle[ConfigStream.SplitClient(31909)] = 123;
            syncObjectHandle[ConfigStream.SplitClient(32561)] = 124;
            // This is the last write for 32041, so 125 is the value a lookup of that string
            // returns once the method ends.
            syncObjectHandle[ConfigStream.SplitClient(32041)] = 125;
            syncObjectHandle[ConfigStream.SplitClient(33853)] = 126;
            syncObjectHandle[ConfigStream.SplitClient(33369)] = 127;
            syncObjectHandle[ConfigStream.SplitClient(31691)] = 128;
            syncObjectHandle[ConfigStream.SplitClient(31712)] = 129;
            syncObjectHandle[ConfigStream.SplitClient(31721)] = 130;
            syncObjectHandle[ConfigStream.SplitClient(31790)] = 131;
            syncObjectHandle[ConfigStream.SplitClient(31755)] = 132;
            syncObjectHandle[ConfigStream.SplitClient(32741)] = 133;
            syncObjectHandle[ConfigStream.SplitClient(31775)] = 134;
            syncObjectHandle[ConfigStream.SplitClient(32326)] = 135;
            syncObjectHandle[ConfigStream.SplitClient(32917)] = 136;
            syncObjectHandle[ConfigStream.SplitClient(32434)] = 137;
            syncObjectHandle[ConfigStream.SplitClient(31855)] = 138;
            syncObjectHandle[ConfigStream.SplitClient(32610)] = 139;
            // This is the second write for 31129, made 127 lines after the first. It overwrites 13
            // with 140. For example, a lookup of SplitClient(31129) after EditToolbox returns 140,
            // not 13.
            syncObjectHandle[ConfigStream.SplitClient(31129)] = 140;
            syncObjectHandle[ConfigStream.SplitClient(32834)] = 141;
            syncObjectHandle[ConfigStream.SplitClient(32283)] = 142;
            syncObjectHandle[ConfigStream.SplitClient(32760)] = 143;
            syncObjectHandle[ConfigStream.SplitClient(32677)] = 144;
            syncObjectHandle[ConfigStream.SplitClient(32811)] = 145;
            syncObjectHandle[ConfigStream.SplitClient(32890)] = 146;
            syncObjectHandle[ConfigStream.SplitClient(32240)] = 147;
            syncObjectHandle[ConfigStream.SplitClient(32631)] = 148;
            syncObjectHandle[ConfigStream.SplitClient(32022)] = 149;
            syncObjectHandle[ConfigStream.SplitClient(31993)] = 150;
            syncObjectHandle[ConfigStream.SplitClient(32352)] = 151;
            syncObjectHandle[ConfigStream.SplitClient(32587)] = 152;
            syncObjectHandle[ConfigStream.SplitClient(32488)] = 153;
            syncObjectHandle[ConfigStream.SplitClient(32135)] = 154;
            syncObjectHandle[ConfigStream.SplitClient(32707)] = 155;
            syncObjectHandle[ConfigStream.SplitClient(32662)] = 156;
            syncObjectHandle[ConfigStream.SplitClient(32784)] = 157;
            syncObjectHandle[ConfigStream.SplitClient(32204)] = 158;
            syncObjectHandle[ConfigStream.SplitClient(32991)] = 159;
            syncObjectHandle[ConfigStream.SplitClient(32936)] = 160;
            syncObjectHandle[ConfigStream.SplitClient(32949)] = 161;
            syncObjectHandle[ConfigStream.SplitClient(33015)] = 162;
            syncObjectHandle[ConfigStream.SplitClient(32972)] = 163;
            syncObjectHandle[ConfigStream.SplitClient(33004)] = 164;
            syncObjectHandle[ConfigStream.SplitClient(32429)] = 165;
            syncObjectHandle[ConfigStream.SplitClient(33028)] = 166;
            syncObjectHandle[ConfigStream.SplitClient(33100)] = 167;
            syncObjectHandle[ConfigStream.SplitClient(33045)] = 168;
            syncObjectHandle[ConfigStream.SplitClient(33058)] = 169;
            syncObjectHandle[ConfigStream.SplitClient(33081)] = 170;
            syncObjectHandle[ConfigStream.SplitClient(33168)] = 171;
            syncObjectHandle[ConfigStream.SplitClient(33113)] = 172;
            syncObjectHandle[ConfigStream.SplitClient(33126)] = 173;
            syncObjectHandle[ConfigStream.SplitClient(33149)] = 174;
            syncObjectHandle[ConfigStream.SplitClient(32655)] = 175;
            syncObjectHandle[ConfigStream.SplitClient(33181)] = 176;
            syncObjectHandle[ConfigStream.SplitClient(33249)] = 177;
            syncObjectHandle[ConfigStream.SplitClient(33194)] = 178;
            syncObjectHandle[ConfigStream.SplitClient(33207)] = 179;
            // Values from here up to 222 are still unique per line. Only the two repeated
            // arguments above reduce the number of entries.
            syncObjectHandle[ConfigStream.SplitClient(33262)] = 180;
            syncObjectHandle[ConfigStream.SplitClient(33230)] = 181;
            syncObjectHandle[ConfigStream.SplitClient(32873)] = 182;
            syncObjectHandle[ConfigStream.SplitClient(32470)] = 183;
            syncObjectHandle[ConfigStream.SplitClient(33343)] = 184;
            syncObjectHandle[ConfigStream.SplitClient(33288)] = 185;
            syncObjectHandle[ConfigStream.SplitClient(33301)] = 186;
            syncObjectHandle[ConfigStream.SplitClient(33324)] = 187;
            syncObjectHandle[ConfigStream.SplitClient(33356)] = 188;
            syncObjectHandle[ConfigStream.SplitClient(32696)] = 189;
            syncObjectHandle[ConfigStream.SplitClient(32566)] = 190;
            syncObjectHandle[ConfigStream.SplitClient(33456)] = 191;
            syncObjectHandle[ConfigStream.SplitClient(33401)] = 192;
            syncObjectHandle[ConfigStream.SplitClient(33414)] = 193;
            syncObjectHandle[ConfigStream.SplitClient(33480)] = 194;
            syncObjectHandle[ConfigStream.SplitClient(33437)] = 195;
            syncObjectHandle[ConfigStream.SplitClient(33469)] = 196;
            syncObjectHandle[ConfigStream.SplitClient(32513)] = 197;
            syncObjectHandle[ConfigStream.SplitClient(33493)] = 198;
            syncObjectHandle[ConfigStream.SplitClient(33565)] = 199;
            syncObjectHandle[ConfigStream.SplitClient(33510)] = 200;
            syncObjectHandle[ConfigStream.SplitClient(33523)] = 201;
            syncObjectHandle[ConfigStream.SplitClient(33546)] = 202;
            syncObjectHandle[ConfigStream.SplitClient(33633)] = 203;
            syncObjectHandle[ConfigStream.SplitClient(33578)] = 204;
            syncObjectHandle[ConfigStream.SplitClient(33591)] = 205;
            syncObjectHandle[ConfigStream.SplitClient(33614)] = 206;
            syncObjectHandle[ConfigStream.SplitClient(32866)] = 207;
            syncObjectHandle[ConfigStream.SplitClient(33646)] = 208;
            syncObjectHandle[ConfigStream.SplitClient(33714)] = 209;
            syncObjectHandle[ConfigStream.SplitClient(33659)] = 210;
            syncObjectHandle[ConfigStream.SplitClient(33672)] = 211;
            syncObjectHandle[ConfigStream.SplitClient(33727)] = 212;
            syncObjectHandle[ConfigStream.SplitClient(33695)] = 213;
            syncObjectHandle[ConfigStream.SplitClient(32728)] = 214;
            syncObjectHandle[ConfigStream.SplitClient(32548)] = 215;
            syncObjectHandle[ConfigStream.SplitClient(33808)] = 216;
            syncObjectHandle[ConfigStream.SplitClient(33753)] = 217;
            syncObjectHandle[ConfigStream.SplitClient(33766)] = 218;
            syncObjectHandle[ConfigStream.SplitClient(33789)] = 219;
            syncObjectHandle[ConfigStream.SplitClient(33821)] = 220;
            syncObjectHandle[ConfigStream.SplitClient(32773)] = 221;
            // The final entry carries the highest code, 222. Every value in syncObjectHandle is
            // therefore in the range 0 to 222. The seven overwritten writes (six for 32041 and one
            // for 31129) mean the table holds at most 216 keys.
            syncObjectHandle[ConfigStream.SplitClient(33834)] = 222;
        }

		/// <summary>
		/// Fills the static versionList table with the same SplitClient arguments and the same
		/// values, in the same order, as the syncObjectHandle table. The two repeated keys resolve
		/// the same way here: the string for 32041 maps to 125 and the string for 31129 maps to
		/// 140.
		/// </summary>
		private static void QuoteCommand()
		{
            // A fresh dictionary replaces the field's earlier one, so code that copied the old
            // reference keeps the old table. As in the other method, the field is set before
            // filling, and a throw from SplitClient leaves it partly filled.
            versionList = new Dictionary<string, int>();
            // Entries are written with the indexer setter, so a duplicate key overwrites the
            // earlier value without throwing, and a null key throws ArgumentNullException.
            versionList[ConfigStream.SplitClient(30922)] = 0;
            versionList[ConfigStream.SplitClient(30933)] = 1;
            versionList[ConfigStream.SplitClient(30946)] = 2;
            versionList[ConfigStream.SplitClient(30963)] = 3;
            versionList[ConfigStream.SplitClient(30984)] = 4;
            versionList[ConfigStream.SplitClient(30997)] = 5;
            versionList[ConfigStream.SplitClient(31012)] = 6;
            // The value here comes from position, as in the other table. The string for 31807 maps
            // to 7 even though its argument is larger than those that follow.
            versionList[ConfigStream.SplitClient(31807)] = 7;
            versionList[ConfigStream.SplitClient(31052)] = 8;
            versionList[ConfigStream.SplitClient(31071)] = 9;
            versionList[ConfigStream.SplitClient(31092)] = 10;
            versionList[ConfigStream.SplitClient(31109)] = 11;
            versionList[ConfigStream.SplitClient(31118)] = 12;
            // This code, 13, does not survive. The second write for 31129, with value 140,
            // replaces it before the method returns.
            versionList[ConfigStream.SplitClient(31129)] = 13;
            versionList[ConfigStream.SplitClient(31142)] = 14;
            versionList[ConfigStream.SplitClient(31155)] = 15;
            versionList[ConfigStream.SplitClient(31166)] = 16;
            versionList[ConfigStream.SplitClient(31175)] = 17;
            versionList[ConfigStream.SplitClient(31182)] = 18;
            versionList[ConfigStream.SplitClient(31189)] = 19;
            versionList[ConfigStream.SplitClient(31200)] = 20;
            versionList[ConfigStream.SplitClient(31209)] = 21;
            versionList[ConfigStream.SplitClient(31218)] = 22;
            versionList[ConfigStream.SplitClient(31225)] = 23;
            versionList[ConfigStream.SplitClient(31236)] = 24;
            versionList[ConfigStream.SplitClient(31247)] = 25;
            versionList[ConfigStream.SplitClient(31256)] = 26;
            versionList[ConfigStream.SplitClient(31267)] = 27;
            versionList[ConfigStream.SplitClient(31286)] = 28;
            versionList[ConfigStream.SplitClient(31295)] = 29;
            versionList[ConfigStream.SplitClient(31306)] = 30;
            versionList[ConfigStream.SplitClient(31321)] = 31;
            versionList[ConfigStream.SplitClient(31338)] = 32;
            versionList[ConfigStream.SplitClient(31343)] = 33;
            versionList[ConfigStream.SplitClient(31346)] = 34;
            versionList[ConfigStream.SplitClient(31349)] = 35;
            versionList[ConfigStream.SplitClient(31352)] = 36;
            versionList[ConfigStream.SplitClient(31355)] = 37;
            versionList[ConfigStream.SplitClient(31358)] = 38;
            versionList[ConfigStream.SplitClient(31361)] = 39;
            // Both small arguments, here and at value 54, keep their positional codes 40 and 54.
            // This matches the other table.
            versionList[ConfigStream.SplitClient(166)] = 40;
            versionList[ConfigStream.SplitClient(31364)] = 41;
            versionList[ConfigStream.SplitClient(31367)] = 42;
            versionList[ConfigStream.SplitClient(31370)] = 43;
            versionList[ConfigStream.SplitClient(31373)] = 44;
            versionList[ConfigStream.SplitClient(31376)] = 45;
            versionList[ConfigStream.SplitClient(31379)] = 46;
            versionList[ConfigStream.SplitClient(31382)] = 47;
            versionList[ConfigStream.SplitClient(31385)] = 48;
            versionList[ConfigStream.SplitClient(31388)] = 49;
            versionList[ConfigStream.SplitClient(31391)] = 50;
            versionList[ConfigStream.SplitClient(31394)] = 51;
            versionList[ConfigStream.SplitClient(31397)] = 52;
            versionList[ConfigStream.SplitClient(31400)] = 53;
            versionList[ConfigStream.SplitClient(163)] = 54;
            versionList[ConfigStream.SplitClient(31403)] = 55;
            versionList[ConfigStream.SplitClient(31406)] = 56;
            versionList[ConfigStream.SplitClient(31409)] = 57;
            versionList[ConfigStream.SplitClient(31412)] = 58;
            versionList[ConfigStream.SplitClient(31415)] = 59;
            versionList[ConfigStream.SplitClient(31438)] = 60;
            versionList[ConfigStream.SplitClient(31457)] = 61;
            versionList[ConfigStream.SplitClient(31482)] = 62;
            versionList[ConfigStream.SplitClient(31505)] = 63;
            versionList[ConfigStream.SplitClient(32229)] = 64;
            versionList[ConfigStream.SplitClient(31545)] = 65;
            versionList[ConfigStream.SplitClient(31548)] = 66;
            versionList[ConfigStream.SplitClient(31551)] = 67;
            versionList[ConfigStream.SplitClient(31554)] = 68;
            versionList[ConfigStream.SplitClient(31557)] = 69;
            versionList[ConfigStream.SplitClient(31560)] = 70;
            versionList[ConfigStream.SplitClient(31563)] = 71;
            versionList[ConfigStream.SplitClient(31566)] = 72;
            versionList[ConfigStream.SplitClient(31569)] = 73;
            versionList[ConfigStream.SplitClient(31572)] = 74;
            versionList[ConfigStream.SplitClient(31575)] = 75;
            versionList[ConfigStream.SplitClient(31578)] = 76;
            versionList[ConfigStream.SplitClient(31581)] = 77;
            versionList[ConfigStream.SplitClient(31584)] = 78;
            versionList[ConfigStream.SplitClient(31587)] = 79;
            versionList[ConfigStream.SplitClient(31590)] = 80;
            versionList[ConfigStream.SplitClient(31593)] = 81;
            versionList[ConfigStream.SplitClient(31596)] = 82;
            versionList[ConfigStream.SplitClient(31599)] = 83;
            versionList[ConfigStream.SplitClient(31602)] = 84;
            versionList[ConfigStream.SplitClient(31605)] = 85;
            versionList[ConfigStream.SplitClient(31608)] = 86;
            versionList[ConfigStream.SplitClient(31611)] = 87;
            versionList[ConfigStream.SplitClient(31614)] = 88;
            versionList[ConfigStream.SplitClient(31617)] = 89;
            versionList[ConfigStream.SplitClient(31620)] = 90;
            versionList[ConfigStream.SplitClient(31623)] = 91;
            versionList[ConfigStream.SplitClient(31642)] = 92;
            versionList[ConfigStream.SplitClient(31649)] = 93;
            versionList[ConfigStream.SplitClient(31670)] = 94;
            // This is the first of seven writes for 32041. The values 95, 97, 109, 111, 112 and
            // 117 are each replaced in turn, ending at 125.
            versionList[ConfigStream.SplitClient(32041)] = 95;
            // This key is distinct by argument and keeps 96. It must stay between the first two
            // writes of 32041 for the numbering below it to match the other table.
            versionList[ConfigStream.SplitClient(38015)] = 96;
            versionList[ConfigStream.SplitClient(32041)] = 97;
            versionList[ConfigStream.SplitClient(32054)] = 98;
            versionList[ConfigStream.SplitClient(31762)] = 99;
            versionList[ConfigStream.SplitClient(32083)] = 100;
            versionList[ConfigStream.SplitClient(32164)] = 101;
            versionList[ConfigStream.SplitClient(31961)] = 102;
            versionList[ConfigStream.SplitClient(31974)] = 103;
            versionList[ConfigStream.SplitClient(32251)] = 104;
            versionList[ConfigStream.SplitClient(32181)] = 105;
            versionList[ConfigStream.SplitClient(33275)] = 106;
            versionList[ConfigStream.SplitClient(31882)] = 107;
            versionList[ConfigStream.SplitClient(32483)] = 108;
            versionList[ConfigStream.SplitClient(32041)] = 109;
            versionList[ConfigStream.SplitClient(33388)] = 110;
            versionList[ConfigStream.SplitClient(32041)] = 111;
            versionList[ConfigStream.SplitClient(32041)] = 112;
            versionList[ConfigStream.SplitClient(31526)] = 113;
            versionList[ConfigStream.SplitClient(31031)] = 114;
            versionList[ConfigStream.SplitClient(31830)] = 115;
            versionList[ConfigStream.SplitClient(32108)] = 116;
            versionList[ConfigStream.SplitClient(32041)] = 117;
            versionList[ConfigStream.SplitClient(31948)] = 118;
            versionList[ConfigStream.SplitClient(32416)] = 119;
            versionList[ConfigStream.SplitClient(32272)] = 120;
            versionList[ConfigStream.SplitClient(32636)] = 121;
            versionList[ConfigStream.SplitClient(33740)] = 122;
            versionList[ConfigStream.SplitClient(31909)] = 123;
            versionList[ConfigStream.SplitClient(32561)] = 124;
            // This is the final write for 32041, so versionList maps that string to 125, the same
            // as syncObjectHandle does.
            versionList[ConfigStream.SplitClient(32041)] = 125;
            versionList[ConfigStream.SplitClient(33853)] = 126;
            versionList[ConfigStream.SplitClient(33369)] = 127;
            versionList[ConfigStream.SplitClient(31691)] = 128;
            versionList[ConfigStream.SplitClient(31712)] = 129;
            versionList[ConfigStream.SplitClient(31721)] = 130;
            versionList[ConfigStream.SplitClient(31790)] = 131;
            versionList[ConfigStream.SplitClient(31755)] = 132;
            versionList[ConfigStream.SplitClient(32741)] = 133;
            versionList[ConfigStream.SplitClient(31775)] = 134;
            versionList[ConfigStream.SplitClient(32326)] = 135;
            versionList[ConfigStream.SplitClient(32917)] = 136;
            versionList[ConfigStream.SplitClient(32434)] = 137;
            versionList[ConfigStream.SplitClient(31855)] = 138;
            versionList[ConfigStream.SplitClient(32610)] = 139;
            // This write replaces 13 with 140 for the string from 31129. Any change here must also
            // be made in the other method to keep the two tables in step.
            versionList[ConfigStream.SplitClient(31129)] = 140;
            versionList[ConfigStream.SplitClient(32834)] = 141;
            versionList[ConfigStream.SplitClient(32283)] = 142;
            versionList[ConfigStream.SplitClient(32760)] = 143;
            versionList[ConfigStream.SplitClient(32677)] = 144;
            versionList[ConfigStream.SplitClient(32811)] = 145;
            versionList[ConfigStream.SplitClient(32890)] = 146;
            versionList[ConfigStream.SplitClient(32240)] = 147;
            versionList[ConfigStream.SplitClient(32631)] = 148;
            versionList[ConfigStream.SplitClient(32022)] = 149;
            versionList[ConfigStream.SplitClient(31993)] = 150;
            versionList[ConfigStream.SplitClient(32352)] = 151;
            versionList[ConfigStream.SplitClient(32587)] = 152;
            versionList[ConfigStream.SplitClient(32488)] = 153;
            versionList[ConfigStream.SplitClient(32135)] = 154;
            versionList[ConfigStream.SplitClient(32707)] = 155;
            versionList[ConfigStream.SplitClient(32662)] = 156;
            versionList[ConfigStream.SplitClient(32784)] = 157;
            versionList[ConfigStream.SplitClient(32204)] = 158;
            versionList[ConfigStream.SplitClient(32991)] = 159;
            versionList[ConfigStream.SplitClient(32936)] = 160;
            versionList[ConfigStream.SplitClient(32949)] = 161;
            versionList[ConfigStream.SplitClient(33015)] = 162;
            versionList[ConfigStream.SplitClient(32972)] = 163;
            versionList[ConfigStream.SplitClient(33004)] = 164;
            versionList[ConfigStream.SplitClient(32429)] = 165;
            versionList[ConfigStream.SplitClient(33028)] = 166;
            versionList[ConfigStream.SplitClient(33100)] = 167;
            versionList[ConfigStream.SplitClient(33045)] = 168;
            versionList[ConfigStream.SplitClient(33058)] = 169;
            versionList[ConfigStream.SplitClient(33081)] = 170;
            versionList[ConfigStream.SplitClient(33168)] = 171;
            versionList[ConfigStream.SplitClient(33113)] = 172;
            versionList[ConfigStream.SplitClient(33126)] = 173;
            versionList[ConfigStream.SplitClient(33149)] = 174;
            versionList[ConfigStream.SplitClient(32655)] = 175;
            versionList[ConfigStream.SplitClient(33181)] = 176;
            versionList[ConfigStream.SplitClient(33249)] = 177;
            versionList[ConfigStream.SplitClient(33194)] = 178;
            versionList[ConfigStream.SplitClient(33207)] = 179;
            versionList[ConfigStream.SplitClient(33262)] = 180;
            versionList[ConfigStream.SplitClient(33230)] = 181;
            // From here to the end, each line adds a key not seen before, provided SplitClient
            // returns distinct strings for distinct arguments.
            versionList[ConfigStream.SplitClient(32873)] = 182;
            versionList[ConfigStream.SplitClient(32470)] = 183;
            versionList[ConfigStream.SplitClient(33343)] = 184;
            versionList[ConfigStream.SplitClient(33288)] = 185;
            versionList[ConfigStream.SplitClient(33301)] = 186;
            versionList[ConfigStream.SplitClient(33324)] = 187;
            versionList[ConfigStream.SplitClient(33356)] = 188;
            versionList[ConfigStream.SplitClient(32696)] = 189;
            versionList[ConfigStream.SplitClient(32566)] = 190;
            versionList[ConfigStream.SplitClient(33456)] = 191;
            versionList[ConfigStream.SplitClient(33401)] = 192;
            versionList[ConfigStream.SplitClient(33414)] = 193;
            versionList[ConfigStream.SplitClient(33480)] = 194;
            versionList[ConfigStream.SplitClient(33437)] = 195;
            versionList[ConfigStream.SplitClient(33469)] = 196;
            versionList[ConfigStream.SplitClient(32513)] = 197;
            versionList[ConfigStream.SplitClient(33493)] = 198;
            versionList[ConfigStream.SplitClient(33565)] = 199;
            versionList[ConfigStream.SplitClient(33510)] = 200;
            versionList[ConfigStream.SplitClient(33523)] = 201;
            versionList[ConfigStream.SplitClient(33546)] = 202;
            versionList[ConfigStream.SplitClient(33633)] = 203;
            versionList[ConfigStream.SplitClient(33578)] = 204;
            versionList[ConfigStream.SplitClient(33591)] = 205;
            versionList[ConfigStream.SplitClient(33614)] = 206;
            versionList[ConfigStream.SplitClient(32866)] = 207;
            versionList[ConfigStream.SplitClient(33646)] = 208;
            versionList[ConfigStream.SplitClient(33714)] = 209;
            versionList[ConfigStream.SplitClient(33659)] = 210;
            versionList[ConfigStream.SplitClient(33672)] = 211;
            versionList[ConfigStream.SplitClient(33727)] = 212;
            versionList[ConfigStream.SplitClient(33695)] = 213;
            versionList[ConfigStream.SplitClient(32728)] = 214;
            versionList[ConfigStream.SplitClient(32548)] = 215;
            versionList[ConfigStream.SplitClient(33808)] = 216;
            versionList[ConfigStream.SplitClient(33753)] = 217;
            versionList[ConfigStream.SplitClient(33766)] = 218;
            versionList[ConfigStream.SplitClient(33789)] = 219;
            versionList[ConfigStream.SplitClient(33821)] = 220;
            versionList[ConfigStream.SplitClient(32773)] = 221;
            // The last entry maps to 222, so versionList codes also stay within 0 to 222, with at
            // most 216 keys after the overwrites.
            versionList[ConfigStream.SplitClient(33834)] = 222;
        }
	}
}
