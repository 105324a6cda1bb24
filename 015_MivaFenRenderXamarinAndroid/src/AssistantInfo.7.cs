/*
 * Builds a static lookup table that maps strings to small integers from 0 to 222. Each key comes
 * from StoreLoader.SelectSymbol with a numeric argument, and each value is written in rising
 * order, one per line. CheckXmlFile is the only code here that writes the shared field
 * handlerHandle, and it replaces the whole table on every call. Any code that reads handlerHandle
 * needs CheckXmlFile to have run first, because the field is null until then. The table keeps no
 * record of which argument produced a key, so only the resulting string counts at lookup time.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class AssistantInfo : Menu
    {
        /// <summary>
        /// Shared by all instances because it is static. It holds null until CheckXmlFile assigns
        /// it, and after that it holds one entry per distinct key string. It uses the default
        /// string comparer, so lookups are ordinal and case-sensitive: a key differing only in
        /// letter case does not match. Nothing shown here removes entries, so the table changes
        /// only when CheckXmlFile builds a new one.
        /// </summary>
        private static Dictionary<string, int> handlerHandle;

        /// <summary>
        /// Fills handlerHandle in one pass of indexer assignments and returns nothing. Each line
        /// sets the entry for one key string. The indexer adds the key if it is missing and
        /// overwrites the value if it is present, so a repeated key never throws, and the number
        /// assigned last for that string is the one that stays. Keys are not checked before
        /// storing. A null key would make the indexer throw ArgumentNullException, and any entries
        /// already written would stay in the new dictionary.
        /// </summary>
        private static void CheckXmlFile()
        {
            // A fresh dictionary is made before any entry is written, so a second call starts from
            // empty instead of merging with old entries. Code that kept a reference to the earlier
            // dictionary still sees that earlier object. Assignments through the static field only
            // reach the new one.
            handlerHandle = new Dictionary<string, int>();
            // Values start at 0 here and rise by one per line down to 222, for 223 assignments in
            // all. The argument passed to SelectSymbol has no fixed relation to the value. For
            // example, 30922 maps to 0, while 31807 further down maps to 7.
            handlerHandle[StoreLoader.SelectSymbol(30922)] = 0;
            handlerHandle[StoreLoader.SelectSymbol(30933)] = 1;
            handlerHandle[StoreLoader.SelectSymbol(30946)] = 2;
            handlerHandle[StoreLoader.SelectSymbol(30963)] = 3;
            handlerHandle[StoreLoader.SelectSymbol(30984)] = 4;
            handlerHandle[StoreLoader.SelectSymbol(30997)] = 5;
            handlerHandle[StoreLoader.SelectSymbol(31012)] = 6;
            handlerHandle[StoreLoader.SelectSymbol(31807)] = 7;
            handlerHandle[StoreLoader.SelectSymbol(31052)] = 8;
            handlerHandle[StoreLoader.SelectSymbol(31071)] = 9;
            handlerHandle[StoreLoader.SelectSymbol(31092)] = 10;
            handlerHandle[StoreLoader.SelectSymbol(31109)] = 11;
            handlerHandle[StoreLoader.SelectSymbol(31118)] = 12;
            // The argument 31129 is passed again further down with value 140. If SelectSymbol
            // gives the same string for the same argument, that later line overwrites this entry,
            // and the key ends up holding 140, not 13.
            handlerHandle[StoreLoader.SelectSymbol(31129)] = 13;
            handlerHandle[StoreLoader.SelectSymbol(31142)] = 14;
            handlerHandle[StoreLoader.SelectSymbol(31155)] = 15;
            handlerHandle[StoreLoader.SelectSymbol(31166)] = 16;
            handlerHandle[StoreLoader.SelectSymbol(31175)] = 17;
            handlerHandle[StoreLoader.SelectSymbol(31182)] = 18;
            handlerHandle[StoreLoader.SelectSymbol(31189)] = 19;
            handlerHandle[StoreLoader.SelectSymbol(31200)] = 20;
            handlerHandle[StoreLoader.SelectSymbol(31209)] = 21;
            handlerHandle[StoreLoader.SelectSymbol(31218)] = 22;
            handlerHandle[StoreLoader.SelectSymbol(31225)] = 23;
            handlerHandle[StoreLoader.SelectSymbol(31236)] = 24;
            handlerHandle[StoreLoader.SelectSymbol(31247)] = 25;
            handlerHandle[StoreLoader.SelectSymbol(31256)] = 26;
            handlerHandle[StoreLoader.SelectSymbol(31267)] = 27;
            handlerHandle[StoreLoader.SelectSymbol(31286)] = 28;
            handlerHandle[StoreLoader.SelectSymbol(31295)] = 29;
            handlerHandle[StoreLoader.SelectSymbol(31306)] = 30;
            handlerHandle[StoreLoader.SelectSymbol(31321)] = 31;
            handlerHandle[StoreLoader.SelectSymbol(31338)] = 32;
            handlerHandle[StoreLoader.SelectSymbol(31343)] = 33;
            handlerHandle[StoreLoader.SelectSymbol(31346)] = 34;
            handlerHandle[StoreLoader.SelectSymbol(31349)] = 35;
            handlerHandle[StoreLoader.SelectSymbol(31352)] = 36;
            handlerHandle[StoreLoader.SelectSymbol(31355)] = 37;
            handlerHandle[StoreLoader.SelectSymbol(31358)] = 38;
            handlerHandle[StoreLoader.SelectSymbol(31361)] = 39;
            // The arguments here and at value 54 (166 and 163) are far below the roughly 30900 to
            // 38015 range used elsewhere. They are still handled like every other key, so only the
            // string SelectSymbol returns matters.
            handlerHandle[StoreLoader.SelectSymbol(166)] = 40;
            handlerHandle[StoreLoader.SelectSymbol(31364)] = 41;
            handlerHandle[StoreLoader.SelectSymbol(31367)] = 42;
            handlerHandle[StoreLoader.SelectSymbol(31370)] = 43;
            handlerHandle[StoreLoader.SelectSymbol(31373)] = 44;
            handlerHandle[StoreLoader.SelectSymbol(31376)] = 45;
            handlerHandle[StoreLoader.SelectSymbol(31379)] = 46;
            handlerHandle[StoreLoader.SelectSymbol(31382)] = 47;
            handlerHandle[StoreLoader.SelectSymbol(31385)] = 48;
            handlerHandle[StoreLoader.SelectSymbol(31388)] = 49;
            handlerHandle[StoreLoader.SelectSymbol(31391)] = 50;
            handlerHandle[StoreLoader.SelectSymbol(31394)] = 51;
            handlerHandle[StoreLoader.SelectSymbol(31397)] = 52;
            handlerHandle[StoreLoader.SelectSymbol(31400)] = 53;
            handlerHandle[StoreLoader.SelectSymbol(163)] = 54;
            handlerHandle[StoreLoader.SelectSymbol(31403)] = 55;
            handlerHandle[StoreLoader.SelectSymbol(31406)] = 56;
            handlerHandle[StoreLoader.SelectSymbol(31409)] = 57;
            handlerHandle[StoreLoader.SelectSymbol(31412)] = 58;
            handlerHandle[StoreLoader.SelectSymbol(31415)] = 59;
            handlerHandle[StoreLoader.SelectSymbol(31438)] = 60;
            handlerHandle[StoreLoader.SelectSymbol(31457)] = 61;
            handlerHandle[StoreLoader.SelectSymbol(31482)] = 62;
            handlerHandle[StoreLoader.SelectSymbol(31505)] = 63;
            // From here on the arguments no longer rise steadily line by line; 32229 comes between
            // 31505 and 31545. Value order follows line order, not argument order, so moving a
            // line also changes which number its key receives.
            handlerHandle[StoreLoader.SelectSymbol(32229)] = 64;
            handlerHandle[StoreLoader.SelectSymbol(31545)] = 65;
            handlerHandle[StoreLoader.SelectSymbol(31548)] = 66;
            handlerHandle[StoreLoader.SelectSymbol(31551)] = 67;
            handlerHandle[StoreLoader.SelectSymbol(31554)] = 68;
            handlerHandle[StoreLoader.SelectSymbol(31557)] = 69;
            handlerHandle[StoreLoader.SelectSymbol(31560)] = 70;
            handlerHandle[StoreLoader.SelectSymbol(31563)] = 71;
            handlerHandle[StoreLoader.SelectSymbol(31566)] = 72;
            handlerHandle[StoreLoader.SelectSymbol(31569)] = 73;
            handlerHandle[StoreLoader.SelectSymbol(31572)] = 74;
            handlerHandle[StoreLoader.SelectSymbol(31575)] = 75;
            handlerHandle[StoreLoader.SelectSymbol(31578)] = 76;
            handlerHandle[StoreLoader.SelectSymbol(31581)] = 77;
            handlerHandle[StoreLoader.SelectSymbol(31584)] = 78;
            handlerHandle[StoreLoader.SelectSymbol(31587)] = 79;
            handlerHandle[StoreLoader.SelectSymbol(31590)] = 80;
            handlerHandle[StoreLoader.SelectSymbol(31593)] = 81;
            handlerHandle[StoreLoader.SelectSymbol(31596)] = 82;
            handlerHandle[StoreLoader.SelectSymbol(31599)] = 83;
            handlerHandle[StoreLoader.SelectSymbol(31602)] = 84;
            handlerHandle[StoreLoader.SelectSymbol(31605)] = 85;
            handlerHandle[StoreLoader.SelectSymbol(31608)] = 86;
            handlerHandle[StoreLoader.SelectSymbol(31611)] = 87;
            handlerHandle[StoreLoader.SelectSymbol(31614)] = 88;
            handlerHandle[StoreLoader.SelectSymbol(31617)] = 89;
            handlerHandle[StoreLoader.SelectSymbol(31620)] = 90;
            handlerHandle[StoreLoader.SelectSymbol(31623)] = 91;
            handlerHandle[StoreLoader.SelectSymbol(31642)] = 92;
            handlerHandle[StoreLoader.SelectSymbol(31649)] = 93;
            handlerHandle[StoreLoader.SelectSymbol(31670)] = 94;
            // The argument 32041 appears on seven lines, with values 95, 97, 109, 111, 112, 117
            // and 125. Because the indexer overwrites, a key that SelectSymbol returns the same
            // way each time ends holding 125. The earlier numbers from those lines are then not
            // stored anywhere in the table.
            handlerHandle[StoreLoader.SelectSymbol(32041)] = 95;
            // This is the highest argument in the method, 38015, and it sits between two uses of
            // 32041. It gets value 96 like any other key.
            handlerHandle[StoreLoader.SelectSymbol(38015)] = 96;
            handlerHandle[StoreLoader.SelectSymbol(32041)] = 97;
            handlerHandle[StoreLoader.SelectSymbol(32054)] = 98;
            handlerHandle[StoreLoader.SelectSymbol(31762)] = 99;
            handlerHandle[StoreLoader.SelectSymbol(32083)] = 100;
            handlerHandle[StoreLoader.SelectSymbol(32164)] = 101;
            handlerHandle[StoreLoader.SelectSymbol(31961)] = 102;
            handlerHandle[StoreLoader.SelectSymbol(31974)] = 103;
            handlerHandle[StoreLoader.SelectSymbol(32251)] = 104;
            handlerHandle[StoreLoader.SelectSymbol(32181)] = 105;
            handlerHandle[StoreLoader.SelectSymbol(33275)] = 106;
            handlerHandle[StoreLoader.SelectSymbol(31882)] = 107;
            handlerHandle[StoreLoader.SelectSymbol(32483)] = 108;
            // Repeated argument 32041 again: the value 109 written here is overwritten by the
            // later 32041 lines if the returned string is the same.
            handlerHandle[StoreLoader.SelectSymbol(32041)] = 109;
            handlerHandle[StoreLoader.SelectSymbol(33388)] = 110;
            handlerHandle[StoreLoader.SelectSymbol(32041)] = 111;
            handlerHandle[StoreLoader.SelectSymbol(32041)] = 112;
            handlerHandle[StoreLoader.SelectSymbol(31526)] = 113;
            handlerHandle[StoreLoader.SelectSymbol(31031)] = 114;
            handlerHandle[StoreLoader.SelectSymbol(31830)] = 115;
            handlerHandle[StoreLoader.SelectSymbol(32108)] = 116;
            handlerHandle[StoreLoader.SelectSymbol(32041)] = 117;
            handlerHandle[StoreLoader.SelectSymbol(31948)] = 118;
            handlerHandle[StoreLoader.SelectSymbol(32416)] = 119;
            handlerHandle[StoreLoader.SelectSymbol(32272)] = 120;
            handlerHandle[StoreLoader.SelectSymbol(32636)] = 121;
            handlerHandle[StoreLoader.SelectSymbol(33740)] = 122;
            handlerHandle[StoreLoader.SelectSymbol(31909)] = 123;
            handlerHandle[StoreLoader.SelectSymbol(32561)] = 124;
            // This is the last of the seven 32041 lines, so its value 125 is the one that remains
            // for that key when the strings match.
            handlerHandle[StoreLoader.SelectSymbol(32041)] = 125;
            handlerHandle[StoreLoader.SelectSymbol(33853)] = 126;
            handlerHandle[StoreLoader.SelectSymbol(33369)] = 127;
            handlerHandle[StoreLoader.SelectSymbol(31691)] = 128;
            handlerHandle[StoreLoader.SelectSymbol(31712)] = 129;
            handlerHandle[StoreLoader.SelectSymbol(31721)] = 130;
            handlerHandle[StoreLoader.SelectSymbol(31790)] = 131;
            handlerHandle[StoreLoader.SelectSymbol(31755)] = 132;
            handlerHandle[StoreLoader.SelectSymbol(32741)] = 133;
            handlerHandle[StoreLoader.SelectSymbol(31775)] = 134;
            handlerHandle[StoreLoader.SelectSymbol(32326)] = 135;
            handlerHandle[StoreLoader.SelectSymbol(32917)] = 136;
            handlerHandle[StoreLoader.SelectSymbol(32434)] = 137;
            handlerHandle[StoreLoader.SelectSymbol(31855)] = 138;
            handlerHandle[StoreLoader.SelectSymbol(32610)] = 139;
            // This repeats argument 31129, first used with value 13. Being later, this line
            // decides the final entry, so that key maps to 140.
            handlerHandle[StoreLoader.SelectSymbol(31129)] = 140;
            handlerHandle[StoreLoader.SelectSymbol(32834)] = 141;
            handlerHandle[StoreLoader.SelectSymbol(32283)] = 142;
            handlerHandle[StoreLoader.SelectSymbol(32760)] = 143;
            handlerHandle[StoreLoader.SelectSymbol(32677)] = 144;
            handlerHandle[StoreLoader.SelectSymbol(32811)] = 145;
            handlerHandle[StoreLoader.SelectSymbol(32890)] = 146;
            handlerHandle[StoreLoader.SelectSymbol(32240)] = 147;
            handlerHandle[StoreLoader.SelectSymbol(32631)] = 148;
            handlerHandle[StoreLoader.SelectSymbol(32022)] = 149;
            handlerHandle[StoreLoader.SelectSymbol(31993)] = 150;
            handlerHandle[StoreLoader.SelectSymbol(32352)] = 151;
            // The arguments in this stretch jump back and forth, for example 32352, 32587, 32488,
            // 32135. Each one is still placed by line position alone, so reordering lines
            // renumbers the keys. Inserting a line in the middle shifts every value after it by
            // one.
            handlerHandle[StoreLoader.SelectSymbol(32587)] = 152;
            handlerHandle[StoreLoader.SelectSymbol(32488)] = 153;
            handlerHandle[StoreLoader.SelectSymbol(32135)] = 154;
            handlerHandle[StoreLoader.SelectSymbol(32707)] = 155;
            handlerHandle[StoreLoader.SelectSymbol(32662)] = 156;
            handlerHandle[StoreLoader.SelectSymbol(32784)] = 157;
            handlerHandle[StoreLoader.SelectSymbol(32204)] = 158;
            handlerHandle[StoreLoader.SelectSymbol(32991)] = 159;
            handlerHandle[StoreLoader.SelectSymbol(32936)] = 160;
            handlerHandle[StoreLoader.SelectSymbol(32949)] = 161;
            handlerHandle[StoreLoader.SelectSymbol(33015)] = 162;
            handlerHandle[StoreLoader.SelectSymbol(32972)] = 163;
            handlerHandle[StoreLoader.SelectSymbol(33004)] = 164;
            handlerHandle[StoreLoader.SelectSymbol(32429)] = 165;
            handlerHandle[StoreLoader.SelectSymbol(33028)] = 166;
            handlerHandle[StoreLoader.SelectSymbol(33100)] = 167;
            handlerHandle[StoreLoader.SelectSymbol(33045)] = 168;
            handlerHandle[StoreLoader.SelectSymbol(33058)] = 169;
            handlerHandle[StoreLoader.SelectSymbol(33081)] = 170;
            handlerHandle[StoreLoader.SelectSymbol(33168)] = 171;
            handlerHandle[StoreLoader.SelectSymbol(33113)] = 172;
            handlerHandle[StoreLoader.SelectSymbol(33126)] = 173;
            handlerHandle[StoreLoader.SelectSymbol(33149)] = 174;
            handlerHandle[StoreLoader.SelectSymbol(32655)] = 175;
            handlerHandle[StoreLoader.SelectSymbol(33181)] = 176;
            handlerHandle[StoreLoader.SelectSymbol(33249)] = 177;
            handlerHandle[StoreLoader.SelectSymbol(33194)] = 178;
            handlerHandle[StoreLoader.SelectSymbol(33207)] = 179;
            handlerHandle[StoreLoader.SelectSymbol(33262)] = 180;
            handlerHandle[StoreLoader.SelectSymbol(33230)] = 181;
            handlerHandle[StoreLoader.SelectSymbol(32873)] = 182;
            handlerHandle[StoreLoader.SelectSymbol(32470)] = 183;
            handlerHandle[StoreLoader.SelectSymbol(33343)] = 184;
            handlerHandle[StoreLoader.SelectSymbol(33288)] = 185;
            handlerHandle[StoreLoader.SelectSymbol(33301)] = 186;
            // Values keep rising by one per line with no gaps in the sequence written. The gaps in
            // the final table come only from keys that are overwritten, such as 13 and the 32041
            // entries.
            handlerHandle[StoreLoader.SelectSymbol(33324)] = 187;
            handlerHandle[StoreLoader.SelectSymbol(33356)] = 188;
            handlerHandle[StoreLoader.SelectSymbol(32696)] = 189;
            handlerHandle[StoreLoader.SelectSymbol(32566)] = 190;
            handlerHandle[StoreLoader.SelectSymbol(33456)] = 191;
            handlerHandle[StoreLoader.SelectSymbol(33401)] = 192;
            handlerHandle[StoreLoader.SelectSymbol(33414)] = 193;
            handlerHandle[StoreLoader.SelectSymbol(33480)] = 194;
            handlerHandle[StoreLoader.SelectSymbol(33437)] = 195;
            handlerHandle[StoreLoader.SelectSymbol(33469)] = 196;
            handlerHandle[StoreLoader.SelectSymbol(32513)] = 197;
            handlerHandle[StoreLoader.SelectSymbol(33493)] = 198;
            handlerHandle[StoreLoader.SelectSymbol(33565)] = 199;
            handlerHandle[StoreLoader.SelectSymbol(33510)] = 200;
            handlerHandle[StoreLoader.SelectSymbol(33523)] = 201;
            handlerHandle[StoreLoader.SelectSymbol(33546)] = 202;
            handlerHandle[StoreLoader.SelectSymbol(33633)] = 203;
            handlerHandle[StoreLoader.SelectSymbol(33578)] = 204;
            handlerHandle[StoreLoader.SelectSymbol(33591)] = 205;
            handlerHandle[StoreLoader.SelectSymbol(33614)] = 206;
            handlerHandle[StoreLoader.SelectSymbol(32866)] = 207;
            handlerHandle[StoreLoader.SelectSymbol(33646)] = 208;
            handlerHandle[StoreLoader.SelectSymbol(33714)] = 209;
            handlerHandle[StoreLoader.SelectSymbol(33659)] = 210;
            handlerHandle[StoreLoader.SelectSymbol(33672)] = 211;
            handlerHandle[StoreLoader.SelectSymbol(33727)] = 212;
            handlerHandle[StoreLoader.SelectSymbol(33695)] = 213;
            handlerHandle[StoreLoader.SelectSymbol(32728)] = 214;
            handlerHandle[StoreLoader.SelectSymbol(32548)] = 215;
            handlerHandle[StoreLoader.SelectSymbol(33808)] = 216;
            handlerHandle[StoreLoader.SelectSymbol(33753)] = 217;
            handlerHandle[StoreLoader.SelectSymbol(33766)] = 218;
            handlerHandle[StoreLoader.SelectSymbol(33789)] = 219;
            handlerHandle[StoreLoader.SelectSymbol(33821)] = 220;
            handlerHandle[StoreLoader.SelectSymbol(32773)] = 221;
            // This is the final write, value 222. After it the method returns with the table
            // complete. With no later lines, no duplicate of this key's argument can overwrite 222
            // within this call.
            handlerHandle[StoreLoader.SelectSymbol(33834)] = 222;
        }
    }
}
