/*
 * Builds a lookup table from strings to small integer codes and stores it in the static
 * containerCollection field. Every key is the string that ComponentLoader.AttachToolbar returns
 * for a fixed number, and every value is an integer literal. Most codes are reached by two keys
 * and some by one. The dictionary indexer writes the entries, so a key that comes up twice keeps
 * the value of its last assignment. Before the method runs, the field holds whatever it held
 * before. Once the method finishes, the field holds only the entries written here, and nothing
 * else is changed or returned.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Collections.Generic;
    internal partial class TreeNodeHelper : ControlConverter
    {
        /// <summary>
        /// Rebuilds the whole table on every call. The field is pointed at a new, empty dictionary
        /// and then filled, so entries from an earlier table are not carried over. Any reference
        /// someone kept to the earlier dictionary still sees that old object. The fill is one
        /// straight run of assignments with no branches or loops, so the finished table depends
        /// only on what AttachToolbar returns for each number. If one of those calls throws, the
        /// method stops at that entry and the field keeps the new, partly filled dictionary.
        /// </summary>
        private static void RemoveDevice()
        {
            // The dictionary is created with the default string comparer, which is ordinal and
            // case-sensitive. A lookup therefore hits only when its string matches a stored key
            // character for character, with no culture rules or case folding. The field is
            // assigned before any entry is added. Anything that reads containerCollection while
            // this method is still running sees only the entries added up to that point.
            containerCollection = new Dictionary<string, int>();
            // Entries are written with the indexer rather than Add. Add would throw on a key that
            // is already present, while the indexer quietly replaces the old value, so a repeated
            // key never stops the fill. A null key still makes the indexer throw
            // ArgumentNullException, which would end the fill at that entry. Codes 0 and 1 each
            // get a single key, so only the strings returned for 30922 and 30933 find them.
            containerCollection[ComponentLoader.AttachToolbar(30922)] = 0;
            containerCollection[ComponentLoader.AttachToolbar(30933)] = 1;
            // Code 2 gets two keys, from AttachToolbar(38024) and AttachToolbar(30946), and a
            // lookup with either string returns 2. Many later codes follow the same pattern: two
            // entries in a row share one value, often with the first argument in the 37000–40000
            // range and the second lower. Codes such as 3, 5 and 6 keep a single key. If two
            // different arguments ever returned the same string, the two lines would collapse into
            // one entry holding the later value.
            containerCollection[ComponentLoader.AttachToolbar(38024)] = 2;
            containerCollection[ComponentLoader.AttachToolbar(30946)] = 2;
            containerCollection[ComponentLoader.AttachToolbar(30963)] = 3;
            containerCollection[ComponentLoader.AttachToolbar(38043)] = 4;
            containerCollection[ComponentLoader.AttachToolbar(30984)] = 4;
            containerCollection[ComponentLoader.AttachToolbar(30997)] = 5;
            containerCollection[ComponentLoader.AttachToolbar(31012)] = 6;
            containerCollection[ComponentLoader.AttachToolbar(38066)] = 7;
            containerCollection[ComponentLoader.AttachToolbar(31807)] = 7;
            containerCollection[ComponentLoader.AttachToolbar(31052)] = 8;
            containerCollection[ComponentLoader.AttachToolbar(31071)] = 9;
            containerCollection[ComponentLoader.AttachToolbar(38083)] = 10;
            containerCollection[ComponentLoader.AttachToolbar(31092)] = 10;
            containerCollection[ComponentLoader.AttachToolbar(31109)] = 11;
            containerCollection[ComponentLoader.AttachToolbar(31118)] = 12;
            // Code 13 is given two keys here, from 32855 and 31129. The key from
            // AttachToolbar(31129) is assigned again further down with the value 141, and the
            // indexer lets that later write win. If equal arguments give equal strings, that key
            // therefore maps to 141 in the finished table. Code 13 is then reached only through
            // the string from 32855.
            containerCollection[ComponentLoader.AttachToolbar(32855)] = 13;
            containerCollection[ComponentLoader.AttachToolbar(31129)] = 13;
            containerCollection[ComponentLoader.AttachToolbar(31142)] = 14;
            containerCollection[ComponentLoader.AttachToolbar(31155)] = 15;
            containerCollection[ComponentLoader.AttachToolbar(31166)] = 16;
            containerCollection[ComponentLoader.AttachToolbar(31175)] = 17;
            containerCollection[ComponentLoader.AttachToolbar(31182)] = 18;
            containerCollection[ComponentLoader.AttachToolbar(31189)] = 19;
            containerCollection[ComponentLoader.AttachToolbar(31200)] = 20;
            containerCollection[ComponentLoader.AttachToolbar(31209)] = 21;
            containerCollection[ComponentLoader.AttachToolbar(31218)] = 22;
            containerCollection[ComponentLoader.AttachToolbar(31225)] = 23;
            containerCollection[ComponentLoader.AttachToolbar(31236)] = 24;
            containerCollection[ComponentLoader.AttachToolbar(31247)] = 25;
            containerCollection[ComponentLoader.AttachToolbar(31256)] = 26;
            containerCollection[ComponentLoader.AttachToolbar(31267)] = 27;
            containerCollection[ComponentLoader.AttachToolbar(31286)] = 28;
            containerCollection[ComponentLoader.AttachToolbar(31295)] = 29;
            containerCollection[ComponentLoader.AttachToolbar(31306)] = 30;
            containerCollection[ComponentLoader.AttachToolbar(31321)] = 31;
            containerCollection[ComponentLoader.AttachToolbar(38108)] = 32;
            containerCollection[ComponentLoader.AttachToolbar(31338)] = 32;
            containerCollection[ComponentLoader.AttachToolbar(38127)] = 33;
            containerCollection[ComponentLoader.AttachToolbar(31343)] = 33;
            containerCollection[ComponentLoader.AttachToolbar(38138)] = 34;
            containerCollection[ComponentLoader.AttachToolbar(31346)] = 34;
            containerCollection[ComponentLoader.AttachToolbar(38147)] = 35;
            containerCollection[ComponentLoader.AttachToolbar(31349)] = 35;
            containerCollection[ComponentLoader.AttachToolbar(37788)] = 36;
            containerCollection[ComponentLoader.AttachToolbar(31352)] = 36;
            containerCollection[ComponentLoader.AttachToolbar(38154)] = 37;
            containerCollection[ComponentLoader.AttachToolbar(31355)] = 37;
            containerCollection[ComponentLoader.AttachToolbar(38169)] = 38;
            containerCollection[ComponentLoader.AttachToolbar(31358)] = 38;
            containerCollection[ComponentLoader.AttachToolbar(38176)] = 39;
            containerCollection[ComponentLoader.AttachToolbar(31361)] = 39;
            containerCollection[ComponentLoader.AttachToolbar(38187)] = 40;
            // The second key for code 40 comes from a much smaller argument, 166, than its
            // neighbours. The table handles it like any other entry: whatever string that call
            // returns maps to 40, alongside the string from 38187.
            containerCollection[ComponentLoader.AttachToolbar(166)] = 40;
            containerCollection[ComponentLoader.AttachToolbar(38194)] = 41;
            containerCollection[ComponentLoader.AttachToolbar(31364)] = 41;
            containerCollection[ComponentLoader.AttachToolbar(38203)] = 42;
            containerCollection[ComponentLoader.AttachToolbar(31367)] = 42;
            containerCollection[ComponentLoader.AttachToolbar(38216)] = 43;
            containerCollection[ComponentLoader.AttachToolbar(31370)] = 43;
            containerCollection[ComponentLoader.AttachToolbar(38227)] = 44;
            containerCollection[ComponentLoader.AttachToolbar(31373)] = 44;
            containerCollection[ComponentLoader.AttachToolbar(38240)] = 45;
            containerCollection[ComponentLoader.AttachToolbar(31376)] = 45;
            containerCollection[ComponentLoader.AttachToolbar(38245)] = 46;
            containerCollection[ComponentLoader.AttachToolbar(31379)] = 46;
            containerCollection[ComponentLoader.AttachToolbar(38250)] = 47;
            containerCollection[ComponentLoader.AttachToolbar(31382)] = 47;
            containerCollection[ComponentLoader.AttachToolbar(38265)] = 48;
            containerCollection[ComponentLoader.AttachToolbar(31385)] = 48;
            containerCollection[ComponentLoader.AttachToolbar(38270)] = 49;
            containerCollection[ComponentLoader.AttachToolbar(31388)] = 49;
            containerCollection[ComponentLoader.AttachToolbar(38281)] = 50;
            containerCollection[ComponentLoader.AttachToolbar(31391)] = 50;
            containerCollection[ComponentLoader.AttachToolbar(38288)] = 51;
            containerCollection[ComponentLoader.AttachToolbar(31394)] = 51;
            containerCollection[ComponentLoader.AttachToolbar(38299)] = 52;
            containerCollection[ComponentLoader.AttachToolbar(31397)] = 52;
            containerCollection[ComponentLoader.AttachToolbar(38306)] = 53;
            containerCollection[ComponentLoader.AttachToolbar(31400)] = 53;
            containerCollection[ComponentLoader.AttachToolbar(38321)] = 54;
            // As with code 40, the second key for code 54 comes from a small argument, 163, and
            // maps to 54 together with the string from 38321.
            containerCollection[ComponentLoader.AttachToolbar(163)] = 54;
            containerCollection[ComponentLoader.AttachToolbar(37739)] = 55;
            containerCollection[ComponentLoader.AttachToolbar(31403)] = 55;
            containerCollection[ComponentLoader.AttachToolbar(38334)] = 56;
            containerCollection[ComponentLoader.AttachToolbar(31406)] = 56;
            containerCollection[ComponentLoader.AttachToolbar(38339)] = 57;
            containerCollection[ComponentLoader.AttachToolbar(31409)] = 57;
            containerCollection[ComponentLoader.AttachToolbar(38346)] = 58;
            containerCollection[ComponentLoader.AttachToolbar(31412)] = 58;
            // Code 59 gets only one key, from AttachToolbar(31415), and no other assignment in the
            // method produces 59. Codes 61 and 63 below are the same, each with a single key,
            // between pairs for 60, 62 and 64.
            containerCollection[ComponentLoader.AttachToolbar(31415)] = 59;
            containerCollection[ComponentLoader.AttachToolbar(38355)] = 60;
            containerCollection[ComponentLoader.AttachToolbar(31438)] = 60;
            containerCollection[ComponentLoader.AttachToolbar(31457)] = 61;
            containerCollection[ComponentLoader.AttachToolbar(38374)] = 62;
            containerCollection[ComponentLoader.AttachToolbar(31482)] = 62;
            containerCollection[ComponentLoader.AttachToolbar(31505)] = 63;
            containerCollection[ComponentLoader.AttachToolbar(38401)] = 64;
            containerCollection[ComponentLoader.AttachToolbar(32229)] = 64;
            containerCollection[ComponentLoader.AttachToolbar(38420)] = 65;
            containerCollection[ComponentLoader.AttachToolbar(31545)] = 65;
            containerCollection[ComponentLoader.AttachToolbar(38431)] = 66;
            containerCollection[ComponentLoader.AttachToolbar(31548)] = 66;
            containerCollection[ComponentLoader.AttachToolbar(38440)] = 67;
            containerCollection[ComponentLoader.AttachToolbar(31551)] = 67;
            containerCollection[ComponentLoader.AttachToolbar(38447)] = 68;
            containerCollection[ComponentLoader.AttachToolbar(31554)] = 68;
            containerCollection[ComponentLoader.AttachToolbar(38458)] = 69;
            containerCollection[ComponentLoader.AttachToolbar(31557)] = 69;
            containerCollection[ComponentLoader.AttachToolbar(38473)] = 70;
            containerCollection[ComponentLoader.AttachToolbar(31560)] = 70;
            containerCollection[ComponentLoader.AttachToolbar(38480)] = 71;
            containerCollection[ComponentLoader.AttachToolbar(31563)] = 71;
            containerCollection[ComponentLoader.AttachToolbar(38491)] = 72;
            containerCollection[ComponentLoader.AttachToolbar(31566)] = 72;
            containerCollection[ComponentLoader.AttachToolbar(38498)] = 73;
            containerCollection[ComponentLoader.AttachToolbar(31569)] = 73;
            containerCollection[ComponentLoader.AttachToolbar(38507)] = 74;
            containerCollection[ComponentLoader.AttachToolbar(31572)] = 74;
            containerCollection[ComponentLoader.AttachToolbar(38516)] = 75;
            containerCollection[ComponentLoader.AttachToolbar(31575)] = 75;
            containerCollection[ComponentLoader.AttachToolbar(38527)] = 76;
            containerCollection[ComponentLoader.AttachToolbar(31578)] = 76;
            // Code 77 is paired here with keys from 32631 and 31581. The argument 32631 is used
            // again further down with code 149, and that later write replaces this one. If equal
            // arguments give equal strings, only the key from 31581 still returns 77 when the
            // method finishes.
            containerCollection[ComponentLoader.AttachToolbar(32631)] = 77;
            containerCollection[ComponentLoader.AttachToolbar(31581)] = 77;
            containerCollection[ComponentLoader.AttachToolbar(38540)] = 78;
            containerCollection[ComponentLoader.AttachToolbar(31584)] = 78;
            containerCollection[ComponentLoader.AttachToolbar(38545)] = 79;
            containerCollection[ComponentLoader.AttachToolbar(31587)] = 79;
            containerCollection[ComponentLoader.AttachToolbar(37717)] = 80;
            containerCollection[ComponentLoader.AttachToolbar(31590)] = 80;
            containerCollection[ComponentLoader.AttachToolbar(38560)] = 81;
            containerCollection[ComponentLoader.AttachToolbar(31593)] = 81;
            containerCollection[ComponentLoader.AttachToolbar(38571)] = 82;
            containerCollection[ComponentLoader.AttachToolbar(31596)] = 82;
            containerCollection[ComponentLoader.AttachToolbar(38578)] = 83;
            containerCollection[ComponentLoader.AttachToolbar(31599)] = 83;
            containerCollection[ComponentLoader.AttachToolbar(38589)] = 84;
            containerCollection[ComponentLoader.AttachToolbar(31602)] = 84;
            containerCollection[ComponentLoader.AttachToolbar(38596)] = 85;
            containerCollection[ComponentLoader.AttachToolbar(31605)] = 85;
            containerCollection[ComponentLoader.AttachToolbar(38611)] = 86;
            containerCollection[ComponentLoader.AttachToolbar(31608)] = 86;
            containerCollection[ComponentLoader.AttachToolbar(38624)] = 87;
            containerCollection[ComponentLoader.AttachToolbar(31611)] = 87;
            containerCollection[ComponentLoader.AttachToolbar(38635)] = 88;
            containerCollection[ComponentLoader.AttachToolbar(31614)] = 88;
            containerCollection[ComponentLoader.AttachToolbar(38640)] = 89;
            containerCollection[ComponentLoader.AttachToolbar(31617)] = 89;
            containerCollection[ComponentLoader.AttachToolbar(38647)] = 90;
            containerCollection[ComponentLoader.AttachToolbar(31620)] = 90;
            // Codes 91, 92 and 93 each get a single key, from 31623, 31642 and 31649. Code 94
            // after them goes back to a pair.
            containerCollection[ComponentLoader.AttachToolbar(31623)] = 91;
            containerCollection[ComponentLoader.AttachToolbar(31642)] = 92;
            containerCollection[ComponentLoader.AttachToolbar(31649)] = 93;
            containerCollection[ComponentLoader.AttachToolbar(38656)] = 94;
            containerCollection[ComponentLoader.AttachToolbar(31670)] = 94;
            // The values jump from 94 straight to 129. No assignment in the method uses any value
            // from 95 to 128, so a lookup in this table never returns a number in that range. From
            // here to the end, codes again mostly come as pairs of keys that share one value, with
            // a few single-key codes mixed in.
            containerCollection[ComponentLoader.AttachToolbar(38671)] = 129;
            containerCollection[ComponentLoader.AttachToolbar(31691)] = 129;
            containerCollection[ComponentLoader.AttachToolbar(38688)] = 130;
            containerCollection[ComponentLoader.AttachToolbar(31712)] = 130;
            containerCollection[ComponentLoader.AttachToolbar(37616)] = 131;
            containerCollection[ComponentLoader.AttachToolbar(31721)] = 131;
            containerCollection[ComponentLoader.AttachToolbar(31738)] = 132;
            // Code 132 is reached by the strings from 31738 and 31790. Here, unlike in the
            // surrounding pairs, neither argument is in the 37000–40000 range.
            containerCollection[ComponentLoader.AttachToolbar(31790)] = 132;
            containerCollection[ComponentLoader.AttachToolbar(37599)] = 133;
            containerCollection[ComponentLoader.AttachToolbar(31755)] = 133;
            containerCollection[ComponentLoader.AttachToolbar(31762)] = 134;
            containerCollection[ComponentLoader.AttachToolbar(32741)] = 134;
            containerCollection[ComponentLoader.AttachToolbar(38701)] = 135;
            containerCollection[ComponentLoader.AttachToolbar(31775)] = 135;
            containerCollection[ComponentLoader.AttachToolbar(38710)] = 136;
            containerCollection[ComponentLoader.AttachToolbar(32326)] = 136;
            containerCollection[ComponentLoader.AttachToolbar(38725)] = 137;
            containerCollection[ComponentLoader.AttachToolbar(32917)] = 137;
            containerCollection[ComponentLoader.AttachToolbar(38736)] = 138;
            containerCollection[ComponentLoader.AttachToolbar(32434)] = 138;
            containerCollection[ComponentLoader.AttachToolbar(38747)] = 139;
            containerCollection[ComponentLoader.AttachToolbar(31855)] = 139;
            containerCollection[ComponentLoader.AttachToolbar(38766)] = 140;
            // Code 140 is paired with keys from 38766 and 32610. Argument 32610 is assigned again
            // further down with 184, which overwrites this value. If equal arguments give equal
            // strings, code 140 is left with only the key from 38766.
            containerCollection[ComponentLoader.AttachToolbar(32610)] = 140;
            containerCollection[ComponentLoader.AttachToolbar(38785)] = 141;
            // AttachToolbar(31129) was already stored above with 13, and the indexer now replaces
            // that value with 141. Traced through: after the method, a lookup of that string
            // returns 141, not 13. Code 141 is reached by this key and the one from 38785.
            containerCollection[ComponentLoader.AttachToolbar(31129)] = 141;
            containerCollection[ComponentLoader.AttachToolbar(38800)] = 142;
            containerCollection[ComponentLoader.AttachToolbar(32834)] = 142;
            containerCollection[ComponentLoader.AttachToolbar(38821)] = 143;
            containerCollection[ComponentLoader.AttachToolbar(32283)] = 143;
            // Codes 144 and 145 each get a single key, from 32760 and 32677. No other line in the
            // method assigns either value.
            containerCollection[ComponentLoader.AttachToolbar(32760)] = 144;
            containerCollection[ComponentLoader.AttachToolbar(32677)] = 145;
            containerCollection[ComponentLoader.AttachToolbar(38840)] = 146;
            containerCollection[ComponentLoader.AttachToolbar(32811)] = 146;
            containerCollection[ComponentLoader.AttachToolbar(37635)] = 147;
            containerCollection[ComponentLoader.AttachToolbar(32890)] = 147;
            // Code 148 is paired with keys from 32873 and 32240. Argument 32873 is reused further
            // down with 183, and that later assignment wins. If equal arguments give equal
            // strings, code 148 keeps only the key from 32240.
            containerCollection[ComponentLoader.AttachToolbar(32873)] = 148;
            containerCollection[ComponentLoader.AttachToolbar(32240)] = 148;
            containerCollection[ComponentLoader.AttachToolbar(38853)] = 149;
            // The string for 32631 was stored above with 77, and this assignment overwrites it
            // with 149. After the method, a lookup of that string returns 149, and code 149 is
            // reached by this key and the one from 38853.
            containerCollection[ComponentLoader.AttachToolbar(32631)] = 149;
            containerCollection[ComponentLoader.AttachToolbar(37660)] = 150;
            containerCollection[ComponentLoader.AttachToolbar(32022)] = 150;
            containerCollection[ComponentLoader.AttachToolbar(32041)] = 151;
            containerCollection[ComponentLoader.AttachToolbar(31993)] = 151;
            // Code 152 is paired with keys from 32728 and 32352. Argument 32728 is assigned again
            // further down with 215, so code 152 keeps only the key from 32352 once the method
            // ends.
            containerCollection[ComponentLoader.AttachToolbar(32728)] = 152;
            containerCollection[ComponentLoader.AttachToolbar(32352)] = 152;
            containerCollection[ComponentLoader.AttachToolbar(37582)] = 153;
            containerCollection[ComponentLoader.AttachToolbar(32587)] = 153;
            containerCollection[ComponentLoader.AttachToolbar(38878)] = 154;
            containerCollection[ComponentLoader.AttachToolbar(32488)] = 154;
            containerCollection[ComponentLoader.AttachToolbar(37765)] = 155;
            containerCollection[ComponentLoader.AttachToolbar(32135)] = 155;
            containerCollection[ComponentLoader.AttachToolbar(32164)] = 156;
            containerCollection[ComponentLoader.AttachToolbar(32707)] = 156;
            containerCollection[ComponentLoader.AttachToolbar(38901)] = 157;
            containerCollection[ComponentLoader.AttachToolbar(32662)] = 157;
            containerCollection[ComponentLoader.AttachToolbar(38924)] = 158;
            containerCollection[ComponentLoader.AttachToolbar(32784)] = 158;
            containerCollection[ComponentLoader.AttachToolbar(38949)] = 159;
            containerCollection[ComponentLoader.AttachToolbar(32204)] = 159;
            containerCollection[ComponentLoader.AttachToolbar(38978)] = 160;
            containerCollection[ComponentLoader.AttachToolbar(32991)] = 160;
            containerCollection[ComponentLoader.AttachToolbar(38989)] = 161;
            containerCollection[ComponentLoader.AttachToolbar(32936)] = 161;
            containerCollection[ComponentLoader.AttachToolbar(39006)] = 162;
            containerCollection[ComponentLoader.AttachToolbar(32949)] = 162;
            containerCollection[ComponentLoader.AttachToolbar(39023)] = 163;
            containerCollection[ComponentLoader.AttachToolbar(33015)] = 163;
            containerCollection[ComponentLoader.AttachToolbar(39046)] = 164;
            containerCollection[ComponentLoader.AttachToolbar(32972)] = 164;
            containerCollection[ComponentLoader.AttachToolbar(39075)] = 165;
            containerCollection[ComponentLoader.AttachToolbar(33004)] = 165;
            containerCollection[ComponentLoader.AttachToolbar(39096)] = 166;
            containerCollection[ComponentLoader.AttachToolbar(32429)] = 166;
            containerCollection[ComponentLoader.AttachToolbar(39113)] = 167;
            containerCollection[ComponentLoader.AttachToolbar(33028)] = 167;
            containerCollection[ComponentLoader.AttachToolbar(39138)] = 168;
            containerCollection[ComponentLoader.AttachToolbar(33100)] = 168;
            containerCollection[ComponentLoader.AttachToolbar(39149)] = 169;
            containerCollection[ComponentLoader.AttachToolbar(33045)] = 169;
            containerCollection[ComponentLoader.AttachToolbar(39178)] = 170;
            containerCollection[ComponentLoader.AttachToolbar(33058)] = 170;
            containerCollection[ComponentLoader.AttachToolbar(39207)] = 171;
            containerCollection[ComponentLoader.AttachToolbar(33081)] = 171;
            containerCollection[ComponentLoader.AttachToolbar(39226)] = 172;
            containerCollection[ComponentLoader.AttachToolbar(33168)] = 172;
            containerCollection[ComponentLoader.AttachToolbar(39251)] = 173;
            containerCollection[ComponentLoader.AttachToolbar(33113)] = 173;
            containerCollection[ComponentLoader.AttachToolbar(39276)] = 174;
            containerCollection[ComponentLoader.AttachToolbar(33126)] = 174;
            containerCollection[ComponentLoader.AttachToolbar(39291)] = 175;
            containerCollection[ComponentLoader.AttachToolbar(33149)] = 175;
            containerCollection[ComponentLoader.AttachToolbar(39312)] = 176;
            containerCollection[ComponentLoader.AttachToolbar(32655)] = 176;
            containerCollection[ComponentLoader.AttachToolbar(39323)] = 177;
            containerCollection[ComponentLoader.AttachToolbar(33181)] = 177;
            containerCollection[ComponentLoader.AttachToolbar(39340)] = 178;
            containerCollection[ComponentLoader.AttachToolbar(33249)] = 178;
            containerCollection[ComponentLoader.AttachToolbar(39367)] = 179;
            containerCollection[ComponentLoader.AttachToolbar(33194)] = 179;
            containerCollection[ComponentLoader.AttachToolbar(39396)] = 180;
            containerCollection[ComponentLoader.AttachToolbar(33207)] = 180;
            containerCollection[ComponentLoader.AttachToolbar(37702)] = 181;
            containerCollection[ComponentLoader.AttachToolbar(33262)] = 181;
            containerCollection[ComponentLoader.AttachToolbar(37750)] = 182;
            containerCollection[ComponentLoader.AttachToolbar(33230)] = 182;
            containerCollection[ComponentLoader.AttachToolbar(39425)] = 183;
            // The string for 32873 was stored above with 148 and now gets 183. Traced through: a
            // lookup of it afterwards returns 183, and code 183 is reached by this key and the one
            // from 39425.
            containerCollection[ComponentLoader.AttachToolbar(32873)] = 183;
            // The string for 32610 was stored above with 140 and is overwritten here with 184.
            // Code 184 ends up with two keys, from 32610 and 32470, and code 140 keeps only its
            // other key.
            containerCollection[ComponentLoader.AttachToolbar(32610)] = 184;
            containerCollection[ComponentLoader.AttachToolbar(32470)] = 184;
            containerCollection[ComponentLoader.AttachToolbar(39440)] = 185;
            containerCollection[ComponentLoader.AttachToolbar(33343)] = 185;
            containerCollection[ComponentLoader.AttachToolbar(39461)] = 186;
            containerCollection[ComponentLoader.AttachToolbar(33288)] = 186;
            containerCollection[ComponentLoader.AttachToolbar(39480)] = 187;
            containerCollection[ComponentLoader.AttachToolbar(33301)] = 187;
            containerCollection[ComponentLoader.AttachToolbar(39505)] = 188;
            containerCollection[ComponentLoader.AttachToolbar(33324)] = 188;
            containerCollection[ComponentLoader.AttachToolbar(39530)] = 189;
            containerCollection[ComponentLoader.AttachToolbar(33356)] = 189;
            containerCollection[ComponentLoader.AttachToolbar(39551)] = 190;
            containerCollection[ComponentLoader.AttachToolbar(32696)] = 190;
            containerCollection[ComponentLoader.AttachToolbar(39578)] = 191;
            containerCollection[ComponentLoader.AttachToolbar(32566)] = 191;
            containerCollection[ComponentLoader.AttachToolbar(37832)] = 192;
            containerCollection[ComponentLoader.AttachToolbar(33456)] = 192;
            containerCollection[ComponentLoader.AttachToolbar(39603)] = 193;
            containerCollection[ComponentLoader.AttachToolbar(33401)] = 193;
            containerCollection[ComponentLoader.AttachToolbar(39622)] = 194;
            containerCollection[ComponentLoader.AttachToolbar(33414)] = 194;
            containerCollection[ComponentLoader.AttachToolbar(39647)] = 195;
            containerCollection[ComponentLoader.AttachToolbar(33480)] = 195;
            containerCollection[ComponentLoader.AttachToolbar(39674)] = 196;
            containerCollection[ComponentLoader.AttachToolbar(33437)] = 196;
            containerCollection[ComponentLoader.AttachToolbar(37683)] = 197;
            containerCollection[ComponentLoader.AttachToolbar(33469)] = 197;
            containerCollection[ComponentLoader.AttachToolbar(39701)] = 198;
            containerCollection[ComponentLoader.AttachToolbar(32513)] = 198;
            containerCollection[ComponentLoader.AttachToolbar(39724)] = 199;
            containerCollection[ComponentLoader.AttachToolbar(33493)] = 199;
            containerCollection[ComponentLoader.AttachToolbar(39747)] = 200;
            containerCollection[ComponentLoader.AttachToolbar(33565)] = 200;
            containerCollection[ComponentLoader.AttachToolbar(39770)] = 201;
            containerCollection[ComponentLoader.AttachToolbar(33510)] = 201;
            containerCollection[ComponentLoader.AttachToolbar(39797)] = 202;
            containerCollection[ComponentLoader.AttachToolbar(33523)] = 202;
            containerCollection[ComponentLoader.AttachToolbar(39824)] = 203;
            containerCollection[ComponentLoader.AttachToolbar(33546)] = 203;
            containerCollection[ComponentLoader.AttachToolbar(39851)] = 204;
            containerCollection[ComponentLoader.AttachToolbar(33633)] = 204;
            containerCollection[ComponentLoader.AttachToolbar(39874)] = 205;
            containerCollection[ComponentLoader.AttachToolbar(33578)] = 205;
            containerCollection[ComponentLoader.AttachToolbar(39899)] = 206;
            containerCollection[ComponentLoader.AttachToolbar(33591)] = 206;
            containerCollection[ComponentLoader.AttachToolbar(39922)] = 207;
            containerCollection[ComponentLoader.AttachToolbar(33614)] = 207;
            // Code 208 gets a single key, from AttachToolbar(32866). Codes 207 above and 209 below
            // each get two.
            containerCollection[ComponentLoader.AttachToolbar(32866)] = 208;
            containerCollection[ComponentLoader.AttachToolbar(39937)] = 209;
            containerCollection[ComponentLoader.AttachToolbar(33646)] = 209;
            containerCollection[ComponentLoader.AttachToolbar(37722)] = 210;
            containerCollection[ComponentLoader.AttachToolbar(33714)] = 210;
            containerCollection[ComponentLoader.AttachToolbar(39958)] = 211;
            containerCollection[ComponentLoader.AttachToolbar(33659)] = 211;
            containerCollection[ComponentLoader.AttachToolbar(39979)] = 212;
            containerCollection[ComponentLoader.AttachToolbar(33672)] = 212;
            containerCollection[ComponentLoader.AttachToolbar(40000)] = 213;
            containerCollection[ComponentLoader.AttachToolbar(33727)] = 213;
            containerCollection[ComponentLoader.AttachToolbar(40021)] = 214;
            containerCollection[ComponentLoader.AttachToolbar(33695)] = 214;
            containerCollection[ComponentLoader.AttachToolbar(40046)] = 215;
            // The string for 32728 was stored above with 152 and is overwritten here with 215.
            // After the method, lookups of it return 215, and code 215 is reached by this key and
            // the one from 40046.
            containerCollection[ComponentLoader.AttachToolbar(32728)] = 215;
            containerCollection[ComponentLoader.AttachToolbar(40071)] = 216;
            containerCollection[ComponentLoader.AttachToolbar(32548)] = 216;
            containerCollection[ComponentLoader.AttachToolbar(40096)] = 217;
            containerCollection[ComponentLoader.AttachToolbar(33808)] = 217;
            containerCollection[ComponentLoader.AttachToolbar(40125)] = 218;
            containerCollection[ComponentLoader.AttachToolbar(33753)] = 218;
            containerCollection[ComponentLoader.AttachToolbar(40154)] = 219;
            containerCollection[ComponentLoader.AttachToolbar(33766)] = 219;
            containerCollection[ComponentLoader.AttachToolbar(40183)] = 220;
            containerCollection[ComponentLoader.AttachToolbar(33789)] = 220;
            containerCollection[ComponentLoader.AttachToolbar(40208)] = 221;
            containerCollection[ComponentLoader.AttachToolbar(33821)] = 221;
            containerCollection[ComponentLoader.AttachToolbar(40235)] = 222;
            // This last assignment gives code 222, the highest value in the table, a second key
            // from 32773. Once this line runs, the table is complete. Dictionary does not
            // guarantee that enumeration follows insertion order, so callers should rely on
            // lookups by key rather than on the order of entries.
            containerCollection[ComponentLoader.AttachToolbar(32773)] = 222;
        }
    }
}
