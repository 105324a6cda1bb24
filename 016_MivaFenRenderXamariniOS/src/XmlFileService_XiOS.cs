/*
 * Builds two static lookup tables that turn strings returned by PackageProvider.CheckConnection
 * into small integer codes, and exposes a stored array of OtfEncodingRecordTable through an
 * overridden property. UnregisterStore fills filterLength and RemoveDomain fills handlerID. Each
 * first puts a new Dictionary<string,int> in its field, then makes 223 indexer assignments whose
 * values rise by one from 0 to 222, using the same argument sequence in the same order, so the two
 * tables end up with the same pairings. Neither method reads the other's table or the property, so
 * they can run in either order, but a lookup in a table only finds entries once its filling method
 * has run. ExitControl hands back versionCache as it stands, with no work of its own.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.iOS
{
        internal partial class XmlFileService : MenuScope
        {
              /// <summary>
              /// Rebuilds filterLength from scratch by assigning a fresh dictionary and then
              /// inserting keys in a fixed order, with values 0, 1, 2 and so on up to 222. Because
              /// the field is replaced rather than cleared, code that kept a reference to an
              /// earlier dictionary still sees the old contents, while later reads of filterLength
              /// see only the new table. Calling the method again gives equal contents, provided
              /// CheckConnection returns the same string each time for the same argument. It
              /// returns nothing, and its result is left in the static field.
              /// </summary>
              private static void UnregisterStore()
              {
                    // The dictionary is built with the default string comparer, so keys match
                    // ordinally and case-sensitively, and a string that differs only in letter
                    // case finds nothing. The field is set before any insert happens. If an insert
                    // throws partway through, for example because CheckConnection returns null and
                    // the Dictionary indexer rejects a null key with ArgumentNullException,
                    // filterLength is left holding a partly filled table and not the one it held
                    // before the call.
                    filterLength = new Dictionary<string, int>();
                    // Every line uses the indexer setter, not Add, so a key that is already
                    // present is overwritten and no exception is raised. The value kept for a key
                    // is the number from the last line that produced that key. For example, the
                    // string from CheckConnection(30922) is stored with 0, and a later lookup of
                    // that string returns 0 unless some later line yields the same string.
                    filterLength[PackageProvider.CheckConnection(30922)] = 0;
                    filterLength[PackageProvider.CheckConnection(30933)] = 1;
                    filterLength[PackageProvider.CheckConnection(30946)] = 2;
                    filterLength[PackageProvider.CheckConnection(30963)] = 3;
                    filterLength[PackageProvider.CheckConnection(30984)] = 4;
                    filterLength[PackageProvider.CheckConnection(30997)] = 5;
                    filterLength[PackageProvider.CheckConnection(31012)] = 6;
                    // The arguments do not rise in step with the values. Here 31807 sits between
                    // 31012 and 31052, and in the lower part of the list small steps give way to
                    // large jumps. Only the value column follows a strict sequence, so the number
                    // a key maps to is its position in this list and is never computed from the
                    // argument.
                    filterLength[PackageProvider.CheckConnection(31807)] = 7;
                    filterLength[PackageProvider.CheckConnection(31052)] = 8;
                    filterLength[PackageProvider.CheckConnection(31071)] = 9;
                    filterLength[PackageProvider.CheckConnection(31092)] = 10;
                    filterLength[PackageProvider.CheckConnection(31109)] = 11;
                    filterLength[PackageProvider.CheckConnection(31118)] = 12;
                    filterLength[PackageProvider.CheckConnection(31129)] = 13;
                    filterLength[PackageProvider.CheckConnection(31142)] = 14;
                    filterLength[PackageProvider.CheckConnection(31155)] = 15;
                    filterLength[PackageProvider.CheckConnection(31166)] = 16;
                    filterLength[PackageProvider.CheckConnection(31175)] = 17;
                    filterLength[PackageProvider.CheckConnection(31182)] = 18;
                    filterLength[PackageProvider.CheckConnection(31189)] = 19;
                    filterLength[PackageProvider.CheckConnection(31200)] = 20;
                    filterLength[PackageProvider.CheckConnection(31209)] = 21;
                    filterLength[PackageProvider.CheckConnection(31218)] = 22;
                    filterLength[PackageProvider.CheckConnection(31225)] = 23;
                    filterLength[PackageProvider.CheckConnection(31236)] = 24;
                    filterLength[PackageProvider.CheckConnection(31247)] = 25;
                    filterLength[PackageProvider.CheckConnection(31256)] = 26;
                    filterLength[PackageProvider.CheckConnection(31267)] = 27;
                    filterLength[PackageProvider.CheckConnection(31286)] = 28;
                    filterLength[PackageProvider.CheckConnection(31295)] = 29;
                    filterLength[PackageProvider.CheckConnection(31306)] = 30;
                    filterLength[PackageProvider.CheckConnection(31321)] = 31;
                    filterLength[PackageProvider.CheckConnection(31338)] = 32;
                    filterLength[PackageProvider.CheckConnection(31343)] = 33;
                    filterLength[PackageProvider.CheckConnection(31346)] = 34;
                    filterLength[PackageProvider.CheckConnection(31349)] = 35;
                    filterLength[PackageProvider.CheckConnection(31352)] = 36;
                    filterLength[PackageProvider.CheckConnection(31355)] = 37;
                    filterLength[PackageProvider.CheckConnection(31358)] = 38;
                    filterLength[PackageProvider.CheckConnection(31361)] = 39;
                    // 166 is far below its neighbours 31361 and 31364, yet it is treated like
                    // every other line. Its string is stored with 40, the next position in the
                    // sequence, and nothing here depends on how large the argument is.
                    filterLength[PackageProvider.CheckConnection(166)] = 40;
                    filterLength[PackageProvider.CheckConnection(31364)] = 41;
                    filterLength[PackageProvider.CheckConnection(31367)] = 42;
                    filterLength[PackageProvider.CheckConnection(31370)] = 43;
                    filterLength[PackageProvider.CheckConnection(31373)] = 44;
                    filterLength[PackageProvider.CheckConnection(31376)] = 45;
                    filterLength[PackageProvider.CheckConnection(31379)] = 46;
                    filterLength[PackageProvider.CheckConnection(31382)] = 47;
                    filterLength[PackageProvider.CheckConnection(31385)] = 48;
                    filterLength[PackageProvider.CheckConnection(31388)] = 49;
                    filterLength[PackageProvider.CheckConnection(31391)] = 50;
                    filterLength[PackageProvider.CheckConnection(31394)] = 51;
                    filterLength[PackageProvider.CheckConnection(31397)] = 52;
                    filterLength[PackageProvider.CheckConnection(31400)] = 53;
                    // 163, like 166 earlier, is a small argument among large ones and simply takes
                    // the next position value, 54.
                    filterLength[PackageProvider.CheckConnection(163)] = 54;
                    filterLength[PackageProvider.CheckConnection(31403)] = 55;
                    filterLength[PackageProvider.CheckConnection(31406)] = 56;
                    filterLength[PackageProvider.CheckConnection(31409)] = 57;
                    filterLength[PackageProvider.CheckConnection(31412)] = 58;
                    filterLength[PackageProvider.CheckConnection(31415)] = 59;
                    filterLength[PackageProvider.CheckConnection(31438)] = 60;
                    filterLength[PackageProvider.CheckConnection(31457)] = 61;
                    filterLength[PackageProvider.CheckConnection(31482)] = 62;
                    filterLength[PackageProvider.CheckConnection(31505)] = 63;
                    filterLength[PackageProvider.CheckConnection(32229)] = 64;
                    filterLength[PackageProvider.CheckConnection(31545)] = 65;
                    filterLength[PackageProvider.CheckConnection(31548)] = 66;
                    filterLength[PackageProvider.CheckConnection(31551)] = 67;
                    filterLength[PackageProvider.CheckConnection(31554)] = 68;
                    filterLength[PackageProvider.CheckConnection(31557)] = 69;
                    filterLength[PackageProvider.CheckConnection(31560)] = 70;
                    filterLength[PackageProvider.CheckConnection(31563)] = 71;
                    filterLength[PackageProvider.CheckConnection(31566)] = 72;
                    filterLength[PackageProvider.CheckConnection(31569)] = 73;
                    filterLength[PackageProvider.CheckConnection(31572)] = 74;
                    filterLength[PackageProvider.CheckConnection(31575)] = 75;
                    filterLength[PackageProvider.CheckConnection(31578)] = 76;
                    filterLength[PackageProvider.CheckConnection(31581)] = 77;
                    filterLength[PackageProvider.CheckConnection(31584)] = 78;
                    filterLength[PackageProvider.CheckConnection(31587)] = 79;
                    filterLength[PackageProvider.CheckConnection(31590)] = 80;
                    filterLength[PackageProvider.CheckConnection(31593)] = 81;
                    filterLength[PackageProvider.CheckConnection(31596)] = 82;
                    filterLength[PackageProvider.CheckConnection(31599)] = 83;
                    filterLength[PackageProvider.CheckConnection(31602)] = 84;
                    filterLength[PackageProvider.CheckConnection(31605)] = 85;
                    filterLength[PackageProvider.CheckConnection(31608)] = 86;
                    filterLength[PackageProvider.CheckConnection(31611)] = 87;
                    filterLength[PackageProvider.CheckConnection(31614)] = 88;
                    filterLength[PackageProvider.CheckConnection(31617)] = 89;
                    filterLength[PackageProvider.CheckConnection(31620)] = 90;
                    filterLength[PackageProvider.CheckConnection(31623)] = 91;
                    filterLength[PackageProvider.CheckConnection(31642)] = 92;
                    filterLength[PackageProvider.CheckConnection(31649)] = 93;
                    filterLength[PackageProvider.CheckConnection(31670)] = 94;
                    // 32041 is used here with 95, and the same argument comes back for 97, 109,
                    // 111, 112, 117 and 125. If equal arguments give equal strings, each later
                    // line replaces the stored value. After the method finishes, that key maps to
                    // 125, and none of 95, 97, 109, 111, 112 or 117 can be reached through this
                    // key.
                    filterLength[PackageProvider.CheckConnection(32041)] = 95;
                    // 38015 is the largest argument in the list and sits between two uses of
                    // 32041. The value sequence carries on unchanged, so its string is stored with
                    // 96.
                    filterLength[PackageProvider.CheckConnection(38015)] = 96;
                    // Second use of 32041. Its 97 replaces the 95 stored two lines earlier and is
                    // itself overwritten at 109.
                    filterLength[PackageProvider.CheckConnection(32041)] = 97;
                    filterLength[PackageProvider.CheckConnection(32054)] = 98;
                    filterLength[PackageProvider.CheckConnection(31762)] = 99;
                    filterLength[PackageProvider.CheckConnection(32083)] = 100;
                    filterLength[PackageProvider.CheckConnection(32164)] = 101;
                    filterLength[PackageProvider.CheckConnection(31961)] = 102;
                    filterLength[PackageProvider.CheckConnection(31974)] = 103;
                    filterLength[PackageProvider.CheckConnection(32251)] = 104;
                    filterLength[PackageProvider.CheckConnection(32181)] = 105;
                    filterLength[PackageProvider.CheckConnection(33275)] = 106;
                    filterLength[PackageProvider.CheckConnection(31882)] = 107;
                    filterLength[PackageProvider.CheckConnection(32483)] = 108;
                    // Third use of 32041. The 109 stored here lasts only until the next repeat at
                    // 111.
                    filterLength[PackageProvider.CheckConnection(32041)] = 109;
                    filterLength[PackageProvider.CheckConnection(33388)] = 110;
                    filterLength[PackageProvider.CheckConnection(32041)] = 111;
                    // 32041 is used on two lines in a row, so the 111 set just above is replaced
                    // at once by 112.
                    filterLength[PackageProvider.CheckConnection(32041)] = 112;
                    filterLength[PackageProvider.CheckConnection(31526)] = 113;
                    filterLength[PackageProvider.CheckConnection(31031)] = 114;
                    filterLength[PackageProvider.CheckConnection(31830)] = 115;
                    filterLength[PackageProvider.CheckConnection(32108)] = 116;
                    // Sixth use of 32041. The 117 stored here is replaced by 125 further down.
                    filterLength[PackageProvider.CheckConnection(32041)] = 117;
                    filterLength[PackageProvider.CheckConnection(31948)] = 118;
                    filterLength[PackageProvider.CheckConnection(32416)] = 119;
                    filterLength[PackageProvider.CheckConnection(32272)] = 120;
                    filterLength[PackageProvider.CheckConnection(32636)] = 121;
                    filterLength[PackageProvider.CheckConnection(33740)] = 122;
                    filterLength[PackageProvider.CheckConnection(31909)] = 123;
                    filterLength[PackageProvider.CheckConnection(32561)] = 124;
                    // Last of the seven assignments with 32041. Its 125 is the value that stays in
                    // the table, so a lookup of that string returns 125.
                    filterLength[PackageProvider.CheckConnection(32041)] = 125;
                    filterLength[PackageProvider.CheckConnection(33853)] = 126;
                    filterLength[PackageProvider.CheckConnection(33369)] = 127;
                    filterLength[PackageProvider.CheckConnection(31691)] = 128;
                    filterLength[PackageProvider.CheckConnection(31712)] = 129;
                    filterLength[PackageProvider.CheckConnection(31721)] = 130;
                    filterLength[PackageProvider.CheckConnection(31790)] = 131;
                    filterLength[PackageProvider.CheckConnection(31755)] = 132;
                    filterLength[PackageProvider.CheckConnection(32741)] = 133;
                    filterLength[PackageProvider.CheckConnection(31775)] = 134;
                    filterLength[PackageProvider.CheckConnection(32326)] = 135;
                    filterLength[PackageProvider.CheckConnection(32917)] = 136;
                    filterLength[PackageProvider.CheckConnection(32434)] = 137;
                    filterLength[PackageProvider.CheckConnection(31855)] = 138;
                    filterLength[PackageProvider.CheckConnection(32610)] = 139;
                    // 31129 was used before for value 13, and with equal strings this line moves
                    // that key to 140, so 13 is no longer found for it. Counting both repeats, if
                    // repeated arguments give repeated strings, at most 216 distinct keys remain:
                    // 223 assignments, minus six overwrites for 32041, minus one for 31129.
                    filterLength[PackageProvider.CheckConnection(31129)] = 140;
                    filterLength[PackageProvider.CheckConnection(32834)] = 141;
                    filterLength[PackageProvider.CheckConnection(32283)] = 142;
                    filterLength[PackageProvider.CheckConnection(32760)] = 143;
                    filterLength[PackageProvider.CheckConnection(32677)] = 144;
                    filterLength[PackageProvider.CheckConnection(32811)] = 145;
                    filterLength[PackageProvider.CheckConnection(32890)] = 146;
                    filterLength[PackageProvider.CheckConnection(32240)] = 147;
                    filterLength[PackageProvider.CheckConnection(32631)] = 148;
                    filterLength[PackageProvider.CheckConnection(32022)] = 149;
                    filterLength[PackageProvider.CheckConnection(31993)] = 150;
                    filterLength[PackageProvider.CheckConnection(32352)] = 151;
                    filterLength[PackageProvider.CheckConnection(32587)] = 152;
                    filterLength[PackageProvider.CheckConnection(32488)] = 153;
                    filterLength[PackageProvider.CheckConnection(32135)] = 154;
                    filterLength[PackageProvider.CheckConnection(32707)] = 155;
                    filterLength[PackageProvider.CheckConnection(32662)] = 156;
                    filterLength[PackageProvider.CheckConnection(32784)] = 157;
                    filterLength[PackageProvider.CheckConnection(32204)] = 158;
                    filterLength[PackageProvider.CheckConnection(32991)] = 159;
                    filterLength[PackageProvider.CheckConnection(32936)] = 160;
                    filterLength[PackageProvider.CheckConnection(32949)] = 161;
                    filterLength[PackageProvider.CheckConnection(33015)] = 162;
                    filterLength[PackageProvider.CheckConnection(32972)] = 163;
                    filterLength[PackageProvider.CheckConnection(33004)] = 164;
                    filterLength[PackageProvider.CheckConnection(32429)] = 165;
                    filterLength[PackageProvider.CheckConnection(33028)] = 166;
                    filterLength[PackageProvider.CheckConnection(33100)] = 167;
                    filterLength[PackageProvider.CheckConnection(33045)] = 168;
                    filterLength[PackageProvider.CheckConnection(33058)] = 169;
                    filterLength[PackageProvider.CheckConnection(33081)] = 170;
                    filterLength[PackageProvider.CheckConnection(33168)] = 171;
                    filterLength[PackageProvider.CheckConnection(33113)] = 172;
                    filterLength[PackageProvider.CheckConnection(33126)] = 173;
                    filterLength[PackageProvider.CheckConnection(33149)] = 174;
                    filterLength[PackageProvider.CheckConnection(32655)] = 175;
                    filterLength[PackageProvider.CheckConnection(33181)] = 176;
                    filterLength[PackageProvider.CheckConnection(33249)] = 177;
                    filterLength[PackageProvider.CheckConnection(33194)] = 178;
                    filterLength[PackageProvider.CheckConnection(33207)] = 179;
                    filterLength[PackageProvider.CheckConnection(33262)] = 180;
                    filterLength[PackageProvider.CheckConnection(33230)] = 181;
                    filterLength[PackageProvider.CheckConnection(32873)] = 182;
                    filterLength[PackageProvider.CheckConnection(32470)] = 183;
                    filterLength[PackageProvider.CheckConnection(33343)] = 184;
                    filterLength[PackageProvider.CheckConnection(33288)] = 185;
                    filterLength[PackageProvider.CheckConnection(33301)] = 186;
                    // This part of the list keeps the same pattern. Arguments rise and fall from
                    // line to line, and each line's value is one more than the line above, here
                    // 187.
                    filterLength[PackageProvider.CheckConnection(33324)] = 187;
                    filterLength[PackageProvider.CheckConnection(33356)] = 188;
                    filterLength[PackageProvider.CheckConnection(32696)] = 189;
                    filterLength[PackageProvider.CheckConnection(32566)] = 190;
                    filterLength[PackageProvider.CheckConnection(33456)] = 191;
                    filterLength[PackageProvider.CheckConnection(33401)] = 192;
                    filterLength[PackageProvider.CheckConnection(33414)] = 193;
                    filterLength[PackageProvider.CheckConnection(33480)] = 194;
                    filterLength[PackageProvider.CheckConnection(33437)] = 195;
                    filterLength[PackageProvider.CheckConnection(33469)] = 196;
                    filterLength[PackageProvider.CheckConnection(32513)] = 197;
                    filterLength[PackageProvider.CheckConnection(33493)] = 198;
                    filterLength[PackageProvider.CheckConnection(33565)] = 199;
                    filterLength[PackageProvider.CheckConnection(33510)] = 200;
                    filterLength[PackageProvider.CheckConnection(33523)] = 201;
                    filterLength[PackageProvider.CheckConnection(33546)] = 202;
                    filterLength[PackageProvider.CheckConnection(33633)] = 203;
                    filterLength[PackageProvider.CheckConnection(33578)] = 204;
                    filterLength[PackageProvider.CheckConnection(33591)] = 205;
                    filterLength[PackageProvider.CheckConnection(33614)] = 206;
                    filterLength[PackageProvider.CheckConnection(32866)] = 207;
                    filterLength[PackageProvider.CheckConnection(33646)] = 208;
                    filterLength[PackageProvider.CheckConnection(33714)] = 209;
                    filterLength[PackageProvider.CheckConnection(33659)] = 210;
                    filterLength[PackageProvider.CheckConnection(33672)] = 211;
                    filterLength[PackageProvider.CheckConnection(33727)] = 212;
                    filterLength[PackageProvider.CheckConnection(33695)] = 213;
                    filterLength[PackageProvider.CheckConnection(32728)] = 214;
                    filterLength[PackageProvider.CheckConnection(32548)] = 215;
                    filterLength[PackageProvider.CheckConnection(33808)] = 216;
                    filterLength[PackageProvider.CheckConnection(33753)] = 217;
                    filterLength[PackageProvider.CheckConnection(33766)] = 218;
                    filterLength[PackageProvider.CheckConnection(33789)] = 219;
                    filterLength[PackageProvider.CheckConnection(33821)] = 220;
                    filterLength[PackageProvider.CheckConnection(32773)] = 221;
                    // The final line fixes 222 as the largest value. An array indexed by these
                    // numbers therefore needs 223 slots, 0 through 222. Slots whose number was
                    // overwritten, 13 and the 32041 values below 125, belong to no key.
                    filterLength[PackageProvider.CheckConnection(33834)] = 222;
              }

              /// <summary>
              /// Does the same work as UnregisterStore, but stores the result in handlerID. It uses
              /// the same argument sequence and the same numbers, so for a given string both tables
              /// give the same number, as long as CheckConnection is consistent. The two
              /// dictionaries are separate objects, so changing one leaves the other as it is.
              /// Running both methods calls CheckConnection 446 times, 223 per method.
              /// </summary>
              private static void RemoveDomain()
              {
                    // As with filterLength, the field is replaced before filling and the default
                    // ordinal comparer applies. If an insert throws partway through, handlerID
                    // keeps a partly filled new table and the previous dictionary is not restored.
                    handlerID = new Dictionary<string, int>();
                    // Same insert rule as in UnregisterStore: the indexer setter overwrites, the
                    // last line for a key wins, and no duplicate raises an exception. The string
                    // from CheckConnection(30922) ends up with 0 here too.
                    handlerID[PackageProvider.CheckConnection(30922)] = 0;
                    handlerID[PackageProvider.CheckConnection(30933)] = 1;
                    handlerID[PackageProvider.CheckConnection(30946)] = 2;
                    handlerID[PackageProvider.CheckConnection(30963)] = 3;
                    handlerID[PackageProvider.CheckConnection(30984)] = 4;
                    handlerID[PackageProvider.CheckConnection(30997)] = 5;
                    handlerID[PackageProvider.CheckConnection(31012)] = 6;
                    handlerID[PackageProvider.CheckConnection(31807)] = 7;
                    handlerID[PackageProvider.CheckConnection(31052)] = 8;
                    handlerID[PackageProvider.CheckConnection(31071)] = 9;
                    handlerID[PackageProvider.CheckConnection(31092)] = 10;
                    handlerID[PackageProvider.CheckConnection(31109)] = 11;
                    handlerID[PackageProvider.CheckConnection(31118)] = 12;
                    handlerID[PackageProvider.CheckConnection(31129)] = 13;
                    handlerID[PackageProvider.CheckConnection(31142)] = 14;
                    handlerID[PackageProvider.CheckConnection(31155)] = 15;
                    handlerID[PackageProvider.CheckConnection(31166)] = 16;
                    handlerID[PackageProvider.CheckConnection(31175)] = 17;
                    handlerID[PackageProvider.CheckConnection(31182)] = 18;
                    handlerID[PackageProvider.CheckConnection(31189)] = 19;
                    handlerID[PackageProvider.CheckConnection(31200)] = 20;
                    handlerID[PackageProvider.CheckConnection(31209)] = 21;
                    handlerID[PackageProvider.CheckConnection(31218)] = 22;
                    handlerID[PackageProvider.CheckConnection(31225)] = 23;
                    handlerID[PackageProvider.CheckConnection(31236)] = 24;
                    handlerID[PackageProvider.CheckConnection(31247)] = 25;
                    handlerID[PackageProvider.CheckConnection(31256)] = 26;
                    handlerID[PackageProvider.CheckConnection(31267)] = 27;
                    handlerID[PackageProvider.CheckConnection(31286)] = 28;
                    handlerID[PackageProvider.CheckConnection(31295)] = 29;
                    handlerID[PackageProvider.CheckConnection(31306)] = 30;
                    handlerID[PackageProvider.CheckConnection(31321)] = 31;
                    handlerID[PackageProvider.CheckConnection(31338)] = 32;
                    handlerID[PackageProvider.CheckConnection(31343)] = 33;
                    handlerID[PackageProvider.CheckConnection(31346)] = 34;
                    handlerID[PackageProvider.CheckConnection(31349)] = 35;
                    handlerID[PackageProvider.CheckConnection(31352)] = 36;
                    handlerID[PackageProvider.CheckConnection(31355)] = 37;
                    handlerID[PackageProvider.CheckConnection(31358)] = 38;
                    handlerID[PackageProvider.CheckConnection(31361)] = 39;
                    // The small argument 166 again takes the next position value, 40, matching
                    // filterLength.
                    handlerID[PackageProvider.CheckConnection(166)] = 40;
                    handlerID[PackageProvider.CheckConnection(31364)] = 41;
                    handlerID[PackageProvider.CheckConnection(31367)] = 42;
                    handlerID[PackageProvider.CheckConnection(31370)] = 43;
                    handlerID[PackageProvider.CheckConnection(31373)] = 44;
                    handlerID[PackageProvider.CheckConnection(31376)] = 45;
                    handlerID[PackageProvider.CheckConnection(31379)] = 46;
                    handlerID[PackageProvider.CheckConnection(31382)] = 47;
                    handlerID[PackageProvider.CheckConnection(31385)] = 48;
                    handlerID[PackageProvider.CheckConnection(31388)] = 49;
                    handlerID[PackageProvider.CheckConnection(31391)] = 50;
                    handlerID[PackageProvider.CheckConnection(31394)] = 51;
                    handlerID[PackageProvider.CheckConnection(31397)] = 52;
                    handlerID[PackageProvider.CheckConnection(31400)] = 53;
                    handlerID[PackageProvider.CheckConnection(163)] = 54;
                    handlerID[PackageProvider.CheckConnection(31403)] = 55;
                    handlerID[PackageProvider.CheckConnection(31406)] = 56;
                    handlerID[PackageProvider.CheckConnection(31409)] = 57;
                    handlerID[PackageProvider.CheckConnection(31412)] = 58;
                    handlerID[PackageProvider.CheckConnection(31415)] = 59;
                    handlerID[PackageProvider.CheckConnection(31438)] = 60;
                    handlerID[PackageProvider.CheckConnection(31457)] = 61;
                    handlerID[PackageProvider.CheckConnection(31482)] = 62;
                    handlerID[PackageProvider.CheckConnection(31505)] = 63;
                    handlerID[PackageProvider.CheckConnection(32229)] = 64;
                    handlerID[PackageProvider.CheckConnection(31545)] = 65;
                    handlerID[PackageProvider.CheckConnection(31548)] = 66;
                    handlerID[PackageProvider.CheckConnection(31551)] = 67;
                    handlerID[PackageProvider.CheckConnection(31554)] = 68;
                    handlerID[PackageProvider.CheckConnection(31557)] = 69;
                    handlerID[PackageProvider.CheckConnection(31560)] = 70;
                    handlerID[PackageProvider.CheckConnection(31563)] = 71;
                    handlerID[PackageProvider.CheckConnection(31566)] = 72;
                    handlerID[PackageProvider.CheckConnection(31569)] = 73;
                    handlerID[PackageProvider.CheckConnection(31572)] = 74;
                    handlerID[PackageProvider.CheckConnection(31575)] = 75;
                    handlerID[PackageProvider.CheckConnection(31578)] = 76;
                    handlerID[PackageProvider.CheckConnection(31581)] = 77;
                    handlerID[PackageProvider.CheckConnection(31584)] = 78;
                    handlerID[PackageProvider.CheckConnection(31587)] = 79;
                    handlerID[PackageProvider.CheckConnection(31590)] = 80;
                    handlerID[PackageProvider.CheckConnection(31593)] = 81;
                    handlerID[PackageProvider.CheckConnection(31596)] = 82;
                    handlerID[PackageProvider.CheckConnection(31599)] = 83;
                    handlerID[PackageProvider.CheckConnection(31602)] = 84;
                    handlerID[PackageProvider.CheckConnection(31605)] = 85;
                    handlerID[PackageProvider.CheckConnection(31608)] = 86;
                    handlerID[PackageProvider.CheckConnection(31611)] = 87;
                    handlerID[PackageProvider.CheckConnection(31614)] = 88;
                    handlerID[PackageProvider.CheckConnection(31617)] = 89;
                    handlerID[PackageProvider.CheckConnection(31620)] = 90;
                    handlerID[PackageProvider.CheckConnection(31623)] = 91;
                    handlerID[PackageProvider.CheckConnection(31642)] = 92;
                    handlerID[PackageProvider.CheckConnection(31649)] = 93;
                    handlerID[PackageProvider.CheckConnection(31670)] = 94;
                    // 32041 repeats here exactly as in filterLength, at values 95, 97, 109, 111,
                    // 112, 117 and 125. With equal strings, handlerID keeps 125 for that key.
                    handlerID[PackageProvider.CheckConnection(32041)] = 95;
                    handlerID[PackageProvider.CheckConnection(38015)] = 96;
                    handlerID[PackageProvider.CheckConnection(32041)] = 97;
                    handlerID[PackageProvider.CheckConnection(32054)] = 98;
                    handlerID[PackageProvider.CheckConnection(31762)] = 99;
                    handlerID[PackageProvider.CheckConnection(32083)] = 100;
                    handlerID[PackageProvider.CheckConnection(32164)] = 101;
                    handlerID[PackageProvider.CheckConnection(31961)] = 102;
                    handlerID[PackageProvider.CheckConnection(31974)] = 103;
                    handlerID[PackageProvider.CheckConnection(32251)] = 104;
                    handlerID[PackageProvider.CheckConnection(32181)] = 105;
                    handlerID[PackageProvider.CheckConnection(33275)] = 106;
                    handlerID[PackageProvider.CheckConnection(31882)] = 107;
                    handlerID[PackageProvider.CheckConnection(32483)] = 108;
                    handlerID[PackageProvider.CheckConnection(32041)] = 109;
                    handlerID[PackageProvider.CheckConnection(33388)] = 110;
                    handlerID[PackageProvider.CheckConnection(32041)] = 111;
                    handlerID[PackageProvider.CheckConnection(32041)] = 112;
                    handlerID[PackageProvider.CheckConnection(31526)] = 113;
                    handlerID[PackageProvider.CheckConnection(31031)] = 114;
                    handlerID[PackageProvider.CheckConnection(31830)] = 115;
                    handlerID[PackageProvider.CheckConnection(32108)] = 116;
                    handlerID[PackageProvider.CheckConnection(32041)] = 117;
                    handlerID[PackageProvider.CheckConnection(31948)] = 118;
                    handlerID[PackageProvider.CheckConnection(32416)] = 119;
                    handlerID[PackageProvider.CheckConnection(32272)] = 120;
                    handlerID[PackageProvider.CheckConnection(32636)] = 121;
                    handlerID[PackageProvider.CheckConnection(33740)] = 122;
                    handlerID[PackageProvider.CheckConnection(31909)] = 123;
                    handlerID[PackageProvider.CheckConnection(32561)] = 124;
                    // 32041's final assignment in this table. Its 125 is the value that stays, so
                    // lookups in both tables agree on this key.
                    handlerID[PackageProvider.CheckConnection(32041)] = 125;
                    handlerID[PackageProvider.CheckConnection(33853)] = 126;
                    handlerID[PackageProvider.CheckConnection(33369)] = 127;
                    handlerID[PackageProvider.CheckConnection(31691)] = 128;
                    handlerID[PackageProvider.CheckConnection(31712)] = 129;
                    handlerID[PackageProvider.CheckConnection(31721)] = 130;
                    handlerID[PackageProvider.CheckConnection(31790)] = 131;
                    handlerID[PackageProvider.CheckConnection(31755)] = 132;
                    handlerID[PackageProvider.CheckConnection(32741)] = 133;
                    handlerID[PackageProvider.CheckConnection(31775)] = 134;
                    handlerID[PackageProvider.CheckConnection(32326)] = 135;
                    handlerID[PackageProvider.CheckConnection(32917)] = 136;
                    handlerID[PackageProvider.CheckConnection(32434)] = 137;
                    handlerID[PackageProvider.CheckConnection(31855)] = 138;
                    handlerID[PackageProvider.CheckConnection(32610)] = 139;
                    // 31129 repeats, moving its key from 13 to 140 just as in filterLength, so
                    // both tables keep the same set of keys and values.
                    handlerID[PackageProvider.CheckConnection(31129)] = 140;
                    handlerID[PackageProvider.CheckConnection(32834)] = 141;
                    handlerID[PackageProvider.CheckConnection(32283)] = 142;
                    handlerID[PackageProvider.CheckConnection(32760)] = 143;
                    handlerID[PackageProvider.CheckConnection(32677)] = 144;
                    handlerID[PackageProvider.CheckConnection(32811)] = 145;
                    handlerID[PackageProvider.CheckConnection(32890)] = 146;
                    handlerID[PackageProvider.CheckConnection(32240)] = 147;
                    handlerID[PackageProvider.CheckConnection(32631)] = 148;
                    handlerID[PackageProvider.CheckConnection(32022)] = 149;
                    handlerID[PackageProvider.CheckConnection(31993)] = 150;
                    handlerID[PackageProvider.CheckConnection(32352)] = 151;
                    handlerID[PackageProvider.CheckConnection(32587)] = 152;
                    handlerID[PackageProvider.CheckConnection(32488)] = 153;
                    handlerID[PackageProvider.CheckConnection(32135)] = 154;
                    handlerID[PackageProvider.CheckConnection(32707)] = 155;
                    handlerID[PackageProvider.CheckConnection(32662)] = 156;
                    handlerID[PackageProvider.CheckConnection(32784)] = 157;
                    handlerID[PackageProvider.CheckConnection(32204)] = 158;
                    handlerID[PackageProvider.CheckConnection(32991)] = 159;
                    handlerID[PackageProvider.CheckConnection(32936)] = 160;
                    handlerID[PackageProvider.CheckConnection(32949)] = 161;
                    handlerID[PackageProvider.CheckConnection(33015)] = 162;
                    handlerID[PackageProvider.CheckConnection(32972)] = 163;
                    handlerID[PackageProvider.CheckConnection(33004)] = 164;
                    handlerID[PackageProvider.CheckConnection(32429)] = 165;
                    handlerID[PackageProvider.CheckConnection(33028)] = 166;
                    handlerID[PackageProvider.CheckConnection(33100)] = 167;
                    handlerID[PackageProvider.CheckConnection(33045)] = 168;
                    handlerID[PackageProvider.CheckConnection(33058)] = 169;
                    handlerID[PackageProvider.CheckConnection(33081)] = 170;
                    handlerID[PackageProvider.CheckConnection(33168)] = 171;
                    handlerID[PackageProvider.CheckConnection(33113)] = 172;
                    handlerID[PackageProvider.CheckConnection(33126)] = 173;
                    handlerID[PackageProvider.CheckConnection(33149)] = 174;
                    handlerID[PackageProvider.CheckConnection(32655)] = 175;
                    handlerID[PackageProvider.CheckConnection(33181)] = 176;
                    handlerID[PackageProvider.CheckConnection(33249)] = 177;
                    handlerID[PackageProvider.CheckConnection(33194)] = 178;
                    handlerID[PackageProvider.CheckConnection(33207)] = 179;
                    handlerID[PackageProvider.CheckConnection(33262)] = 180;
                    handlerID[PackageProvider.CheckConnection(33230)] = 181;
                    handlerID[PackageProvider.CheckConnection(32873)] = 182;
                    handlerID[PackageProvider.CheckConnection(32470)] = 183;
                    handlerID[PackageProvider.CheckConnection(33343)] = 184;
                    handlerID[PackageProvider.CheckConnection(33288)] = 185;
                    handlerID[PackageProvider.CheckConnection(33301)] = 186;
                    handlerID[PackageProvider.CheckConnection(33324)] = 187;
                    handlerID[PackageProvider.CheckConnection(33356)] = 188;
                    handlerID[PackageProvider.CheckConnection(32696)] = 189;
                    handlerID[PackageProvider.CheckConnection(32566)] = 190;
                    handlerID[PackageProvider.CheckConnection(33456)] = 191;
                    handlerID[PackageProvider.CheckConnection(33401)] = 192;
                    handlerID[PackageProvider.CheckConnection(33414)] = 193;
                    handlerID[PackageProvider.CheckConnection(33480)] = 194;
                    handlerID[PackageProvider.CheckConnection(33437)] = 195;
                    handlerID[PackageProvider.CheckConnection(33469)] = 196;
                    handlerID[PackageProvider.CheckConnection(32513)] = 197;
                    handlerID[PackageProvider.CheckConnection(33493)] = 198;
                    handlerID[PackageProvider.CheckConnection(33565)] = 199;
                    handlerID[PackageProvider.CheckConnection(33510)] = 200;
                    handlerID[PackageProvider.CheckConnection(33523)] = 201;
                    handlerID[PackageProvider.CheckConnection(33546)] = 202;
                    handlerID[PackageProvider.CheckConnection(33633)] = 203;
                    handlerID[PackageProvider.CheckConnection(33578)] = 204;
                    handlerID[PackageProvider.CheckConnection(33591)] = 205;
                    handlerID[PackageProvider.CheckConnection(33614)] = 206;
                    handlerID[PackageProvider.CheckConnection(32866)] = 207;
                    handlerID[PackageProvider.CheckConnection(33646)] = 208;
                    handlerID[PackageProvider.CheckConnection(33714)] = 209;
                    handlerID[PackageProvider.CheckConnection(33659)] = 210;
                    handlerID[PackageProvider.CheckConnection(33672)] = 211;
                    handlerID[PackageProvider.CheckConnection(33727)] = 212;
                    handlerID[PackageProvider.CheckConnection(33695)] = 213;
                    handlerID[PackageProvider.CheckConnection(32728)] = 214;
                    handlerID[PackageProvider.CheckConnection(32548)] = 215;
                    handlerID[PackageProvider.CheckConnection(33808)] = 216;
                    handlerID[PackageProvider.CheckConnection(33753)] = 217;
                    handlerID[PackageProvider.CheckConnection(33766)] = 218;
                    handlerID[PackageProvider.CheckConnection(33789)] = 219;
                    handlerID[PackageProvider.CheckConnection(33821)] = 220;
                    handlerID[PackageProvider.CheckConnection(32773)] = 221;
                    // The largest value, 222, matches the end of filterLength, which keeps the two
                    // tables aligned entry for entry.
                    handlerID[PackageProvider.CheckConnection(33834)] = 222;
              }

              /// <summary>
              /// Overrides a member that MenuScope declares as abstract, virtual or override. The
              /// getter does no work of its own: no lazy filling, no null check and no copying. It
              /// returns the versionCache field as it stands, null included if the field has not
              /// been set.
              /// </summary>
              internal override OtfEncodingRecordTable[] ExitControl
              {
                    get
                    {
                          // An array is a reference type, so callers get the stored array itself
                          // and not a copy. Writing to an element through the returned value
                          // changes what versionCache holds, and every later caller of ExitControl
                          // sees the change.
                          return versionCache;
                    }
              }
        }
}
