/*
 * Builds a table that maps string keys to integer indexes and stores it in the static field
 * firstId, which other parts of the partial ResourceContext class can read. DisablePath replaces
 * firstId with a new Dictionary<string, int> and fills it with keys returned by
 * ClientSettings.UnregisterIcon, paired with the indexes 0 through 222 in order. Entries go in
 * through the indexer rather than Add, so a key that comes back more than once keeps the index
 * from its last assignment and never throws a duplicate-key error. Code that reads firstId can
 * find these entries only after DisablePath has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ResourceContext : QueueCollection
    {
		/// <summary>
		/// Rebuilds firstId from scratch on each call, so calling it again throws away the earlier
		/// table and produces a new one of the same shape. It takes no input and returns nothing.
		/// Its only effect is the new table held in the static field. It makes 223 assignments, one
		/// for each index from 0 to 222. The map's Count comes out lower than 223 whenever some
		/// keys repeat.
		/// </summary>
		static void DisablePath()
		{
			// firstId points at the new, empty table before any entry is added. Code that reads
			// firstId while this method is still running sees only the entries added up to that
			// point. If ClientSettings.UnregisterIcon returns null, the Dictionary indexer throws
			// ArgumentNullException. The method then stops, and firstId keeps a table that holds
			// only the earlier entries.
			firstId = new Dictionary<string, int>();

           // Each line stores one pair: the string that ClientSettings.UnregisterIcon returns for
           // the literal argument becomes the key, and the index on the right becomes its value.
           // The indexes rise by one per line, so the index on any line equals the number of lines
           // before it in this list. The integer arguments do not follow the same order.
           firstId[ClientSettings.UnregisterIcon(30922)] = 0;
            firstId[ClientSettings.UnregisterIcon(30933)] = 1;
            firstId[ClientSettings.UnregisterIcon(30946)] = 2;
            firstId[ClientSettings.UnregisterIcon(30963)] = 3;
            firstId[ClientSettings.UnregisterIcon(30984)] = 4;
            firstId[ClientSettings.UnregisterIcon(30997)] = 5;
            firstId[ClientSettings.UnregisterIcon(31012)] = 6;
            firstId[ClientSettings.UnregisterIcon(31807)] = 7;
            firstId[ClientSettings.UnregisterIcon(31052)] = 8;
            firstId[ClientSettings.UnregisterIcon(31071)] = 9;
            firstId[ClientSettings.UnregisterIcon(31092)] = 10;
            firstId[ClientSettings.UnregisterIcon(31109)] = 11;
            firstId[ClientSettings.UnregisterIcon(31118)] = 12;
            // The argument 31129 appears again further down with index 140. If UnregisterIcon
            // gives the same string for the same argument, this entry's value of 13 is overwritten
            // there, and a lookup of that key returns 140. In that case nothing in the table maps
            // to 13.
            firstId[ClientSettings.UnregisterIcon(31129)] = 13;
            firstId[ClientSettings.UnregisterIcon(31142)] = 14;
            firstId[ClientSettings.UnregisterIcon(31155)] = 15;
            firstId[ClientSettings.UnregisterIcon(31166)] = 16;
            firstId[ClientSettings.UnregisterIcon(31175)] = 17;
            firstId[ClientSettings.UnregisterIcon(31182)] = 18;
            firstId[ClientSettings.UnregisterIcon(31189)] = 19;
            firstId[ClientSettings.UnregisterIcon(31200)] = 20;
            firstId[ClientSettings.UnregisterIcon(31209)] = 21;
            firstId[ClientSettings.UnregisterIcon(31218)] = 22;
            firstId[ClientSettings.UnregisterIcon(31225)] = 23;
            firstId[ClientSettings.UnregisterIcon(31236)] = 24;
            firstId[ClientSettings.UnregisterIcon(31247)] = 25;
            firstId[ClientSettings.UnregisterIcon(31256)] = 26;
            firstId[ClientSettings.UnregisterIcon(31267)] = 27;
            firstId[ClientSettings.UnregisterIcon(31286)] = 28;
            firstId[ClientSettings.UnregisterIcon(31295)] = 29;
            firstId[ClientSettings.UnregisterIcon(31306)] = 30;
            firstId[ClientSettings.UnregisterIcon(31321)] = 31;
            firstId[ClientSettings.UnregisterIcon(31338)] = 32;
            firstId[ClientSettings.UnregisterIcon(31343)] = 33;
            firstId[ClientSettings.UnregisterIcon(31346)] = 34;
            firstId[ClientSettings.UnregisterIcon(31349)] = 35;
            firstId[ClientSettings.UnregisterIcon(31352)] = 36;
            firstId[ClientSettings.UnregisterIcon(31355)] = 37;
            firstId[ClientSettings.UnregisterIcon(31358)] = 38;
            firstId[ClientSettings.UnregisterIcon(31361)] = 39;
            // The argument here, 166, is far smaller than the arguments around it, like 163 a
            // little further down. It is still handled the same way: the returned string maps to
            // index 40. The order of lines matters only when two lines yield the same key, because
            // the later one wins.
            firstId[ClientSettings.UnregisterIcon(166)] = 40;
            firstId[ClientSettings.UnregisterIcon(31364)] = 41;
            firstId[ClientSettings.UnregisterIcon(31367)] = 42;
            firstId[ClientSettings.UnregisterIcon(31370)] = 43;
            firstId[ClientSettings.UnregisterIcon(31373)] = 44;
            firstId[ClientSettings.UnregisterIcon(31376)] = 45;
            firstId[ClientSettings.UnregisterIcon(31379)] = 46;
            firstId[ClientSettings.UnregisterIcon(31382)] = 47;
            firstId[ClientSettings.UnregisterIcon(31385)] = 48;
            firstId[ClientSettings.UnregisterIcon(31388)] = 49;
            firstId[ClientSettings.UnregisterIcon(31391)] = 50;
            firstId[ClientSettings.UnregisterIcon(31394)] = 51;
            firstId[ClientSettings.UnregisterIcon(31397)] = 52;
            firstId[ClientSettings.UnregisterIcon(31400)] = 53;
            firstId[ClientSettings.UnregisterIcon(163)] = 54;
            firstId[ClientSettings.UnregisterIcon(31403)] = 55;
            firstId[ClientSettings.UnregisterIcon(31406)] = 56;
            firstId[ClientSettings.UnregisterIcon(31409)] = 57;
            firstId[ClientSettings.UnregisterIcon(31412)] = 58;
            firstId[ClientSettings.UnregisterIcon(31415)] = 59;
            firstId[ClientSettings.UnregisterIcon(31438)] = 60;
            firstId[ClientSettings.UnregisterIcon(31457)] = 61;
            firstId[ClientSettings.UnregisterIcon(31482)] = 62;
            firstId[ClientSettings.UnregisterIcon(31505)] = 63;
            firstId[ClientSettings.UnregisterIcon(32229)] = 64;
            firstId[ClientSettings.UnregisterIcon(31545)] = 65;
            firstId[ClientSettings.UnregisterIcon(31548)] = 66;
            firstId[ClientSettings.UnregisterIcon(31551)] = 67;
            firstId[ClientSettings.UnregisterIcon(31554)] = 68;
            firstId[ClientSettings.UnregisterIcon(31557)] = 69;
            firstId[ClientSettings.UnregisterIcon(31560)] = 70;
            firstId[ClientSettings.UnregisterIcon(31563)] = 71;
            firstId[ClientSettings.UnregisterIcon(31566)] = 72;
            firstId[ClientSettings.UnregisterIcon(31569)] = 73;
            firstId[ClientSettings.UnregisterIcon(31572)] = 74;
            firstId[ClientSettings.UnregisterIcon(31575)] = 75;
            firstId[ClientSettings.UnregisterIcon(31578)] = 76;
            firstId[ClientSettings.UnregisterIcon(31581)] = 77;
            firstId[ClientSettings.UnregisterIcon(31584)] = 78;
            firstId[ClientSettings.UnregisterIcon(31587)] = 79;
            firstId[ClientSettings.UnregisterIcon(31590)] = 80;
            firstId[ClientSettings.UnregisterIcon(31593)] = 81;
            firstId[ClientSettings.UnregisterIcon(31596)] = 82;
            firstId[ClientSettings.UnregisterIcon(31599)] = 83;
            firstId[ClientSettings.UnregisterIcon(31602)] = 84;
            firstId[ClientSettings.UnregisterIcon(31605)] = 85;
            firstId[ClientSettings.UnregisterIcon(31608)] = 86;
            firstId[ClientSettings.UnregisterIcon(31611)] = 87;
            firstId[ClientSettings.UnregisterIcon(31614)] = 88;
            firstId[ClientSettings.UnregisterIcon(31617)] = 89;
            firstId[ClientSettings.UnregisterIcon(31620)] = 90;
            firstId[ClientSettings.UnregisterIcon(31623)] = 91;
            firstId[ClientSettings.UnregisterIcon(31642)] = 92;
            firstId[ClientSettings.UnregisterIcon(31649)] = 93;
            firstId[ClientSettings.UnregisterIcon(31670)] = 94;
            // 32041 is the argument used most often in this list. It also appears for indexes 97,
            // 109, 111, 112, 117 and 125. If every call with 32041 returns the same key, each
            // later assignment replaces the earlier value. Only the last one, 125, survives, and
            // indexes 95, 97, 109, 111, 112 and 117 cannot be found by value in the final table.
            firstId[ClientSettings.UnregisterIcon(32041)] = 95;
            firstId[ClientSettings.UnregisterIcon(38015)] = 96;
            // Second use of 32041 in the list. With the indexer, this assignment replaces the
            // value 95 stored two lines above rather than adding a new entry. Add would instead
            // raise ArgumentException for a key already present.
            firstId[ClientSettings.UnregisterIcon(32041)] = 97;
            firstId[ClientSettings.UnregisterIcon(32054)] = 98;
            firstId[ClientSettings.UnregisterIcon(31762)] = 99;
            firstId[ClientSettings.UnregisterIcon(32083)] = 100;
            firstId[ClientSettings.UnregisterIcon(32164)] = 101;
            firstId[ClientSettings.UnregisterIcon(31961)] = 102;
            firstId[ClientSettings.UnregisterIcon(31974)] = 103;
            firstId[ClientSettings.UnregisterIcon(32251)] = 104;
            firstId[ClientSettings.UnregisterIcon(32181)] = 105;
            firstId[ClientSettings.UnregisterIcon(33275)] = 106;
            firstId[ClientSettings.UnregisterIcon(31882)] = 107;
            firstId[ClientSettings.UnregisterIcon(32483)] = 108;
            firstId[ClientSettings.UnregisterIcon(32041)] = 109;
            firstId[ClientSettings.UnregisterIcon(33388)] = 110;
            firstId[ClientSettings.UnregisterIcon(32041)] = 111;
            firstId[ClientSettings.UnregisterIcon(32041)] = 112;
            firstId[ClientSettings.UnregisterIcon(31526)] = 113;
            firstId[ClientSettings.UnregisterIcon(31031)] = 114;
            firstId[ClientSettings.UnregisterIcon(31830)] = 115;
            firstId[ClientSettings.UnregisterIcon(32108)] = 116;
            firstId[ClientSettings.UnregisterIcon(32041)] = 117;
            firstId[ClientSettings.UnregisterIcon(31948)] = 118;
            firstId[ClientSettings.UnregisterIcon(32416)] = 119;
            firstId[ClientSettings.UnregisterIcon(32272)] = 120;
            firstId[ClientSettings.UnregisterIcon(32636)] = 121;
            firstId[ClientSettings.UnregisterIcon(33740)] = 122;
            firstId[ClientSettings.UnregisterIcon(31909)] = 123;
            firstId[ClientSettings.UnregisterIcon(32561)] = 124;
            // Last use of 32041. If that argument always gives the same key, this assignment fixes
            // the key's final value at 125. Counting this and the repeat of 31129, the table then
            // holds at most 216 distinct keys: 223 assignments minus six extra uses of 32041 and
            // one extra use of 31129.
            firstId[ClientSettings.UnregisterIcon(32041)] = 125;
            firstId[ClientSettings.UnregisterIcon(33853)] = 126;
            firstId[ClientSettings.UnregisterIcon(33369)] = 127;
            firstId[ClientSettings.UnregisterIcon(31691)] = 128;
            firstId[ClientSettings.UnregisterIcon(31712)] = 129;
            firstId[ClientSettings.UnregisterIcon(31721)] = 130;
            firstId[ClientSettings.UnregisterIcon(31790)] = 131;
            firstId[ClientSettings.UnregisterIcon(31755)] = 132;
            firstId[ClientSettings.UnregisterIcon(32741)] = 133;
            firstId[ClientSettings.UnregisterIcon(31775)] = 134;
            firstId[ClientSettings.UnregisterIcon(32326)] = 135;
            firstId[ClientSettings.UnregisterIcon(32917)] = 136;
            firstId[ClientSettings.UnregisterIcon(32434)] = 137;
            firstId[ClientSettings.UnregisterIcon(31855)] = 138;
            firstId[ClientSettings.UnregisterIcon(32610)] = 139;
            // Second use of 31129, after index 13 near the top. Because it comes later in the
            // list, this value of 140 is the one a lookup returns when both calls yield the same
            // key. Moving this line above the earlier one would leave that key mapped to 13
            // instead.
            firstId[ClientSettings.UnregisterIcon(31129)] = 140;
            firstId[ClientSettings.UnregisterIcon(32834)] = 141;
            firstId[ClientSettings.UnregisterIcon(32283)] = 142;
            firstId[ClientSettings.UnregisterIcon(32760)] = 143;
            firstId[ClientSettings.UnregisterIcon(32677)] = 144;
            firstId[ClientSettings.UnregisterIcon(32811)] = 145;
            firstId[ClientSettings.UnregisterIcon(32890)] = 146;
            firstId[ClientSettings.UnregisterIcon(32240)] = 147;
            firstId[ClientSettings.UnregisterIcon(32631)] = 148;
            firstId[ClientSettings.UnregisterIcon(32022)] = 149;
            firstId[ClientSettings.UnregisterIcon(31993)] = 150;
            firstId[ClientSettings.UnregisterIcon(32352)] = 151;
            firstId[ClientSettings.UnregisterIcon(32587)] = 152;
            firstId[ClientSettings.UnregisterIcon(32488)] = 153;
            firstId[ClientSettings.UnregisterIcon(32135)] = 154;
            firstId[ClientSettings.UnregisterIcon(32707)] = 155;
            firstId[ClientSettings.UnregisterIcon(32662)] = 156;
            firstId[ClientSettings.UnregisterIcon(32784)] = 157;
            firstId[ClientSettings.UnregisterIcon(32204)] = 158;
            firstId[ClientSettings.UnregisterIcon(32991)] = 159;
            firstId[ClientSettings.UnregisterIcon(32936)] = 160;
            firstId[ClientSettings.UnregisterIcon(32949)] = 161;
            firstId[ClientSettings.UnregisterIcon(33015)] = 162;
            firstId[ClientSettings.UnregisterIcon(32972)] = 163;
            firstId[ClientSettings.UnregisterIcon(33004)] = 164;
            firstId[ClientSettings.UnregisterIcon(32429)] = 165;
            firstId[ClientSettings.UnregisterIcon(33028)] = 166;
            firstId[ClientSettings.UnregisterIcon(33100)] = 167;
            firstId[ClientSettings.UnregisterIcon(33045)] = 168;
            firstId[ClientSettings.UnregisterIcon(33058)] = 169;
            firstId[ClientSettings.UnregisterIcon(33081)] = 170;
            firstId[ClientSettings.UnregisterIcon(33168)] = 171;
            firstId[ClientSettings.UnregisterIcon(33113)] = 172;
            firstId[ClientSettings.UnregisterIcon(33126)] = 173;
            firstId[ClientSettings.UnregisterIcon(33149)] = 174;
            firstId[ClientSettings.UnregisterIcon(32655)] = 175;
            firstId[ClientSettings.UnregisterIcon(33181)] = 176;
            firstId[ClientSettings.UnregisterIcon(33249)] = 177;
            firstId[ClientSettings.UnregisterIcon(33194)] = 178;
            firstId[ClientSettings.UnregisterIcon(33207)] = 179;
            firstId[ClientSettings.UnregisterIcon(33262)] = 180;
            firstId[ClientSettings.UnregisterIcon(33230)] = 181;
            firstId[ClientSettings.UnregisterIcon(32873)] = 182;
            firstId[ClientSettings.UnregisterIcon(32470)] = 183;
            firstId[ClientSettings.UnregisterIcon(33343)] = 184;
            firstId[ClientSettings.UnregisterIcon(33288)] = 185;
            firstId[ClientSettings.UnregisterIcon(33301)] = 186;
            firstId[ClientSettings.UnregisterIcon(33324)] = 187;
            firstId[ClientSettings.UnregisterIcon(33356)] = 188;
            firstId[ClientSettings.UnregisterIcon(32696)] = 189;
            firstId[ClientSettings.UnregisterIcon(32566)] = 190;
            firstId[ClientSettings.UnregisterIcon(33456)] = 191;
            firstId[ClientSettings.UnregisterIcon(33401)] = 192;
            firstId[ClientSettings.UnregisterIcon(33414)] = 193;
            firstId[ClientSettings.UnregisterIcon(33480)] = 194;
            firstId[ClientSettings.UnregisterIcon(33437)] = 195;
            firstId[ClientSettings.UnregisterIcon(33469)] = 196;
            firstId[ClientSettings.UnregisterIcon(32513)] = 197;
            firstId[ClientSettings.UnregisterIcon(33493)] = 198;
            firstId[ClientSettings.UnregisterIcon(33565)] = 199;
            firstId[ClientSettings.UnregisterIcon(33510)] = 200;
            firstId[ClientSettings.UnregisterIcon(33523)] = 201;
            firstId[ClientSettings.UnregisterIcon(33546)] = 202;
            firstId[ClientSettings.UnregisterIcon(33633)] = 203;
            firstId[ClientSettings.UnregisterIcon(33578)] = 204;
            firstId[ClientSettings.UnregisterIcon(33591)] = 205;
            firstId[ClientSettings.UnregisterIcon(33614)] = 206;
            firstId[ClientSettings.UnregisterIcon(32866)] = 207;
            firstId[ClientSettings.UnregisterIcon(33646)] = 208;
            firstId[ClientSettings.UnregisterIcon(33714)] = 209;
            firstId[ClientSettings.UnregisterIcon(33659)] = 210;
            firstId[ClientSettings.UnregisterIcon(33672)] = 211;
            firstId[ClientSettings.UnregisterIcon(33727)] = 212;
            firstId[ClientSettings.UnregisterIcon(33695)] = 213;
            firstId[ClientSettings.UnregisterIcon(32728)] = 214;
            firstId[ClientSettings.UnregisterIcon(32548)] = 215;
            firstId[ClientSettings.UnregisterIcon(33808)] = 216;
            firstId[ClientSettings.UnregisterIcon(33753)] = 217;
            firstId[ClientSettings.UnregisterIcon(33766)] = 218;
            firstId[ClientSettings.UnregisterIcon(33789)] = 219;
            firstId[ClientSettings.UnregisterIcon(33821)] = 220;
            firstId[ClientSettings.UnregisterIcon(32773)] = 221;
            // Last entry. After it, the table holds every key from the list, each with the index
            // of its final assignment, and the highest index stored is 222. No step after this
            // point checks the count or validates the keys. Any reader that expects a given index
            // to exist depends on the order of the assignments above.
            firstId[ClientSettings.UnregisterIcon(33834)] = 222;

        }
    }
}
