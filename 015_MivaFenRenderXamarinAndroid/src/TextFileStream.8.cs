/*
 * Builds a string-to-integer lookup table held in the static field sessionHeader, shared by every
 * part of the TextFileStream partial class. ConnectRegistry first replaces that field with a new
 * Dictionary<string, int>. It then fills the map with 422 indexer writes, each keyed by whatever
 * LineSite.AllocateOptions returns for a fixed integer argument. Most values from 0 to 222 are
 * reached by two keys, a few by one, and 128 by none. Because each write goes through the indexer,
 * a key that comes up again takes the value of its last write, so the order of the rows matters
 * wherever keys coincide. Each call discards the earlier map and its contents, and this method
 * never reads the table back.
 */
namespace MivaFen.Render.Xamarin.Android {

    using MivaFen.Standards;

    using System;

    internal partial class TextFileStream : ProjectManager {
        /// <summary>
        /// Takes no input and returns nothing, and its only effect is to rebuild sessionHeader from
        /// scratch. A call costs 422 calls to LineSite.AllocateOptions plus the dictionary inserts,
        /// so the table is rebuilt in full each time rather than updated in place. Any rows added
        /// elsewhere between two calls are lost on the next call.
        /// </summary>
        static private void ConnectRegistry() {
            // The field gets the new, empty map before any row is written, so every write below
            // goes straight into the map other code reads through sessionHeader. If any
            // AllocateOptions call or insert throws, the rows after it are skipped and the field
            // keeps the partly filled map rather than the old one. No comparer is passed, so keys
            // use the default string equality, which is ordinal and case-sensitive. A lookup must
            // therefore present exactly the string AllocateOptions produced, down to case.
            TextFileStream.sessionHeader = new System.Collections.Generic.Dictionary<String,
                                                                                     Int32> ();
            // Value 0 is reached by this one key only, unlike the paired values that follow. Each
            // row uses the indexer setter, not Add, so a key already in the map has its value
            // replaced silently instead of raising ArgumentException. A null key from
            // AllocateOptions would still make the setter throw ArgumentNullException, which ends
            // the fill at that row.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (30922)] = 0;
            // From here on, most values get two consecutive rows that map two different keys to
            // the same number. For example, value 1 is reached from the strings for 40260 and
            // 30933. The first argument of each pair belongs to a series that only rises, from
            // 40260 here to 41846 at value 221. The second argument follows no order. A lookup of
            // either key yields the same integer, so callers cannot tell which of the two strings
            // they held from the result alone.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40260)] = 1;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (30933)] = 1;
            // Steps in the first series vary: 40260, 40265, 40270 and 40279 differ by 5, 5 and 9.
            // The map depends only on each argument itself, so nothing here relies on the size of
            // the gap between rows.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40265)] = 2;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (30946)] = 2;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40270)] = 3;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (30963)] = 3;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40279)] = 4;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (30984)] = 4;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40284)] = 5;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (30997)] = 5;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40289)] = 6;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31012)] = 6;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40294)] = 7;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31807)] = 7;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40303)] = 8;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31052)] = 8;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40312)] = 9;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31071)] = 9;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40321)] = 10;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31092)] = 10;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40328)] = 11;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31109)] = 11;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40335)] = 12;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31118)] = 12;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40342)] = 13;
            // The argument 31129 appears again at the row for value 141 further down. If
            // AllocateOptions gives equal strings for equal arguments, that later row replaces
            // this 13, and the key ends with 141. In that case no lookup through this key returns
            // 13 once the method finishes.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31129)] = 13;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40349)] = 14;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31142)] = 14;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40356)] = 15;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31155)] = 15;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40363)] = 16;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31166)] = 16;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40372)] = 17;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31175)] = 17;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40379)] = 18;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31182)] = 18;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40386)] = 19;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31189)] = 19;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40393)] = 20;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31200)] = 20;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40400)] = 21;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31209)] = 21;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40407)] = 22;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31218)] = 22;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40414)] = 23;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31225)] = 23;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40421)] = 24;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31236)] = 24;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40428)] = 25;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31247)] = 25;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40435)] = 26;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31256)] = 26;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40442)] = 27;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31267)] = 27;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40449)] = 28;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31286)] = 28;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40456)] = 29;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31295)] = 29;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40461)] = 30;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31306)] = 30;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40466)] = 31;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31321)] = 31;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40471)] = 32;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31338)] = 32;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40476)] = 33;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31343)] = 33;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40483)] = 34;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31346)] = 34;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40490)] = 35;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31349)] = 35;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40497)] = 36;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31352)] = 36;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40504)] = 37;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31355)] = 37;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40511)] = 38;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31358)] = 38;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40518)] = 39;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31361)] = 39;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40525)] = 40;
            // The argument 166 is far below its neighbours in the second series but is handled
            // exactly like them. The resulting string becomes a key for value 40 alongside the one
            // from 40525.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (166)] = 40;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40532)] = 41;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31364)] = 41;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40539)] = 42;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31367)] = 42;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40546)] = 43;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31370)] = 43;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40553)] = 44;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31373)] = 44;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40560)] = 45;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31376)] = 45;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40567)] = 46;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31379)] = 46;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40574)] = 47;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31382)] = 47;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40581)] = 48;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31385)] = 48;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40588)] = 49;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31388)] = 49;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40595)] = 50;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31391)] = 50;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40602)] = 51;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31394)] = 51;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40609)] = 52;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31397)] = 52;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40616)] = 53;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31400)] = 53;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40623)] = 54;
            // Like 166 above, 163 is a small argument among 31xxx ones, and it simply adds a
            // second key for value 54.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (163)] = 54;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40630)] = 55;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31403)] = 55;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40637)] = 56;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31406)] = 56;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40644)] = 57;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31409)] = 57;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40651)] = 58;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31412)] = 58;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40658)] = 59;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31415)] = 59;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40665)] = 60;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31438)] = 60;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40672)] = 61;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31457)] = 61;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40679)] = 62;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31482)] = 62;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40686)] = 63;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31505)] = 63;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40693)] = 64;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32229)] = 64;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40700)] = 65;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31545)] = 65;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40707)] = 66;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31548)] = 66;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40714)] = 67;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31551)] = 67;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40721)] = 68;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31554)] = 68;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40728)] = 69;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31557)] = 69;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40735)] = 70;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31560)] = 70;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40742)] = 71;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31563)] = 71;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40749)] = 72;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31566)] = 72;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40756)] = 73;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31569)] = 73;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40763)] = 74;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31572)] = 74;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40770)] = 75;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31575)] = 75;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40777)] = 76;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31578)] = 76;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40784)] = 77;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31581)] = 77;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40791)] = 78;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31584)] = 78;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40798)] = 79;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31587)] = 79;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40805)] = 80;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31590)] = 80;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40814)] = 81;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31593)] = 81;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40821)] = 82;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31596)] = 82;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40830)] = 83;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31599)] = 83;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40837)] = 84;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31602)] = 84;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40844)] = 85;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31605)] = 85;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40851)] = 86;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31608)] = 86;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40858)] = 87;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31611)] = 87;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40865)] = 88;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31614)] = 88;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40872)] = 89;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31617)] = 89;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40879)] = 90;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31620)] = 90;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40886)] = 91;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31623)] = 91;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40893)] = 92;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31642)] = 92;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40900)] = 93;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31649)] = 93;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40907)] = 94;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31670)] = 94;
            // Value 95 has a single key, and the first series skips from 40907 (value 94) to 40916
            // (value 96), so no first-series row exists for 95. This is also the first of seven
            // rows whose argument is 32041. Those rows set values 95, 97, 109, 111, 112, 117 and
            // 125, in that order.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32041)] = 95;
            // Pairs resume here, and value 96 is reached from the strings for 40916 and 38015.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40916)] = 96;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (38015)] = 96;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40923)] = 97;
            // Second use of 32041. If that argument always yields the same string, this row
            // overwrites the 95 written above with 97, and the map gains no new entry here.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32041)] = 97;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40930)] = 98;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32054)] = 98;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40937)] = 99;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31762)] = 99;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40944)] = 100;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32083)] = 100;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40951)] = 101;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32164)] = 101;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40958)] = 102;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31961)] = 102;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40967)] = 103;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31974)] = 103;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40974)] = 104;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32251)] = 104;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40983)] = 105;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32181)] = 105;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40990)] = 106;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33275)] = 106;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (40997)] = 107;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31882)] = 107;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41004)] = 108;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32483)] = 108;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41011)] = 109;
            // Third use of 32041, moving its value, under the same condition, from 97 to 109.
            // Value 109 is still reachable through 41011 in the row above.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32041)] = 109;
            // Values 110 to 127 each come from one row only, with no first-series argument. The
            // first series pauses between 41011 (value 109) and 41018 (value 129).
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33388)] = 110;
            // Fourth and fifth uses of 32041 follow here and in the next row. With equal strings,
            // the value goes 109 → 111 → 112, and only the last survives.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32041)] = 111;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32041)] = 112;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31526)] = 113;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31031)] = 114;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31830)] = 115;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32108)] = 116;
            // Sixth use of 32041, setting value 117 under the same condition.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32041)] = 117;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31948)] = 118;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32416)] = 119;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32272)] = 120;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32636)] = 121;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33740)] = 122;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31909)] = 123;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32561)] = 124;
            // Seventh and last use of 32041. If each call returns the same string, the full trace
            // is 95 → 97 → 109 → 111 → 112 → 117 → 125, so the key ends with 125. Values 95, 111,
            // 112 and 117 then have no key left in the map. Reordering or removing any of these
            // rows changes which value that key keeps.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32041)] = 125;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33853)] = 126;
            // Value 127 is the last of the single-key run. The next value written is 129, so no
            // row maps any key to 128.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33369)] = 127;
            // Pairs resume with the first series at 41018. From here to value 206, each value
            // again gets one first-series key and one second-series key.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41018)] = 129;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31691)] = 129;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41027)] = 130;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31712)] = 130;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41036)] = 131;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31721)] = 131;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41045)] = 132;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31790)] = 132;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41054)] = 133;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31755)] = 133;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41063)] = 134;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32741)] = 134;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41072)] = 135;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31775)] = 135;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41081)] = 136;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32326)] = 136;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41090)] = 137;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32917)] = 137;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41099)] = 138;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32434)] = 138;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41108)] = 139;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31855)] = 139;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41117)] = 140;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32610)] = 140;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41126)] = 141;
            // Second use of 31129, first seen at value 13. With equal strings, this row replaces
            // 13 with 141, and the entry count does not grow. Value 141 is also reached through
            // 41126 in the row above.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31129)] = 141;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41135)] = 142;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32834)] = 142;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41144)] = 143;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32283)] = 143;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41153)] = 144;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32760)] = 144;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41162)] = 145;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32677)] = 145;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41171)] = 146;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32811)] = 146;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41180)] = 147;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32890)] = 147;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41189)] = 148;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32240)] = 148;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41198)] = 149;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32631)] = 149;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41207)] = 150;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32022)] = 150;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41216)] = 151;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (31993)] = 151;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41225)] = 152;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32352)] = 152;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41234)] = 153;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32587)] = 153;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41243)] = 154;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32488)] = 154;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41252)] = 155;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32135)] = 155;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41261)] = 156;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32707)] = 156;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41270)] = 157;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32662)] = 157;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41279)] = 158;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32784)] = 158;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41288)] = 159;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32204)] = 159;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41297)] = 160;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32991)] = 160;
            // The first series steps by 18 here, from 41297 to 41315, instead of its usual 9. The
            // values still run on without a gap, 160 then 161.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41315)] = 161;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32949)] = 161;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41324)] = 162;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33015)] = 162;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41333)] = 163;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32972)] = 163;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41342)] = 164;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33004)] = 164;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41351)] = 165;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32429)] = 165;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41360)] = 166;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33028)] = 166;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41369)] = 167;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33100)] = 167;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41378)] = 168;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33045)] = 168;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41387)] = 169;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33058)] = 169;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41396)] = 170;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33081)] = 170;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41405)] = 171;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33168)] = 171;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41414)] = 172;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33113)] = 172;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41423)] = 173;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33126)] = 173;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41432)] = 174;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33149)] = 174;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41441)] = 175;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32655)] = 175;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41450)] = 176;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33181)] = 176;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41459)] = 177;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33249)] = 177;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41468)] = 178;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33194)] = 178;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41477)] = 179;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33207)] = 179;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41486)] = 180;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33262)] = 180;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41495)] = 181;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33230)] = 181;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41504)] = 182;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32873)] = 182;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41513)] = 183;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32470)] = 183;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41522)] = 184;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33343)] = 184;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41531)] = 185;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33288)] = 185;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41540)] = 186;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33301)] = 186;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41549)] = 187;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33324)] = 187;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41558)] = 188;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33356)] = 188;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41567)] = 189;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32696)] = 189;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41576)] = 190;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32566)] = 190;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41585)] = 191;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33456)] = 191;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41594)] = 192;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33401)] = 192;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41603)] = 193;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33414)] = 193;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41612)] = 194;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33480)] = 194;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41621)] = 195;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33437)] = 195;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41630)] = 196;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33469)] = 196;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41639)] = 197;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32513)] = 197;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41648)] = 198;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33493)] = 198;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41657)] = 199;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33565)] = 199;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41666)] = 200;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33510)] = 200;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41675)] = 201;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33523)] = 201;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41684)] = 202;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33546)] = 202;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41693)] = 203;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33633)] = 203;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41702)] = 204;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33578)] = 204;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41711)] = 205;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33591)] = 205;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41720)] = 206;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33614)] = 206;
            // Value 207 has only this key, and the first series has no row for it, going from
            // 41720 (value 206) straight to 41729 (value 208).
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32866)] = 207;
            // Pairs continue from value 208 to 221, each with a first-series argument 9 above the
            // previous one.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41729)] = 208;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33646)] = 208;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41738)] = 209;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33714)] = 209;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41747)] = 210;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33659)] = 210;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41756)] = 211;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33672)] = 211;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41765)] = 212;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33727)] = 212;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41774)] = 213;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33695)] = 213;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41783)] = 214;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32728)] = 214;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41792)] = 215;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32548)] = 215;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41801)] = 216;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33808)] = 216;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41810)] = 217;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33753)] = 217;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41819)] = 218;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33766)] = 218;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41828)] = 219;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33789)] = 219;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41837)] = 220;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33821)] = 220;
            // 41846 is the highest first-series argument, giving the last paired value, 221.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (41846)] = 221;
            TextFileStream.sessionHeader [LineSite.AllocateOptions (32773)] = 221;
            // Value 222 is the highest value written and has one key. This is the final write. The
            // map now holds at most 422 entries, and fewer whenever two calls returned equal
            // strings, as with 32041 and 31129 if their strings repeat.
            TextFileStream.sessionHeader [LineSite.AllocateOptions (33834)] = 222;
        }
    }
}
