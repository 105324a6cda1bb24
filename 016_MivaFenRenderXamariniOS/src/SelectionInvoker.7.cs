/*
 * Builds two static lookup tables, idCount and wrapper, that map strings returned by
 * AddinLayout.EditConnection to the integers 0 through 222, in the order the statements are
 * written. ExitNode fills idCount and ExtractStore fills wrapper. Each first puts a new Dictionary
 * in its field and then writes every entry with the indexer, so a repeated key overwrites its
 * earlier value instead of throwing. The two argument lists match entry for entry except at value
 * 140, where idCount passes 32855 and wrapper passes 31129. Neither method reads the tables back,
 * so lookups elsewhere see these entries only after the matching method has run.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class SelectionInvoker : DialogManager
    {
        /// <summary>
        /// Fills idCount from scratch with 223 indexer assignments whose values run from 0 to 222
        /// in statement order. Each key is the string AddinLayout.EditConnection returns for the
        /// integer given, so the integers choose keys and are not stored themselves. The value a
        /// key receives depends only on the position of its statement in this list. The method
        /// takes no input and returns nothing; its only effect is on the idCount field and on
        /// whatever EditConnection itself does.
        /// </summary>
        private static void ExitNode()
        {
            // A new instance is assigned before any entry is written, so a second call discards
            // every entry from the first and starts over. Code that kept a reference to the old
            // dictionary keeps seeing the old contents. The parameterless constructor uses the
            // default string comparer, which compares keys ordinally and is case-sensitive, so two
            // keys that differ only in case are separate entries.
            idCount = new Dictionary<string, int>();
            // Entries are set with the indexer rather than Add. The indexer inserts a missing key
            // and replaces the value of an existing one, while Add would throw ArgumentException
            // on a repeated key. This matters further down, where the same argument is passed
            // several times. If two calls return the same string, the later assignment simply
            // replaces the earlier value and the method runs to the end.
            idCount[AddinLayout.EditConnection(30922)] = 0;
            idCount[AddinLayout.EditConnection(30933)] = 1;
            idCount[AddinLayout.EditConnection(30946)] = 2;
            idCount[AddinLayout.EditConnection(30963)] = 3;
            idCount[AddinLayout.EditConnection(30984)] = 4;
            idCount[AddinLayout.EditConnection(30997)] = 5;
            idCount[AddinLayout.EditConnection(31012)] = 6;
            idCount[AddinLayout.EditConnection(31807)] = 7;
            idCount[AddinLayout.EditConnection(31052)] = 8;
            idCount[AddinLayout.EditConnection(31071)] = 9;
            idCount[AddinLayout.EditConnection(31092)] = 10;
            idCount[AddinLayout.EditConnection(31109)] = 11;
            idCount[AddinLayout.EditConnection(31118)] = 12;
            idCount[AddinLayout.EditConnection(31129)] = 13;
            idCount[AddinLayout.EditConnection(31142)] = 14;
            idCount[AddinLayout.EditConnection(31155)] = 15;
            idCount[AddinLayout.EditConnection(31166)] = 16;
            idCount[AddinLayout.EditConnection(31175)] = 17;
            idCount[AddinLayout.EditConnection(31182)] = 18;
            idCount[AddinLayout.EditConnection(31189)] = 19;
            idCount[AddinLayout.EditConnection(31200)] = 20;
            idCount[AddinLayout.EditConnection(31209)] = 21;
            idCount[AddinLayout.EditConnection(31218)] = 22;
            idCount[AddinLayout.EditConnection(31225)] = 23;
            idCount[AddinLayout.EditConnection(31236)] = 24;
            idCount[AddinLayout.EditConnection(31247)] = 25;
            idCount[AddinLayout.EditConnection(31256)] = 26;
            idCount[AddinLayout.EditConnection(31267)] = 27;
            idCount[AddinLayout.EditConnection(31286)] = 28;
            idCount[AddinLayout.EditConnection(31295)] = 29;
            idCount[AddinLayout.EditConnection(31306)] = 30;
            idCount[AddinLayout.EditConnection(31321)] = 31;
            idCount[AddinLayout.EditConnection(31338)] = 32;
            // Arguments in this stretch are close together, but nothing here depends on that
            // spacing: each statement still gets the next value in the running sequence, here 33.
            idCount[AddinLayout.EditConnection(31343)] = 33;
            idCount[AddinLayout.EditConnection(31346)] = 34;
            idCount[AddinLayout.EditConnection(31349)] = 35;
            idCount[AddinLayout.EditConnection(31352)] = 36;
            idCount[AddinLayout.EditConnection(31355)] = 37;
            idCount[AddinLayout.EditConnection(31358)] = 38;
            idCount[AddinLayout.EditConnection(31361)] = 39;
            // This argument is far below its neighbours, yet it still gets the next value in
            // sequence, 40. The position in the list, not the size of the argument, decides which
            // integer a key receives.
            idCount[AddinLayout.EditConnection(166)] = 40;
            idCount[AddinLayout.EditConnection(31364)] = 41;
            idCount[AddinLayout.EditConnection(31367)] = 42;
            idCount[AddinLayout.EditConnection(31370)] = 43;
            idCount[AddinLayout.EditConnection(31373)] = 44;
            idCount[AddinLayout.EditConnection(31376)] = 45;
            idCount[AddinLayout.EditConnection(31379)] = 46;
            idCount[AddinLayout.EditConnection(31382)] = 47;
            idCount[AddinLayout.EditConnection(31385)] = 48;
            idCount[AddinLayout.EditConnection(31388)] = 49;
            idCount[AddinLayout.EditConnection(31391)] = 50;
            idCount[AddinLayout.EditConnection(31394)] = 51;
            idCount[AddinLayout.EditConnection(31397)] = 52;
            idCount[AddinLayout.EditConnection(31400)] = 53;
            // As at value 40, an argument far outside the surrounding range still takes the next
            // value in sequence, here 54.
            idCount[AddinLayout.EditConnection(163)] = 54;
            idCount[AddinLayout.EditConnection(31403)] = 55;
            idCount[AddinLayout.EditConnection(31406)] = 56;
            idCount[AddinLayout.EditConnection(31409)] = 57;
            idCount[AddinLayout.EditConnection(31412)] = 58;
            idCount[AddinLayout.EditConnection(31415)] = 59;
            idCount[AddinLayout.EditConnection(31438)] = 60;
            idCount[AddinLayout.EditConnection(31457)] = 61;
            idCount[AddinLayout.EditConnection(31482)] = 62;
            idCount[AddinLayout.EditConnection(31505)] = 63;
            // The argument 32229 breaks the ascending run of nearby arguments. The value is still
            // 64, the next in sequence, because values follow statement order only.
            idCount[AddinLayout.EditConnection(32229)] = 64;
            idCount[AddinLayout.EditConnection(31545)] = 65;
            idCount[AddinLayout.EditConnection(31548)] = 66;
            idCount[AddinLayout.EditConnection(31551)] = 67;
            idCount[AddinLayout.EditConnection(31554)] = 68;
            idCount[AddinLayout.EditConnection(31557)] = 69;
            idCount[AddinLayout.EditConnection(31560)] = 70;
            idCount[AddinLayout.EditConnection(31563)] = 71;
            idCount[AddinLayout.EditConnection(31566)] = 72;
            idCount[AddinLayout.EditConnection(31569)] = 73;
            idCount[AddinLayout.EditConnection(31572)] = 74;
            idCount[AddinLayout.EditConnection(31575)] = 75;
            idCount[AddinLayout.EditConnection(31578)] = 76;
            idCount[AddinLayout.EditConnection(31581)] = 77;
            idCount[AddinLayout.EditConnection(31584)] = 78;
            idCount[AddinLayout.EditConnection(31587)] = 79;
            idCount[AddinLayout.EditConnection(31590)] = 80;
            idCount[AddinLayout.EditConnection(31593)] = 81;
            idCount[AddinLayout.EditConnection(31596)] = 82;
            idCount[AddinLayout.EditConnection(31599)] = 83;
            idCount[AddinLayout.EditConnection(31602)] = 84;
            idCount[AddinLayout.EditConnection(31605)] = 85;
            idCount[AddinLayout.EditConnection(31608)] = 86;
            idCount[AddinLayout.EditConnection(31611)] = 87;
            idCount[AddinLayout.EditConnection(31614)] = 88;
            idCount[AddinLayout.EditConnection(31617)] = 89;
            idCount[AddinLayout.EditConnection(31620)] = 90;
            idCount[AddinLayout.EditConnection(31623)] = 91;
            idCount[AddinLayout.EditConnection(31642)] = 92;
            idCount[AddinLayout.EditConnection(31649)] = 93;
            idCount[AddinLayout.EditConnection(31670)] = 94;
            // First of seven assignments that pass 32041, at values 95, 97, 109, 111, 112, 117 and
            // 125. If EditConnection gives the same string for the same argument, each later write
            // overwrites the earlier one and the key ends up at 125, the last value written.
            // Values 95, 97, 109, 111, 112 and 117 then have no key left pointing at them in
            // idCount.
            idCount[AddinLayout.EditConnection(32041)] = 95;
            // Between the first two 32041 writes, this distinct argument takes 96. Its entry is
            // not affected by the overwrites on either side.
            idCount[AddinLayout.EditConnection(38015)] = 96;
            // Second write with 32041. If the strings are equal, the stored value moves from 95 to
            // 97. Reordering or removing any of these repeated lines changes which number a lookup
            // of that key returns.
            idCount[AddinLayout.EditConnection(32041)] = 97;
            idCount[AddinLayout.EditConnection(32054)] = 98;
            idCount[AddinLayout.EditConnection(31762)] = 99;
            idCount[AddinLayout.EditConnection(32083)] = 100;
            idCount[AddinLayout.EditConnection(32164)] = 101;
            idCount[AddinLayout.EditConnection(31961)] = 102;
            idCount[AddinLayout.EditConnection(31974)] = 103;
            idCount[AddinLayout.EditConnection(32251)] = 104;
            idCount[AddinLayout.EditConnection(32181)] = 105;
            idCount[AddinLayout.EditConnection(33275)] = 106;
            idCount[AddinLayout.EditConnection(31882)] = 107;
            idCount[AddinLayout.EditConnection(32483)] = 108;
            // Third write with 32041, which under the same assumption replaces 97 with 109.
            idCount[AddinLayout.EditConnection(32041)] = 109;
            idCount[AddinLayout.EditConnection(33388)] = 110;
            // Fourth and fifth writes with 32041 come back to back, so the 111 written here is
            // replaced by 112 straight away and survives in no entry.
            idCount[AddinLayout.EditConnection(32041)] = 111;
            idCount[AddinLayout.EditConnection(32041)] = 112;
            idCount[AddinLayout.EditConnection(31526)] = 113;
            idCount[AddinLayout.EditConnection(31031)] = 114;
            idCount[AddinLayout.EditConnection(31830)] = 115;
            idCount[AddinLayout.EditConnection(32108)] = 116;
            // Sixth write with 32041, giving 117, which is still not the final value.
            idCount[AddinLayout.EditConnection(32041)] = 117;
            idCount[AddinLayout.EditConnection(31948)] = 118;
            idCount[AddinLayout.EditConnection(32416)] = 119;
            idCount[AddinLayout.EditConnection(32272)] = 120;
            idCount[AddinLayout.EditConnection(32636)] = 121;
            idCount[AddinLayout.EditConnection(33740)] = 122;
            idCount[AddinLayout.EditConnection(31909)] = 123;
            idCount[AddinLayout.EditConnection(32561)] = 124;
            // Last write with 32041. No later statement in this method passes that argument, so a
            // lookup of that key returns 125. Adding another 32041 line below this one would
            // change that result.
            idCount[AddinLayout.EditConnection(32041)] = 125;
            idCount[AddinLayout.EditConnection(33853)] = 126;
            idCount[AddinLayout.EditConnection(33369)] = 127;
            idCount[AddinLayout.EditConnection(31691)] = 128;
            idCount[AddinLayout.EditConnection(31712)] = 129;
            idCount[AddinLayout.EditConnection(31721)] = 130;
            idCount[AddinLayout.EditConnection(31790)] = 131;
            idCount[AddinLayout.EditConnection(31755)] = 132;
            idCount[AddinLayout.EditConnection(32741)] = 133;
            idCount[AddinLayout.EditConnection(31775)] = 134;
            idCount[AddinLayout.EditConnection(32326)] = 135;
            idCount[AddinLayout.EditConnection(32917)] = 136;
            idCount[AddinLayout.EditConnection(32434)] = 137;
            idCount[AddinLayout.EditConnection(31855)] = 138;
            idCount[AddinLayout.EditConnection(32610)] = 139;
            // At value 140 idCount passes 32855. This is the only position where the argument
            // lists of the two methods differ; ExtractStore passes 31129 here. As a result idCount
            // keeps the key from 31129 at 13, set earlier, and gains a separate key from 32855 at
            // 140.
            idCount[AddinLayout.EditConnection(32855)] = 140;
            idCount[AddinLayout.EditConnection(32834)] = 141;
            idCount[AddinLayout.EditConnection(32283)] = 142;
            idCount[AddinLayout.EditConnection(32760)] = 143;
            idCount[AddinLayout.EditConnection(32677)] = 144;
            idCount[AddinLayout.EditConnection(32811)] = 145;
            idCount[AddinLayout.EditConnection(32890)] = 146;
            idCount[AddinLayout.EditConnection(32240)] = 147;
            idCount[AddinLayout.EditConnection(32631)] = 148;
            idCount[AddinLayout.EditConnection(32022)] = 149;
            idCount[AddinLayout.EditConnection(31993)] = 150;
            idCount[AddinLayout.EditConnection(32352)] = 151;
            idCount[AddinLayout.EditConnection(32587)] = 152;
            idCount[AddinLayout.EditConnection(32488)] = 153;
            idCount[AddinLayout.EditConnection(32135)] = 154;
            idCount[AddinLayout.EditConnection(32707)] = 155;
            idCount[AddinLayout.EditConnection(32662)] = 156;
            idCount[AddinLayout.EditConnection(32784)] = 157;
            idCount[AddinLayout.EditConnection(32204)] = 158;
            idCount[AddinLayout.EditConnection(32991)] = 159;
            idCount[AddinLayout.EditConnection(32936)] = 160;
            idCount[AddinLayout.EditConnection(32949)] = 161;
            idCount[AddinLayout.EditConnection(33015)] = 162;
            idCount[AddinLayout.EditConnection(32972)] = 163;
            idCount[AddinLayout.EditConnection(33004)] = 164;
            idCount[AddinLayout.EditConnection(32429)] = 165;
            idCount[AddinLayout.EditConnection(33028)] = 166;
            idCount[AddinLayout.EditConnection(33100)] = 167;
            idCount[AddinLayout.EditConnection(33045)] = 168;
            idCount[AddinLayout.EditConnection(33058)] = 169;
            idCount[AddinLayout.EditConnection(33081)] = 170;
            idCount[AddinLayout.EditConnection(33168)] = 171;
            idCount[AddinLayout.EditConnection(33113)] = 172;
            idCount[AddinLayout.EditConnection(33126)] = 173;
            idCount[AddinLayout.EditConnection(33149)] = 174;
            idCount[AddinLayout.EditConnection(32655)] = 175;
            idCount[AddinLayout.EditConnection(33181)] = 176;
            idCount[AddinLayout.EditConnection(33249)] = 177;
            idCount[AddinLayout.EditConnection(33194)] = 178;
            idCount[AddinLayout.EditConnection(33207)] = 179;
            idCount[AddinLayout.EditConnection(33262)] = 180;
            idCount[AddinLayout.EditConnection(33230)] = 181;
            idCount[AddinLayout.EditConnection(32873)] = 182;
            idCount[AddinLayout.EditConnection(32470)] = 183;
            idCount[AddinLayout.EditConnection(33343)] = 184;
            idCount[AddinLayout.EditConnection(33288)] = 185;
            idCount[AddinLayout.EditConnection(33301)] = 186;
            idCount[AddinLayout.EditConnection(33324)] = 187;
            idCount[AddinLayout.EditConnection(33356)] = 188;
            idCount[AddinLayout.EditConnection(32696)] = 189;
            idCount[AddinLayout.EditConnection(32566)] = 190;
            idCount[AddinLayout.EditConnection(33456)] = 191;
            idCount[AddinLayout.EditConnection(33401)] = 192;
            idCount[AddinLayout.EditConnection(33414)] = 193;
            idCount[AddinLayout.EditConnection(33480)] = 194;
            idCount[AddinLayout.EditConnection(33437)] = 195;
            idCount[AddinLayout.EditConnection(33469)] = 196;
            idCount[AddinLayout.EditConnection(32513)] = 197;
            idCount[AddinLayout.EditConnection(33493)] = 198;
            idCount[AddinLayout.EditConnection(33565)] = 199;
            idCount[AddinLayout.EditConnection(33510)] = 200;
            idCount[AddinLayout.EditConnection(33523)] = 201;
            idCount[AddinLayout.EditConnection(33546)] = 202;
            idCount[AddinLayout.EditConnection(33633)] = 203;
            idCount[AddinLayout.EditConnection(33578)] = 204;
            idCount[AddinLayout.EditConnection(33591)] = 205;
            idCount[AddinLayout.EditConnection(33614)] = 206;
            idCount[AddinLayout.EditConnection(32866)] = 207;
            idCount[AddinLayout.EditConnection(33646)] = 208;
            idCount[AddinLayout.EditConnection(33714)] = 209;
            idCount[AddinLayout.EditConnection(33659)] = 210;
            idCount[AddinLayout.EditConnection(33672)] = 211;
            idCount[AddinLayout.EditConnection(33727)] = 212;
            idCount[AddinLayout.EditConnection(33695)] = 213;
            idCount[AddinLayout.EditConnection(32728)] = 214;
            idCount[AddinLayout.EditConnection(32548)] = 215;
            idCount[AddinLayout.EditConnection(33808)] = 216;
            idCount[AddinLayout.EditConnection(33753)] = 217;
            idCount[AddinLayout.EditConnection(33766)] = 218;
            idCount[AddinLayout.EditConnection(33789)] = 219;
            idCount[AddinLayout.EditConnection(33821)] = 220;
            idCount[AddinLayout.EditConnection(32773)] = 221;
            // The final entry, 222, is the largest value. Values span 223 numbers, but because
            // repeated keys overwrite, the dictionary's Count is below 223 whenever EditConnection
            // returns the same string for more than one statement. Code must not assume every
            // value from 0 to 222 can be reached from some key.
            idCount[AddinLayout.EditConnection(33834)] = 222;
        }
        /// <summary>
        /// Builds wrapper the same way ExitNode builds idCount: a new dictionary, then 223 indexer
        /// assignments with values 0 to 222 in statement order, keyed by strings from
        /// AddinLayout.EditConnection. The argument list equals ExitNode's at every position but
        /// value 140, so the two tables agree on every key except the ones that position touches.
        /// Each method has its own copy of the argument list, so a change to one does not reach the
        /// other.
        /// </summary>
        private static void ExtractStore()
        {
            // A new dictionary is assigned on each call, so wrapper never mixes entries from two
            // runs. Any reference taken before the call still points at the previous dictionary.
            // The default ordinal, case-sensitive string comparer applies, as in idCount.
            wrapper = new Dictionary<string, int>();
            // The indexer is used here as well, so the repeated arguments further down overwrite
            // earlier values instead of throwing as Add would.
            wrapper[AddinLayout.EditConnection(30922)] = 0;
            wrapper[AddinLayout.EditConnection(30933)] = 1;
            wrapper[AddinLayout.EditConnection(30946)] = 2;
            wrapper[AddinLayout.EditConnection(30963)] = 3;
            wrapper[AddinLayout.EditConnection(30984)] = 4;
            wrapper[AddinLayout.EditConnection(30997)] = 5;
            wrapper[AddinLayout.EditConnection(31012)] = 6;
            wrapper[AddinLayout.EditConnection(31807)] = 7;
            wrapper[AddinLayout.EditConnection(31052)] = 8;
            wrapper[AddinLayout.EditConnection(31071)] = 9;
            wrapper[AddinLayout.EditConnection(31092)] = 10;
            wrapper[AddinLayout.EditConnection(31109)] = 11;
            wrapper[AddinLayout.EditConnection(31118)] = 12;
            // The key from 31129 gets 13 here, but a later write in this method with the same
            // argument sets it again at value 140. So if the strings match, a lookup of this key
            // in wrapper returns 140, not 13.
            wrapper[AddinLayout.EditConnection(31129)] = 13;
            wrapper[AddinLayout.EditConnection(31142)] = 14;
            wrapper[AddinLayout.EditConnection(31155)] = 15;
            wrapper[AddinLayout.EditConnection(31166)] = 16;
            wrapper[AddinLayout.EditConnection(31175)] = 17;
            wrapper[AddinLayout.EditConnection(31182)] = 18;
            wrapper[AddinLayout.EditConnection(31189)] = 19;
            wrapper[AddinLayout.EditConnection(31200)] = 20;
            wrapper[AddinLayout.EditConnection(31209)] = 21;
            wrapper[AddinLayout.EditConnection(31218)] = 22;
            wrapper[AddinLayout.EditConnection(31225)] = 23;
            wrapper[AddinLayout.EditConnection(31236)] = 24;
            wrapper[AddinLayout.EditConnection(31247)] = 25;
            wrapper[AddinLayout.EditConnection(31256)] = 26;
            wrapper[AddinLayout.EditConnection(31267)] = 27;
            wrapper[AddinLayout.EditConnection(31286)] = 28;
            wrapper[AddinLayout.EditConnection(31295)] = 29;
            wrapper[AddinLayout.EditConnection(31306)] = 30;
            wrapper[AddinLayout.EditConnection(31321)] = 31;
            wrapper[AddinLayout.EditConnection(31338)] = 32;
            wrapper[AddinLayout.EditConnection(31343)] = 33;
            wrapper[AddinLayout.EditConnection(31346)] = 34;
            wrapper[AddinLayout.EditConnection(31349)] = 35;
            wrapper[AddinLayout.EditConnection(31352)] = 36;
            wrapper[AddinLayout.EditConnection(31355)] = 37;
            wrapper[AddinLayout.EditConnection(31358)] = 38;
            wrapper[AddinLayout.EditConnection(31361)] = 39;
            // As in idCount, this small argument takes value 40 from its position alone.
            wrapper[AddinLayout.EditConnection(166)] = 40;
            wrapper[AddinLayout.EditConnection(31364)] = 41;
            wrapper[AddinLayout.EditConnection(31367)] = 42;
            wrapper[AddinLayout.EditConnection(31370)] = 43;
            wrapper[AddinLayout.EditConnection(31373)] = 44;
            wrapper[AddinLayout.EditConnection(31376)] = 45;
            wrapper[AddinLayout.EditConnection(31379)] = 46;
            wrapper[AddinLayout.EditConnection(31382)] = 47;
            wrapper[AddinLayout.EditConnection(31385)] = 48;
            wrapper[AddinLayout.EditConnection(31388)] = 49;
            wrapper[AddinLayout.EditConnection(31391)] = 50;
            wrapper[AddinLayout.EditConnection(31394)] = 51;
            wrapper[AddinLayout.EditConnection(31397)] = 52;
            wrapper[AddinLayout.EditConnection(31400)] = 53;
            wrapper[AddinLayout.EditConnection(163)] = 54;
            wrapper[AddinLayout.EditConnection(31403)] = 55;
            wrapper[AddinLayout.EditConnection(31406)] = 56;
            wrapper[AddinLayout.EditConnection(31409)] = 57;
            wrapper[AddinLayout.EditConnection(31412)] = 58;
            wrapper[AddinLayout.EditConnection(31415)] = 59;
            wrapper[AddinLayout.EditConnection(31438)] = 60;
            wrapper[AddinLayout.EditConnection(31457)] = 61;
            wrapper[AddinLayout.EditConnection(31482)] = 62;
            wrapper[AddinLayout.EditConnection(31505)] = 63;
            wrapper[AddinLayout.EditConnection(32229)] = 64;
            wrapper[AddinLayout.EditConnection(31545)] = 65;
            wrapper[AddinLayout.EditConnection(31548)] = 66;
            wrapper[AddinLayout.EditConnection(31551)] = 67;
            wrapper[AddinLayout.EditConnection(31554)] = 68;
            wrapper[AddinLayout.EditConnection(31557)] = 69;
            wrapper[AddinLayout.EditConnection(31560)] = 70;
            wrapper[AddinLayout.EditConnection(31563)] = 71;
            wrapper[AddinLayout.EditConnection(31566)] = 72;
            wrapper[AddinLayout.EditConnection(31569)] = 73;
            wrapper[AddinLayout.EditConnection(31572)] = 74;
            wrapper[AddinLayout.EditConnection(31575)] = 75;
            wrapper[AddinLayout.EditConnection(31578)] = 76;
            wrapper[AddinLayout.EditConnection(31581)] = 77;
            wrapper[AddinLayout.EditConnection(31584)] = 78;
            wrapper[AddinLayout.EditConnection(31587)] = 79;
            wrapper[AddinLayout.EditConnection(31590)] = 80;
            wrapper[AddinLayout.EditConnection(31593)] = 81;
            wrapper[AddinLayout.EditConnection(31596)] = 82;
            wrapper[AddinLayout.EditConnection(31599)] = 83;
            wrapper[AddinLayout.EditConnection(31602)] = 84;
            wrapper[AddinLayout.EditConnection(31605)] = 85;
            wrapper[AddinLayout.EditConnection(31608)] = 86;
            wrapper[AddinLayout.EditConnection(31611)] = 87;
            wrapper[AddinLayout.EditConnection(31614)] = 88;
            wrapper[AddinLayout.EditConnection(31617)] = 89;
            wrapper[AddinLayout.EditConnection(31620)] = 90;
            wrapper[AddinLayout.EditConnection(31623)] = 91;
            wrapper[AddinLayout.EditConnection(31642)] = 92;
            wrapper[AddinLayout.EditConnection(31649)] = 93;
            wrapper[AddinLayout.EditConnection(31670)] = 94;
            // The repeated argument 32041 occurs at values 95, 97, 109, 111, 112, 117 and 125 in
            // this table too. For equal strings, wrapper also ends with that key at 125, and the
            // same six earlier values are left without a key.
            wrapper[AddinLayout.EditConnection(32041)] = 95;
            wrapper[AddinLayout.EditConnection(38015)] = 96;
            wrapper[AddinLayout.EditConnection(32041)] = 97;
            wrapper[AddinLayout.EditConnection(32054)] = 98;
            wrapper[AddinLayout.EditConnection(31762)] = 99;
            wrapper[AddinLayout.EditConnection(32083)] = 100;
            wrapper[AddinLayout.EditConnection(32164)] = 101;
            wrapper[AddinLayout.EditConnection(31961)] = 102;
            wrapper[AddinLayout.EditConnection(31974)] = 103;
            wrapper[AddinLayout.EditConnection(32251)] = 104;
            wrapper[AddinLayout.EditConnection(32181)] = 105;
            wrapper[AddinLayout.EditConnection(33275)] = 106;
            wrapper[AddinLayout.EditConnection(31882)] = 107;
            wrapper[AddinLayout.EditConnection(32483)] = 108;
            // Third of the 32041 writes in wrapper, replacing 97 with 109 if the strings match.
            wrapper[AddinLayout.EditConnection(32041)] = 109;
            wrapper[AddinLayout.EditConnection(33388)] = 110;
            // Two 32041 writes in a row again; the 111 set here gives way at once to 112.
            wrapper[AddinLayout.EditConnection(32041)] = 111;
            wrapper[AddinLayout.EditConnection(32041)] = 112;
            wrapper[AddinLayout.EditConnection(31526)] = 113;
            wrapper[AddinLayout.EditConnection(31031)] = 114;
            wrapper[AddinLayout.EditConnection(31830)] = 115;
            wrapper[AddinLayout.EditConnection(32108)] = 116;
            wrapper[AddinLayout.EditConnection(32041)] = 117;
            wrapper[AddinLayout.EditConnection(31948)] = 118;
            wrapper[AddinLayout.EditConnection(32416)] = 119;
            wrapper[AddinLayout.EditConnection(32272)] = 120;
            wrapper[AddinLayout.EditConnection(32636)] = 121;
            wrapper[AddinLayout.EditConnection(33740)] = 122;
            wrapper[AddinLayout.EditConnection(31909)] = 123;
            wrapper[AddinLayout.EditConnection(32561)] = 124;
            // Last 32041 write in wrapper, so the key settles at 125, the same result as in
            // idCount.
            wrapper[AddinLayout.EditConnection(32041)] = 125;
            wrapper[AddinLayout.EditConnection(33853)] = 126;
            wrapper[AddinLayout.EditConnection(33369)] = 127;
            wrapper[AddinLayout.EditConnection(31691)] = 128;
            wrapper[AddinLayout.EditConnection(31712)] = 129;
            wrapper[AddinLayout.EditConnection(31721)] = 130;
            wrapper[AddinLayout.EditConnection(31790)] = 131;
            wrapper[AddinLayout.EditConnection(31755)] = 132;
            wrapper[AddinLayout.EditConnection(32741)] = 133;
            wrapper[AddinLayout.EditConnection(31775)] = 134;
            wrapper[AddinLayout.EditConnection(32326)] = 135;
            wrapper[AddinLayout.EditConnection(32917)] = 136;
            wrapper[AddinLayout.EditConnection(32434)] = 137;
            wrapper[AddinLayout.EditConnection(31855)] = 138;
            wrapper[AddinLayout.EditConnection(32610)] = 139;
            // Here wrapper passes 31129, which already got 13 earlier in this method. If
            // EditConnection returns the same string both times, this write moves that key from 13
            // to 140. In wrapper the key from 31129 then maps to 140, while in idCount it maps to
            // 13, and wrapper has no entry from argument 32855. Code that looks up the same key in
            // both tables gets different numbers for that key.
            wrapper[AddinLayout.EditConnection(31129)] = 140;
            // From value 141 on, the arguments again match ExitNode entry for entry, so both
            // tables give the same values for these keys.
            wrapper[AddinLayout.EditConnection(32834)] = 141;
            wrapper[AddinLayout.EditConnection(32283)] = 142;
            wrapper[AddinLayout.EditConnection(32760)] = 143;
            wrapper[AddinLayout.EditConnection(32677)] = 144;
            wrapper[AddinLayout.EditConnection(32811)] = 145;
            wrapper[AddinLayout.EditConnection(32890)] = 146;
            wrapper[AddinLayout.EditConnection(32240)] = 147;
            wrapper[AddinLayout.EditConnection(32631)] = 148;
            wrapper[AddinLayout.EditConnection(32022)] = 149;
            wrapper[AddinLayout.EditConnection(31993)] = 150;
            wrapper[AddinLayout.EditConnection(32352)] = 151;
            wrapper[AddinLayout.EditConnection(32587)] = 152;
            wrapper[AddinLayout.EditConnection(32488)] = 153;
            wrapper[AddinLayout.EditConnection(32135)] = 154;
            wrapper[AddinLayout.EditConnection(32707)] = 155;
            wrapper[AddinLayout.EditConnection(32662)] = 156;
            wrapper[AddinLayout.EditConnection(32784)] = 157;
            wrapper[AddinLayout.EditConnection(32204)] = 158;
            wrapper[AddinLayout.EditConnection(32991)] = 159;
            wrapper[AddinLayout.EditConnection(32936)] = 160;
            wrapper[AddinLayout.EditConnection(32949)] = 161;
            wrapper[AddinLayout.EditConnection(33015)] = 162;
            wrapper[AddinLayout.EditConnection(32972)] = 163;
            wrapper[AddinLayout.EditConnection(33004)] = 164;
            wrapper[AddinLayout.EditConnection(32429)] = 165;
            wrapper[AddinLayout.EditConnection(33028)] = 166;
            wrapper[AddinLayout.EditConnection(33100)] = 167;
            wrapper[AddinLayout.EditConnection(33045)] = 168;
            wrapper[AddinLayout.EditConnection(33058)] = 169;
            wrapper[AddinLayout.EditConnection(33081)] = 170;
            wrapper[AddinLayout.EditConnection(33168)] = 171;
            wrapper[AddinLayout.EditConnection(33113)] = 172;
            wrapper[AddinLayout.EditConnection(33126)] = 173;
            wrapper[AddinLayout.EditConnection(33149)] = 174;
            wrapper[AddinLayout.EditConnection(32655)] = 175;
            wrapper[AddinLayout.EditConnection(33181)] = 176;
            wrapper[AddinLayout.EditConnection(33249)] = 177;
            wrapper[AddinLayout.EditConnection(33194)] = 178;
            wrapper[AddinLayout.EditConnection(33207)] = 179;
            wrapper[AddinLayout.EditConnection(33262)] = 180;
            wrapper[AddinLayout.EditConnection(33230)] = 181;
            wrapper[AddinLayout.EditConnection(32873)] = 182;
            wrapper[AddinLayout.EditConnection(32470)] = 183;
            wrapper[AddinLayout.EditConnection(33343)] = 184;
            wrapper[AddinLayout.EditConnection(33288)] = 185;
            wrapper[AddinLayout.EditConnection(33301)] = 186;
            wrapper[AddinLayout.EditConnection(33324)] = 187;
            wrapper[AddinLayout.EditConnection(33356)] = 188;
            wrapper[AddinLayout.EditConnection(32696)] = 189;
            wrapper[AddinLayout.EditConnection(32566)] = 190;
            wrapper[AddinLayout.EditConnection(33456)] = 191;
            wrapper[AddinLayout.EditConnection(33401)] = 192;
            wrapper[AddinLayout.EditConnection(33414)] = 193;
            wrapper[AddinLayout.EditConnection(33480)] = 194;
            wrapper[AddinLayout.EditConnection(33437)] = 195;
            wrapper[AddinLayout.EditConnection(33469)] = 196;
            wrapper[AddinLayout.EditConnection(32513)] = 197;
            wrapper[AddinLayout.EditConnection(33493)] = 198;
            wrapper[AddinLayout.EditConnection(33565)] = 199;
            wrapper[AddinLayout.EditConnection(33510)] = 200;
            wrapper[AddinLayout.EditConnection(33523)] = 201;
            wrapper[AddinLayout.EditConnection(33546)] = 202;
            wrapper[AddinLayout.EditConnection(33633)] = 203;
            wrapper[AddinLayout.EditConnection(33578)] = 204;
            wrapper[AddinLayout.EditConnection(33591)] = 205;
            wrapper[AddinLayout.EditConnection(33614)] = 206;
            wrapper[AddinLayout.EditConnection(32866)] = 207;
            wrapper[AddinLayout.EditConnection(33646)] = 208;
            wrapper[AddinLayout.EditConnection(33714)] = 209;
            wrapper[AddinLayout.EditConnection(33659)] = 210;
            wrapper[AddinLayout.EditConnection(33672)] = 211;
            wrapper[AddinLayout.EditConnection(33727)] = 212;
            wrapper[AddinLayout.EditConnection(33695)] = 213;
            wrapper[AddinLayout.EditConnection(32728)] = 214;
            wrapper[AddinLayout.EditConnection(32548)] = 215;
            wrapper[AddinLayout.EditConnection(33808)] = 216;
            wrapper[AddinLayout.EditConnection(33753)] = 217;
            wrapper[AddinLayout.EditConnection(33766)] = 218;
            wrapper[AddinLayout.EditConnection(33789)] = 219;
            wrapper[AddinLayout.EditConnection(33821)] = 220;
            wrapper[AddinLayout.EditConnection(32773)] = 221;
            // The last entry, 222, matches ExitNode's last entry. The dictionary stays mutable
            // after the method returns, so other code using the field can still add or change
            // entries.
            wrapper[AddinLayout.EditConnection(33834)] = 222;
        }
    }
}
