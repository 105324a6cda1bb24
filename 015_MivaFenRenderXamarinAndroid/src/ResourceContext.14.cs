/*
 * Fills a string-to-integer table held in the class field previousLog. QuotePartition replaces
 * that field with a new Dictionary<string, int>, then runs 422 indexer assignments, each keyed by
 * the string that ClientSettings.UnregisterIcon returns for an integer argument. The stored values
 * run from 0 to 222, and most of them are reached through two different arguments, so the table is
 * many-to-one: looking up either string of a pair gives the same number. Each assignment adds or
 * replaces, so order matters, and where an argument recurs only its last assignment survives. The
 * method reads nothing back, so its whole effect is the state previousLog holds when it returns.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ResourceContext : QueueCollection
    {
        /// <summary>
        /// Static and parameterless, so its only output is the side effect on previousLog. Every
        /// call builds the table from scratch rather than merging into an existing one, so entries
        /// that other code put in the previous dictionary are dropped when the field is reassigned.
        /// Two calls give the same contents only as far as ClientSettings.UnregisterIcon returns
        /// the same strings for the same arguments. This method does not check that.
        /// </summary>
        static void QuotePartition()
        {
            // The field is assigned before any entry is added, so every entry goes straight into
            // the live dictionary. If a later UnregisterIcon call throws, previousLog is left
            // holding only the entries written up to that point. The parameterless constructor
            // uses the default string comparer, which compares ordinally and case-sensitively, so
            // two keys that differ only in letter case are separate entries. No capacity is given,
            // so the dictionary grows and rehashes as the entries below are added.
            previousLog = new Dictionary<string, int>();
            // Assigning through the indexer, unlike Add, never throws when the key is already
            // present; it replaces the stored value instead. It does throw ArgumentNullException
            // if the key is null, so a null from UnregisterIcon anywhere in this sequence stops
            // the method at that point. Value 0 is the only number below 95 that gets a single
            // key. Every value from 1 to 94 gets exactly two.
            previousLog[ClientSettings.UnregisterIcon(30922)] = 0;
            // Pairs begin here. Each value is stored twice: first under the string for an argument
            // in the 40000s, then under the string for a lower argument. Worked case: after this
            // assignment and the next, looking up either the string for 40260 or the string for
            // 30933 returns 1. The two keys are independent entries, so reassigning one of them
            // later would not change the other.
            previousLog[ClientSettings.UnregisterIcon(40260)] = 1;
            previousLog[ClientSettings.UnregisterIcon(30933)] = 1;
            previousLog[ClientSettings.UnregisterIcon(40265)] = 2;
            previousLog[ClientSettings.UnregisterIcon(30946)] = 2;
            previousLog[ClientSettings.UnregisterIcon(40270)] = 3;
            previousLog[ClientSettings.UnregisterIcon(30963)] = 3;
            previousLog[ClientSettings.UnregisterIcon(40279)] = 4;
            previousLog[ClientSettings.UnregisterIcon(30984)] = 4;
            previousLog[ClientSettings.UnregisterIcon(40284)] = 5;
            previousLog[ClientSettings.UnregisterIcon(30997)] = 5;
            previousLog[ClientSettings.UnregisterIcon(40289)] = 6;
            previousLog[ClientSettings.UnregisterIcon(31012)] = 6;
            previousLog[ClientSettings.UnregisterIcon(40294)] = 7;
            previousLog[ClientSettings.UnregisterIcon(31807)] = 7;
            previousLog[ClientSettings.UnregisterIcon(40303)] = 8;
            previousLog[ClientSettings.UnregisterIcon(31052)] = 8;
            previousLog[ClientSettings.UnregisterIcon(40312)] = 9;
            previousLog[ClientSettings.UnregisterIcon(31071)] = 9;
            previousLog[ClientSettings.UnregisterIcon(40321)] = 10;
            previousLog[ClientSettings.UnregisterIcon(31092)] = 10;
            previousLog[ClientSettings.UnregisterIcon(40328)] = 11;
            previousLog[ClientSettings.UnregisterIcon(31109)] = 11;
            previousLog[ClientSettings.UnregisterIcon(40335)] = 12;
            previousLog[ClientSettings.UnregisterIcon(31118)] = 12;
            previousLog[ClientSettings.UnregisterIcon(40342)] = 13;
            // Argument 31129 is used again further down, where it is assigned 141. If
            // UnregisterIcon returns the same string both times, that later assignment replaces
            // the value stored here. After the method finishes, a lookup of this string then
            // returns 141, not 13, and value 13 is reachable only through the string for 40342.
            previousLog[ClientSettings.UnregisterIcon(31129)] = 13;
            previousLog[ClientSettings.UnregisterIcon(40349)] = 14;
            previousLog[ClientSettings.UnregisterIcon(31142)] = 14;
            previousLog[ClientSettings.UnregisterIcon(40356)] = 15;
            previousLog[ClientSettings.UnregisterIcon(31155)] = 15;
            previousLog[ClientSettings.UnregisterIcon(40363)] = 16;
            previousLog[ClientSettings.UnregisterIcon(31166)] = 16;
            previousLog[ClientSettings.UnregisterIcon(40372)] = 17;
            previousLog[ClientSettings.UnregisterIcon(31175)] = 17;
            previousLog[ClientSettings.UnregisterIcon(40379)] = 18;
            previousLog[ClientSettings.UnregisterIcon(31182)] = 18;
            previousLog[ClientSettings.UnregisterIcon(40386)] = 19;
            previousLog[ClientSettings.UnregisterIcon(31189)] = 19;
            previousLog[ClientSettings.UnregisterIcon(40393)] = 20;
            previousLog[ClientSettings.UnregisterIcon(31200)] = 20;
            previousLog[ClientSettings.UnregisterIcon(40400)] = 21;
            previousLog[ClientSettings.UnregisterIcon(31209)] = 21;
            previousLog[ClientSettings.UnregisterIcon(40407)] = 22;
            previousLog[ClientSettings.UnregisterIcon(31218)] = 22;
            previousLog[ClientSettings.UnregisterIcon(40414)] = 23;
            previousLog[ClientSettings.UnregisterIcon(31225)] = 23;
            previousLog[ClientSettings.UnregisterIcon(40421)] = 24;
            previousLog[ClientSettings.UnregisterIcon(31236)] = 24;
            previousLog[ClientSettings.UnregisterIcon(40428)] = 25;
            previousLog[ClientSettings.UnregisterIcon(31247)] = 25;
            previousLog[ClientSettings.UnregisterIcon(40435)] = 26;
            previousLog[ClientSettings.UnregisterIcon(31256)] = 26;
            previousLog[ClientSettings.UnregisterIcon(40442)] = 27;
            previousLog[ClientSettings.UnregisterIcon(31267)] = 27;
            previousLog[ClientSettings.UnregisterIcon(40449)] = 28;
            previousLog[ClientSettings.UnregisterIcon(31286)] = 28;
            previousLog[ClientSettings.UnregisterIcon(40456)] = 29;
            previousLog[ClientSettings.UnregisterIcon(31295)] = 29;
            previousLog[ClientSettings.UnregisterIcon(40461)] = 30;
            previousLog[ClientSettings.UnregisterIcon(31306)] = 30;
            previousLog[ClientSettings.UnregisterIcon(40466)] = 31;
            previousLog[ClientSettings.UnregisterIcon(31321)] = 31;
            previousLog[ClientSettings.UnregisterIcon(40471)] = 32;
            previousLog[ClientSettings.UnregisterIcon(31338)] = 32;
            previousLog[ClientSettings.UnregisterIcon(40476)] = 33;
            previousLog[ClientSettings.UnregisterIcon(31343)] = 33;
            previousLog[ClientSettings.UnregisterIcon(40483)] = 34;
            previousLog[ClientSettings.UnregisterIcon(31346)] = 34;
            previousLog[ClientSettings.UnregisterIcon(40490)] = 35;
            previousLog[ClientSettings.UnregisterIcon(31349)] = 35;
            previousLog[ClientSettings.UnregisterIcon(40497)] = 36;
            previousLog[ClientSettings.UnregisterIcon(31352)] = 36;
            previousLog[ClientSettings.UnregisterIcon(40504)] = 37;
            previousLog[ClientSettings.UnregisterIcon(31355)] = 37;
            previousLog[ClientSettings.UnregisterIcon(40511)] = 38;
            previousLog[ClientSettings.UnregisterIcon(31358)] = 38;
            previousLog[ClientSettings.UnregisterIcon(40518)] = 39;
            previousLog[ClientSettings.UnregisterIcon(31361)] = 39;
            previousLog[ClientSettings.UnregisterIcon(40525)] = 40;
            // The dictionary sees only the returned string, not the size of the argument. A key
            // built from 166, or from 163 further down, is therefore stored and looked up exactly
            // like its neighbours built from arguments in the 30000s and 40000s.
            previousLog[ClientSettings.UnregisterIcon(166)] = 40;
            previousLog[ClientSettings.UnregisterIcon(40532)] = 41;
            previousLog[ClientSettings.UnregisterIcon(31364)] = 41;
            previousLog[ClientSettings.UnregisterIcon(40539)] = 42;
            previousLog[ClientSettings.UnregisterIcon(31367)] = 42;
            previousLog[ClientSettings.UnregisterIcon(40546)] = 43;
            previousLog[ClientSettings.UnregisterIcon(31370)] = 43;
            previousLog[ClientSettings.UnregisterIcon(40553)] = 44;
            previousLog[ClientSettings.UnregisterIcon(31373)] = 44;
            previousLog[ClientSettings.UnregisterIcon(40560)] = 45;
            previousLog[ClientSettings.UnregisterIcon(31376)] = 45;
            previousLog[ClientSettings.UnregisterIcon(40567)] = 46;
            previousLog[ClientSettings.UnregisterIcon(31379)] = 46;
            previousLog[ClientSettings.UnregisterIcon(40574)] = 47;
            previousLog[ClientSettings.UnregisterIcon(31382)] = 47;
            previousLog[ClientSettings.UnregisterIcon(40581)] = 48;
            previousLog[ClientSettings.UnregisterIcon(31385)] = 48;
            previousLog[ClientSettings.UnregisterIcon(40588)] = 49;
            previousLog[ClientSettings.UnregisterIcon(31388)] = 49;
            previousLog[ClientSettings.UnregisterIcon(40595)] = 50;
            previousLog[ClientSettings.UnregisterIcon(31391)] = 50;
            previousLog[ClientSettings.UnregisterIcon(40602)] = 51;
            previousLog[ClientSettings.UnregisterIcon(31394)] = 51;
            previousLog[ClientSettings.UnregisterIcon(40609)] = 52;
            previousLog[ClientSettings.UnregisterIcon(31397)] = 52;
            previousLog[ClientSettings.UnregisterIcon(40616)] = 53;
            previousLog[ClientSettings.UnregisterIcon(31400)] = 53;
            previousLog[ClientSettings.UnregisterIcon(40623)] = 54;
            previousLog[ClientSettings.UnregisterIcon(163)] = 54;
            previousLog[ClientSettings.UnregisterIcon(40630)] = 55;
            previousLog[ClientSettings.UnregisterIcon(31403)] = 55;
            previousLog[ClientSettings.UnregisterIcon(40637)] = 56;
            previousLog[ClientSettings.UnregisterIcon(31406)] = 56;
            previousLog[ClientSettings.UnregisterIcon(40644)] = 57;
            previousLog[ClientSettings.UnregisterIcon(31409)] = 57;
            previousLog[ClientSettings.UnregisterIcon(40651)] = 58;
            previousLog[ClientSettings.UnregisterIcon(31412)] = 58;
            previousLog[ClientSettings.UnregisterIcon(40658)] = 59;
            previousLog[ClientSettings.UnregisterIcon(31415)] = 59;
            previousLog[ClientSettings.UnregisterIcon(40665)] = 60;
            previousLog[ClientSettings.UnregisterIcon(31438)] = 60;
            previousLog[ClientSettings.UnregisterIcon(40672)] = 61;
            previousLog[ClientSettings.UnregisterIcon(31457)] = 61;
            previousLog[ClientSettings.UnregisterIcon(40679)] = 62;
            previousLog[ClientSettings.UnregisterIcon(31482)] = 62;
            previousLog[ClientSettings.UnregisterIcon(40686)] = 63;
            previousLog[ClientSettings.UnregisterIcon(31505)] = 63;
            previousLog[ClientSettings.UnregisterIcon(40693)] = 64;
            previousLog[ClientSettings.UnregisterIcon(32229)] = 64;
            previousLog[ClientSettings.UnregisterIcon(40700)] = 65;
            previousLog[ClientSettings.UnregisterIcon(31545)] = 65;
            previousLog[ClientSettings.UnregisterIcon(40707)] = 66;
            previousLog[ClientSettings.UnregisterIcon(31548)] = 66;
            previousLog[ClientSettings.UnregisterIcon(40714)] = 67;
            previousLog[ClientSettings.UnregisterIcon(31551)] = 67;
            previousLog[ClientSettings.UnregisterIcon(40721)] = 68;
            previousLog[ClientSettings.UnregisterIcon(31554)] = 68;
            previousLog[ClientSettings.UnregisterIcon(40728)] = 69;
            previousLog[ClientSettings.UnregisterIcon(31557)] = 69;
            previousLog[ClientSettings.UnregisterIcon(40735)] = 70;
            previousLog[ClientSettings.UnregisterIcon(31560)] = 70;
            previousLog[ClientSettings.UnregisterIcon(40742)] = 71;
            previousLog[ClientSettings.UnregisterIcon(31563)] = 71;
            previousLog[ClientSettings.UnregisterIcon(40749)] = 72;
            previousLog[ClientSettings.UnregisterIcon(31566)] = 72;
            previousLog[ClientSettings.UnregisterIcon(40756)] = 73;
            previousLog[ClientSettings.UnregisterIcon(31569)] = 73;
            previousLog[ClientSettings.UnregisterIcon(40763)] = 74;
            previousLog[ClientSettings.UnregisterIcon(31572)] = 74;
            previousLog[ClientSettings.UnregisterIcon(40770)] = 75;
            previousLog[ClientSettings.UnregisterIcon(31575)] = 75;
            previousLog[ClientSettings.UnregisterIcon(40777)] = 76;
            previousLog[ClientSettings.UnregisterIcon(31578)] = 76;
            previousLog[ClientSettings.UnregisterIcon(40784)] = 77;
            previousLog[ClientSettings.UnregisterIcon(31581)] = 77;
            previousLog[ClientSettings.UnregisterIcon(40791)] = 78;
            previousLog[ClientSettings.UnregisterIcon(31584)] = 78;
            previousLog[ClientSettings.UnregisterIcon(40798)] = 79;
            previousLog[ClientSettings.UnregisterIcon(31587)] = 79;
            previousLog[ClientSettings.UnregisterIcon(40805)] = 80;
            previousLog[ClientSettings.UnregisterIcon(31590)] = 80;
            previousLog[ClientSettings.UnregisterIcon(40814)] = 81;
            previousLog[ClientSettings.UnregisterIcon(31593)] = 81;
            previousLog[ClientSettings.UnregisterIcon(40821)] = 82;
            previousLog[ClientSettings.UnregisterIcon(31596)] = 82;
            previousLog[ClientSettings.UnregisterIcon(40830)] = 83;
            previousLog[ClientSettings.UnregisterIcon(31599)] = 83;
            previousLog[ClientSettings.UnregisterIcon(40837)] = 84;
            previousLog[ClientSettings.UnregisterIcon(31602)] = 84;
            previousLog[ClientSettings.UnregisterIcon(40844)] = 85;
            previousLog[ClientSettings.UnregisterIcon(31605)] = 85;
            previousLog[ClientSettings.UnregisterIcon(40851)] = 86;
            previousLog[ClientSettings.UnregisterIcon(31608)] = 86;
            previousLog[ClientSettings.UnregisterIcon(40858)] = 87;
            previousLog[ClientSettings.UnregisterIcon(31611)] = 87;
            previousLog[ClientSettings.UnregisterIcon(40865)] = 88;
            previousLog[ClientSettings.UnregisterIcon(31614)] = 88;
            previousLog[ClientSettings.UnregisterIcon(40872)] = 89;
            previousLog[ClientSettings.UnregisterIcon(31617)] = 89;
            previousLog[ClientSettings.UnregisterIcon(40879)] = 90;
            previousLog[ClientSettings.UnregisterIcon(31620)] = 90;
            previousLog[ClientSettings.UnregisterIcon(40886)] = 91;
            previousLog[ClientSettings.UnregisterIcon(31623)] = 91;
            previousLog[ClientSettings.UnregisterIcon(40893)] = 92;
            previousLog[ClientSettings.UnregisterIcon(31642)] = 92;
            previousLog[ClientSettings.UnregisterIcon(40900)] = 93;
            previousLog[ClientSettings.UnregisterIcon(31649)] = 93;
            // This pair for 94 closes the unbroken paired run that began at 1. Between here and
            // 110 the pattern is interrupted by a single-key value and by arguments that recur.
            previousLog[ClientSettings.UnregisterIcon(40907)] = 94;
            previousLog[ClientSettings.UnregisterIcon(31670)] = 94;
            // Value 95 has a single key, and its argument 32041 is reused for six more assignments
            // below. Traced in order, the string for 32041 holds 95 after this assignment, then
            // 97, 109, 111, 112, 117 and finally 125. If UnregisterIcon returns the same string
            // each time, each write replaces the one before. A lookup after the method returns
            // then gives 125, and no key is left mapping to 95, 111, 112 or 117, because no other
            // argument is given those values.
            previousLog[ClientSettings.UnregisterIcon(32041)] = 95;
            previousLog[ClientSettings.UnregisterIcon(40916)] = 96;
            previousLog[ClientSettings.UnregisterIcon(38015)] = 96;
            previousLog[ClientSettings.UnregisterIcon(40923)] = 97;
            // This repeats the argument 32041 used for 95 just above, so if the strings match it
            // overwrites 95 with 97. Value 97 stays reachable through the string for 40923,
            // assigned just before.
            previousLog[ClientSettings.UnregisterIcon(32041)] = 97;
            // Ordinary pairs continue from 98 to 108, each with a first argument in the 40000s and
            // a second, lower one, so lookups by either string give the same number.
            previousLog[ClientSettings.UnregisterIcon(40930)] = 98;
            previousLog[ClientSettings.UnregisterIcon(32054)] = 98;
            previousLog[ClientSettings.UnregisterIcon(40937)] = 99;
            previousLog[ClientSettings.UnregisterIcon(31762)] = 99;
            previousLog[ClientSettings.UnregisterIcon(40944)] = 100;
            previousLog[ClientSettings.UnregisterIcon(32083)] = 100;
            previousLog[ClientSettings.UnregisterIcon(40951)] = 101;
            previousLog[ClientSettings.UnregisterIcon(32164)] = 101;
            previousLog[ClientSettings.UnregisterIcon(40958)] = 102;
            previousLog[ClientSettings.UnregisterIcon(31961)] = 102;
            previousLog[ClientSettings.UnregisterIcon(40967)] = 103;
            previousLog[ClientSettings.UnregisterIcon(31974)] = 103;
            previousLog[ClientSettings.UnregisterIcon(40974)] = 104;
            previousLog[ClientSettings.UnregisterIcon(32251)] = 104;
            previousLog[ClientSettings.UnregisterIcon(40983)] = 105;
            previousLog[ClientSettings.UnregisterIcon(32181)] = 105;
            previousLog[ClientSettings.UnregisterIcon(40990)] = 106;
            previousLog[ClientSettings.UnregisterIcon(33275)] = 106;
            previousLog[ClientSettings.UnregisterIcon(40997)] = 107;
            previousLog[ClientSettings.UnregisterIcon(31882)] = 107;
            previousLog[ClientSettings.UnregisterIcon(41004)] = 108;
            previousLog[ClientSettings.UnregisterIcon(32483)] = 108;
            previousLog[ClientSettings.UnregisterIcon(41011)] = 109;
            previousLog[ClientSettings.UnregisterIcon(32041)] = 109;
            // From 110 to 127 each value gets just one key, with no partner in the 40000s or
            // 41000s as in the paired runs before and after. A value in this run can be found only
            // through that one string.
            previousLog[ClientSettings.UnregisterIcon(33388)] = 110;
            previousLog[ClientSettings.UnregisterIcon(32041)] = 111;
            previousLog[ClientSettings.UnregisterIcon(32041)] = 112;
            previousLog[ClientSettings.UnregisterIcon(31526)] = 113;
            previousLog[ClientSettings.UnregisterIcon(31031)] = 114;
            previousLog[ClientSettings.UnregisterIcon(31830)] = 115;
            previousLog[ClientSettings.UnregisterIcon(32108)] = 116;
            previousLog[ClientSettings.UnregisterIcon(32041)] = 117;
            previousLog[ClientSettings.UnregisterIcon(31948)] = 118;
            previousLog[ClientSettings.UnregisterIcon(32416)] = 119;
            previousLog[ClientSettings.UnregisterIcon(32272)] = 120;
            previousLog[ClientSettings.UnregisterIcon(32636)] = 121;
            previousLog[ClientSettings.UnregisterIcon(33740)] = 122;
            previousLog[ClientSettings.UnregisterIcon(31909)] = 123;
            previousLog[ClientSettings.UnregisterIcon(32561)] = 124;
            // This is the last assignment that uses 32041, so it sets the value that string keeps
            // once the method returns: 125.
            previousLog[ClientSettings.UnregisterIcon(32041)] = 125;
            previousLog[ClientSettings.UnregisterIcon(33853)] = 126;
            // After 127 the sequence resumes at 129. No assignment in this method stores 128, so
            // the stored values do not cover every number from 0 to 222, and code that expects
            // some key for each number in that range would find none for 128.
            previousLog[ClientSettings.UnregisterIcon(33369)] = 127;
            // Pairs resume here. The first argument of each pair is in the 41000s and rises with
            // the value, and it is followed by a lower argument that gives the second key for the
            // same number. For example, the strings for 41018 and 31691 both map to 129.
            previousLog[ClientSettings.UnregisterIcon(41018)] = 129;
            previousLog[ClientSettings.UnregisterIcon(31691)] = 129;
            previousLog[ClientSettings.UnregisterIcon(41027)] = 130;
            previousLog[ClientSettings.UnregisterIcon(31712)] = 130;
            previousLog[ClientSettings.UnregisterIcon(41036)] = 131;
            previousLog[ClientSettings.UnregisterIcon(31721)] = 131;
            previousLog[ClientSettings.UnregisterIcon(41045)] = 132;
            previousLog[ClientSettings.UnregisterIcon(31790)] = 132;
            previousLog[ClientSettings.UnregisterIcon(41054)] = 133;
            previousLog[ClientSettings.UnregisterIcon(31755)] = 133;
            previousLog[ClientSettings.UnregisterIcon(41063)] = 134;
            previousLog[ClientSettings.UnregisterIcon(32741)] = 134;
            previousLog[ClientSettings.UnregisterIcon(41072)] = 135;
            previousLog[ClientSettings.UnregisterIcon(31775)] = 135;
            previousLog[ClientSettings.UnregisterIcon(41081)] = 136;
            previousLog[ClientSettings.UnregisterIcon(32326)] = 136;
            previousLog[ClientSettings.UnregisterIcon(41090)] = 137;
            previousLog[ClientSettings.UnregisterIcon(32917)] = 137;
            previousLog[ClientSettings.UnregisterIcon(41099)] = 138;
            previousLog[ClientSettings.UnregisterIcon(32434)] = 138;
            previousLog[ClientSettings.UnregisterIcon(41108)] = 139;
            previousLog[ClientSettings.UnregisterIcon(31855)] = 139;
            previousLog[ClientSettings.UnregisterIcon(41117)] = 140;
            previousLog[ClientSettings.UnregisterIcon(32610)] = 140;
            previousLog[ClientSettings.UnregisterIcon(41126)] = 141;
            // 31129 appeared earlier with value 13. This assignment comes later, so when the
            // strings match, 141 is the value that remains. Value 141 is also reachable through
            // the string for 41126, assigned just before.
            previousLog[ClientSettings.UnregisterIcon(31129)] = 141;
            previousLog[ClientSettings.UnregisterIcon(41135)] = 142;
            previousLog[ClientSettings.UnregisterIcon(32834)] = 142;
            previousLog[ClientSettings.UnregisterIcon(41144)] = 143;
            previousLog[ClientSettings.UnregisterIcon(32283)] = 143;
            previousLog[ClientSettings.UnregisterIcon(41153)] = 144;
            previousLog[ClientSettings.UnregisterIcon(32760)] = 144;
            previousLog[ClientSettings.UnregisterIcon(41162)] = 145;
            previousLog[ClientSettings.UnregisterIcon(32677)] = 145;
            previousLog[ClientSettings.UnregisterIcon(41171)] = 146;
            previousLog[ClientSettings.UnregisterIcon(32811)] = 146;
            previousLog[ClientSettings.UnregisterIcon(41180)] = 147;
            previousLog[ClientSettings.UnregisterIcon(32890)] = 147;
            previousLog[ClientSettings.UnregisterIcon(41189)] = 148;
            previousLog[ClientSettings.UnregisterIcon(32240)] = 148;
            previousLog[ClientSettings.UnregisterIcon(41198)] = 149;
            previousLog[ClientSettings.UnregisterIcon(32631)] = 149;
            previousLog[ClientSettings.UnregisterIcon(41207)] = 150;
            previousLog[ClientSettings.UnregisterIcon(32022)] = 150;
            previousLog[ClientSettings.UnregisterIcon(41216)] = 151;
            previousLog[ClientSettings.UnregisterIcon(31993)] = 151;
            previousLog[ClientSettings.UnregisterIcon(41225)] = 152;
            previousLog[ClientSettings.UnregisterIcon(32352)] = 152;
            previousLog[ClientSettings.UnregisterIcon(41234)] = 153;
            previousLog[ClientSettings.UnregisterIcon(32587)] = 153;
            previousLog[ClientSettings.UnregisterIcon(41243)] = 154;
            previousLog[ClientSettings.UnregisterIcon(32488)] = 154;
            previousLog[ClientSettings.UnregisterIcon(41252)] = 155;
            previousLog[ClientSettings.UnregisterIcon(32135)] = 155;
            previousLog[ClientSettings.UnregisterIcon(41261)] = 156;
            previousLog[ClientSettings.UnregisterIcon(32707)] = 156;
            previousLog[ClientSettings.UnregisterIcon(41270)] = 157;
            previousLog[ClientSettings.UnregisterIcon(32662)] = 157;
            previousLog[ClientSettings.UnregisterIcon(41279)] = 158;
            previousLog[ClientSettings.UnregisterIcon(32784)] = 158;
            previousLog[ClientSettings.UnregisterIcon(41288)] = 159;
            previousLog[ClientSettings.UnregisterIcon(32204)] = 159;
            previousLog[ClientSettings.UnregisterIcon(41297)] = 160;
            previousLog[ClientSettings.UnregisterIcon(32991)] = 160;
            previousLog[ClientSettings.UnregisterIcon(41315)] = 161;
            previousLog[ClientSettings.UnregisterIcon(32949)] = 161;
            previousLog[ClientSettings.UnregisterIcon(41324)] = 162;
            previousLog[ClientSettings.UnregisterIcon(33015)] = 162;
            previousLog[ClientSettings.UnregisterIcon(41333)] = 163;
            previousLog[ClientSettings.UnregisterIcon(32972)] = 163;
            previousLog[ClientSettings.UnregisterIcon(41342)] = 164;
            previousLog[ClientSettings.UnregisterIcon(33004)] = 164;
            previousLog[ClientSettings.UnregisterIcon(41351)] = 165;
            previousLog[ClientSettings.UnregisterIcon(32429)] = 165;
            // Code reading previousLog gets a KeyNotFoundException from the indexer for any string
            // not stored here. TryGetValue instead returns false and sets its out value to 0.
            // Since 0 is also a real stored value, reached through the string for 30922, a caller
            // using TryGetValue must test the returned bool rather than the number to tell a miss
            // from a hit.
            previousLog[ClientSettings.UnregisterIcon(41360)] = 166;
            previousLog[ClientSettings.UnregisterIcon(33028)] = 166;
            previousLog[ClientSettings.UnregisterIcon(41369)] = 167;
            previousLog[ClientSettings.UnregisterIcon(33100)] = 167;
            previousLog[ClientSettings.UnregisterIcon(41378)] = 168;
            previousLog[ClientSettings.UnregisterIcon(33045)] = 168;
            previousLog[ClientSettings.UnregisterIcon(41387)] = 169;
            previousLog[ClientSettings.UnregisterIcon(33058)] = 169;
            previousLog[ClientSettings.UnregisterIcon(41396)] = 170;
            previousLog[ClientSettings.UnregisterIcon(33081)] = 170;
            previousLog[ClientSettings.UnregisterIcon(41405)] = 171;
            previousLog[ClientSettings.UnregisterIcon(33168)] = 171;
            previousLog[ClientSettings.UnregisterIcon(41414)] = 172;
            previousLog[ClientSettings.UnregisterIcon(33113)] = 172;
            previousLog[ClientSettings.UnregisterIcon(41423)] = 173;
            previousLog[ClientSettings.UnregisterIcon(33126)] = 173;
            previousLog[ClientSettings.UnregisterIcon(41432)] = 174;
            previousLog[ClientSettings.UnregisterIcon(33149)] = 174;
            previousLog[ClientSettings.UnregisterIcon(41441)] = 175;
            previousLog[ClientSettings.UnregisterIcon(32655)] = 175;
            previousLog[ClientSettings.UnregisterIcon(41450)] = 176;
            previousLog[ClientSettings.UnregisterIcon(33181)] = 176;
            previousLog[ClientSettings.UnregisterIcon(41459)] = 177;
            previousLog[ClientSettings.UnregisterIcon(33249)] = 177;
            previousLog[ClientSettings.UnregisterIcon(41468)] = 178;
            previousLog[ClientSettings.UnregisterIcon(33194)] = 178;
            previousLog[ClientSettings.UnregisterIcon(41477)] = 179;
            previousLog[ClientSettings.UnregisterIcon(33207)] = 179;
            previousLog[ClientSettings.UnregisterIcon(41486)] = 180;
            previousLog[ClientSettings.UnregisterIcon(33262)] = 180;
            previousLog[ClientSettings.UnregisterIcon(41495)] = 181;
            previousLog[ClientSettings.UnregisterIcon(33230)] = 181;
            previousLog[ClientSettings.UnregisterIcon(41504)] = 182;
            previousLog[ClientSettings.UnregisterIcon(32873)] = 182;
            previousLog[ClientSettings.UnregisterIcon(41513)] = 183;
            previousLog[ClientSettings.UnregisterIcon(32470)] = 183;
            previousLog[ClientSettings.UnregisterIcon(41522)] = 184;
            previousLog[ClientSettings.UnregisterIcon(33343)] = 184;
            previousLog[ClientSettings.UnregisterIcon(41531)] = 185;
            previousLog[ClientSettings.UnregisterIcon(33288)] = 185;
            previousLog[ClientSettings.UnregisterIcon(41540)] = 186;
            previousLog[ClientSettings.UnregisterIcon(33301)] = 186;
            previousLog[ClientSettings.UnregisterIcon(41549)] = 187;
            previousLog[ClientSettings.UnregisterIcon(33324)] = 187;
            previousLog[ClientSettings.UnregisterIcon(41558)] = 188;
            previousLog[ClientSettings.UnregisterIcon(33356)] = 188;
            previousLog[ClientSettings.UnregisterIcon(41567)] = 189;
            previousLog[ClientSettings.UnregisterIcon(32696)] = 189;
            previousLog[ClientSettings.UnregisterIcon(41576)] = 190;
            previousLog[ClientSettings.UnregisterIcon(32566)] = 190;
            previousLog[ClientSettings.UnregisterIcon(41585)] = 191;
            previousLog[ClientSettings.UnregisterIcon(33456)] = 191;
            previousLog[ClientSettings.UnregisterIcon(41594)] = 192;
            previousLog[ClientSettings.UnregisterIcon(33401)] = 192;
            previousLog[ClientSettings.UnregisterIcon(41603)] = 193;
            previousLog[ClientSettings.UnregisterIcon(33414)] = 193;
            previousLog[ClientSettings.UnregisterIcon(41612)] = 194;
            previousLog[ClientSettings.UnregisterIcon(33480)] = 194;
            previousLog[ClientSettings.UnregisterIcon(41621)] = 195;
            previousLog[ClientSettings.UnregisterIcon(33437)] = 195;
            previousLog[ClientSettings.UnregisterIcon(41630)] = 196;
            previousLog[ClientSettings.UnregisterIcon(33469)] = 196;
            previousLog[ClientSettings.UnregisterIcon(41639)] = 197;
            previousLog[ClientSettings.UnregisterIcon(32513)] = 197;
            previousLog[ClientSettings.UnregisterIcon(41648)] = 198;
            previousLog[ClientSettings.UnregisterIcon(33493)] = 198;
            previousLog[ClientSettings.UnregisterIcon(41657)] = 199;
            previousLog[ClientSettings.UnregisterIcon(33565)] = 199;
            previousLog[ClientSettings.UnregisterIcon(41666)] = 200;
            previousLog[ClientSettings.UnregisterIcon(33510)] = 200;
            previousLog[ClientSettings.UnregisterIcon(41675)] = 201;
            previousLog[ClientSettings.UnregisterIcon(33523)] = 201;
            previousLog[ClientSettings.UnregisterIcon(41684)] = 202;
            previousLog[ClientSettings.UnregisterIcon(33546)] = 202;
            previousLog[ClientSettings.UnregisterIcon(41693)] = 203;
            previousLog[ClientSettings.UnregisterIcon(33633)] = 203;
            previousLog[ClientSettings.UnregisterIcon(41702)] = 204;
            previousLog[ClientSettings.UnregisterIcon(33578)] = 204;
            previousLog[ClientSettings.UnregisterIcon(41711)] = 205;
            previousLog[ClientSettings.UnregisterIcon(33591)] = 205;
            previousLog[ClientSettings.UnregisterIcon(41720)] = 206;
            previousLog[ClientSettings.UnregisterIcon(33614)] = 206;
            // Value 207 has a single key, while its neighbours 206 and 208 each have two. This is
            // an isolated break in the paired run, not the start of another single-key stretch.
            previousLog[ClientSettings.UnregisterIcon(32866)] = 207;
            previousLog[ClientSettings.UnregisterIcon(41729)] = 208;
            previousLog[ClientSettings.UnregisterIcon(33646)] = 208;
            previousLog[ClientSettings.UnregisterIcon(41738)] = 209;
            previousLog[ClientSettings.UnregisterIcon(33714)] = 209;
            previousLog[ClientSettings.UnregisterIcon(41747)] = 210;
            previousLog[ClientSettings.UnregisterIcon(33659)] = 210;
            previousLog[ClientSettings.UnregisterIcon(41756)] = 211;
            previousLog[ClientSettings.UnregisterIcon(33672)] = 211;
            previousLog[ClientSettings.UnregisterIcon(41765)] = 212;
            previousLog[ClientSettings.UnregisterIcon(33727)] = 212;
            previousLog[ClientSettings.UnregisterIcon(41774)] = 213;
            previousLog[ClientSettings.UnregisterIcon(33695)] = 213;
            previousLog[ClientSettings.UnregisterIcon(41783)] = 214;
            previousLog[ClientSettings.UnregisterIcon(32728)] = 214;
            previousLog[ClientSettings.UnregisterIcon(41792)] = 215;
            previousLog[ClientSettings.UnregisterIcon(32548)] = 215;
            previousLog[ClientSettings.UnregisterIcon(41801)] = 216;
            previousLog[ClientSettings.UnregisterIcon(33808)] = 216;
            previousLog[ClientSettings.UnregisterIcon(41810)] = 217;
            previousLog[ClientSettings.UnregisterIcon(33753)] = 217;
            previousLog[ClientSettings.UnregisterIcon(41819)] = 218;
            previousLog[ClientSettings.UnregisterIcon(33766)] = 218;
            previousLog[ClientSettings.UnregisterIcon(41828)] = 219;
            previousLog[ClientSettings.UnregisterIcon(33789)] = 219;
            previousLog[ClientSettings.UnregisterIcon(41837)] = 220;
            previousLog[ClientSettings.UnregisterIcon(33821)] = 220;
            previousLog[ClientSettings.UnregisterIcon(41846)] = 221;
            previousLog[ClientSettings.UnregisterIcon(32773)] = 221;
            // The final and highest value, 222, has one key and no partner in the 41000s. When the
            // method returns, previousLog holds one entry per distinct string produced above. If
            // repeated arguments give repeated strings, that is fewer than the 422 assignments,
            // because a repeat overwrites instead of adding. Its Count therefore can't be used to
            // recover the number of assignments or the highest value, 222.
            previousLog[ClientSettings.UnregisterIcon(33834)] = 222;
        }
    }
}
