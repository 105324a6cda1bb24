/*
 * Builds a static lookup table that maps strings to small integer codes, fetching each key from
 * ComponentLoader.AttachToolbar by an integer argument. LoadActivity puts a fresh Dictionary into
 * the activeFilter member and then writes several hundred entries into it through the indexer, so
 * afterwards the member holds only what this method puts in. Most codes get two keys: one from an
 * argument in an ascending run from 40260 to 41837, and one from an argument outside that run, so
 * two different strings give the same code. Entries are written in source order, so a key produced
 * more than once keeps the value of its last write. A lookup made before this method runs doesn't
 * see any of these entries.
 */
using AppKit;
using Foundation;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class TreeNodeHelper : ControlConverter
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its whole effect is the new value of
        /// activeFilter. Calling it again drops the earlier dictionary and builds the same contents
        /// again, provided AttachToolbar returns the same string for the same argument each time.
        /// </summary>
        private static void LoadActivity()
        {
            // The dictionary is created with the default string comparer, so keys match by exact,
            // case-sensitive ordinal comparison, and a string that differs only in case from a key
            // is not found. Because the dictionary is assigned before any entry is written, a
            // repeat call starts from empty and does not merge with the old table.
            activeFilter = new System.Collections.Generic.Dictionary<string, int>();
            // Entries are written with the indexer setter, not Add. An argument whose string is
            // already a key overwrites the earlier value instead of throwing ArgumentException. If
            // AttachToolbar returned null for some argument, the setter would throw
            // ArgumentNullException, and activeFilter would keep only the entries written before
            // it. Code 0 gets a single key, from 30922.
            activeFilter[ComponentLoader.AttachToolbar(30922)] = 0;
            // From here the entries come in pairs. The first line of each pair takes its argument
            // from the ascending sequence that starts at 40260, the second from a separate set,
            // and both lines store the same code. For example, the strings for 40260 and 30933
            // both map to 1, so a lookup of either returns 1.
            activeFilter[ComponentLoader.AttachToolbar(40260)] = 1;
            activeFilter[ComponentLoader.AttachToolbar(30933)] = 1;
            // The pairing continues in the same way: 40265 and 30946 both give code 2. The two
            // strings of a pair are independent keys, and the dictionary records no link between
            // them.
            activeFilter[ComponentLoader.AttachToolbar(40265)] = 2;
            activeFilter[ComponentLoader.AttachToolbar(30946)] = 2;
            activeFilter[ComponentLoader.AttachToolbar(40270)] = 3;
            activeFilter[ComponentLoader.AttachToolbar(30963)] = 3;
            activeFilter[ComponentLoader.AttachToolbar(40279)] = 4;
            activeFilter[ComponentLoader.AttachToolbar(30984)] = 4;
            activeFilter[ComponentLoader.AttachToolbar(40284)] = 5;
            activeFilter[ComponentLoader.AttachToolbar(30997)] = 5;
            activeFilter[ComponentLoader.AttachToolbar(40289)] = 6;
            activeFilter[ComponentLoader.AttachToolbar(31012)] = 6;
            activeFilter[ComponentLoader.AttachToolbar(40294)] = 7;
            // The second arguments mostly rise with the code, but 31807 sits among values near
            // 31000. Lookup goes by the resulting string, so the size or order of an argument has
            // no effect unless the same argument appears again further down.
            activeFilter[ComponentLoader.AttachToolbar(31807)] = 7;
            activeFilter[ComponentLoader.AttachToolbar(40303)] = 8;
            activeFilter[ComponentLoader.AttachToolbar(31052)] = 8;
            activeFilter[ComponentLoader.AttachToolbar(40312)] = 9;
            activeFilter[ComponentLoader.AttachToolbar(31071)] = 9;
            activeFilter[ComponentLoader.AttachToolbar(40321)] = 10;
            activeFilter[ComponentLoader.AttachToolbar(31092)] = 10;
            activeFilter[ComponentLoader.AttachToolbar(40328)] = 11;
            activeFilter[ComponentLoader.AttachToolbar(31109)] = 11;
            activeFilter[ComponentLoader.AttachToolbar(40335)] = 12;
            activeFilter[ComponentLoader.AttachToolbar(31118)] = 12;
            activeFilter[ComponentLoader.AttachToolbar(40342)] = 13;
            // The argument 31129 is used again further down, for code 141. That later write
            // replaces this one, so at the end its string maps to 141, not 13, and code 13 keeps
            // only the key from 40342. This holds if both calls return the same string.
            activeFilter[ComponentLoader.AttachToolbar(31129)] = 13;
            activeFilter[ComponentLoader.AttachToolbar(40349)] = 14;
            activeFilter[ComponentLoader.AttachToolbar(31142)] = 14;
            // After the method runs, TryGetValue or ContainsKey on the string for 40356 or 31155
            // finds 15. A string that none of these arguments produce is not in the table, and
            // reading it through the indexer getter would throw KeyNotFoundException.
            activeFilter[ComponentLoader.AttachToolbar(40356)] = 15;
            activeFilter[ComponentLoader.AttachToolbar(31155)] = 15;
            activeFilter[ComponentLoader.AttachToolbar(40363)] = 16;
            activeFilter[ComponentLoader.AttachToolbar(31166)] = 16;
            activeFilter[ComponentLoader.AttachToolbar(40372)] = 17;
            activeFilter[ComponentLoader.AttachToolbar(31175)] = 17;
            activeFilter[ComponentLoader.AttachToolbar(40379)] = 18;
            activeFilter[ComponentLoader.AttachToolbar(31182)] = 18;
            activeFilter[ComponentLoader.AttachToolbar(40386)] = 19;
            activeFilter[ComponentLoader.AttachToolbar(31189)] = 19;
            activeFilter[ComponentLoader.AttachToolbar(40393)] = 20;
            activeFilter[ComponentLoader.AttachToolbar(31200)] = 20;
            activeFilter[ComponentLoader.AttachToolbar(40400)] = 21;
            activeFilter[ComponentLoader.AttachToolbar(31209)] = 21;
            activeFilter[ComponentLoader.AttachToolbar(40407)] = 22;
            activeFilter[ComponentLoader.AttachToolbar(31218)] = 22;
            activeFilter[ComponentLoader.AttachToolbar(40414)] = 23;
            activeFilter[ComponentLoader.AttachToolbar(31225)] = 23;
            activeFilter[ComponentLoader.AttachToolbar(40421)] = 24;
            activeFilter[ComponentLoader.AttachToolbar(31236)] = 24;
            activeFilter[ComponentLoader.AttachToolbar(40428)] = 25;
            activeFilter[ComponentLoader.AttachToolbar(31247)] = 25;
            activeFilter[ComponentLoader.AttachToolbar(40435)] = 26;
            activeFilter[ComponentLoader.AttachToolbar(31256)] = 26;
            activeFilter[ComponentLoader.AttachToolbar(40442)] = 27;
            activeFilter[ComponentLoader.AttachToolbar(31267)] = 27;
            activeFilter[ComponentLoader.AttachToolbar(40449)] = 28;
            activeFilter[ComponentLoader.AttachToolbar(31286)] = 28;
            activeFilter[ComponentLoader.AttachToolbar(40456)] = 29;
            activeFilter[ComponentLoader.AttachToolbar(31295)] = 29;
            activeFilter[ComponentLoader.AttachToolbar(40461)] = 30;
            activeFilter[ComponentLoader.AttachToolbar(31306)] = 30;
            activeFilter[ComponentLoader.AttachToolbar(40466)] = 31;
            activeFilter[ComponentLoader.AttachToolbar(31321)] = 31;
            activeFilter[ComponentLoader.AttachToolbar(40471)] = 32;
            activeFilter[ComponentLoader.AttachToolbar(31338)] = 32;
            activeFilter[ComponentLoader.AttachToolbar(40476)] = 33;
            activeFilter[ComponentLoader.AttachToolbar(31343)] = 33;
            activeFilter[ComponentLoader.AttachToolbar(40483)] = 34;
            // In this stretch the second arguments rise by three (31343, 31346, 31349, …). Each
            // one still only supplies a key, and no lookup depends on neighbouring arguments being
            // related.
            activeFilter[ComponentLoader.AttachToolbar(31346)] = 34;
            activeFilter[ComponentLoader.AttachToolbar(40490)] = 35;
            activeFilter[ComponentLoader.AttachToolbar(31349)] = 35;
            activeFilter[ComponentLoader.AttachToolbar(40497)] = 36;
            activeFilter[ComponentLoader.AttachToolbar(31352)] = 36;
            activeFilter[ComponentLoader.AttachToolbar(40504)] = 37;
            activeFilter[ComponentLoader.AttachToolbar(31355)] = 37;
            activeFilter[ComponentLoader.AttachToolbar(40511)] = 38;
            activeFilter[ComponentLoader.AttachToolbar(31358)] = 38;
            activeFilter[ComponentLoader.AttachToolbar(40518)] = 39;
            activeFilter[ComponentLoader.AttachToolbar(31361)] = 39;
            activeFilter[ComponentLoader.AttachToolbar(40525)] = 40;
            // Arguments are not confined to one range. 166 here, and 163 for code 54, are far
            // below the others but are used the same way, each adding one more key for its code.
            activeFilter[ComponentLoader.AttachToolbar(166)] = 40;
            activeFilter[ComponentLoader.AttachToolbar(40532)] = 41;
            activeFilter[ComponentLoader.AttachToolbar(31364)] = 41;
            activeFilter[ComponentLoader.AttachToolbar(40539)] = 42;
            activeFilter[ComponentLoader.AttachToolbar(31367)] = 42;
            activeFilter[ComponentLoader.AttachToolbar(40546)] = 43;
            activeFilter[ComponentLoader.AttachToolbar(31370)] = 43;
            activeFilter[ComponentLoader.AttachToolbar(40553)] = 44;
            activeFilter[ComponentLoader.AttachToolbar(31373)] = 44;
            activeFilter[ComponentLoader.AttachToolbar(40560)] = 45;
            activeFilter[ComponentLoader.AttachToolbar(31376)] = 45;
            activeFilter[ComponentLoader.AttachToolbar(40567)] = 46;
            activeFilter[ComponentLoader.AttachToolbar(31379)] = 46;
            activeFilter[ComponentLoader.AttachToolbar(40574)] = 47;
            activeFilter[ComponentLoader.AttachToolbar(31382)] = 47;
            activeFilter[ComponentLoader.AttachToolbar(40581)] = 48;
            activeFilter[ComponentLoader.AttachToolbar(31385)] = 48;
            activeFilter[ComponentLoader.AttachToolbar(40588)] = 49;
            activeFilter[ComponentLoader.AttachToolbar(31388)] = 49;
            activeFilter[ComponentLoader.AttachToolbar(40595)] = 50;
            activeFilter[ComponentLoader.AttachToolbar(31391)] = 50;
            activeFilter[ComponentLoader.AttachToolbar(40602)] = 51;
            activeFilter[ComponentLoader.AttachToolbar(31394)] = 51;
            activeFilter[ComponentLoader.AttachToolbar(40609)] = 52;
            activeFilter[ComponentLoader.AttachToolbar(31397)] = 52;
            activeFilter[ComponentLoader.AttachToolbar(40616)] = 53;
            activeFilter[ComponentLoader.AttachToolbar(31400)] = 53;
            activeFilter[ComponentLoader.AttachToolbar(40623)] = 54;
            activeFilter[ComponentLoader.AttachToolbar(163)] = 54;
            activeFilter[ComponentLoader.AttachToolbar(40630)] = 55;
            activeFilter[ComponentLoader.AttachToolbar(31403)] = 55;
            activeFilter[ComponentLoader.AttachToolbar(40637)] = 56;
            activeFilter[ComponentLoader.AttachToolbar(31406)] = 56;
            activeFilter[ComponentLoader.AttachToolbar(40644)] = 57;
            activeFilter[ComponentLoader.AttachToolbar(31409)] = 57;
            activeFilter[ComponentLoader.AttachToolbar(40651)] = 58;
            activeFilter[ComponentLoader.AttachToolbar(31412)] = 58;
            activeFilter[ComponentLoader.AttachToolbar(40658)] = 59;
            activeFilter[ComponentLoader.AttachToolbar(31415)] = 59;
            activeFilter[ComponentLoader.AttachToolbar(40665)] = 60;
            activeFilter[ComponentLoader.AttachToolbar(31438)] = 60;
            activeFilter[ComponentLoader.AttachToolbar(40672)] = 61;
            activeFilter[ComponentLoader.AttachToolbar(31457)] = 61;
            activeFilter[ComponentLoader.AttachToolbar(40679)] = 62;
            activeFilter[ComponentLoader.AttachToolbar(31482)] = 62;
            activeFilter[ComponentLoader.AttachToolbar(40686)] = 63;
            activeFilter[ComponentLoader.AttachToolbar(31505)] = 63;
            activeFilter[ComponentLoader.AttachToolbar(40693)] = 64;
            activeFilter[ComponentLoader.AttachToolbar(32229)] = 64;
            activeFilter[ComponentLoader.AttachToolbar(40700)] = 65;
            activeFilter[ComponentLoader.AttachToolbar(31545)] = 65;
            activeFilter[ComponentLoader.AttachToolbar(40707)] = 66;
            activeFilter[ComponentLoader.AttachToolbar(31548)] = 66;
            activeFilter[ComponentLoader.AttachToolbar(40714)] = 67;
            activeFilter[ComponentLoader.AttachToolbar(31551)] = 67;
            activeFilter[ComponentLoader.AttachToolbar(40721)] = 68;
            activeFilter[ComponentLoader.AttachToolbar(31554)] = 68;
            activeFilter[ComponentLoader.AttachToolbar(40728)] = 69;
            activeFilter[ComponentLoader.AttachToolbar(31557)] = 69;
            activeFilter[ComponentLoader.AttachToolbar(40735)] = 70;
            activeFilter[ComponentLoader.AttachToolbar(31560)] = 70;
            activeFilter[ComponentLoader.AttachToolbar(40742)] = 71;
            activeFilter[ComponentLoader.AttachToolbar(31563)] = 71;
            activeFilter[ComponentLoader.AttachToolbar(40749)] = 72;
            activeFilter[ComponentLoader.AttachToolbar(31566)] = 72;
            activeFilter[ComponentLoader.AttachToolbar(40756)] = 73;
            activeFilter[ComponentLoader.AttachToolbar(31569)] = 73;
            activeFilter[ComponentLoader.AttachToolbar(40763)] = 74;
            activeFilter[ComponentLoader.AttachToolbar(31572)] = 74;
            activeFilter[ComponentLoader.AttachToolbar(40770)] = 75;
            activeFilter[ComponentLoader.AttachToolbar(31575)] = 75;
            activeFilter[ComponentLoader.AttachToolbar(40777)] = 76;
            activeFilter[ComponentLoader.AttachToolbar(31578)] = 76;
            activeFilter[ComponentLoader.AttachToolbar(40784)] = 77;
            activeFilter[ComponentLoader.AttachToolbar(31581)] = 77;
            activeFilter[ComponentLoader.AttachToolbar(40791)] = 78;
            activeFilter[ComponentLoader.AttachToolbar(31584)] = 78;
            activeFilter[ComponentLoader.AttachToolbar(40798)] = 79;
            activeFilter[ComponentLoader.AttachToolbar(31587)] = 79;
            activeFilter[ComponentLoader.AttachToolbar(40805)] = 80;
            activeFilter[ComponentLoader.AttachToolbar(31590)] = 80;
            activeFilter[ComponentLoader.AttachToolbar(40814)] = 81;
            activeFilter[ComponentLoader.AttachToolbar(31593)] = 81;
            activeFilter[ComponentLoader.AttachToolbar(40821)] = 82;
            activeFilter[ComponentLoader.AttachToolbar(31596)] = 82;
            activeFilter[ComponentLoader.AttachToolbar(40830)] = 83;
            activeFilter[ComponentLoader.AttachToolbar(31599)] = 83;
            activeFilter[ComponentLoader.AttachToolbar(40837)] = 84;
            activeFilter[ComponentLoader.AttachToolbar(31602)] = 84;
            activeFilter[ComponentLoader.AttachToolbar(40844)] = 85;
            activeFilter[ComponentLoader.AttachToolbar(31605)] = 85;
            activeFilter[ComponentLoader.AttachToolbar(40851)] = 86;
            activeFilter[ComponentLoader.AttachToolbar(31608)] = 86;
            activeFilter[ComponentLoader.AttachToolbar(40858)] = 87;
            activeFilter[ComponentLoader.AttachToolbar(31611)] = 87;
            activeFilter[ComponentLoader.AttachToolbar(40865)] = 88;
            activeFilter[ComponentLoader.AttachToolbar(31614)] = 88;
            activeFilter[ComponentLoader.AttachToolbar(40872)] = 89;
            activeFilter[ComponentLoader.AttachToolbar(31617)] = 89;
            activeFilter[ComponentLoader.AttachToolbar(40879)] = 90;
            activeFilter[ComponentLoader.AttachToolbar(31620)] = 90;
            activeFilter[ComponentLoader.AttachToolbar(40886)] = 91;
            activeFilter[ComponentLoader.AttachToolbar(31623)] = 91;
            activeFilter[ComponentLoader.AttachToolbar(40893)] = 92;
            activeFilter[ComponentLoader.AttachToolbar(31642)] = 92;
            activeFilter[ComponentLoader.AttachToolbar(40900)] = 93;
            activeFilter[ComponentLoader.AttachToolbar(31649)] = 93;
            activeFilter[ComponentLoader.AttachToolbar(40907)] = 94;
            activeFilter[ComponentLoader.AttachToolbar(31670)] = 94;
            // Code 95 gets only one key, from 32041. The same argument is passed again for codes
            // 97, 109, 111, 112, 117 and 125. Each later write replaces the stored value, so when
            // the method finishes the string for 32041 maps to 125.
            activeFilter[ComponentLoader.AttachToolbar(32041)] = 95;
            activeFilter[ComponentLoader.AttachToolbar(40916)] = 96;
            // Code 96 follows the usual pattern: the sequence argument 40916 is paired with 38015,
            // which is the largest argument outside the sequence in the method.
            activeFilter[ComponentLoader.AttachToolbar(38015)] = 96;
            activeFilter[ComponentLoader.AttachToolbar(40923)] = 97;
            // Second use of 32041, paired with 40923 for code 97. This write replaces the 95
            // stored two lines above. The string from 40923 keeps code 97 because its argument is
            // not used again.
            activeFilter[ComponentLoader.AttachToolbar(32041)] = 97;
            activeFilter[ComponentLoader.AttachToolbar(40930)] = 98;
            activeFilter[ComponentLoader.AttachToolbar(32054)] = 98;
            activeFilter[ComponentLoader.AttachToolbar(40937)] = 99;
            activeFilter[ComponentLoader.AttachToolbar(31762)] = 99;
            activeFilter[ComponentLoader.AttachToolbar(40944)] = 100;
            activeFilter[ComponentLoader.AttachToolbar(32083)] = 100;
            activeFilter[ComponentLoader.AttachToolbar(40951)] = 101;
            activeFilter[ComponentLoader.AttachToolbar(32164)] = 101;
            activeFilter[ComponentLoader.AttachToolbar(40958)] = 102;
            activeFilter[ComponentLoader.AttachToolbar(31961)] = 102;
            activeFilter[ComponentLoader.AttachToolbar(40967)] = 103;
            activeFilter[ComponentLoader.AttachToolbar(31974)] = 103;
            activeFilter[ComponentLoader.AttachToolbar(40974)] = 104;
            activeFilter[ComponentLoader.AttachToolbar(32251)] = 104;
            activeFilter[ComponentLoader.AttachToolbar(40983)] = 105;
            activeFilter[ComponentLoader.AttachToolbar(32181)] = 105;
            activeFilter[ComponentLoader.AttachToolbar(40990)] = 106;
            activeFilter[ComponentLoader.AttachToolbar(33275)] = 106;
            activeFilter[ComponentLoader.AttachToolbar(40997)] = 107;
            activeFilter[ComponentLoader.AttachToolbar(31882)] = 107;
            activeFilter[ComponentLoader.AttachToolbar(41004)] = 108;
            activeFilter[ComponentLoader.AttachToolbar(32483)] = 108;
            activeFilter[ComponentLoader.AttachToolbar(41011)] = 109;
            // 32041 appears again with 41011 for code 109, so its string now holds 109. 41011 is
            // the last sequence argument before the run pauses.
            activeFilter[ComponentLoader.AttachToolbar(32041)] = 109;
            // From code 110 through 127 each code is written with a single key instead of a pair.
            // The sequence that gives the first key of each pair resumes at 41018 for code 129.
            activeFilter[ComponentLoader.AttachToolbar(33388)] = 110;
            // Two writes in a row use the same argument, so the 112 below replaces this 111
            // straight away. That value is in turn replaced at code 117 and again at code 125.
            activeFilter[ComponentLoader.AttachToolbar(32041)] = 111;
            activeFilter[ComponentLoader.AttachToolbar(32041)] = 112;
            activeFilter[ComponentLoader.AttachToolbar(31526)] = 113;
            activeFilter[ComponentLoader.AttachToolbar(31031)] = 114;
            activeFilter[ComponentLoader.AttachToolbar(31830)] = 115;
            activeFilter[ComponentLoader.AttachToolbar(32108)] = 116;
            activeFilter[ComponentLoader.AttachToolbar(32041)] = 117;
            activeFilter[ComponentLoader.AttachToolbar(31948)] = 118;
            activeFilter[ComponentLoader.AttachToolbar(32416)] = 119;
            activeFilter[ComponentLoader.AttachToolbar(32272)] = 120;
            activeFilter[ComponentLoader.AttachToolbar(32636)] = 121;
            activeFilter[ComponentLoader.AttachToolbar(33740)] = 122;
            activeFilter[ComponentLoader.AttachToolbar(31909)] = 123;
            activeFilter[ComponentLoader.AttachToolbar(32561)] = 124;
            // This is the last write for 32041 in the method, so 125 is what a lookup of that
            // string returns once LoadActivity has finished.
            activeFilter[ComponentLoader.AttachToolbar(32041)] = 125;
            activeFilter[ComponentLoader.AttachToolbar(33853)] = 126;
            activeFilter[ComponentLoader.AttachToolbar(33369)] = 127;
            // Paired entries resume here. From this point the sequence argument mostly goes up by
            // nine (41018, 41027, 41036, …), where the earlier run mostly went up by five or
            // seven.
            activeFilter[ComponentLoader.AttachToolbar(41018)] = 129;
            activeFilter[ComponentLoader.AttachToolbar(31691)] = 129;
            activeFilter[ComponentLoader.AttachToolbar(41027)] = 130;
            activeFilter[ComponentLoader.AttachToolbar(31712)] = 130;
            activeFilter[ComponentLoader.AttachToolbar(41036)] = 131;
            activeFilter[ComponentLoader.AttachToolbar(31721)] = 131;
            activeFilter[ComponentLoader.AttachToolbar(41045)] = 132;
            activeFilter[ComponentLoader.AttachToolbar(31790)] = 132;
            activeFilter[ComponentLoader.AttachToolbar(41054)] = 133;
            activeFilter[ComponentLoader.AttachToolbar(31755)] = 133;
            activeFilter[ComponentLoader.AttachToolbar(41063)] = 134;
            activeFilter[ComponentLoader.AttachToolbar(32741)] = 134;
            activeFilter[ComponentLoader.AttachToolbar(41072)] = 135;
            activeFilter[ComponentLoader.AttachToolbar(31775)] = 135;
            activeFilter[ComponentLoader.AttachToolbar(41081)] = 136;
            activeFilter[ComponentLoader.AttachToolbar(32326)] = 136;
            activeFilter[ComponentLoader.AttachToolbar(41090)] = 137;
            activeFilter[ComponentLoader.AttachToolbar(32917)] = 137;
            activeFilter[ComponentLoader.AttachToolbar(41099)] = 138;
            activeFilter[ComponentLoader.AttachToolbar(32434)] = 138;
            activeFilter[ComponentLoader.AttachToolbar(41108)] = 139;
            activeFilter[ComponentLoader.AttachToolbar(31855)] = 139;
            activeFilter[ComponentLoader.AttachToolbar(41117)] = 140;
            activeFilter[ComponentLoader.AttachToolbar(32610)] = 140;
            activeFilter[ComponentLoader.AttachToolbar(41126)] = 141;
            // Second use of 31129, first written with code 13. This later write wins, so the
            // string resolves to 141, while 41126 supplies the other key for 141 as usual.
            activeFilter[ComponentLoader.AttachToolbar(31129)] = 141;
            activeFilter[ComponentLoader.AttachToolbar(41135)] = 142;
            activeFilter[ComponentLoader.AttachToolbar(32834)] = 142;
            activeFilter[ComponentLoader.AttachToolbar(41144)] = 143;
            activeFilter[ComponentLoader.AttachToolbar(32283)] = 143;
            activeFilter[ComponentLoader.AttachToolbar(41153)] = 144;
            activeFilter[ComponentLoader.AttachToolbar(32760)] = 144;
            activeFilter[ComponentLoader.AttachToolbar(41162)] = 145;
            activeFilter[ComponentLoader.AttachToolbar(32677)] = 145;
            activeFilter[ComponentLoader.AttachToolbar(41171)] = 146;
            activeFilter[ComponentLoader.AttachToolbar(32811)] = 146;
            activeFilter[ComponentLoader.AttachToolbar(41180)] = 147;
            activeFilter[ComponentLoader.AttachToolbar(32890)] = 147;
            activeFilter[ComponentLoader.AttachToolbar(41189)] = 148;
            activeFilter[ComponentLoader.AttachToolbar(32240)] = 148;
            activeFilter[ComponentLoader.AttachToolbar(41198)] = 149;
            activeFilter[ComponentLoader.AttachToolbar(32631)] = 149;
            // A new entry needs only one more indexer write. If it comes after an existing write
            // of the same argument it changes that key's code, because the last write wins. If it
            // comes before, the existing write overrides it.
            activeFilter[ComponentLoader.AttachToolbar(41207)] = 150;
            activeFilter[ComponentLoader.AttachToolbar(32022)] = 150;
            activeFilter[ComponentLoader.AttachToolbar(41216)] = 151;
            activeFilter[ComponentLoader.AttachToolbar(31993)] = 151;
            activeFilter[ComponentLoader.AttachToolbar(41225)] = 152;
            activeFilter[ComponentLoader.AttachToolbar(32352)] = 152;
            activeFilter[ComponentLoader.AttachToolbar(41234)] = 153;
            activeFilter[ComponentLoader.AttachToolbar(32587)] = 153;
            activeFilter[ComponentLoader.AttachToolbar(41243)] = 154;
            activeFilter[ComponentLoader.AttachToolbar(32488)] = 154;
            activeFilter[ComponentLoader.AttachToolbar(41252)] = 155;
            activeFilter[ComponentLoader.AttachToolbar(32135)] = 155;
            activeFilter[ComponentLoader.AttachToolbar(41261)] = 156;
            activeFilter[ComponentLoader.AttachToolbar(32707)] = 156;
            activeFilter[ComponentLoader.AttachToolbar(41270)] = 157;
            activeFilter[ComponentLoader.AttachToolbar(32662)] = 157;
            activeFilter[ComponentLoader.AttachToolbar(41279)] = 158;
            activeFilter[ComponentLoader.AttachToolbar(32784)] = 158;
            activeFilter[ComponentLoader.AttachToolbar(41288)] = 159;
            activeFilter[ComponentLoader.AttachToolbar(32204)] = 159;
            activeFilter[ComponentLoader.AttachToolbar(41297)] = 160;
            activeFilter[ComponentLoader.AttachToolbar(32991)] = 160;
            // The sequence argument jumps from 41297 to 41315 here, skipping one step of nine.
            // Only the strings matter to the table, so the codes stay consecutive (160, then 161).
            activeFilter[ComponentLoader.AttachToolbar(41315)] = 161;
            activeFilter[ComponentLoader.AttachToolbar(32949)] = 161;
            activeFilter[ComponentLoader.AttachToolbar(41324)] = 162;
            activeFilter[ComponentLoader.AttachToolbar(33015)] = 162;
            activeFilter[ComponentLoader.AttachToolbar(41333)] = 163;
            activeFilter[ComponentLoader.AttachToolbar(32972)] = 163;
            activeFilter[ComponentLoader.AttachToolbar(41342)] = 164;
            activeFilter[ComponentLoader.AttachToolbar(33004)] = 164;
            activeFilter[ComponentLoader.AttachToolbar(41351)] = 165;
            activeFilter[ComponentLoader.AttachToolbar(32429)] = 165;
            activeFilter[ComponentLoader.AttachToolbar(41360)] = 166;
            activeFilter[ComponentLoader.AttachToolbar(33028)] = 166;
            activeFilter[ComponentLoader.AttachToolbar(41369)] = 167;
            activeFilter[ComponentLoader.AttachToolbar(33100)] = 167;
            activeFilter[ComponentLoader.AttachToolbar(41378)] = 168;
            activeFilter[ComponentLoader.AttachToolbar(33045)] = 168;
            activeFilter[ComponentLoader.AttachToolbar(41387)] = 169;
            activeFilter[ComponentLoader.AttachToolbar(33058)] = 169;
            activeFilter[ComponentLoader.AttachToolbar(41396)] = 170;
            activeFilter[ComponentLoader.AttachToolbar(33081)] = 170;
            activeFilter[ComponentLoader.AttachToolbar(41405)] = 171;
            activeFilter[ComponentLoader.AttachToolbar(33168)] = 171;
            activeFilter[ComponentLoader.AttachToolbar(41414)] = 172;
            activeFilter[ComponentLoader.AttachToolbar(33113)] = 172;
            activeFilter[ComponentLoader.AttachToolbar(41423)] = 173;
            activeFilter[ComponentLoader.AttachToolbar(33126)] = 173;
            activeFilter[ComponentLoader.AttachToolbar(41432)] = 174;
            activeFilter[ComponentLoader.AttachToolbar(33149)] = 174;
            activeFilter[ComponentLoader.AttachToolbar(41441)] = 175;
            activeFilter[ComponentLoader.AttachToolbar(32655)] = 175;
            activeFilter[ComponentLoader.AttachToolbar(41450)] = 176;
            activeFilter[ComponentLoader.AttachToolbar(33181)] = 176;
            activeFilter[ComponentLoader.AttachToolbar(41459)] = 177;
            activeFilter[ComponentLoader.AttachToolbar(33249)] = 177;
            activeFilter[ComponentLoader.AttachToolbar(41468)] = 178;
            activeFilter[ComponentLoader.AttachToolbar(33194)] = 178;
            activeFilter[ComponentLoader.AttachToolbar(41477)] = 179;
            activeFilter[ComponentLoader.AttachToolbar(33207)] = 179;
            // Because each pair holds two separate keys, deleting one line of a pair still leaves
            // its code reachable through the other line's string, here through 33262 or 41486.
            activeFilter[ComponentLoader.AttachToolbar(41486)] = 180;
            activeFilter[ComponentLoader.AttachToolbar(33262)] = 180;
            activeFilter[ComponentLoader.AttachToolbar(41495)] = 181;
            activeFilter[ComponentLoader.AttachToolbar(33230)] = 181;
            activeFilter[ComponentLoader.AttachToolbar(41504)] = 182;
            activeFilter[ComponentLoader.AttachToolbar(32873)] = 182;
            activeFilter[ComponentLoader.AttachToolbar(41513)] = 183;
            activeFilter[ComponentLoader.AttachToolbar(32470)] = 183;
            activeFilter[ComponentLoader.AttachToolbar(41522)] = 184;
            activeFilter[ComponentLoader.AttachToolbar(33343)] = 184;
            activeFilter[ComponentLoader.AttachToolbar(41531)] = 185;
            activeFilter[ComponentLoader.AttachToolbar(33288)] = 185;
            activeFilter[ComponentLoader.AttachToolbar(41540)] = 186;
            activeFilter[ComponentLoader.AttachToolbar(33301)] = 186;
            activeFilter[ComponentLoader.AttachToolbar(41549)] = 187;
            activeFilter[ComponentLoader.AttachToolbar(33324)] = 187;
            activeFilter[ComponentLoader.AttachToolbar(41558)] = 188;
            activeFilter[ComponentLoader.AttachToolbar(33356)] = 188;
            activeFilter[ComponentLoader.AttachToolbar(41567)] = 189;
            activeFilter[ComponentLoader.AttachToolbar(32696)] = 189;
            activeFilter[ComponentLoader.AttachToolbar(41576)] = 190;
            activeFilter[ComponentLoader.AttachToolbar(32566)] = 190;
            activeFilter[ComponentLoader.AttachToolbar(41585)] = 191;
            activeFilter[ComponentLoader.AttachToolbar(33456)] = 191;
            activeFilter[ComponentLoader.AttachToolbar(41594)] = 192;
            activeFilter[ComponentLoader.AttachToolbar(33401)] = 192;
            activeFilter[ComponentLoader.AttachToolbar(41603)] = 193;
            activeFilter[ComponentLoader.AttachToolbar(33414)] = 193;
            activeFilter[ComponentLoader.AttachToolbar(41612)] = 194;
            activeFilter[ComponentLoader.AttachToolbar(33480)] = 194;
            activeFilter[ComponentLoader.AttachToolbar(41621)] = 195;
            activeFilter[ComponentLoader.AttachToolbar(33437)] = 195;
            activeFilter[ComponentLoader.AttachToolbar(41630)] = 196;
            activeFilter[ComponentLoader.AttachToolbar(33469)] = 196;
            activeFilter[ComponentLoader.AttachToolbar(41639)] = 197;
            activeFilter[ComponentLoader.AttachToolbar(32513)] = 197;
            activeFilter[ComponentLoader.AttachToolbar(41648)] = 198;
            activeFilter[ComponentLoader.AttachToolbar(33493)] = 198;
            activeFilter[ComponentLoader.AttachToolbar(41657)] = 199;
            activeFilter[ComponentLoader.AttachToolbar(33565)] = 199;
            activeFilter[ComponentLoader.AttachToolbar(41666)] = 200;
            activeFilter[ComponentLoader.AttachToolbar(33510)] = 200;
            activeFilter[ComponentLoader.AttachToolbar(41675)] = 201;
            activeFilter[ComponentLoader.AttachToolbar(33523)] = 201;
            activeFilter[ComponentLoader.AttachToolbar(41684)] = 202;
            activeFilter[ComponentLoader.AttachToolbar(33546)] = 202;
            activeFilter[ComponentLoader.AttachToolbar(41693)] = 203;
            activeFilter[ComponentLoader.AttachToolbar(33633)] = 203;
            activeFilter[ComponentLoader.AttachToolbar(41702)] = 204;
            activeFilter[ComponentLoader.AttachToolbar(33578)] = 204;
            activeFilter[ComponentLoader.AttachToolbar(41711)] = 205;
            activeFilter[ComponentLoader.AttachToolbar(33591)] = 205;
            activeFilter[ComponentLoader.AttachToolbar(41720)] = 206;
            activeFilter[ComponentLoader.AttachToolbar(33614)] = 206;
            // Code 207 gets a single key from 32866 and no partner from the sequence. The sequence
            // continues at 41729 for code 208, nine above the 41720 used for code 206.
            activeFilter[ComponentLoader.AttachToolbar(32866)] = 207;
            activeFilter[ComponentLoader.AttachToolbar(41729)] = 208;
            activeFilter[ComponentLoader.AttachToolbar(33646)] = 208;
            activeFilter[ComponentLoader.AttachToolbar(41738)] = 209;
            activeFilter[ComponentLoader.AttachToolbar(33714)] = 209;
            activeFilter[ComponentLoader.AttachToolbar(41747)] = 210;
            activeFilter[ComponentLoader.AttachToolbar(33659)] = 210;
            activeFilter[ComponentLoader.AttachToolbar(41756)] = 211;
            activeFilter[ComponentLoader.AttachToolbar(33672)] = 211;
            activeFilter[ComponentLoader.AttachToolbar(41765)] = 212;
            activeFilter[ComponentLoader.AttachToolbar(33727)] = 212;
            activeFilter[ComponentLoader.AttachToolbar(41774)] = 213;
            activeFilter[ComponentLoader.AttachToolbar(33695)] = 213;            
            activeFilter[ComponentLoader.AttachToolbar(41783)] = 214;
            // 32728 lies well below the second arguments around it (33695, 33808). As everywhere
            // else, its string is simply one more key, here for code 214.
            activeFilter[ComponentLoader.AttachToolbar(32728)] = 214;
            activeFilter[ComponentLoader.AttachToolbar(41792)] = 215;
            activeFilter[ComponentLoader.AttachToolbar(32548)] = 215;
            activeFilter[ComponentLoader.AttachToolbar(41801)] = 216;
            activeFilter[ComponentLoader.AttachToolbar(33808)] = 216;
            activeFilter[ComponentLoader.AttachToolbar(41810)] = 217;
            activeFilter[ComponentLoader.AttachToolbar(33753)] = 217;
            activeFilter[ComponentLoader.AttachToolbar(41819)] = 218;
            activeFilter[ComponentLoader.AttachToolbar(33766)] = 218;
            activeFilter[ComponentLoader.AttachToolbar(41828)] = 219;
            activeFilter[ComponentLoader.AttachToolbar(33789)] = 219;
            activeFilter[ComponentLoader.AttachToolbar(41837)] = 220;
            activeFilter[ComponentLoader.AttachToolbar(33821)] = 220;
            activeFilter[ComponentLoader.AttachToolbar(41846)] = 221;
            activeFilter[ComponentLoader.AttachToolbar(32773)] = 221;
            // The last entry, code 222, is single, like code 0 at the start, so the codes written
            // here run from 0 to 222. Nothing follows it, so activeFilter ends up holding every
            // key written above, each with the value of its last write.
            activeFilter[ComponentLoader.AttachToolbar(33834)] = 222;
        }
    }
}
