/*
 * Builds two lookup tables, each from string keys to integer positions, and stores them in the
 * static fields optionsList and variable. Each key is the string that ToolbarType.UnregisterClient
 * returns for an integer argument, and each value is the position of that entry in the written
 * sequence, counting up from 0 to 222. ClearLine fills optionsList and SaveTreeNode fills
 * variable, using the same sequence of arguments and values. Each method replaces its field with a
 * new dictionary on every call. Assignments go through the dictionary indexer, so a repeated key
 * keeps the value from its last occurrence.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class TextFileSettings : BitmapConverter
	{
        /// <summary>
        /// Rebuilds optionsList from nothing, so any entries added before are lost once the new
        /// dictionary is in the field. It takes no input and returns nothing. Its only effect is
        /// the field assignment and the 223 indexer writes. Each write calls
        /// ToolbarType.UnregisterClient once, so one call makes 223 such calls, in the order
        /// written. A lookup elsewhere with a key from the same call gets back that entry's
        /// position in this list, for example 0 for the first line and 222 for the last.
        /// </summary>
        private static void ClearLine()
        {
            // The field points at the new, empty dictionary before any entry is added, so code
            // that reads optionsList while this method runs sees only the entries written so far.
            // Code that kept a reference to the previous dictionary keeps the old contents. The
            // dictionary uses the default string comparer, so keys match by exact, case-sensitive
            // ordinal equality.
            optionsList = new Dictionary<string, int>();
            // The indexer setter adds a key that is not yet present and replaces the value of one
            // that is, unlike Add, which would throw on a duplicate. If UnregisterClient ever
            // returned null here, the indexer would throw ArgumentNullException and leave
            // optionsList partly filled. This first entry gets value 0, and the values after it
            // rise by one per line.
            optionsList[ToolbarType.UnregisterClient(30922)] = 0;
            optionsList[ToolbarType.UnregisterClient(30933)] = 1;
            // Argument 31129 comes up again further down with value 140. If UnregisterClient
            // returns equal strings for equal arguments, that later write replaces this 13, and
            // looking up this key after the method ends gives 140, not 13.
            optionsList[ToolbarType.UnregisterClient(30946)] = 2;
            optionsList[ToolbarType.UnregisterClient(30963)] = 3;
            optionsList[ToolbarType.UnregisterClient(30984)] = 4;
            optionsList[ToolbarType.UnregisterClient(30997)] = 5;
            optionsList[ToolbarType.UnregisterClient(31012)] = 6;
            optionsList[ToolbarType.UnregisterClient(31807)] = 7;
            optionsList[ToolbarType.UnregisterClient(31052)] = 8;
            optionsList[ToolbarType.UnregisterClient(31071)] = 9;
            optionsList[ToolbarType.UnregisterClient(31092)] = 10;
            optionsList[ToolbarType.UnregisterClient(31109)] = 11;
            optionsList[ToolbarType.UnregisterClient(31118)] = 12;
            optionsList[ToolbarType.UnregisterClient(31129)] = 13;
            optionsList[ToolbarType.UnregisterClient(31142)] = 14;
            optionsList[ToolbarType.UnregisterClient(31155)] = 15;
            optionsList[ToolbarType.UnregisterClient(31166)] = 16;
            optionsList[ToolbarType.UnregisterClient(31175)] = 17;
            optionsList[ToolbarType.UnregisterClient(31182)] = 18;
            optionsList[ToolbarType.UnregisterClient(31189)] = 19;
            optionsList[ToolbarType.UnregisterClient(31200)] = 20;
            optionsList[ToolbarType.UnregisterClient(31209)] = 21;
            optionsList[ToolbarType.UnregisterClient(31218)] = 22;
            optionsList[ToolbarType.UnregisterClient(31225)] = 23;
            optionsList[ToolbarType.UnregisterClient(31236)] = 24;
            optionsList[ToolbarType.UnregisterClient(31247)] = 25;
            optionsList[ToolbarType.UnregisterClient(31256)] = 26;
            optionsList[ToolbarType.UnregisterClient(31267)] = 27;
            optionsList[ToolbarType.UnregisterClient(31286)] = 28;
            optionsList[ToolbarType.UnregisterClient(31295)] = 29;
            optionsList[ToolbarType.UnregisterClient(31306)] = 30;
            optionsList[ToolbarType.UnregisterClient(31321)] = 31;
            optionsList[ToolbarType.UnregisterClient(31338)] = 32;
            optionsList[ToolbarType.UnregisterClient(31343)] = 33;
            optionsList[ToolbarType.UnregisterClient(31346)] = 34;
            optionsList[ToolbarType.UnregisterClient(31349)] = 35;
            optionsList[ToolbarType.UnregisterClient(31352)] = 36;
            optionsList[ToolbarType.UnregisterClient(31355)] = 37;
            optionsList[ToolbarType.UnregisterClient(31358)] = 38;
            optionsList[ToolbarType.UnregisterClient(31361)] = 39;
            // This argument is much smaller than its neighbours, but it goes through the same call
            // and indexer as every other line. It takes value 40 because it is the forty-first
            // entry in the sequence.
            optionsList[ToolbarType.UnregisterClient(166)] = 40;
            optionsList[ToolbarType.UnregisterClient(31364)] = 41;
            optionsList[ToolbarType.UnregisterClient(31367)] = 42;
            optionsList[ToolbarType.UnregisterClient(31370)] = 43;
            optionsList[ToolbarType.UnregisterClient(31373)] = 44;
            optionsList[ToolbarType.UnregisterClient(31376)] = 45;
            optionsList[ToolbarType.UnregisterClient(31379)] = 46;
            optionsList[ToolbarType.UnregisterClient(31382)] = 47;
            optionsList[ToolbarType.UnregisterClient(31385)] = 48;
            optionsList[ToolbarType.UnregisterClient(31388)] = 49;
            optionsList[ToolbarType.UnregisterClient(31391)] = 50;
            optionsList[ToolbarType.UnregisterClient(31394)] = 51;
            optionsList[ToolbarType.UnregisterClient(31397)] = 52;
            optionsList[ToolbarType.UnregisterClient(31400)] = 53;
            // Like the entry at value 40, this small argument goes through the same call as the
            // rest. Its value is 54, its position in the sequence.
            optionsList[ToolbarType.UnregisterClient(163)] = 54;
            optionsList[ToolbarType.UnregisterClient(31403)] = 55;
            optionsList[ToolbarType.UnregisterClient(31406)] = 56;
            optionsList[ToolbarType.UnregisterClient(31409)] = 57;
            optionsList[ToolbarType.UnregisterClient(31412)] = 58;
            optionsList[ToolbarType.UnregisterClient(31415)] = 59;
            optionsList[ToolbarType.UnregisterClient(31438)] = 60;
            optionsList[ToolbarType.UnregisterClient(31457)] = 61;
            optionsList[ToolbarType.UnregisterClient(31482)] = 62;
            optionsList[ToolbarType.UnregisterClient(31505)] = 63;
            optionsList[ToolbarType.UnregisterClient(32229)] = 64;
            optionsList[ToolbarType.UnregisterClient(31545)] = 65;
            optionsList[ToolbarType.UnregisterClient(31548)] = 66;
            optionsList[ToolbarType.UnregisterClient(31551)] = 67;
            optionsList[ToolbarType.UnregisterClient(31554)] = 68;
            optionsList[ToolbarType.UnregisterClient(31557)] = 69;
            optionsList[ToolbarType.UnregisterClient(31560)] = 70;
            optionsList[ToolbarType.UnregisterClient(31563)] = 71;
            optionsList[ToolbarType.UnregisterClient(31566)] = 72;
            optionsList[ToolbarType.UnregisterClient(31569)] = 73;
            optionsList[ToolbarType.UnregisterClient(31572)] = 74;
            optionsList[ToolbarType.UnregisterClient(31575)] = 75;
            optionsList[ToolbarType.UnregisterClient(31578)] = 76;
            optionsList[ToolbarType.UnregisterClient(31581)] = 77;
            optionsList[ToolbarType.UnregisterClient(31584)] = 78;
            optionsList[ToolbarType.UnregisterClient(31587)] = 79;
            optionsList[ToolbarType.UnregisterClient(31590)] = 80;
            optionsList[ToolbarType.UnregisterClient(31593)] = 81;
            optionsList[ToolbarType.UnregisterClient(31596)] = 82;
            optionsList[ToolbarType.UnregisterClient(31599)] = 83;
            optionsList[ToolbarType.UnregisterClient(31602)] = 84;
            optionsList[ToolbarType.UnregisterClient(31605)] = 85;
            optionsList[ToolbarType.UnregisterClient(31608)] = 86;
            optionsList[ToolbarType.UnregisterClient(31611)] = 87;
            optionsList[ToolbarType.UnregisterClient(31614)] = 88;
            optionsList[ToolbarType.UnregisterClient(31617)] = 89;
            optionsList[ToolbarType.UnregisterClient(31620)] = 90;
            optionsList[ToolbarType.UnregisterClient(31623)] = 91;
            optionsList[ToolbarType.UnregisterClient(31642)] = 92;
            optionsList[ToolbarType.UnregisterClient(31649)] = 93;
            optionsList[ToolbarType.UnregisterClient(31670)] = 94;
            // Argument 32041 first appears here with value 95. The same argument appears seven
            // times in total, with values 95, 97, 109, 111, 112, 117 and 125. Assuming equal
            // arguments give equal keys, each later write overwrites the one before, so the key
            // ends the method mapped to 125.
            optionsList[ToolbarType.UnregisterClient(32041)] = 95;
            // This entry takes value 96 between the first two 32041 writes. A key that appears
            // only once keeps its own position as its value, whatever its neighbours do.
            optionsList[ToolbarType.UnregisterClient(38015)] = 96;
            // Second write of argument 32041. Under the equal-key assumption it changes that entry
            // from 95 to 97 and does not add to the count of entries.
            optionsList[ToolbarType.UnregisterClient(32041)] = 97;
            optionsList[ToolbarType.UnregisterClient(32054)] = 98;
            optionsList[ToolbarType.UnregisterClient(31762)] = 99;
            optionsList[ToolbarType.UnregisterClient(32083)] = 100;
            optionsList[ToolbarType.UnregisterClient(32164)] = 101;
            optionsList[ToolbarType.UnregisterClient(31961)] = 102;
            optionsList[ToolbarType.UnregisterClient(31974)] = 103;
            optionsList[ToolbarType.UnregisterClient(32251)] = 104;
            optionsList[ToolbarType.UnregisterClient(32181)] = 105;
            optionsList[ToolbarType.UnregisterClient(33275)] = 106;
            optionsList[ToolbarType.UnregisterClient(31882)] = 107;
            optionsList[ToolbarType.UnregisterClient(32483)] = 108;
            // Third write of 32041. Traced so far, the entry has held 95, then 97, and now 109.
            optionsList[ToolbarType.UnregisterClient(32041)] = 109;
            optionsList[ToolbarType.UnregisterClient(33388)] = 110;
            // Fourth and fifth writes of 32041 come back to back here and on the next line.
            // Together they take the entry from 109 to 111 and then to 112, leaving no trace of
            // 111 once the next line runs.
            optionsList[ToolbarType.UnregisterClient(32041)] = 111;
            optionsList[ToolbarType.UnregisterClient(32041)] = 112;
            optionsList[ToolbarType.UnregisterClient(31526)] = 113;
            optionsList[ToolbarType.UnregisterClient(31031)] = 114;
            optionsList[ToolbarType.UnregisterClient(31830)] = 115;
            optionsList[ToolbarType.UnregisterClient(32108)] = 116;
            // Sixth write of 32041 moves its value to 117. Only the last write in the list decides
            // what lookups see after the method returns.
            optionsList[ToolbarType.UnregisterClient(32041)] = 117;
            optionsList[ToolbarType.UnregisterClient(31948)] = 118;
            optionsList[ToolbarType.UnregisterClient(32416)] = 119;
            optionsList[ToolbarType.UnregisterClient(32272)] = 120;
            optionsList[ToolbarType.UnregisterClient(32636)] = 121;
            optionsList[ToolbarType.UnregisterClient(33740)] = 122;
            optionsList[ToolbarType.UnregisterClient(31909)] = 123;
            optionsList[ToolbarType.UnregisterClient(32561)] = 124;
            // Seventh and last write of 32041, so its final value is 125. The values 95, 97, 109,
            // 111, 112 and 117 then belong to no key unless other arguments give the same string
            // as this one.
            optionsList[ToolbarType.UnregisterClient(32041)] = 125;
            optionsList[ToolbarType.UnregisterClient(33853)] = 126;
            optionsList[ToolbarType.UnregisterClient(33369)] = 127;
            optionsList[ToolbarType.UnregisterClient(31691)] = 128;
            optionsList[ToolbarType.UnregisterClient(31712)] = 129;
            optionsList[ToolbarType.UnregisterClient(31721)] = 130;
            optionsList[ToolbarType.UnregisterClient(31790)] = 131;
            optionsList[ToolbarType.UnregisterClient(31755)] = 132;
            optionsList[ToolbarType.UnregisterClient(32741)] = 133;
            optionsList[ToolbarType.UnregisterClient(31775)] = 134;
            optionsList[ToolbarType.UnregisterClient(32326)] = 135;
            optionsList[ToolbarType.UnregisterClient(32917)] = 136;
            optionsList[ToolbarType.UnregisterClient(32434)] = 137;
            optionsList[ToolbarType.UnregisterClient(31855)] = 138;
            optionsList[ToolbarType.UnregisterClient(32610)] = 139;
            // Second write of argument 31129, which first took value 13. Under the equal-key
            // assumption this sets it to 140, so no key keeps value 13 from that pair.
            optionsList[ToolbarType.UnregisterClient(31129)] = 140;
            optionsList[ToolbarType.UnregisterClient(32834)] = 141;
            optionsList[ToolbarType.UnregisterClient(32283)] = 142;
            optionsList[ToolbarType.UnregisterClient(32760)] = 143;
            optionsList[ToolbarType.UnregisterClient(32677)] = 144;
            optionsList[ToolbarType.UnregisterClient(32811)] = 145;
            optionsList[ToolbarType.UnregisterClient(32890)] = 146;
            optionsList[ToolbarType.UnregisterClient(32240)] = 147;
            optionsList[ToolbarType.UnregisterClient(32631)] = 148;
            optionsList[ToolbarType.UnregisterClient(32022)] = 149;
            optionsList[ToolbarType.UnregisterClient(31993)] = 150;
            optionsList[ToolbarType.UnregisterClient(32352)] = 151;
            optionsList[ToolbarType.UnregisterClient(32587)] = 152;
            optionsList[ToolbarType.UnregisterClient(32488)] = 153;
            optionsList[ToolbarType.UnregisterClient(32135)] = 154;
            optionsList[ToolbarType.UnregisterClient(32707)] = 155;
            optionsList[ToolbarType.UnregisterClient(32662)] = 156;
            optionsList[ToolbarType.UnregisterClient(32784)] = 157;
            optionsList[ToolbarType.UnregisterClient(32204)] = 158;
            optionsList[ToolbarType.UnregisterClient(32991)] = 159;
            optionsList[ToolbarType.UnregisterClient(32936)] = 160;
            optionsList[ToolbarType.UnregisterClient(32949)] = 161;
            optionsList[ToolbarType.UnregisterClient(33015)] = 162;
            optionsList[ToolbarType.UnregisterClient(32972)] = 163;
            optionsList[ToolbarType.UnregisterClient(33004)] = 164;
            optionsList[ToolbarType.UnregisterClient(32429)] = 165;
            optionsList[ToolbarType.UnregisterClient(33028)] = 166;
            optionsList[ToolbarType.UnregisterClient(33100)] = 167;
            optionsList[ToolbarType.UnregisterClient(33045)] = 168;
            optionsList[ToolbarType.UnregisterClient(33058)] = 169;
            optionsList[ToolbarType.UnregisterClient(33081)] = 170;
            optionsList[ToolbarType.UnregisterClient(33168)] = 171;
            optionsList[ToolbarType.UnregisterClient(33113)] = 172;
            optionsList[ToolbarType.UnregisterClient(33126)] = 173;
            optionsList[ToolbarType.UnregisterClient(33149)] = 174;
            optionsList[ToolbarType.UnregisterClient(32655)] = 175;
            optionsList[ToolbarType.UnregisterClient(33181)] = 176;
            optionsList[ToolbarType.UnregisterClient(33249)] = 177;
            optionsList[ToolbarType.UnregisterClient(33194)] = 178;
            optionsList[ToolbarType.UnregisterClient(33207)] = 179;
            optionsList[ToolbarType.UnregisterClient(33262)] = 180;
            optionsList[ToolbarType.UnregisterClient(33230)] = 181;
            optionsList[ToolbarType.UnregisterClient(32873)] = 182;
            optionsList[ToolbarType.UnregisterClient(32470)] = 183;
            optionsList[ToolbarType.UnregisterClient(33343)] = 184;
            optionsList[ToolbarType.UnregisterClient(33288)] = 185;
            optionsList[ToolbarType.UnregisterClient(33301)] = 186;
            optionsList[ToolbarType.UnregisterClient(33324)] = 187;
            optionsList[ToolbarType.UnregisterClient(33356)] = 188;
            optionsList[ToolbarType.UnregisterClient(32696)] = 189;
            optionsList[ToolbarType.UnregisterClient(32566)] = 190;
            optionsList[ToolbarType.UnregisterClient(33456)] = 191;
            optionsList[ToolbarType.UnregisterClient(33401)] = 192;
            optionsList[ToolbarType.UnregisterClient(33414)] = 193;
            optionsList[ToolbarType.UnregisterClient(33480)] = 194;
            optionsList[ToolbarType.UnregisterClient(33437)] = 195;
            optionsList[ToolbarType.UnregisterClient(33469)] = 196;
            optionsList[ToolbarType.UnregisterClient(32513)] = 197;
            optionsList[ToolbarType.UnregisterClient(33493)] = 198;
            optionsList[ToolbarType.UnregisterClient(33565)] = 199;
            optionsList[ToolbarType.UnregisterClient(33510)] = 200;
            optionsList[ToolbarType.UnregisterClient(33523)] = 201;
            optionsList[ToolbarType.UnregisterClient(33546)] = 202;
            optionsList[ToolbarType.UnregisterClient(33633)] = 203;
            optionsList[ToolbarType.UnregisterClient(33578)] = 204;
            optionsList[ToolbarType.UnregisterClient(33591)] = 205;
            optionsList[ToolbarType.UnregisterClient(33614)] = 206;
            optionsList[ToolbarType.UnregisterClient(32866)] = 207;
            optionsList[ToolbarType.UnregisterClient(33646)] = 208;
            optionsList[ToolbarType.UnregisterClient(33714)] = 209;
            optionsList[ToolbarType.UnregisterClient(33659)] = 210;
            optionsList[ToolbarType.UnregisterClient(33672)] = 211;
            optionsList[ToolbarType.UnregisterClient(33727)] = 212;
            optionsList[ToolbarType.UnregisterClient(33695)] = 213;
            optionsList[ToolbarType.UnregisterClient(32728)] = 214;
            optionsList[ToolbarType.UnregisterClient(32548)] = 215;
            optionsList[ToolbarType.UnregisterClient(33808)] = 216;
            optionsList[ToolbarType.UnregisterClient(33753)] = 217;
            optionsList[ToolbarType.UnregisterClient(33766)] = 218;
            optionsList[ToolbarType.UnregisterClient(33789)] = 219;
            optionsList[ToolbarType.UnregisterClient(33821)] = 220;
            optionsList[ToolbarType.UnregisterClient(32773)] = 221;
            // Last entry, value 222. There are 223 writes, so the dictionary holds at most 223
            // keys. With 32041 written seven times and 31129 twice, equal keys for equal arguments
            // bring that down to at most 216: 223 minus 6 minus 1. Other arguments that give the
            // same string would lower it further.
            optionsList[ToolbarType.UnregisterClient(33834)] = 222;
        }

        /// <summary>
        /// Builds the same table as ClearLine, with the same arguments in the same order and the
        /// same values, but stores it in variable instead. The two methods each create their own
        /// dictionary, so an entry changed in one field later does not show up in the other.
        /// Calling only one of them leaves the other field as it was. Repeated calls rebuild from
        /// empty each time, so the result does not depend on how many times it ran before.
        /// </summary>
        private static void SaveTreeNode()
        {
            // As in ClearLine, the field points at the new empty dictionary before filling starts.
            // Code that reads variable during the fill sees a partial table, and code that holds
            // the old instance keeps its old contents.
            variable = new Dictionary<string, int>();
			// Key from argument 30922 gets value 0, the same as in optionsList. The indexer
			// overwrites and does not throw on a repeated key. It would throw on a null key, which
			// would stop the fill partway.
			variable[ToolbarType.UnregisterClient(30922)] = 0;
			variable[ToolbarType.UnregisterClient(30933)] = 1;
			variable[ToolbarType.UnregisterClient(30946)] = 2;
			variable[ToolbarType.UnregisterClient(30963)] = 3;
			variable[ToolbarType.UnregisterClient(30984)] = 4;
			variable[ToolbarType.UnregisterClient(30997)] = 5;
			variable[ToolbarType.UnregisterClient(31012)] = 6;
			variable[ToolbarType.UnregisterClient(31807)] = 7;
			variable[ToolbarType.UnregisterClient(31052)] = 8;
			variable[ToolbarType.UnregisterClient(31071)] = 9;
			variable[ToolbarType.UnregisterClient(31092)] = 10;
			variable[ToolbarType.UnregisterClient(31109)] = 11;
			variable[ToolbarType.UnregisterClient(31118)] = 12;
			// Argument 31129 appears here with value 13 and again later with 140. If equal
			// arguments give equal strings, this key ends at 140 in variable, as it does in
			// optionsList.
			variable[ToolbarType.UnregisterClient(31129)] = 13;
			variable[ToolbarType.UnregisterClient(31142)] = 14;
			variable[ToolbarType.UnregisterClient(31155)] = 15;
			variable[ToolbarType.UnregisterClient(31166)] = 16;
			variable[ToolbarType.UnregisterClient(31175)] = 17;
			variable[ToolbarType.UnregisterClient(31182)] = 18;
			variable[ToolbarType.UnregisterClient(31189)] = 19;
			variable[ToolbarType.UnregisterClient(31200)] = 20;
			variable[ToolbarType.UnregisterClient(31209)] = 21;
			variable[ToolbarType.UnregisterClient(31218)] = 22;
			variable[ToolbarType.UnregisterClient(31225)] = 23;
			variable[ToolbarType.UnregisterClient(31236)] = 24;
			variable[ToolbarType.UnregisterClient(31247)] = 25;
			variable[ToolbarType.UnregisterClient(31256)] = 26;
			variable[ToolbarType.UnregisterClient(31267)] = 27;
			variable[ToolbarType.UnregisterClient(31286)] = 28;
			variable[ToolbarType.UnregisterClient(31295)] = 29;
			variable[ToolbarType.UnregisterClient(31306)] = 30;
			variable[ToolbarType.UnregisterClient(31321)] = 31;
			variable[ToolbarType.UnregisterClient(31338)] = 32;
			variable[ToolbarType.UnregisterClient(31343)] = 33;
			variable[ToolbarType.UnregisterClient(31346)] = 34;
			variable[ToolbarType.UnregisterClient(31349)] = 35;
			variable[ToolbarType.UnregisterClient(31352)] = 36;
			variable[ToolbarType.UnregisterClient(31355)] = 37;
			variable[ToolbarType.UnregisterClient(31358)] = 38;
			variable[ToolbarType.UnregisterClient(31361)] = 39;
			// Small argument, same call, value 40 from its position. It lines up with the matching
			// entry in ClearLine, so both tables agree on this key.
			variable[ToolbarType.UnregisterClient(166)] = 40;
			variable[ToolbarType.UnregisterClient(31364)] = 41;
			variable[ToolbarType.UnregisterClient(31367)] = 42;
			variable[ToolbarType.UnregisterClient(31370)] = 43;
			variable[ToolbarType.UnregisterClient(31373)] = 44;
			variable[ToolbarType.UnregisterClient(31376)] = 45;
			variable[ToolbarType.UnregisterClient(31379)] = 46;
			variable[ToolbarType.UnregisterClient(31382)] = 47;
			variable[ToolbarType.UnregisterClient(31385)] = 48;
			variable[ToolbarType.UnregisterClient(31388)] = 49;
			variable[ToolbarType.UnregisterClient(31391)] = 50;
			variable[ToolbarType.UnregisterClient(31394)] = 51;
			variable[ToolbarType.UnregisterClient(31397)] = 52;
			variable[ToolbarType.UnregisterClient(31400)] = 53;
			variable[ToolbarType.UnregisterClient(163)] = 54;
			variable[ToolbarType.UnregisterClient(31403)] = 55;
			variable[ToolbarType.UnregisterClient(31406)] = 56;
			variable[ToolbarType.UnregisterClient(31409)] = 57;
			variable[ToolbarType.UnregisterClient(31412)] = 58;
			variable[ToolbarType.UnregisterClient(31415)] = 59;
			variable[ToolbarType.UnregisterClient(31438)] = 60;
			variable[ToolbarType.UnregisterClient(31457)] = 61;
			variable[ToolbarType.UnregisterClient(31482)] = 62;
			variable[ToolbarType.UnregisterClient(31505)] = 63;
			variable[ToolbarType.UnregisterClient(32229)] = 64;
			variable[ToolbarType.UnregisterClient(31545)] = 65;
			variable[ToolbarType.UnregisterClient(31548)] = 66;
			variable[ToolbarType.UnregisterClient(31551)] = 67;
			variable[ToolbarType.UnregisterClient(31554)] = 68;
			variable[ToolbarType.UnregisterClient(31557)] = 69;
			variable[ToolbarType.UnregisterClient(31560)] = 70;
			variable[ToolbarType.UnregisterClient(31563)] = 71;
			variable[ToolbarType.UnregisterClient(31566)] = 72;
			variable[ToolbarType.UnregisterClient(31569)] = 73;
			variable[ToolbarType.UnregisterClient(31572)] = 74;
			variable[ToolbarType.UnregisterClient(31575)] = 75;
			variable[ToolbarType.UnregisterClient(31578)] = 76;
			variable[ToolbarType.UnregisterClient(31581)] = 77;
			variable[ToolbarType.UnregisterClient(31584)] = 78;
			variable[ToolbarType.UnregisterClient(31587)] = 79;
			variable[ToolbarType.UnregisterClient(31590)] = 80;
			variable[ToolbarType.UnregisterClient(31593)] = 81;
			variable[ToolbarType.UnregisterClient(31596)] = 82;
			variable[ToolbarType.UnregisterClient(31599)] = 83;
			variable[ToolbarType.UnregisterClient(31602)] = 84;
			variable[ToolbarType.UnregisterClient(31605)] = 85;
			variable[ToolbarType.UnregisterClient(31608)] = 86;
			variable[ToolbarType.UnregisterClient(31611)] = 87;
			variable[ToolbarType.UnregisterClient(31614)] = 88;
			variable[ToolbarType.UnregisterClient(31617)] = 89;
			variable[ToolbarType.UnregisterClient(31620)] = 90;
			variable[ToolbarType.UnregisterClient(31623)] = 91;
			variable[ToolbarType.UnregisterClient(31642)] = 92;
			variable[ToolbarType.UnregisterClient(31649)] = 93;
			variable[ToolbarType.UnregisterClient(31670)] = 94;
			// First of seven writes of argument 32041 in this table. It starts at 95 and goes
			// through 97, 109, 111, 112 and 117, and it ends at 125 once the equal-key assumption
			// holds.
			variable[ToolbarType.UnregisterClient(32041)] = 95;
			variable[ToolbarType.UnregisterClient(38015)] = 96;
			// Second write of 32041 changes its value from 95 to 97 and adds no new key.
			variable[ToolbarType.UnregisterClient(32041)] = 97;
			variable[ToolbarType.UnregisterClient(32054)] = 98;
			variable[ToolbarType.UnregisterClient(31762)] = 99;
			variable[ToolbarType.UnregisterClient(32083)] = 100;
			variable[ToolbarType.UnregisterClient(32164)] = 101;
			variable[ToolbarType.UnregisterClient(31961)] = 102;
			variable[ToolbarType.UnregisterClient(31974)] = 103;
			variable[ToolbarType.UnregisterClient(32251)] = 104;
			variable[ToolbarType.UnregisterClient(32181)] = 105;
			variable[ToolbarType.UnregisterClient(33275)] = 106;
			variable[ToolbarType.UnregisterClient(31882)] = 107;
			variable[ToolbarType.UnregisterClient(32483)] = 108;
			// Third write of 32041, value 109. The overwrite pattern matches optionsList line for
			// line, so both tables end with the same value for this key.
			variable[ToolbarType.UnregisterClient(32041)] = 109;
			variable[ToolbarType.UnregisterClient(33388)] = 110;
			// Fourth and fifth writes of 32041, here and on the next line, take the entry to 111
			// and then at once to 112.
			variable[ToolbarType.UnregisterClient(32041)] = 111;
			variable[ToolbarType.UnregisterClient(32041)] = 112;
			variable[ToolbarType.UnregisterClient(31526)] = 113;
			variable[ToolbarType.UnregisterClient(31031)] = 114;
			variable[ToolbarType.UnregisterClient(31830)] = 115;
			variable[ToolbarType.UnregisterClient(32108)] = 116;
			// Sixth write of 32041 sets 117. One more write comes further down.
			variable[ToolbarType.UnregisterClient(32041)] = 117;
			variable[ToolbarType.UnregisterClient(31948)] = 118;
			variable[ToolbarType.UnregisterClient(32416)] = 119;
			variable[ToolbarType.UnregisterClient(32272)] = 120;
			variable[ToolbarType.UnregisterClient(32636)] = 121;
			variable[ToolbarType.UnregisterClient(33740)] = 122;
			variable[ToolbarType.UnregisterClient(31909)] = 123;
			variable[ToolbarType.UnregisterClient(32561)] = 124;
			// Last write of 32041, so lookups of its key in variable return 125 after the method
			// ends.
			variable[ToolbarType.UnregisterClient(32041)] = 125;
			variable[ToolbarType.UnregisterClient(33853)] = 126;
			variable[ToolbarType.UnregisterClient(33369)] = 127;
			variable[ToolbarType.UnregisterClient(31691)] = 128;
			variable[ToolbarType.UnregisterClient(31712)] = 129;
			variable[ToolbarType.UnregisterClient(31721)] = 130;
			variable[ToolbarType.UnregisterClient(31790)] = 131;
			variable[ToolbarType.UnregisterClient(31755)] = 132;
			variable[ToolbarType.UnregisterClient(32741)] = 133;
			variable[ToolbarType.UnregisterClient(31775)] = 134;
			variable[ToolbarType.UnregisterClient(32326)] = 135;
			variable[ToolbarType.UnregisterClient(32917)] = 136;
			variable[ToolbarType.UnregisterClient(32434)] = 137;
			variable[ToolbarType.UnregisterClient(31855)] = 138;
			variable[ToolbarType.UnregisterClient(32610)] = 139;
			// Second write of argument 31129 replaces 13 with 140, matching the same step in
			// ClearLine.
			variable[ToolbarType.UnregisterClient(31129)] = 140;
			variable[ToolbarType.UnregisterClient(32834)] = 141;
			variable[ToolbarType.UnregisterClient(32283)] = 142;
			variable[ToolbarType.UnregisterClient(32760)] = 143;
			variable[ToolbarType.UnregisterClient(32677)] = 144;
			variable[ToolbarType.UnregisterClient(32811)] = 145;
			variable[ToolbarType.UnregisterClient(32890)] = 146;
			variable[ToolbarType.UnregisterClient(32240)] = 147;
			variable[ToolbarType.UnregisterClient(32631)] = 148;
			variable[ToolbarType.UnregisterClient(32022)] = 149;
			variable[ToolbarType.UnregisterClient(31993)] = 150;
			variable[ToolbarType.UnregisterClient(32352)] = 151;
			variable[ToolbarType.UnregisterClient(32587)] = 152;
			variable[ToolbarType.UnregisterClient(32488)] = 153;
			variable[ToolbarType.UnregisterClient(32135)] = 154;
			variable[ToolbarType.UnregisterClient(32707)] = 155;
			variable[ToolbarType.UnregisterClient(32662)] = 156;
			variable[ToolbarType.UnregisterClient(32784)] = 157;
			variable[ToolbarType.UnregisterClient(32204)] = 158;
			variable[ToolbarType.UnregisterClient(32991)] = 159;
			variable[ToolbarType.UnregisterClient(32936)] = 160;
			variable[ToolbarType.UnregisterClient(32949)] = 161;
			variable[ToolbarType.UnregisterClient(33015)] = 162;
			variable[ToolbarType.UnregisterClient(32972)] = 163;
			variable[ToolbarType.UnregisterClient(33004)] = 164;
			variable[ToolbarType.UnregisterClient(32429)] = 165;
			variable[ToolbarType.UnregisterClient(33028)] = 166;
			variable[ToolbarType.UnregisterClient(33100)] = 167;
			variable[ToolbarType.UnregisterClient(33045)] = 168;
			variable[ToolbarType.UnregisterClient(33058)] = 169;
			variable[ToolbarType.UnregisterClient(33081)] = 170;
			variable[ToolbarType.UnregisterClient(33168)] = 171;
			variable[ToolbarType.UnregisterClient(33113)] = 172;
			variable[ToolbarType.UnregisterClient(33126)] = 173;
			variable[ToolbarType.UnregisterClient(33149)] = 174;
			variable[ToolbarType.UnregisterClient(32655)] = 175;
			variable[ToolbarType.UnregisterClient(33181)] = 176;
			variable[ToolbarType.UnregisterClient(33249)] = 177;
			variable[ToolbarType.UnregisterClient(33194)] = 178;
			variable[ToolbarType.UnregisterClient(33207)] = 179;
			variable[ToolbarType.UnregisterClient(33262)] = 180;
			variable[ToolbarType.UnregisterClient(33230)] = 181;
			variable[ToolbarType.UnregisterClient(32873)] = 182;
			variable[ToolbarType.UnregisterClient(32470)] = 183;
			variable[ToolbarType.UnregisterClient(33343)] = 184;
			variable[ToolbarType.UnregisterClient(33288)] = 185;
			variable[ToolbarType.UnregisterClient(33301)] = 186;
			variable[ToolbarType.UnregisterClient(33324)] = 187;
			variable[ToolbarType.UnregisterClient(33356)] = 188;
			variable[ToolbarType.UnregisterClient(32696)] = 189;
			variable[ToolbarType.UnregisterClient(32566)] = 190;
			variable[ToolbarType.UnregisterClient(33456)] = 191;
			variable[ToolbarType.UnregisterClient(33401)] = 192;
			variable[ToolbarType.UnregisterClient(33414)] = 193;
			variable[ToolbarType.UnregisterClient(33480)] = 194;
			variable[ToolbarType.UnregisterClient(33437)] = 195;
			variable[ToolbarType.UnregisterClient(33469)] = 196;
			variable[ToolbarType.UnregisterClient(32513)] = 197;
			variable[ToolbarType.UnregisterClient(33493)] = 198;
			variable[ToolbarType.UnregisterClient(33565)] = 199;
			variable[ToolbarType.UnregisterClient(33510)] = 200;
			variable[ToolbarType.UnregisterClient(33523)] = 201;
			variable[ToolbarType.UnregisterClient(33546)] = 202;
			variable[ToolbarType.UnregisterClient(33633)] = 203;
			variable[ToolbarType.UnregisterClient(33578)] = 204;
			variable[ToolbarType.UnregisterClient(33591)] = 205;
			variable[ToolbarType.UnregisterClient(33614)] = 206;
			variable[ToolbarType.UnregisterClient(32866)] = 207;
			variable[ToolbarType.UnregisterClient(33646)] = 208;
			variable[ToolbarType.UnregisterClient(33714)] = 209;
			variable[ToolbarType.UnregisterClient(33659)] = 210;
			variable[ToolbarType.UnregisterClient(33672)] = 211;
			variable[ToolbarType.UnregisterClient(33727)] = 212;
			variable[ToolbarType.UnregisterClient(33695)] = 213;
			variable[ToolbarType.UnregisterClient(32728)] = 214;
			variable[ToolbarType.UnregisterClient(32548)] = 215;
			variable[ToolbarType.UnregisterClient(33808)] = 216;
			variable[ToolbarType.UnregisterClient(33753)] = 217;
			variable[ToolbarType.UnregisterClient(33766)] = 218;
			variable[ToolbarType.UnregisterClient(33789)] = 219;
			variable[ToolbarType.UnregisterClient(33821)] = 220;
			variable[ToolbarType.UnregisterClient(32773)] = 221;
			// Final entry, value 222. The table has at most 223 keys, and at most 216 given the
			// repeated 32041 and 31129 arguments and equal strings for equal arguments. After this
			// line, variable holds the finished table.
			variable[ToolbarType.UnregisterClient(33834)] = 222;
        }
	}
}
