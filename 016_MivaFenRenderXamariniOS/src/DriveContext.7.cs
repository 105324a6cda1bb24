/*
 * Builds two string-to-integer lookup tables for DriveContext, with each key taken from the string
 * that XmlFileSet.ShowForm returns for an integer argument. ShowVector fills colorInstance and
 * ShowTeltanex fills propStore with the same argument-to-value pairs in the same order, and each
 * table gets its own Dictionary instance. The integer stored for a key is that line's position in
 * the list, from 0 to 222, so a key's value depends on where its line sits. Every entry is written
 * through the indexer, so when two lines give the same string, the later line's value is the one
 * kept. Code that reads either field needs the matching method to have run first, because until
 * then the table built here is not in place.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class DriveContext : RegistryCollection
    {
        /// <summary>
        /// Replaces colorInstance with a new table that maps each string from XmlFileSet.ShowForm
        /// to a fixed index. The method takes no input and returns nothing, so its only effect is
        /// the new static field value. Calling it again builds a fresh Dictionary and does not
        /// clear the old one. Any code still holding a reference to the earlier table keeps that
        /// instance and its contents. ShowTeltanex builds the same mapping into propStore, so a
        /// change to one list must be repeated in the other for the two tables to stay equal.
        /// </summary>
        static void ShowVector()
        {

            // The field is assigned before any entry is added, so it points at the new,
            // still-empty table while the lines below run. If a ShowForm call throws, or returns
            // null (the Dictionary indexer rejects a null key with ArgumentNullException), the
            // method stops there and the field keeps only the entries added so far. No comparer is
            // passed, so keys use the default string equality, which is ordinal and
            // case-sensitive. A lookup must therefore give exactly the same characters as ShowForm
            // returned.
            colorInstance = new Dictionary<string, int>();

            // The value is the line's position, starting at 0 and rising by one per line down to
            // 222. Inserting or removing a line in the middle would shift every later value by
            // one, unless those lines are renumbered. The indexer setter adds the key when it is
            // new and overwrites the value when it is already present. That is why repeated keys
            // further down do not throw, as Add would.
            colorInstance[XmlFileSet.ShowForm(30922)] = 0;
            colorInstance[XmlFileSet.ShowForm(30933)] = 1;
            colorInstance[XmlFileSet.ShowForm(30946)] = 2;
            colorInstance[XmlFileSet.ShowForm(30963)] = 3;
            colorInstance[XmlFileSet.ShowForm(30984)] = 4;
            colorInstance[XmlFileSet.ShowForm(30997)] = 5;
            colorInstance[XmlFileSet.ShowForm(31012)] = 6;
            // ShowForm arguments do not rise in step with the values: 31807 sits between 31012 and
            // 31052 here. Only the line order decides the stored number, which is 7 for this
            // entry, and the argument plays no part in it.
            colorInstance[XmlFileSet.ShowForm(31807)] = 7;
            colorInstance[XmlFileSet.ShowForm(31052)] = 8;
            colorInstance[XmlFileSet.ShowForm(31071)] = 9;
            colorInstance[XmlFileSet.ShowForm(31092)] = 10;
            colorInstance[XmlFileSet.ShowForm(31109)] = 11;
            colorInstance[XmlFileSet.ShowForm(31118)] = 12;
            colorInstance[XmlFileSet.ShowForm(31129)] = 13;
            colorInstance[XmlFileSet.ShowForm(31142)] = 14;
            // A reader using the indexer on a string that none of these lines produced gets
            // KeyNotFoundException. TryGetValue or ContainsKey lets the caller handle such a
            // string without an exception.
            colorInstance[XmlFileSet.ShowForm(31155)] = 15;
            colorInstance[XmlFileSet.ShowForm(31166)] = 16;
            colorInstance[XmlFileSet.ShowForm(31175)] = 17;
            colorInstance[XmlFileSet.ShowForm(31182)] = 18;
            colorInstance[XmlFileSet.ShowForm(31189)] = 19;
            colorInstance[XmlFileSet.ShowForm(31200)] = 20;
            colorInstance[XmlFileSet.ShowForm(31209)] = 21;
            colorInstance[XmlFileSet.ShowForm(31218)] = 22;
            colorInstance[XmlFileSet.ShowForm(31225)] = 23;
            colorInstance[XmlFileSet.ShowForm(31236)] = 24;
            colorInstance[XmlFileSet.ShowForm(31247)] = 25;
            colorInstance[XmlFileSet.ShowForm(31256)] = 26;
            colorInstance[XmlFileSet.ShowForm(31267)] = 27;
            colorInstance[XmlFileSet.ShowForm(31286)] = 28;
            colorInstance[XmlFileSet.ShowForm(31295)] = 29;
            colorInstance[XmlFileSet.ShowForm(31306)] = 30;
            colorInstance[XmlFileSet.ShowForm(31321)] = 31;
            colorInstance[XmlFileSet.ShowForm(31338)] = 32;
            colorInstance[XmlFileSet.ShowForm(31343)] = 33;
            colorInstance[XmlFileSet.ShowForm(31346)] = 34;
            colorInstance[XmlFileSet.ShowForm(31349)] = 35;
            colorInstance[XmlFileSet.ShowForm(31352)] = 36;
            colorInstance[XmlFileSet.ShowForm(31355)] = 37;
            colorInstance[XmlFileSet.ShowForm(31358)] = 38;
            colorInstance[XmlFileSet.ShowForm(31361)] = 39;
            // The argument 166 lies far below its neighbours, yet the value still follows the
            // running count, so this entry stores 40, one more than the line before.
            colorInstance[XmlFileSet.ShowForm(166)] = 40;
            colorInstance[XmlFileSet.ShowForm(31364)] = 41;
            colorInstance[XmlFileSet.ShowForm(31367)] = 42;
            colorInstance[XmlFileSet.ShowForm(31370)] = 43;
            colorInstance[XmlFileSet.ShowForm(31373)] = 44;
            colorInstance[XmlFileSet.ShowForm(31376)] = 45;
            colorInstance[XmlFileSet.ShowForm(31379)] = 46;
            colorInstance[XmlFileSet.ShowForm(31382)] = 47;
            colorInstance[XmlFileSet.ShowForm(31385)] = 48;
            colorInstance[XmlFileSet.ShowForm(31388)] = 49;
            colorInstance[XmlFileSet.ShowForm(31391)] = 50;
            colorInstance[XmlFileSet.ShowForm(31394)] = 51;
            colorInstance[XmlFileSet.ShowForm(31397)] = 52;
            colorInstance[XmlFileSet.ShowForm(31400)] = 53;
            // Like the entry at value 40, this line uses a small argument, 163, and stores 54
            // purely by its position in the list.
            colorInstance[XmlFileSet.ShowForm(163)] = 54;
            colorInstance[XmlFileSet.ShowForm(31403)] = 55;
            colorInstance[XmlFileSet.ShowForm(31406)] = 56;
            colorInstance[XmlFileSet.ShowForm(31409)] = 57;
            colorInstance[XmlFileSet.ShowForm(31412)] = 58;
            colorInstance[XmlFileSet.ShowForm(31415)] = 59;
            colorInstance[XmlFileSet.ShowForm(31438)] = 60;
            colorInstance[XmlFileSet.ShowForm(31457)] = 61;
            colorInstance[XmlFileSet.ShowForm(31482)] = 62;
            colorInstance[XmlFileSet.ShowForm(31505)] = 63;
            // The argument 32229 breaks the run of arguments that rise by three on the nearby
            // lines. The value, 64, still just continues the count from 63.
            colorInstance[XmlFileSet.ShowForm(32229)] = 64;
            colorInstance[XmlFileSet.ShowForm(31545)] = 65;
            colorInstance[XmlFileSet.ShowForm(31548)] = 66;
            colorInstance[XmlFileSet.ShowForm(31551)] = 67;
            colorInstance[XmlFileSet.ShowForm(31554)] = 68;
            colorInstance[XmlFileSet.ShowForm(31557)] = 69;
            colorInstance[XmlFileSet.ShowForm(31560)] = 70;
            colorInstance[XmlFileSet.ShowForm(31563)] = 71;
            colorInstance[XmlFileSet.ShowForm(31566)] = 72;
            colorInstance[XmlFileSet.ShowForm(31569)] = 73;
            colorInstance[XmlFileSet.ShowForm(31572)] = 74;
            colorInstance[XmlFileSet.ShowForm(31575)] = 75;
            colorInstance[XmlFileSet.ShowForm(31578)] = 76;
            colorInstance[XmlFileSet.ShowForm(31581)] = 77;
            colorInstance[XmlFileSet.ShowForm(31584)] = 78;
            colorInstance[XmlFileSet.ShowForm(31587)] = 79;
            colorInstance[XmlFileSet.ShowForm(31590)] = 80;
            colorInstance[XmlFileSet.ShowForm(31593)] = 81;
            colorInstance[XmlFileSet.ShowForm(31596)] = 82;
            colorInstance[XmlFileSet.ShowForm(31599)] = 83;
            colorInstance[XmlFileSet.ShowForm(31602)] = 84;
            colorInstance[XmlFileSet.ShowForm(31605)] = 85;
            colorInstance[XmlFileSet.ShowForm(31608)] = 86;
            colorInstance[XmlFileSet.ShowForm(31611)] = 87;
            colorInstance[XmlFileSet.ShowForm(31614)] = 88;
            colorInstance[XmlFileSet.ShowForm(31617)] = 89;
            colorInstance[XmlFileSet.ShowForm(31620)] = 90;
            colorInstance[XmlFileSet.ShowForm(31623)] = 91;
            colorInstance[XmlFileSet.ShowForm(31642)] = 92;
            colorInstance[XmlFileSet.ShowForm(31649)] = 93;
            colorInstance[XmlFileSet.ShowForm(31670)] = 94;
            // The argument 32041 first appears here with value 95. It appears again at values 97,
            // 109, 111, 112, 117 and 125. When ShowForm gives the same string for the same
            // argument, each later line overwrites this one. The key then ends up mapped to 125,
            // and 95 cannot be reached through a lookup.
            colorInstance[XmlFileSet.ShowForm(32041)] = 95;
            // This entry with value 96 sits between two uses of 32041, so its key is written once
            // and keeps 96 unless a later line yields the same string.
            colorInstance[XmlFileSet.ShowForm(38015)] = 96;
            // This is the second write for argument 32041. With equal strings, the value moves
            // from 95 to 97 and the dictionary's Count does not grow.
            colorInstance[XmlFileSet.ShowForm(32041)] = 97;
            colorInstance[XmlFileSet.ShowForm(32054)] = 98;
            colorInstance[XmlFileSet.ShowForm(31762)] = 99;
            colorInstance[XmlFileSet.ShowForm(32083)] = 100;
            colorInstance[XmlFileSet.ShowForm(32164)] = 101;
            colorInstance[XmlFileSet.ShowForm(31961)] = 102;
            colorInstance[XmlFileSet.ShowForm(31974)] = 103;
            colorInstance[XmlFileSet.ShowForm(32251)] = 104;
            colorInstance[XmlFileSet.ShowForm(32181)] = 105;
            colorInstance[XmlFileSet.ShowForm(33275)] = 106;
            colorInstance[XmlFileSet.ShowForm(31882)] = 107;
            colorInstance[XmlFileSet.ShowForm(32483)] = 108;
            colorInstance[XmlFileSet.ShowForm(32041)] = 109;
            // The value 110 sits between two more writes for argument 32041, at 109 and 111. Its
            // own key is separate and keeps 110.
            colorInstance[XmlFileSet.ShowForm(33388)] = 110;
            colorInstance[XmlFileSet.ShowForm(32041)] = 111;
            // Here the argument 32041 is written at value 111 and again at 112 on the next line.
            // With equal strings, the 111 written here is overwritten and does not survive.
            colorInstance[XmlFileSet.ShowForm(32041)] = 112;
            colorInstance[XmlFileSet.ShowForm(31526)] = 113;
            colorInstance[XmlFileSet.ShowForm(31031)] = 114;
            colorInstance[XmlFileSet.ShowForm(31830)] = 115;
            colorInstance[XmlFileSet.ShowForm(32108)] = 116;
            // The value 117 is another write for argument 32041. It is overwritten later by the
            // line with value 125, which is the last use of that argument in this method.
            colorInstance[XmlFileSet.ShowForm(32041)] = 117;
            colorInstance[XmlFileSet.ShowForm(31948)] = 118;
            colorInstance[XmlFileSet.ShowForm(32416)] = 119;
            colorInstance[XmlFileSet.ShowForm(32272)] = 120;
            colorInstance[XmlFileSet.ShowForm(32636)] = 121;
            colorInstance[XmlFileSet.ShowForm(33740)] = 122;
            colorInstance[XmlFileSet.ShowForm(31909)] = 123;
            colorInstance[XmlFileSet.ShowForm(32561)] = 124;
            // This is the last line using argument 32041. With equal strings, its key maps to 125
            // in the finished table.
            colorInstance[XmlFileSet.ShowForm(32041)] = 125;
            colorInstance[XmlFileSet.ShowForm(33853)] = 126;
            colorInstance[XmlFileSet.ShowForm(33369)] = 127;
            colorInstance[XmlFileSet.ShowForm(31691)] = 128;
            colorInstance[XmlFileSet.ShowForm(31712)] = 129;
            colorInstance[XmlFileSet.ShowForm(31721)] = 130;
            colorInstance[XmlFileSet.ShowForm(31790)] = 131;
            colorInstance[XmlFileSet.ShowForm(31755)] = 132;
            colorInstance[XmlFileSet.ShowForm(32741)] = 133;
            colorInstance[XmlFileSet.ShowForm(31775)] = 134;
            colorInstance[XmlFileSet.ShowForm(32326)] = 135;
            colorInstance[XmlFileSet.ShowForm(32917)] = 136;
            colorInstance[XmlFileSet.ShowForm(32434)] = 137;
            colorInstance[XmlFileSet.ShowForm(31855)] = 138;
            colorInstance[XmlFileSet.ShowForm(32610)] = 139;
            // The argument 31129 was already used for value 13. With equal strings, this later
            // write leaves that key mapped to 140, so 13 cannot be found through a lookup.
            // Counting this repeat and the six repeats of 32041, the 223 writes leave at most 216
            // distinct keys.
            colorInstance[XmlFileSet.ShowForm(31129)] = 140;
            colorInstance[XmlFileSet.ShowForm(32834)] = 141;
            colorInstance[XmlFileSet.ShowForm(32283)] = 142;
            colorInstance[XmlFileSet.ShowForm(32760)] = 143;
            colorInstance[XmlFileSet.ShowForm(32677)] = 144;
            colorInstance[XmlFileSet.ShowForm(32811)] = 145;
            colorInstance[XmlFileSet.ShowForm(32890)] = 146;
            colorInstance[XmlFileSet.ShowForm(32240)] = 147;
            colorInstance[XmlFileSet.ShowForm(32631)] = 148;
            colorInstance[XmlFileSet.ShowForm(32022)] = 149;
            colorInstance[XmlFileSet.ShowForm(31993)] = 150;
            colorInstance[XmlFileSet.ShowForm(32352)] = 151;
            colorInstance[XmlFileSet.ShowForm(32587)] = 152;
            colorInstance[XmlFileSet.ShowForm(32488)] = 153;
            colorInstance[XmlFileSet.ShowForm(32135)] = 154;
            colorInstance[XmlFileSet.ShowForm(32707)] = 155;
            colorInstance[XmlFileSet.ShowForm(32662)] = 156;
            colorInstance[XmlFileSet.ShowForm(32784)] = 157;
            colorInstance[XmlFileSet.ShowForm(32204)] = 158;
            colorInstance[XmlFileSet.ShowForm(32991)] = 159;
            colorInstance[XmlFileSet.ShowForm(32936)] = 160;
            colorInstance[XmlFileSet.ShowForm(32949)] = 161;
            colorInstance[XmlFileSet.ShowForm(33015)] = 162;
            colorInstance[XmlFileSet.ShowForm(32972)] = 163;
            colorInstance[XmlFileSet.ShowForm(33004)] = 164;
            colorInstance[XmlFileSet.ShowForm(32429)] = 165;
            colorInstance[XmlFileSet.ShowForm(33028)] = 166;
            colorInstance[XmlFileSet.ShowForm(33100)] = 167;
            colorInstance[XmlFileSet.ShowForm(33045)] = 168;
            colorInstance[XmlFileSet.ShowForm(33058)] = 169;
            colorInstance[XmlFileSet.ShowForm(33081)] = 170;
            colorInstance[XmlFileSet.ShowForm(33168)] = 171;
            colorInstance[XmlFileSet.ShowForm(33113)] = 172;
            colorInstance[XmlFileSet.ShowForm(33126)] = 173;
            colorInstance[XmlFileSet.ShowForm(33149)] = 174;
            colorInstance[XmlFileSet.ShowForm(32655)] = 175;
            colorInstance[XmlFileSet.ShowForm(33181)] = 176;
            colorInstance[XmlFileSet.ShowForm(33249)] = 177;
            colorInstance[XmlFileSet.ShowForm(33194)] = 178;
            colorInstance[XmlFileSet.ShowForm(33207)] = 179;
            colorInstance[XmlFileSet.ShowForm(33262)] = 180;
            colorInstance[XmlFileSet.ShowForm(33230)] = 181;
            colorInstance[XmlFileSet.ShowForm(32873)] = 182;
            colorInstance[XmlFileSet.ShowForm(32470)] = 183;
            colorInstance[XmlFileSet.ShowForm(33343)] = 184;
            colorInstance[XmlFileSet.ShowForm(33288)] = 185;
            colorInstance[XmlFileSet.ShowForm(33301)] = 186;
            colorInstance[XmlFileSet.ShowForm(33324)] = 187;
            colorInstance[XmlFileSet.ShowForm(33356)] = 188;
            colorInstance[XmlFileSet.ShowForm(32696)] = 189;
            colorInstance[XmlFileSet.ShowForm(32566)] = 190;
            colorInstance[XmlFileSet.ShowForm(33456)] = 191;
            colorInstance[XmlFileSet.ShowForm(33401)] = 192;
            colorInstance[XmlFileSet.ShowForm(33414)] = 193;
            colorInstance[XmlFileSet.ShowForm(33480)] = 194;
            colorInstance[XmlFileSet.ShowForm(33437)] = 195;
            colorInstance[XmlFileSet.ShowForm(33469)] = 196;
            colorInstance[XmlFileSet.ShowForm(32513)] = 197;
            colorInstance[XmlFileSet.ShowForm(33493)] = 198;
            colorInstance[XmlFileSet.ShowForm(33565)] = 199;
            colorInstance[XmlFileSet.ShowForm(33510)] = 200;
            colorInstance[XmlFileSet.ShowForm(33523)] = 201;
            colorInstance[XmlFileSet.ShowForm(33546)] = 202;
            colorInstance[XmlFileSet.ShowForm(33633)] = 203;
            colorInstance[XmlFileSet.ShowForm(33578)] = 204;
            colorInstance[XmlFileSet.ShowForm(33591)] = 205;
            colorInstance[XmlFileSet.ShowForm(33614)] = 206;
            colorInstance[XmlFileSet.ShowForm(32866)] = 207;
            colorInstance[XmlFileSet.ShowForm(33646)] = 208;
            colorInstance[XmlFileSet.ShowForm(33714)] = 209;
            colorInstance[XmlFileSet.ShowForm(33659)] = 210;
            colorInstance[XmlFileSet.ShowForm(33672)] = 211;
            colorInstance[XmlFileSet.ShowForm(33727)] = 212;
            colorInstance[XmlFileSet.ShowForm(33695)] = 213;
            colorInstance[XmlFileSet.ShowForm(32728)] = 214;
            colorInstance[XmlFileSet.ShowForm(32548)] = 215;
            colorInstance[XmlFileSet.ShowForm(33808)] = 216;
            colorInstance[XmlFileSet.ShowForm(33753)] = 217;
            colorInstance[XmlFileSet.ShowForm(33766)] = 218;
            colorInstance[XmlFileSet.ShowForm(33789)] = 219;
            colorInstance[XmlFileSet.ShowForm(33821)] = 220;
            colorInstance[XmlFileSet.ShowForm(32773)] = 221;
            // This is the last entry, and it gives the highest value, 222. After this line the
            // field holds the finished table, so readers that run after this method see every
            // surviving key.
            colorInstance[XmlFileSet.ShowForm(33834)] = 222;
        }

        /// <summary>
        /// Builds propStore the same way that ShowVector builds colorInstance, with the same 223
        /// ShowForm arguments in the same order and the same values 0 to 222. The two tables are
        /// separate instances. Changing an entry in one leaves the other unchanged, and readers of
        /// each field see only its own table. Calling this again also replaces propStore with a new
        /// Dictionary instead of clearing the old one.
        /// </summary>
        static void ShowTeltanex()
        {
            // As in ShowVector, the field is set before it is filled, and the default ordinal
            // string comparison applies to every key. If a ShowForm call fails partway through,
            // propStore is left holding only the entries already written.
            propStore = new Dictionary<string, int>();

            // The values again start at 0 and follow line order. Any new line in one method needs
            // the same position and value in the other, or the two tables will no longer match.
            propStore[XmlFileSet.ShowForm(30922)] = 0;
            propStore[XmlFileSet.ShowForm(30933)] = 1;
            propStore[XmlFileSet.ShowForm(30946)] = 2;
            propStore[XmlFileSet.ShowForm(30963)] = 3;
            propStore[XmlFileSet.ShowForm(30984)] = 4;
            propStore[XmlFileSet.ShowForm(30997)] = 5;
            propStore[XmlFileSet.ShowForm(31012)] = 6;
            propStore[XmlFileSet.ShowForm(31807)] = 7;
            propStore[XmlFileSet.ShowForm(31052)] = 8;
            propStore[XmlFileSet.ShowForm(31071)] = 9;
            propStore[XmlFileSet.ShowForm(31092)] = 10;
            propStore[XmlFileSet.ShowForm(31109)] = 11;
            propStore[XmlFileSet.ShowForm(31118)] = 12;
            propStore[XmlFileSet.ShowForm(31129)] = 13;
            propStore[XmlFileSet.ShowForm(31142)] = 14;
            propStore[XmlFileSet.ShowForm(31155)] = 15;
            propStore[XmlFileSet.ShowForm(31166)] = 16;
            propStore[XmlFileSet.ShowForm(31175)] = 17;
            propStore[XmlFileSet.ShowForm(31182)] = 18;
            propStore[XmlFileSet.ShowForm(31189)] = 19;
            propStore[XmlFileSet.ShowForm(31200)] = 20;
            propStore[XmlFileSet.ShowForm(31209)] = 21;
            propStore[XmlFileSet.ShowForm(31218)] = 22;
            propStore[XmlFileSet.ShowForm(31225)] = 23;
            propStore[XmlFileSet.ShowForm(31236)] = 24;
            propStore[XmlFileSet.ShowForm(31247)] = 25;
            propStore[XmlFileSet.ShowForm(31256)] = 26;
            propStore[XmlFileSet.ShowForm(31267)] = 27;
            propStore[XmlFileSet.ShowForm(31286)] = 28;
            propStore[XmlFileSet.ShowForm(31295)] = 29;
            propStore[XmlFileSet.ShowForm(31306)] = 30;
            propStore[XmlFileSet.ShowForm(31321)] = 31;
            propStore[XmlFileSet.ShowForm(31338)] = 32;
            propStore[XmlFileSet.ShowForm(31343)] = 33;
            propStore[XmlFileSet.ShowForm(31346)] = 34;
            propStore[XmlFileSet.ShowForm(31349)] = 35;
            propStore[XmlFileSet.ShowForm(31352)] = 36;
            propStore[XmlFileSet.ShowForm(31355)] = 37;
            propStore[XmlFileSet.ShowForm(31358)] = 38;
            propStore[XmlFileSet.ShowForm(31361)] = 39;
            propStore[XmlFileSet.ShowForm(166)] = 40;
            propStore[XmlFileSet.ShowForm(31364)] = 41;
            propStore[XmlFileSet.ShowForm(31367)] = 42;
            propStore[XmlFileSet.ShowForm(31370)] = 43;
            propStore[XmlFileSet.ShowForm(31373)] = 44;
            propStore[XmlFileSet.ShowForm(31376)] = 45;
            propStore[XmlFileSet.ShowForm(31379)] = 46;
            propStore[XmlFileSet.ShowForm(31382)] = 47;
            propStore[XmlFileSet.ShowForm(31385)] = 48;
            propStore[XmlFileSet.ShowForm(31388)] = 49;
            propStore[XmlFileSet.ShowForm(31391)] = 50;
            propStore[XmlFileSet.ShowForm(31394)] = 51;
            propStore[XmlFileSet.ShowForm(31397)] = 52;
            propStore[XmlFileSet.ShowForm(31400)] = 53;
            propStore[XmlFileSet.ShowForm(163)] = 54;
            propStore[XmlFileSet.ShowForm(31403)] = 55;
            propStore[XmlFileSet.ShowForm(31406)] = 56;
            propStore[XmlFileSet.ShowForm(31409)] = 57;
            propStore[XmlFileSet.ShowForm(31412)] = 58;
            propStore[XmlFileSet.ShowForm(31415)] = 59;
            propStore[XmlFileSet.ShowForm(31438)] = 60;
            propStore[XmlFileSet.ShowForm(31457)] = 61;
            propStore[XmlFileSet.ShowForm(31482)] = 62;
            propStore[XmlFileSet.ShowForm(31505)] = 63;
            // The value is 64 for argument 32229, matching the entry at the same position in
            // ShowVector.
            propStore[XmlFileSet.ShowForm(32229)] = 64;
            propStore[XmlFileSet.ShowForm(31545)] = 65;
            propStore[XmlFileSet.ShowForm(31548)] = 66;
            propStore[XmlFileSet.ShowForm(31551)] = 67;
            propStore[XmlFileSet.ShowForm(31554)] = 68;
            propStore[XmlFileSet.ShowForm(31557)] = 69;
            propStore[XmlFileSet.ShowForm(31560)] = 70;
            propStore[XmlFileSet.ShowForm(31563)] = 71;
            propStore[XmlFileSet.ShowForm(31566)] = 72;
            propStore[XmlFileSet.ShowForm(31569)] = 73;
            propStore[XmlFileSet.ShowForm(31572)] = 74;
            propStore[XmlFileSet.ShowForm(31575)] = 75;
            propStore[XmlFileSet.ShowForm(31578)] = 76;
            propStore[XmlFileSet.ShowForm(31581)] = 77;
            propStore[XmlFileSet.ShowForm(31584)] = 78;
            propStore[XmlFileSet.ShowForm(31587)] = 79;
            propStore[XmlFileSet.ShowForm(31590)] = 80;
            propStore[XmlFileSet.ShowForm(31593)] = 81;
            propStore[XmlFileSet.ShowForm(31596)] = 82;
            propStore[XmlFileSet.ShowForm(31599)] = 83;
            propStore[XmlFileSet.ShowForm(31602)] = 84;
            propStore[XmlFileSet.ShowForm(31605)] = 85;
            propStore[XmlFileSet.ShowForm(31608)] = 86;
            propStore[XmlFileSet.ShowForm(31611)] = 87;
            propStore[XmlFileSet.ShowForm(31614)] = 88;
            propStore[XmlFileSet.ShowForm(31617)] = 89;
            propStore[XmlFileSet.ShowForm(31620)] = 90;
            propStore[XmlFileSet.ShowForm(31623)] = 91;
            propStore[XmlFileSet.ShowForm(31642)] = 92;
            propStore[XmlFileSet.ShowForm(31649)] = 93;
            propStore[XmlFileSet.ShowForm(31670)] = 94;
            // The argument 32041 starts its seven writes here with value 95. As in the other
            // table, with equal strings the writes at 97, 109, 111, 112 and 117 follow, and the
            // last one, at 125, is kept.
            propStore[XmlFileSet.ShowForm(32041)] = 95;
            propStore[XmlFileSet.ShowForm(38015)] = 96;
            // This is the second write for argument 32041. With equal strings, it overwrites 95
            // with 97 and adds no new key.
            propStore[XmlFileSet.ShowForm(32041)] = 97;
            propStore[XmlFileSet.ShowForm(32054)] = 98;
            propStore[XmlFileSet.ShowForm(31762)] = 99;
            propStore[XmlFileSet.ShowForm(32083)] = 100;
            propStore[XmlFileSet.ShowForm(32164)] = 101;
            propStore[XmlFileSet.ShowForm(31961)] = 102;
            propStore[XmlFileSet.ShowForm(31974)] = 103;
            propStore[XmlFileSet.ShowForm(32251)] = 104;
            propStore[XmlFileSet.ShowForm(32181)] = 105;
            propStore[XmlFileSet.ShowForm(33275)] = 106;
            propStore[XmlFileSet.ShowForm(31882)] = 107;
            propStore[XmlFileSet.ShowForm(32483)] = 108;
            propStore[XmlFileSet.ShowForm(32041)] = 109;
            propStore[XmlFileSet.ShowForm(33388)] = 110;
            propStore[XmlFileSet.ShowForm(32041)] = 111;
            propStore[XmlFileSet.ShowForm(32041)] = 112;
            propStore[XmlFileSet.ShowForm(31526)] = 113;
            propStore[XmlFileSet.ShowForm(31031)] = 114;
            propStore[XmlFileSet.ShowForm(31830)] = 115;
            propStore[XmlFileSet.ShowForm(32108)] = 116;
            propStore[XmlFileSet.ShowForm(32041)] = 117;
            propStore[XmlFileSet.ShowForm(31948)] = 118;
            propStore[XmlFileSet.ShowForm(32416)] = 119;
            propStore[XmlFileSet.ShowForm(32272)] = 120;
            propStore[XmlFileSet.ShowForm(32636)] = 121;
            propStore[XmlFileSet.ShowForm(33740)] = 122;
            propStore[XmlFileSet.ShowForm(31909)] = 123;
            propStore[XmlFileSet.ShowForm(32561)] = 124;
            // This is the final write for argument 32041, so with equal strings propStore maps its
            // key to 125, the same as colorInstance.
            propStore[XmlFileSet.ShowForm(32041)] = 125;
            propStore[XmlFileSet.ShowForm(33853)] = 126;
            propStore[XmlFileSet.ShowForm(33369)] = 127;
            propStore[XmlFileSet.ShowForm(31691)] = 128;
            propStore[XmlFileSet.ShowForm(31712)] = 129;
            propStore[XmlFileSet.ShowForm(31721)] = 130;
            propStore[XmlFileSet.ShowForm(31790)] = 131;
            propStore[XmlFileSet.ShowForm(31755)] = 132;
            propStore[XmlFileSet.ShowForm(32741)] = 133;
            propStore[XmlFileSet.ShowForm(31775)] = 134;
            propStore[XmlFileSet.ShowForm(32326)] = 135;
            propStore[XmlFileSet.ShowForm(32917)] = 136;
            propStore[XmlFileSet.ShowForm(32434)] = 137;
            propStore[XmlFileSet.ShowForm(31855)] = 138;
            propStore[XmlFileSet.ShowForm(32610)] = 139;
            // As in ShowVector, this repeat of argument 31129 replaces the 13 written near the top
            // of the method with 140, when ShowForm returns the same string both times.
            propStore[XmlFileSet.ShowForm(31129)] = 140;
            propStore[XmlFileSet.ShowForm(32834)] = 141;
            propStore[XmlFileSet.ShowForm(32283)] = 142;
            propStore[XmlFileSet.ShowForm(32760)] = 143;
            propStore[XmlFileSet.ShowForm(32677)] = 144;
            propStore[XmlFileSet.ShowForm(32811)] = 145;
            propStore[XmlFileSet.ShowForm(32890)] = 146;
            propStore[XmlFileSet.ShowForm(32240)] = 147;
            propStore[XmlFileSet.ShowForm(32631)] = 148;
            propStore[XmlFileSet.ShowForm(32022)] = 149;
            propStore[XmlFileSet.ShowForm(31993)] = 150;
            propStore[XmlFileSet.ShowForm(32352)] = 151;
            propStore[XmlFileSet.ShowForm(32587)] = 152;
            propStore[XmlFileSet.ShowForm(32488)] = 153;
            propStore[XmlFileSet.ShowForm(32135)] = 154;
            propStore[XmlFileSet.ShowForm(32707)] = 155;
            propStore[XmlFileSet.ShowForm(32662)] = 156;
            propStore[XmlFileSet.ShowForm(32784)] = 157;
            propStore[XmlFileSet.ShowForm(32204)] = 158;
            propStore[XmlFileSet.ShowForm(32991)] = 159;
            propStore[XmlFileSet.ShowForm(32936)] = 160;
            propStore[XmlFileSet.ShowForm(32949)] = 161;
            propStore[XmlFileSet.ShowForm(33015)] = 162;
            propStore[XmlFileSet.ShowForm(32972)] = 163;
            propStore[XmlFileSet.ShowForm(33004)] = 164;
            propStore[XmlFileSet.ShowForm(32429)] = 165;
            propStore[XmlFileSet.ShowForm(33028)] = 166;
            propStore[XmlFileSet.ShowForm(33100)] = 167;
            propStore[XmlFileSet.ShowForm(33045)] = 168;
            propStore[XmlFileSet.ShowForm(33058)] = 169;
            propStore[XmlFileSet.ShowForm(33081)] = 170;
            propStore[XmlFileSet.ShowForm(33168)] = 171;
            propStore[XmlFileSet.ShowForm(33113)] = 172;
            propStore[XmlFileSet.ShowForm(33126)] = 173;
            propStore[XmlFileSet.ShowForm(33149)] = 174;
            propStore[XmlFileSet.ShowForm(32655)] = 175;
            propStore[XmlFileSet.ShowForm(33181)] = 176;
            propStore[XmlFileSet.ShowForm(33249)] = 177;
            propStore[XmlFileSet.ShowForm(33194)] = 178;
            propStore[XmlFileSet.ShowForm(33207)] = 179;
            propStore[XmlFileSet.ShowForm(33262)] = 180;
            propStore[XmlFileSet.ShowForm(33230)] = 181;
            propStore[XmlFileSet.ShowForm(32873)] = 182;
            propStore[XmlFileSet.ShowForm(32470)] = 183;
            propStore[XmlFileSet.ShowForm(33343)] = 184;
            propStore[XmlFileSet.ShowForm(33288)] = 185;
            propStore[XmlFileSet.ShowForm(33301)] = 186;
            propStore[XmlFileSet.ShowForm(33324)] = 187;
            propStore[XmlFileSet.ShowForm(33356)] = 188;
            propStore[XmlFileSet.ShowForm(32696)] = 189;
            propStore[XmlFileSet.ShowForm(32566)] = 190;
            propStore[XmlFileSet.ShowForm(33456)] = 191;
            propStore[XmlFileSet.ShowForm(33401)] = 192;
            propStore[XmlFileSet.ShowForm(33414)] = 193;
            propStore[XmlFileSet.ShowForm(33480)] = 194;
            propStore[XmlFileSet.ShowForm(33437)] = 195;
            propStore[XmlFileSet.ShowForm(33469)] = 196;
            propStore[XmlFileSet.ShowForm(32513)] = 197;
            propStore[XmlFileSet.ShowForm(33493)] = 198;
            propStore[XmlFileSet.ShowForm(33565)] = 199;
            propStore[XmlFileSet.ShowForm(33510)] = 200;
            propStore[XmlFileSet.ShowForm(33523)] = 201;
            propStore[XmlFileSet.ShowForm(33546)] = 202;
            propStore[XmlFileSet.ShowForm(33633)] = 203;
            propStore[XmlFileSet.ShowForm(33578)] = 204;
            propStore[XmlFileSet.ShowForm(33591)] = 205;
            propStore[XmlFileSet.ShowForm(33614)] = 206;
            propStore[XmlFileSet.ShowForm(32866)] = 207;
            propStore[XmlFileSet.ShowForm(33646)] = 208;
            propStore[XmlFileSet.ShowForm(33714)] = 209;
            propStore[XmlFileSet.ShowForm(33659)] = 210;
            propStore[XmlFileSet.ShowForm(33672)] = 211;
            propStore[XmlFileSet.ShowForm(33727)] = 212;
            propStore[XmlFileSet.ShowForm(33695)] = 213;
            propStore[XmlFileSet.ShowForm(32728)] = 214;
            propStore[XmlFileSet.ShowForm(32548)] = 215;
            propStore[XmlFileSet.ShowForm(33808)] = 216;
            propStore[XmlFileSet.ShowForm(33753)] = 217;
            propStore[XmlFileSet.ShowForm(33766)] = 218;
            propStore[XmlFileSet.ShowForm(33789)] = 219;
            propStore[XmlFileSet.ShowForm(33821)] = 220;
            propStore[XmlFileSet.ShowForm(32773)] = 221;
            // The last value written is 222. When every ShowForm string is distinct apart from the
            // repeated arguments, propStore ends with 216 keys, the same count as colorInstance.
            propStore[XmlFileSet.ShowForm(33834)] = 222;
        }
    }

}
