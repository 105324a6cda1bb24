/*
 * Fills the shared static lookup versionHandle with string keys mapped to small integer codes.
 * Each key is the string that PageSerializer.UpdateCommand returns for a numeric argument, and
 * each value is that statement's position in the sequence, running from 0 up to 222. The method
 * builds a fresh dictionary on every call and replaces whatever the field held before, so the
 * lookup lives in the static field and not in any BookmarkToken instance. Entries are written
 * through the indexer, so a key equal to an earlier one overwrites the earlier code instead of
 * throwing.
 */
namespace MivaFen.Render.Xamarin.iOS { using System.Collections.Generic; internal partial class BookmarkToken : PluginInvoker {

        /// <summary>
        /// Runs the whole table fill in one pass with no branches, so its only outcome is the new
        /// dictionary left in versionHandle. It is private static and reachable only from
        /// BookmarkToken's own code, which can be spread across the partial class declarations.
        /// Calling it again rebuilds the table from scratch. A second call therefore also discards
        /// any entries that other BookmarkToken code added to the previous dictionary.
        /// </summary>
        private static void CleanDockingPane ()
        {
            // The field is pointed at the new, empty dictionary before any entry is added. Code
            // that reads versionHandle while this method is still running sees only the entries
            // written so far. No comparer is passed, so keys use the default string equality,
            // which is ordinal and case-sensitive. Two keys that differ only in letter case stay
            // separate entries.
            versionHandle = new Dictionary<string, int> ();
            // Keys are computed at run time by UpdateCommand, so the string for each code is known
            // only after that call. The values go up by one per statement. Here the argument 30922
            // gives code 0, and the next statement, with 30933, gives code 1.
            versionHandle [PageSerializer.UpdateCommand (30922)] = 0;
            versionHandle [PageSerializer.UpdateCommand (30933)] = 1;
            versionHandle [PageSerializer.UpdateCommand (30946)] = 2;
            versionHandle [PageSerializer.UpdateCommand (30963)] = 3;
            versionHandle [PageSerializer.UpdateCommand (30984)] = 4;
            versionHandle [PageSerializer.UpdateCommand (30997)] = 5;
            versionHandle [PageSerializer.UpdateCommand (31012)] = 6;
            // The argument 31807 is out of step with the rising arguments around it, but the code
            // is still 7. Each code comes from the statement's place in this list, not from the
            // size of the argument passed to UpdateCommand.
            versionHandle [PageSerializer.UpdateCommand (31807)] = 7;
            versionHandle [PageSerializer.UpdateCommand (31052)] = 8;
            versionHandle [PageSerializer.UpdateCommand (31071)] = 9;
            versionHandle [PageSerializer.UpdateCommand (31092)] = 10;
            versionHandle [PageSerializer.UpdateCommand (31109)] = 11;
            versionHandle [PageSerializer.UpdateCommand (31118)] = 12;
            versionHandle [PageSerializer.UpdateCommand (31129)] = 13;
            versionHandle [PageSerializer.UpdateCommand (31142)] = 14;
            versionHandle [PageSerializer.UpdateCommand (31155)] = 15;
            versionHandle [PageSerializer.UpdateCommand (31166)] = 16;
            versionHandle [PageSerializer.UpdateCommand (31175)] = 17;
            versionHandle [PageSerializer.UpdateCommand (31182)] = 18;
            versionHandle [PageSerializer.UpdateCommand (31189)] = 19;
            versionHandle [PageSerializer.UpdateCommand (31200)] = 20;
            versionHandle [PageSerializer.UpdateCommand (31209)] = 21;
            versionHandle [PageSerializer.UpdateCommand (31218)] = 22;
            versionHandle [PageSerializer.UpdateCommand (31225)] = 23;
            versionHandle [PageSerializer.UpdateCommand (31236)] = 24;
            versionHandle [PageSerializer.UpdateCommand (31247)] = 25;
            versionHandle [PageSerializer.UpdateCommand (31256)] = 26;
            versionHandle [PageSerializer.UpdateCommand (31267)] = 27;
            versionHandle [PageSerializer.UpdateCommand (31286)] = 28;
            versionHandle [PageSerializer.UpdateCommand (31295)] = 29;
            versionHandle [PageSerializer.UpdateCommand (31306)] = 30;
            versionHandle [PageSerializer.UpdateCommand (31321)] = 31;
            versionHandle [PageSerializer.UpdateCommand (31338)] = 32;
            versionHandle [PageSerializer.UpdateCommand (31343)] = 33;
            versionHandle [PageSerializer.UpdateCommand (31346)] = 34;
            versionHandle [PageSerializer.UpdateCommand (31349)] = 35;
            versionHandle [PageSerializer.UpdateCommand (31352)] = 36;
            versionHandle [PageSerializer.UpdateCommand (31355)] = 37;
            versionHandle [PageSerializer.UpdateCommand (31358)] = 38;
            versionHandle [PageSerializer.UpdateCommand (31361)] = 39;
            // The argument 166 sits far below its neighbours, yet the entry still gets code 40
            // from its position. Moving or deleting any statement shifts which string ends up with
            // which number.
            versionHandle [PageSerializer.UpdateCommand (166)] = 40;
            versionHandle [PageSerializer.UpdateCommand (31364)] = 41;
            versionHandle [PageSerializer.UpdateCommand (31367)] = 42;
            versionHandle [PageSerializer.UpdateCommand (31370)] = 43;
            versionHandle [PageSerializer.UpdateCommand (31373)] = 44;
            versionHandle [PageSerializer.UpdateCommand (31376)] = 45;
            versionHandle [PageSerializer.UpdateCommand (31379)] = 46;
            versionHandle [PageSerializer.UpdateCommand (31382)] = 47;
            versionHandle [PageSerializer.UpdateCommand (31385)] = 48;
            versionHandle [PageSerializer.UpdateCommand (31388)] = 49;
            versionHandle [PageSerializer.UpdateCommand (31391)] = 50;
            versionHandle [PageSerializer.UpdateCommand (31394)] = 51;
            versionHandle [PageSerializer.UpdateCommand (31397)] = 52;
            versionHandle [PageSerializer.UpdateCommand (31400)] = 53;
            // As with the earlier small argument, 163 gets code 54 purely by position, between the
            // entries for 31400 and 31403.
            versionHandle [PageSerializer.UpdateCommand (163)] = 54;
            versionHandle [PageSerializer.UpdateCommand (31403)] = 55;
            versionHandle [PageSerializer.UpdateCommand (31406)] = 56;
            versionHandle [PageSerializer.UpdateCommand (31409)] = 57;
            versionHandle [PageSerializer.UpdateCommand (31412)] = 58;
            versionHandle [PageSerializer.UpdateCommand (31415)] = 59;
            versionHandle [PageSerializer.UpdateCommand (31438)] = 60;
            versionHandle [PageSerializer.UpdateCommand (31457)] = 61;
            versionHandle [PageSerializer.UpdateCommand (31482)] = 62;
            versionHandle [PageSerializer.UpdateCommand (31505)] = 63;
            versionHandle [PageSerializer.UpdateCommand (32229)] = 64;
            versionHandle [PageSerializer.UpdateCommand (31545)] = 65;
            versionHandle [PageSerializer.UpdateCommand (31548)] = 66;
            versionHandle [PageSerializer.UpdateCommand (31551)] = 67;
            versionHandle [PageSerializer.UpdateCommand (31554)] = 68;
            versionHandle [PageSerializer.UpdateCommand (31557)] = 69;
            versionHandle [PageSerializer.UpdateCommand (31560)] = 70;
            versionHandle [PageSerializer.UpdateCommand (31563)] = 71;
            versionHandle [PageSerializer.UpdateCommand (31566)] = 72;
            versionHandle [PageSerializer.UpdateCommand (31569)] = 73;
            versionHandle [PageSerializer.UpdateCommand (31572)] = 74;
            versionHandle [PageSerializer.UpdateCommand (31575)] = 75;
            versionHandle [PageSerializer.UpdateCommand (31578)] = 76;
            versionHandle [PageSerializer.UpdateCommand (31581)] = 77;
            versionHandle [PageSerializer.UpdateCommand (31584)] = 78;
            versionHandle [PageSerializer.UpdateCommand (31587)] = 79;
            versionHandle [PageSerializer.UpdateCommand (31590)] = 80;
            versionHandle [PageSerializer.UpdateCommand (31593)] = 81;
            versionHandle [PageSerializer.UpdateCommand (31596)] = 82;
            versionHandle [PageSerializer.UpdateCommand (31599)] = 83;
            versionHandle [PageSerializer.UpdateCommand (31602)] = 84;
            versionHandle [PageSerializer.UpdateCommand (31605)] = 85;
            versionHandle [PageSerializer.UpdateCommand (31608)] = 86;
            versionHandle [PageSerializer.UpdateCommand (31611)] = 87;
            versionHandle [PageSerializer.UpdateCommand (31614)] = 88;
            versionHandle [PageSerializer.UpdateCommand (31617)] = 89;
            versionHandle [PageSerializer.UpdateCommand (31620)] = 90;
            versionHandle [PageSerializer.UpdateCommand (31623)] = 91;
            versionHandle [PageSerializer.UpdateCommand (31642)] = 92;
            versionHandle [PageSerializer.UpdateCommand (31649)] = 93;
            versionHandle [PageSerializer.UpdateCommand (31670)] = 94;
            // This is the first of seven statements that pass 32041 to UpdateCommand, and it
            // writes code 95. Whether later statements replace this entry depends on UpdateCommand
            // returning equal strings for equal arguments.
            versionHandle [PageSerializer.UpdateCommand (32041)] = 95;
            versionHandle [PageSerializer.UpdateCommand (38015)] = 96;
            // The argument 32041 is passed again. If the returned string equals the one from the
            // earlier call, the dictionary indexer overwrites the existing value, so code 95
            // becomes 97 instead of an exception being thrown as Add would.
            versionHandle [PageSerializer.UpdateCommand (32041)] = 97;
            versionHandle [PageSerializer.UpdateCommand (32054)] = 98;
            versionHandle [PageSerializer.UpdateCommand (31762)] = 99;
            versionHandle [PageSerializer.UpdateCommand (32083)] = 100;
            versionHandle [PageSerializer.UpdateCommand (32164)] = 101;
            versionHandle [PageSerializer.UpdateCommand (31961)] = 102;
            versionHandle [PageSerializer.UpdateCommand (31974)] = 103;
            versionHandle [PageSerializer.UpdateCommand (32251)] = 104;
            versionHandle [PageSerializer.UpdateCommand (32181)] = 105;
            versionHandle [PageSerializer.UpdateCommand (33275)] = 106;
            versionHandle [PageSerializer.UpdateCommand (31882)] = 107;
            versionHandle [PageSerializer.UpdateCommand (32483)] = 108;
            // Another statement with argument 32041. Under the same condition, this replaces the
            // key's value with 109, and codes 95 and 97 no longer appear anywhere in the map.
            versionHandle [PageSerializer.UpdateCommand (32041)] = 109;
            versionHandle [PageSerializer.UpdateCommand (33388)] = 110;
            versionHandle [PageSerializer.UpdateCommand (32041)] = 111;
            // Two back-to-back statements with 32041 write 111 and then 112. When the strings
            // match, only the later write of 112 survives, so 111 is never readable from the
            // finished dictionary.
            versionHandle [PageSerializer.UpdateCommand (32041)] = 112;
            versionHandle [PageSerializer.UpdateCommand (31526)] = 113;
            versionHandle [PageSerializer.UpdateCommand (31031)] = 114;
            versionHandle [PageSerializer.UpdateCommand (31830)] = 115;
            versionHandle [PageSerializer.UpdateCommand (32108)] = 116;
            // This statement writes code 117 for the 32041 argument and again replaces the prior
            // value if the strings are equal.
            versionHandle [PageSerializer.UpdateCommand (32041)] = 117;
            versionHandle [PageSerializer.UpdateCommand (31948)] = 118;
            versionHandle [PageSerializer.UpdateCommand (32416)] = 119;
            versionHandle [PageSerializer.UpdateCommand (32272)] = 120;
            versionHandle [PageSerializer.UpdateCommand (32636)] = 121;
            versionHandle [PageSerializer.UpdateCommand (33740)] = 122;
            versionHandle [PageSerializer.UpdateCommand (31909)] = 123;
            versionHandle [PageSerializer.UpdateCommand (32561)] = 124;
            // This is the last use of 32041, so if its seven calls return equal strings, that key
            // ends with code 125. In that case the codes 95, 97, 109, 111, 112 and 117 are missing
            // from the map, and the values are not a contiguous 0 to 222 range.
            versionHandle [PageSerializer.UpdateCommand (32041)] = 125;
            versionHandle [PageSerializer.UpdateCommand (33853)] = 126;
            versionHandle [PageSerializer.UpdateCommand (33369)] = 127;
            versionHandle [PageSerializer.UpdateCommand (31691)] = 128;
            versionHandle [PageSerializer.UpdateCommand (31712)] = 129;
            versionHandle [PageSerializer.UpdateCommand (31721)] = 130;
            versionHandle [PageSerializer.UpdateCommand (31790)] = 131;
            versionHandle [PageSerializer.UpdateCommand (31755)] = 132;
            versionHandle [PageSerializer.UpdateCommand (32741)] = 133;
            versionHandle [PageSerializer.UpdateCommand (31775)] = 134;
            versionHandle [PageSerializer.UpdateCommand (32326)] = 135;
            versionHandle [PageSerializer.UpdateCommand (32917)] = 136;
            versionHandle [PageSerializer.UpdateCommand (32434)] = 137;
            versionHandle [PageSerializer.UpdateCommand (31855)] = 138;
            versionHandle [PageSerializer.UpdateCommand (32610)] = 139;
            // The argument 31129 was already used for code 13 near the top. If both calls return
            // the same string, this write leaves that key at 140 and code 13 is absent from the
            // table. Any code that relies on reading back 13 would find no entry mapped to it.
            versionHandle [PageSerializer.UpdateCommand (31129)] = 140;
            versionHandle [PageSerializer.UpdateCommand (32834)] = 141;
            versionHandle [PageSerializer.UpdateCommand (32283)] = 142;
            versionHandle [PageSerializer.UpdateCommand (32760)] = 143;
            versionHandle [PageSerializer.UpdateCommand (32677)] = 144;
            versionHandle [PageSerializer.UpdateCommand (32811)] = 145;
            versionHandle [PageSerializer.UpdateCommand (32890)] = 146;
            versionHandle [PageSerializer.UpdateCommand (32240)] = 147;
            versionHandle [PageSerializer.UpdateCommand (32631)] = 148;
            versionHandle [PageSerializer.UpdateCommand (32022)] = 149;
            versionHandle [PageSerializer.UpdateCommand (31993)] = 150;
            versionHandle [PageSerializer.UpdateCommand (32352)] = 151;
            versionHandle [PageSerializer.UpdateCommand (32587)] = 152;
            versionHandle [PageSerializer.UpdateCommand (32488)] = 153;
            versionHandle [PageSerializer.UpdateCommand (32135)] = 154;
            versionHandle [PageSerializer.UpdateCommand (32707)] = 155;
            versionHandle [PageSerializer.UpdateCommand (32662)] = 156;
            versionHandle [PageSerializer.UpdateCommand (32784)] = 157;
            // Codes keep following statement order here as well. The argument 32204 gets 158,
            // although nearby arguments such as 32991 and 32936 are larger and come later.
            // Inserting a statement anywhere above this point renumbers every code from that point
            // down.
            versionHandle [PageSerializer.UpdateCommand (32204)] = 158;
            versionHandle [PageSerializer.UpdateCommand (32991)] = 159;
            versionHandle [PageSerializer.UpdateCommand (32936)] = 160;
            versionHandle [PageSerializer.UpdateCommand (32949)] = 161;
            versionHandle [PageSerializer.UpdateCommand (33015)] = 162;
            versionHandle [PageSerializer.UpdateCommand (32972)] = 163;
            versionHandle [PageSerializer.UpdateCommand (33004)] = 164;
            versionHandle [PageSerializer.UpdateCommand (32429)] = 165;
            versionHandle [PageSerializer.UpdateCommand (33028)] = 166;
            versionHandle [PageSerializer.UpdateCommand (33100)] = 167;
            versionHandle [PageSerializer.UpdateCommand (33045)] = 168;
            versionHandle [PageSerializer.UpdateCommand (33058)] = 169;
            versionHandle [PageSerializer.UpdateCommand (33081)] = 170;
            versionHandle [PageSerializer.UpdateCommand (33168)] = 171;
            versionHandle [PageSerializer.UpdateCommand (33113)] = 172;
            versionHandle [PageSerializer.UpdateCommand (33126)] = 173;
            versionHandle [PageSerializer.UpdateCommand (33149)] = 174;
            versionHandle [PageSerializer.UpdateCommand (32655)] = 175;
            versionHandle [PageSerializer.UpdateCommand (33181)] = 176;
            versionHandle [PageSerializer.UpdateCommand (33249)] = 177;
            versionHandle [PageSerializer.UpdateCommand (33194)] = 178;
            versionHandle [PageSerializer.UpdateCommand (33207)] = 179;
            versionHandle [PageSerializer.UpdateCommand (33262)] = 180;
            versionHandle [PageSerializer.UpdateCommand (33230)] = 181;
            versionHandle [PageSerializer.UpdateCommand (32873)] = 182;
            versionHandle [PageSerializer.UpdateCommand (32470)] = 183;
            versionHandle [PageSerializer.UpdateCommand (33343)] = 184;
            versionHandle [PageSerializer.UpdateCommand (33288)] = 185;
            versionHandle [PageSerializer.UpdateCommand (33301)] = 186;
            versionHandle [PageSerializer.UpdateCommand (33324)] = 187;
            versionHandle [PageSerializer.UpdateCommand (33356)] = 188;
            versionHandle [PageSerializer.UpdateCommand (32696)] = 189;
            versionHandle [PageSerializer.UpdateCommand (32566)] = 190;
            versionHandle [PageSerializer.UpdateCommand (33456)] = 191;
            versionHandle [PageSerializer.UpdateCommand (33401)] = 192;
            versionHandle [PageSerializer.UpdateCommand (33414)] = 193;
            versionHandle [PageSerializer.UpdateCommand (33480)] = 194;
            versionHandle [PageSerializer.UpdateCommand (33437)] = 195;
            versionHandle [PageSerializer.UpdateCommand (33469)] = 196;
            versionHandle [PageSerializer.UpdateCommand (32513)] = 197;
            versionHandle [PageSerializer.UpdateCommand (33493)] = 198;
            versionHandle [PageSerializer.UpdateCommand (33565)] = 199;
            versionHandle [PageSerializer.UpdateCommand (33510)] = 200;
            versionHandle [PageSerializer.UpdateCommand (33523)] = 201;
            versionHandle [PageSerializer.UpdateCommand (33546)] = 202;
            versionHandle [PageSerializer.UpdateCommand (33633)] = 203;
            versionHandle [PageSerializer.UpdateCommand (33578)] = 204;
            versionHandle [PageSerializer.UpdateCommand (33591)] = 205;
            versionHandle [PageSerializer.UpdateCommand (33614)] = 206;
            versionHandle [PageSerializer.UpdateCommand (32866)] = 207;
            versionHandle [PageSerializer.UpdateCommand (33646)] = 208;
            versionHandle [PageSerializer.UpdateCommand (33714)] = 209;
            versionHandle [PageSerializer.UpdateCommand (33659)] = 210;
            versionHandle [PageSerializer.UpdateCommand (33672)] = 211;
            versionHandle [PageSerializer.UpdateCommand (33727)] = 212;
            versionHandle [PageSerializer.UpdateCommand (33695)] = 213;
            versionHandle [PageSerializer.UpdateCommand (32728)] = 214;
            versionHandle [PageSerializer.UpdateCommand (32548)] = 215;
            versionHandle [PageSerializer.UpdateCommand (33808)] = 216;
            versionHandle [PageSerializer.UpdateCommand (33753)] = 217;
            versionHandle [PageSerializer.UpdateCommand (33766)] = 218;
            versionHandle [PageSerializer.UpdateCommand (33789)] = 219;
            versionHandle [PageSerializer.UpdateCommand (33821)] = 220;
            versionHandle [PageSerializer.UpdateCommand (32773)] = 221;
            // This final statement writes the highest code, 222, after 223 assignments in total.
            // The dictionary holds at most 223 entries. It holds 216 if the repeated arguments
            // 32041 and 31129 yield equal strings and no other keys collide, because each such
            // collision overwrites an existing entry instead of adding one.
            versionHandle [PageSerializer.UpdateCommand (33834)] = 222;

        }
    } }
